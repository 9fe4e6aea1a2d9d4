/*
 * Two XML-serializable records that pair an item code with a value: a customization color, or a
 * shop status. The empty constructors let XmlSerializer create them when loading.
 */
using System.Xml.Serialization;
using System;

[System.Serializable]
public class CustomizationColors
{
    public int code;
    public int color;

    public CustomizationColors() { }

    public CustomizationColors(int code, int color)
    {
        this.code = code;
        this.color = color;
    }
}

[System.Serializable]
public class ShoppedItemClass
{
    public int code;
    public int status;

    public ShoppedItemClass() { }

    public ShoppedItemClass(int code, int status)
    {
        this.code = code;
        this.status = status;
    }
}
