// The level editor's scene, "GameEditor": the camera, the two palettes whose entries "Z_nn" LoadLevel
// and a palette click read (the block palette's entries made here), and the GameEditor root, whose
// OnGUI draws the editor's windows. The absent cell prefabs are colliders on the board layer (the
// candy on another), with the jam overlay hidden; palette entries are picked on the palette layer.
using UnityEngine;

public static partial class Scenes
{
    public const int EditorBoardLayer = 8, EditorPaletteLayer = 9;

    static void GameEditorScene()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        // The block palette: an entry "Z_nn" for each block type up to the highest the editor names,
        // tagged with its type, its sprite showing that type, in a row on the palette layer.
        Transform blocks = EngineLoop.Placeholder("scrollForBlocks").transform.Find("ScrollableObjects/Objects");
        for (int type = 1; type <= 54; type++)
        {
            Transform entry = blocks.Find("Z_" + type.ToString("00"));
            entry.gameObject.tag = type.ToString();
            entry.gameObject.layer = EditorPaletteLayer;
            entry.position = new Vector3(type * 1.5f, 4, 0);
            entry.gameObject.AddComponent<BoxCollider>();
            entry.Find("Sprite").GetComponent<tk2dSprite>().spriteId = type;
        }
        EngineLoop.Placeholder("scrollForCandy").transform.Find("ScrollableObjects/Objects");
        GameObject block = Resources.Load<GameObject>("Prefabs/Block_Editor");
        block.layer = EditorBoardLayer;
        block.AddComponent<BoxCollider>().size = new Vector3(0.7f, 0.7f, 0.1f);
        block.transform.Find("Block_Jam").gameObject.AddComponent<MeshRenderer>().enabled = false;
        GameObject candy = Resources.Load<GameObject>("Prefabs/Candy_Editor");
        candy.layer = EditorPaletteLayer + 1;
        var editor = EngineLoop.Placeholder("GameEditor", typeof(GameEditor)).GetComponent<GameEditor>();
        editor.defLayer = 1 << EditorPaletteLayer;
        editor.layer = 1 << EditorBoardLayer;
    }

    // The level comparer's scene, "LevelComparer", an editor tool beside the editor (its OpenEditor
    // loads "GameEditor"): the log screen, whose row template holds a tag and a message text, and the
    // comparer.
    static void LevelComparerScene()
    {
        Transform row = EngineLoop.Placeholder("LogReporter", typeof(LogReporter)).GetComponent<LogReporter>().LogTextTemplate;
        foreach (string text in new[] { "Tag", "Log" }) row.Find(text).GetComponent<UnityEngine.UI.Text>();
        EngineLoop.Placeholder("LevelComparer", typeof(LevelComparer));
    }
}
