/*
 * Receives 2D trigger contacts and tests whether the other collider is tagged Player.
 */
using UnityEngine;

public class RopeTrash : MonoBehaviour
{
    void OnTriggerEnter2D( Collider2D other )
    {
        if (other.CompareTag("Player"))
        {
        }
    }
}
