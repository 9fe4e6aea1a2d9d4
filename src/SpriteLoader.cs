using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Caches every sprite of a texture page under Resources/TexturePages, with a name index per page,
/// for as long as the page is held.
/// </summary>
public class SpriteLoader
{
    private class SpriteLoadInfo
    {
        public Sprite[] sprites;
        public Dictionary<string, int> index = new Dictionary<string, int>();

        public Sprite GetSprite(string name)
        {
            // Each page's index maps a short sprite name to its position in the sprites array.
            int i = 0;

            // An unknown name logs an error and returns null rather than throwing.
            if (!this.index.TryGetValue(name, out i))
            {
                Debug.LogError("Key Not Found: " + name);
                return null;
            }

            return sprites[i];
        }
    }


    /// <summary>
    /// The cache is static, so it persists across scenes until Flush is called.
    /// </summary>
    private static Dictionary<string, SpriteLoadInfo> spriteInfo = new Dictionary<string, SpriteLoadInfo>();

    /// <summary>
    /// Determines whether a specified sprite in a page exists.
    /// </summary>
    /// <returns><c>true</c> if the specified sprite exists; otherwise, <c>false</c>.</returns>
    /// <param name="pageName">Page name.</param>
    /// <param name="spriteName">Sprite name.</param>
    public static bool SpriteExists(string pageName, string spriteName)
    {
        if (spriteInfo.ContainsKey(pageName))
            return spriteInfo[pageName].index.ContainsKey(spriteName);
        else
            return false;
    }


    /// <summary>
    /// Function to get sprite by page name (also used as folder name) and sprite name.
    /// </summary>
    /// <param name="pageName">Page name. Make sure about exact spelling and spelling case.</param>
    /// <param name="spriteName">Sprite name. Make sure about exact spelling and spelling case, and use the spriteName in the sprite  without file extension.</param>
    /// <returns>The sprite you specified.</returns>
    public static Sprite GetSprite(string pageName, string spriteName, bool dontLoad = false)
    {
        // A null page or sprite name returns null before any lookup runs.
        if (pageName == null || spriteName == null) return null;

        SpriteLoadInfo info = null;
        if (spriteInfo.TryGetValue(pageName, out info))
        {
            return info.GetSprite(spriteName);
        }
        else
        {
            // With dontLoad, the page is loaded once for this lookup only and not cached. The
            // match uses the full asset name, not the name trimmed at the first dot that the index
            // uses.
            if (dontLoad)
            {
                Sprite[] sprites = Resources.LoadAll<Sprite>("TexturePages/" + pageName);

                for (int i = 0; i < sprites.Length; i++)
                {
                    if (sprites[i].name == spriteName)
                    {
                        return sprites[i];
                    }
                }

                return null;
            }

            // Loads and indexes the whole page on first use, so later lookups on the same page hit
            // the cache.
            AddNewPage(pageName);
            return spriteInfo[pageName].GetSprite(spriteName);
        }
    }

    /// <summary>
    /// Function to get sprite by a DBItem.
    /// </summary>
    /// <param name="item">DBItem with Item type attached.</param>
    /// <returns>The sprite you specified.</returns>
    public static Sprite GetSprite(DBItem item)
    {
        // GetItemType returns null for an unknown item type, which would throw here before the
        // check.
        if (item.GetItemType().spritePage == null)
        {
            Debug.LogError("Item " + item.name + " SpritePage equals zero");
            return null;
        }

        if (item.GetItemType().spriteName == null)
        {
            Debug.LogError("Item " + item.name + " SpriteName equals zero");
            return null;
        }

        string pageName = item.GetItemType().spritePage;
        string spriteName = item.GetItemType().spriteName;

        SpriteLoadInfo info = null;
        if (spriteInfo.TryGetValue(pageName, out info))
        {
            return info.GetSprite(spriteName);
        }
        else
        {
            AddNewPage(pageName);
            return spriteInfo[pageName].GetSprite(spriteName);
        }
    }

    /// <summary>
    /// Currently not in use. Always returns an empty string.
    /// </summary>
    /// <param name="spriteName">SpritName to search for.</param>
    /// <returns>An empty string.</returns>
    public static string GetSpritePageName(string spriteName)
    {
        return string.Empty;
    }

    /// <summary>
    /// Flushes the sprite load cache.
    /// </summary>
    public static void Flush()
    {
        // Clear array
        foreach (KeyValuePair<string, SpriteLoadInfo> ki in spriteInfo)
        {
            // Unloads every sprite of each cached page; any Sprite reference still held elsewhere
            // becomes invalid.
            foreach (Object sprite in ki.Value.sprites)
            {
                Resources.UnloadAsset(sprite);
            }

            // Clear DS
            ki.Value.index.Clear();
        }

        // Clear whole dictionary
        spriteInfo.Clear();
    }

    /// <summary>
    /// Adds a page to the cache.
    /// </summary>
    /// <param name="pageName">Page name.</param>
    public static void AddNewPage(string pageName)
    {
        // Returns early if the page is already cached, so adding the same page twice does not
        // throw on the duplicate key.
        if (spriteInfo.ContainsKey(pageName))
            return;

        // Load pagename
        SpriteLoadInfo info = new SpriteLoadInfo();
            info.sprites = Resources.LoadAll<Sprite>("TexturePages/" + pageName);
        
        // Build array
        for (int i = 0; i < info.sprites.Length; i++)
        {
            // Skips the asset named after the page itself.
            if (info.sprites[i].name == pageName)
                continue;

            // Keys are the name up to the first dot. For example, "hat.001" becomes "hat". A name
            // without a dot is used whole, and of two names with the same prefix the first is
            // kept.
            string spriteKey = info.sprites[i].name;
            int dot = spriteKey.IndexOf(".");
            if (dot >= 0)
                spriteKey = spriteKey.Substring(0, dot);
            if (!info.index.ContainsKey(spriteKey))
                info.index.Add(spriteKey, i);
        }

        // Add the page name
        spriteInfo.Add(pageName, info);
    }
}
