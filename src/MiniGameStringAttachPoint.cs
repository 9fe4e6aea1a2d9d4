/*
 * Holds one Transform reference, assignable in the Inspector, with no behaviour.
 */
using UnityEngine;

public class MiniGameStringAttachPoint : MonoBehaviour
{
    public Transform attach;
}
