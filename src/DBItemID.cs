using UnityEngine;

/// <summary>
/// Added by AssetLoaderSDL to each pooled copy: the item's database code, the copy's id, its index
/// in the pool list of that code, and the pattern root holding it, if any.
/// </summary>
public class DBItemID : MonoBehaviour
{
    public int itemCode;
    public int assetID;
    public int arrayIndex;
    public LevelObjects levelObjects;
}
