using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A one-column table: lays its active rows out top-down, keeping their order on screen (by y),
/// each row as tall as its widget plus the padding. Hidden rows leave no gap and a row that grows
/// pushes the ones below it down at the next Reposition.
/// </summary>
public class HG_UITable_SortY : MonoBehaviour
{
	public float padding;

	public void Reposition()
	{
		List<Transform> rows = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
				rows.Add(child);
		}
		float y = 0f;
		foreach (Transform row in rows.OrderByDescending(r => r.localPosition.y).ToList())
		{
			row.localPosition = new Vector3(row.localPosition.x, y, row.localPosition.z);
			UIWidget widget = row.GetComponentInChildren<UIWidget>();
			y -= (widget != null ? widget.height : 0) + padding;
		}
	}
}
