/*
 * Keeps a fixed-size array of objects spawned for a level and links each one's DBItemID back to
 * this holder. SetCapacity must run first. AddChild fills slots in order, RemoveChild empties a
 * slot without compacting, and DeleteChilds hands every remaining object back to the asset loader.
 */
using UnityEngine;
using System;

public class LevelObjects : MonoBehaviour 
{
    private GameObject[] childs;
    private int index;
	
	public LevelObjects()
    {

    }

    public void SetCapacity(int size)
    {
        childs = new GameObject[size];
        index = 0;
    }

    public void AddChild(GameObject go)
    {
        go.GetComponent<DBItemID>().levelObjects = this;
        childs[index] = go;
        // The index only grows, so slots emptied by RemoveChild are not reused until SetCapacity
        // resets the array.
        index++;
    }

    public void RemoveChild(GameObject go)
    {
        int id = Array.FindIndex(childs, x =>
        {
            return x == go;
        });

        if (id >= 0)
        {
            childs[id] = null;
        }
    }

    public void DeleteChilds()
    {
        for (int i = 0; i < childs.Length; i++)
        {
            if (childs[i])
            {
                DBItemID id = childs[i].GetComponent<DBItemID>();
                id.levelObjects = null;
                AssetLoaderSDL.Instance.RemoveDBAsset(childs[i], id, true);
                childs[i] = null;
            }
        }
    }

    public GameObject[] GetChilds()
    {
        return childs;
    }
}
