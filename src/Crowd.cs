/*
 * Caches the child transforms in Awake and reactivates all of them every time the crowd is
 * enabled.
 */
using UnityEngine;

public class Crowd : MonoBehaviour
{
	private Transform[] transforms;
	
	void Awake()
	{
		transforms = new Transform[4];
		int i = 0;
		foreach (Transform child in transform)
		{
			transforms[i] = child;
			i++;
		}
	}

	public void OnEnable()
	{
		foreach (Transform child in transforms)
		{
			child.gameObject.SetActive(true);
		}
	}
}
