using UnityEngine;
using LannoLin.Controllers;
/// <summary>
/// Has no behaviour in this form.
/// </summary>
public class ManageFacebookInvite : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
    }
}
