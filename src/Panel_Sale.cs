/*
 * A Panel whose Back override is empty, so back input does nothing here.
 */
using UnityEngine;

public class Panel_Sale : Panel
{
	override public void Back()
	{
	}
}
