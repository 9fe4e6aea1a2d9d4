using UnityEngine;

public partial class PlayerCustomization
{
    /// <summary>
    /// The item worn in the slot gives the head accessory scale when its database entry has a
    /// hatScale above 0; otherwise the scale is 1 and false is returned.
    /// </summary>
    private bool ChangeHatScale(Customizable part, out Vector3 scale)
    {
        scale = Vector3.one;
        int code;
        if (!playerSpriteCodes.TryGetValue(part, out code) || code <= 0)
            return false;

        float hatScale = DB.instance.GetItem(code).GetItemType().hatScale;
        if (hatScale <= 0)
            return false;

        scale = new Vector3(hatScale, hatScale, 1);
        return true;
    }
}
