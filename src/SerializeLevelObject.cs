using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the level-object components whose settings a pattern stores: Serialize gives them as
/// boxed float, int and bool values, and Deserialize reads them back in the same order.
/// </summary>
public class SerializeLevelObject : MonoBehaviour
{
    public virtual List<object> Serialize()
    {
        return new List<object>();
    }

    public virtual void Deserialize(List<object> objects)
    {
    }
}
