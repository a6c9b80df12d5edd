// Stand-in for the EasyFont asset's EasyFontTextMesh component (global namespace): a text renderer
// stand-in that keeps its text; nothing is drawn. The prefab's text is unknown, so it starts empty.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string text = "";
}
