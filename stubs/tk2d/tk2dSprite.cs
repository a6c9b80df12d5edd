// Stand-in for 2D Toolkit's sprites (global namespace): tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite,
// tk2dTiledSprite, tk2dSpriteCollectionData, tk2dSpriteDefinition. A renderer stand-in: nothing is
// drawn; it keeps the values set on it. A collection gives each sprite name an id the first time the
// name is asked for, and the same id after that; sprites with no collection set share one. The sprite a
// prefab would have shown is unknown, so until one is set spriteId is -1 and CurrentSprite.name is "".
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : Object
{
    internal static readonly tk2dSpriteCollectionData Shared = new tk2dSpriteCollectionData();
    readonly List<string> names = new List<string>();

    internal int GetSpriteIdByName(string name)
    {
        int id = names.IndexOf(name);
        if (id < 0) { names.Add(name); id = names.Count - 1; }
        return id;
    }

    internal string NameOf(int id) => id >= 0 && id < names.Count ? names[id] : "";
}

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
    tk2dSpriteCollectionData collection;
    public int spriteId = -1;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public bool FlipX, FlipY;

    public tk2dSpriteCollectionData Collection
    {
        get => collection ?? tk2dSpriteCollectionData.Shared;
        set => collection = value;
    }

    public tk2dSpriteDefinition CurrentSprite => new tk2dSpriteDefinition { name = Collection.NameOf(spriteId) };

    public void SetSprite(string spriteName) => spriteId = Collection.GetSpriteIdByName(spriteName);

    public int GetSpriteIdByName(string name) => Collection.GetSpriteIdByName(name);
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}

public class tk2dTiledSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}
