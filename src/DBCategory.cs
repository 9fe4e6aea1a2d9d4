using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One category of the item database. An item's subcategory attribute is an index into
/// subCategory, whose names the code reads (continent names, pattern types).
/// </summary>
public class DBCategory
{
    [XmlElement("subCategory")]
    public List<string> subCategory = new List<string>();

    [XmlElement("item")]
    public List<DBItem> items = new List<DBItem>();

    /// <summary>
    /// Returns a new list in database order, so callers may sort it.
    /// </summary>
    public List<DBItem> getItemsFromSubCategory(int subCategoryIndex)
    {
        return items.FindAll(x => x.subcategory == subCategoryIndex);
    }
}
