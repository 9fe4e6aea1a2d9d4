/*
 * Copies the serialized sorting layer name and order onto the MeshRenderer at Start, and in the
 * editor whenever the selected object's gizmos are drawn.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SetMeshRendererOrder : MonoBehaviour
{
    [SerializeField]
    string SortingLayer;
    [SerializeField]
    int OrderInLayer;

    void OnDrawGizmosSelected ()
    {
        Sort();
    }

    void Start ()
    {
        Sort();
    }

    void Sort ()
    {
        MeshRenderer mR = GetComponent<MeshRenderer>();
        mR.sortingLayerName = SortingLayer;
        mR.sortingOrder = OrderInLayer;
    }
}
