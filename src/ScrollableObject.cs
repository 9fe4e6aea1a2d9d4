using UnityEngine;

/// <summary>
/// Marker component; the flag says whether the item wraps to the front after leaving the back.
/// </summary>
public class ScrollableObject : MonoBehaviour
{
	//- PUBLIC VARIABLES -//
	public bool loop;					//Indicates whether the object should loop to the front once it has gone off the back of the screen
}
