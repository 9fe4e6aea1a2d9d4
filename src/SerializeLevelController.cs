using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Builds level patterns from Resources/Patterns/(code). A built pattern is a root carrying
/// LevelObjects; its children are pooled level objects (with DBItemID) placed as stored, whose
/// SerializeLevelObject components get their payloads back.
/// </summary>
public class SerializeLevelController
{
    private const string patternFolder = "Patterns/";

    private static readonly XmlSerializer serializer = new XmlSerializer(typeof(SerializeLevelContainer));

    // The stored patterns never change, so every controller shares the ones already read.
    private static Dictionary<int, SerializeLevelContainer> containers = new Dictionary<int, SerializeLevelContainer>();

    private List<LevelObjects> roots = new List<LevelObjects>();

    public void PreloadPatterns()
    {
        foreach (DBItem item in DB.instance.GetCategory(1).items)
        {
            GetLevelSerializeContainer(item.code);
        }
    }

    /// <summary>
    /// Forgets the roots destroyed since the last run, with their scene or by the asset loader.
    /// </summary>
    public void Reset()
    {
        roots.RemoveAll(x => x == null);
    }

    /// <summary>
    /// Reads the pattern from its resource again; LoadFast uses the copy already read.
    /// </summary>
    public GameObject Load(int patternCode, Vector3 position)
    {
        return Build(patternCode, Read(patternCode), position);
    }

    public GameObject LoadFast(int patternCode, Vector3 position)
    {
        return Build(patternCode, GetLevelSerializeContainer(patternCode), position);
    }

    public SerializeLevelContainer GetLevelSerializeContainer(int itemCode)
    {
        SerializeLevelContainer container;
        if (!containers.TryGetValue(itemCode, out container))
        {
            container = Read(itemCode);
            containers.Add(itemCode, container);
        }

        return container;
    }

    private static SerializeLevelContainer Read(int patternCode)
    {
        TextAsset asset = (TextAsset)Resources.Load(patternFolder + patternCode);
        return (SerializeLevelContainer)serializer.Deserialize(new StringReader(asset.text));
    }

    private GameObject Build(int patternCode, SerializeLevelContainer container, Vector3 position)
    {
        // AssetLoaderSDL.RemoveAsset hands the children back to the pool and deactivates the root,
        // so an inactive, empty root is free again once no pattern scroll item holds it (a shockwave
        // removes patterns whose items scroll on until they leave the screen).
        ScrollController scroll = GameController.Instance != null ? GameController.Instance.ScrollController : null;
        LevelObjects root = roots.Find(x => x != null && !x.gameObject.activeSelf && x.transform.childCount == 0
            && (scroll == null || !scroll.GetScrollItems(ScrollItemType.Pattern).Exists(s => s.gameObject == x.gameObject)));
        if (root == null)
        {
            root = new GameObject().AddComponent<LevelObjects>();
            roots.Add(root);
        }

        root.gameObject.name = DB.instance.GetItem(patternCode).name;
        root.gameObject.SetActive(true);
        root.transform.position = position;
        root.SetCapacity(container.items.Count);

        foreach (SerializeLevelItem item in container.items)
        {
            GameObject go = AssetLoaderSDL.Instance.GetAsset(item.code);
            go.transform.parent = root.transform;
            go.transform.localPosition = new Vector3(item.x, item.y, item.z);
            go.transform.localRotation = Quaternion.Euler(0, 0, item.rotation);
            go.transform.localScale = new Vector3(item.scaleX, item.scaleY, 1);

            foreach (SerializeLevelObject component in go.GetComponents<SerializeLevelObject>())
            {
                SerializeLevelItem.Payload payload = item.objects.Find(x => x.Key == component.GetType().Name);
                // A copy, so a component can't change the stored pattern.
                if (payload != null)
                    component.Deserialize(new List<object>(payload.Value));
            }

            root.AddChild(go);
        }

        return root.gameObject;
    }
}
