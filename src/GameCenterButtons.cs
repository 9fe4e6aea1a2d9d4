/*
 * Keeps an inspector-set button index; Start does nothing with it.
 */
using UnityEngine;

public class GameCenterButtons : MonoBehaviour {
	
	[SerializeField]
	private int buttonIndex;
	
	void Start () {
	}
	
	
}
