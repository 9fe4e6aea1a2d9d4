using UnityEngine;

/// <summary>
/// Marks a shop grid item with the DB item it shows.
/// </summary>
public class CustomizationItem : MonoBehaviour
{
	public int itemCode;
	public int subcategory;
}
