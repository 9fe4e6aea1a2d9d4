using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The item database, read from the XML text asset Resources/DB on first use. Categories are
/// addressed by their position in the file: 0 level objects, 1 patterns, 2 customizables, 3 props,
/// 4 levels. Item codes are unique over all categories.
/// </summary>
[XmlRoot("DB")]
public class DB
{
    private static DB _instance;

    public static DB instance
    {
        get
        {
            if (_instance == null)
                _instance = Load();

            return _instance;
        }
    }

    [XmlElement("category")]
    public List<DBCategory> categories = new List<DBCategory>();

    private Dictionary<int, DBItem> items;

    private static DB Load()
    {
        TextAsset asset = (TextAsset)Resources.Load("DB");
        DB db = (DB)new XmlSerializer(typeof(DB)).Deserialize(new StringReader(asset.text));

        // A code found twice makes Add throw, so a broken database fails at once.
        db.items = new Dictionary<int, DBItem>();
        foreach (DBCategory category in db.categories)
        {
            foreach (DBItem item in category.items)
                db.items.Add(item.code, item);
        }

        return db;
    }

    /// <summary>
    /// Returns null for an unknown code.
    /// </summary>
    public DBItem GetItem(int code)
    {
        DBItem item;
        items.TryGetValue(code, out item);
        return item;
    }

    public DBCategory GetCategory(int categoryId)
    {
        return categories[categoryId];
    }
}
