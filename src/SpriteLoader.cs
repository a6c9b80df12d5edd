using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class SpriteLoader
{
    /// <summary>
    /// Returns the sprite named SpriteName from the sheet at Resources "Name/Name", or null if none
    /// matches. SingleOrDefault throws if two sprites share the name.
    /// </summary>
    public static Sprite GetSpriteFromSheet( string CollectionName, string SpriteName)
    {
        Sprite[] _sprites;
       
        if (!SpriteData.TryGetValue(CollectionName, out _sprites)) //if spritedata is not found in the temp then creat it into resources and save it
        {
            // Each sheet is loaded once and cached for the rest of the session. A missing sheet is
            // cached as an empty array.
            SpriteData.Add(CollectionName, Resources.LoadAll<Sprite>(CollectionName + "/" + CollectionName));
            SpriteData.TryGetValue(CollectionName, out _sprites);
        }

        var sprite = _sprites.SingleOrDefault(item => item.name == SpriteName.ToString());

        return sprite;
    }

    private static Dictionary<string, Sprite[]> SpriteData = new Dictionary<string, Sprite[]>();
}
