using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counter badge on a shop button: how many customization items and upgrades are newly unlocked
/// and not yet seen. It hides at zero and pulses with its tween while allowed.
/// </summary>
public class ShowBuyableCount : MonoBehaviour
{
	// What the badge counts: everything, all customization, the upgrades, or one item type.
	public enum Counted
	{
		All,
		Customization,
		Upgrades,
		Hair,
		Hats,
		Faces,
		Shirts,
		Pants
	}

	public Counted counted;

	private bool tweenAllowed = true;
	private int count;

	/// <summary>
	/// The compare value (coins) is accepted as the shop panels' counts accept it, and likewise
	/// not used.
	/// </summary>
	public void SetCount(int comparevalue = -1)
	{
		count = Count();
		GetComponentsInChildren<UILabel>(true)[0].text = count.ToString();
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
			widget.enabled = count > 0;
		RefreshTween();
	}

	public void UpdateCount(int comparevalue = -1)
	{
		SetCount(comparevalue);
	}

	public void AllowTween(bool allow)
	{
		tweenAllowed = allow;
		RefreshTween();
	}

	public bool IsTweening()
	{
		return GetComponent<UITweener>().enabled;
	}

	public float GetTweenFactor()
	{
		return GetComponent<UITweener>().tweenFactor;
	}

	public void SetTweenFactor(float f)
	{
		GetComponent<UITweener>().tweenFactor = f;
	}

	private void RefreshTween()
	{
		UITweener tween = GetComponent<UITweener>();
		bool run = tweenAllowed && count > 0;
		if (!run)
			tween.ResetToBeginning();
		tween.enabled = run;
	}

	// Upgrades at level -1 are new; customization counts come from GameController.buyableDict, the
	// player's gender plus unisex, as Panel_Customization counts them.
	private int Count()
	{
		int n = 0;
		if (counted == Counted.All || counted == Counted.Upgrades)
		{
			for (GameController.Upgradeable u = GameController.Upgradeable.Surf; u < GameController.Upgradeable.NULL; u++)
			{
				if (GameController.Instance.GetPowerupUpgradeLevel(u) == -1)
					n++;
			}
		}
		if (counted == Counted.Upgrades)
			return n;
		foreach (GameController.ItemType type in Enum.GetValues(typeof(GameController.ItemType)))
		{
			if (counted > Counted.Upgrades && counted != Counted.Hair + (int)type)
				continue;
			List<int> items;
			if (GameController.Instance.buyableDict.TryGetValue(GameController.Instance.GetPlayerGender(), out items))
				n += items[(int)type];
			if (GameController.Instance.buyableDict.TryGetValue(PlayerGender.Uni, out items))
				n += items[(int)type];
		}
		return n;
	}
}
