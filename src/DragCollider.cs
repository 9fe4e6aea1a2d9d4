/*
 * Picks the world-map level nearest a large circular trigger. The trigger callbacks track
 * overlapping colliders while exactly one panel is on the panel stack. On each stay callback after
 * the map controller reports movement, CheckSelection may move the selection to the touched level.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragCollider : MonoBehaviour {
	
	private GPSelectableElement selection;
	private WorldMapLevel selectionInfo;
	private WorldMapController mapController;
	private CircleCollider2D circleCollider;
	private Vector2 newSelectionPosition, lastSelectionPosition, colliderPosition;
	private List<Collider2D> collisions = new List<Collider2D>();
	private float offset = 0.5f;

	void Awake()
	{
		mapController = Camera.main.transform.GetComponent<WorldMapController>();
		circleCollider = GetComponent<CircleCollider2D>();
		circleCollider.radius = 30.0f;
		collisions.Clear();
	}
	
	void Update () {
	}

	public void OnTriggerEnter2D (Collider2D myCollider)
	{
		if (PanelsController.Instance.PanelStack.Count == 1 && !collisions.Contains(myCollider))
			collisions.Add(myCollider);
	}

	public void OnTriggerExit2D (Collider2D myCollider)
	{
		if (PanelsController.Instance.PanelStack.Count == 1 && collisions.Contains(myCollider))
			collisions.Remove(myCollider);
	}

	public void OnTriggerStay2D (Collider2D myCollider)
	{
		if (PanelsController.Instance.PanelStack.Count == 1 && mapController.ColliderMoved())
			CheckSelection(myCollider);
	}

	public void CheckSelection(Collider2D myCollider)
	{
		if (myCollider.transform.GetComponent<GPSelectableElement>() != null)
		{
			selection = myCollider.transform.GetComponent<GPSelectableElement>();
			selectionInfo = selection.transform.GetComponent<WorldMapLevel>();
			
			// A disabled level, or the level that is already selected, is never reselected.
			if (selectionInfo.IsDisabled() || selection == mapController.GetSelectedLevel())
				return;

			lastSelectionPosition = new Vector2(mapController.GetSelectedLevel().transform.position.x, mapController.GetSelectedLevel().transform.position.y);
			newSelectionPosition = new Vector2(selection.transform.position.x, selection.transform.position.y);
			colliderPosition = new Vector2(circleCollider.transform.position.x, circleCollider.transform.position.y);

			// The candidate must be closer than the current selection by more than offset (0.5).
			// With the current level 3.0 away, a level at 2.6 does not take over but one at 2.4
			// does, so the selection does not flip between nearly equal distances.
			if( (newSelectionPosition - colliderPosition).magnitude < (lastSelectionPosition - colliderPosition).magnitude - offset )
				mapController.SetSelectedLevel(selection);

		}
	}
}
