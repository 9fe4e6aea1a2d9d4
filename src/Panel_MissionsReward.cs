/*
 * Shows a mission reward pop-up with coin, heart and gadget items in a grid inside an animated
 * circle. ShowReward stores the mission, hides all three items, and turns on the ones named by
 * reward entries. It then plays the show tweens and gives the sphere gamepad focus. Hide plays the
 * hide tweens and runs either from Back or when the countdown timer in Update expires. The show
 * and hide tween lists disable each other so that only one animation drives the panel at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Panel_MissionsReward : Panel
{
	[SerializeField]
	private List<UITweener> PanelFoldTweens;

	[SerializeField]
	private List<UITweener> PanelUnfoldTweens;

	[SerializeField]
	private UITweener IdleTween;

	[SerializeField]
	private List<UITweener> ShowRewardTweens;

	[SerializeField]
	private List<UITweener> UnShowRewardTweens;

	[SerializeField]
	private Transform Circle;

	/// <summary>
	/// Seconds until the panel hides itself. Update counts this down only while it is not negative.
	/// </summary>
	private float timer;

	private Transform coins;

	private UILabel coinLabel;

	private Transform hearts;

	private UILabel heartLabel;

	private Transform gadget;

	private UISprite gadgetSprite;

	private UILabel gadgetLabel;

	private UIGrid grid;

	private Mission currentMission;

	private void Awake()
	{
		coins = base.transform.Find("Overlay/Grid/Coins");
		coinLabel = coins.transform.Find("Label").GetComponent<UILabel>();
		hearts = base.transform.Find("Overlay/Grid/Hearts");
		heartLabel = hearts.transform.Find("Label").GetComponent<UILabel>();
		gadget = base.transform.Find("Overlay/Grid/Gadget");
		gadgetSprite = gadget.GetComponent<UISprite>();
		gadgetLabel = gadget.transform.Find("Label").GetComponent<UILabel>();
		grid = base.transform.Find("Overlay/Grid").GetComponent<UIGrid>();
	}

	private void Update()
	{
		// Hide fires once when the timer crosses zero; after that the timer stays negative and
		// counting stops. A timer of 0, the field's default, makes the first Update call Hide
		// once.
		if (timer >= 0f)
		{
			timer -= Time.deltaTime;
			if (timer <= 0f)
			{
				Hide();
			}
		}
	}

	public override void Back()
	{
		Hide();
	}

	private void GetReward()
	{
		if (currentMission == null)
		{
			return;
		}
		Dictionary<string, string> rewards = new Dictionary<string, string>();
		int rewardIndex = 0;
		// Each entry key selects a branch. "Coins" and "Hearts" parse the value as an int and add
		// it to the player, and "Start" parses the value as a PowerUps name and sets it as the
		// start power-up. Other keys are ignored, and int.Parse and Enum.Parse throw on values
		// that do not match.
		foreach (KeyValuePair<string, string> reward in rewards)
		{
			if (!(reward.Key == "Coins"))
			{
				if (!(reward.Key == "Hearts"))
				{
					if (reward.Key == "Start")
					{
						gadget.gameObject.SetActive(true);
						StateSwitcher.PowerUps pu = (StateSwitcher.PowerUps)Enum.Parse(typeof(StateSwitcher.PowerUps), reward.Value);
						gadgetLabel.text = galrerel.Language.Get(StateSwitcher.LocalizedPowerupName(pu));
						gadgetSprite.spriteName = Powerup.PowerupIconSpriteName(pu);
						GameController.Instance.SetPowerupOnStart(pu);
						// The third argument grows by 0.5 per entry, so the first, second and
						// third rewards pass 0, 0.5 and 1.0.
						GameController.Instance.AudioController.PlaySound(SoundClip.DoubleCoin, null, (float)rewardIndex * 0.5f, -1f);
					}
				}
				else
				{
					int heartCount = int.Parse(reward.Value);
					hearts.gameObject.SetActive(true);
					heartLabel.text = heartCount.ToString();
					GameController.Instance.IncrementHearts(heartCount);
					GameController.Instance.AudioController.PlaySound(SoundClip.Heartbeat, null, (float)rewardIndex * 0.5f, -1f);
					if (PanelsController.Instance.MenuHUD != null)
					{
						PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
					}
				}
			}
			else
			{
				int coinCount = int.Parse(reward.Value);
				coins.gameObject.SetActive(true);
				coinLabel.text = coinCount.ToString();
				GameController.Instance.IncrementPlayerCoins(coinCount);
				// The menu HUD starts counting from the number its coin label currently shows, so
				// that label must hold plain digits.
				PanelsController.Instance.MenuHUD.StartCounting(int.Parse(PanelsController.Instance.MenuHUD.coinCounterLabel.text));
			}
			currentMission = null;
			rewardIndex++;
		}
		HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.Missions, new object[0]));
		PanelsController.Instance.GamepadController.UnFocus();
	}

	public void ShowReward(Mission mission)
	{
		AudioController.Instance.PlaySound(SoundClip.MissionAccomplished, null, 0.3f, -1f);
		currentMission = mission;
		base.gameObject.SetActive(true);
		// The pop-up hides itself after 600 seconds.
		timer = 600f;
		// All three items are hidden first so items from a previous reward do not carry over.
		coins.gameObject.SetActive(false);
		hearts.gameObject.SetActive(false);
		gadget.gameObject.SetActive(false);
		Dictionary<string, string> rewards = new Dictionary<string, string>();
		using (Dictionary<string, string>.Enumerator rewardEnumerator = rewards.GetEnumerator())
		{
			while (rewardEnumerator.MoveNext())
			{
				int amount;
				KeyValuePair<string, string> reward = rewardEnumerator.Current;
				if (!(reward.Key == "Coins"))
				{
					if (!(reward.Key == "Hearts"))
					{
						if (reward.Key == "Start")
						{
							gadget.gameObject.SetActive(true);
							StateSwitcher.PowerUps pu = (StateSwitcher.PowerUps)Enum.Parse(typeof(StateSwitcher.PowerUps), reward.Value);
							gadgetLabel.text = galrerel.Language.Get(StateSwitcher.LocalizedPowerupName(pu));
							gadgetSprite.spriteName = Powerup.PowerupIconSpriteName(pu);
						}
					}
					else
					{
						amount = int.Parse(reward.Value);
						hearts.gameObject.SetActive(true);
						heartLabel.text = amount.ToString();
					}
				}
				else
				{
					amount = int.Parse(reward.Value);
					coins.gameObject.SetActive(true);
					coinLabel.text = amount.ToString();
				}
			}
		}
		// With more than one grid child, the circle is enlarged to 1.5 to fit them.
		if (grid.GetChildList().size > 1)
		{
			Circle.localScale = new Vector3(1.5f, 1.5f, 1f);
		}
		else
		{
			Circle.localScale = new Vector3(1f, 1f, 1f);
		}
		// Disabling the hide tweens keeps a running hide animation from fighting the show
		// animation.
		foreach (UITweener tween in UnShowRewardTweens)
		{
			tween.enabled = false;
		}
		PlayTweens(ShowRewardTweens, true);
		ResetGrid();
		// The sphere's collider is enabled and the sphere gets gamepad focus, so the reward can be
		// tapped or confirmed.
		Transform sphere = base.transform.Find("Overlay/Sphere");
		sphere.GetComponent<BoxCollider>().enabled = true;
		PanelsController.Instance.GamepadController.SelectElement(sphere.GetComponent<GPSelectableElement>());
	}

	private void ResetGrid()
	{
		// Reposition lays out the children. The grid's own x and y are saved and restored
		// afterwards with z set to 0, so the grid ends where it started, flattened to z 0.
		Transform gridTransform = grid.transform;
		Vector2 gridPosition = new Vector2(gridTransform.localPosition.x, gridTransform.localPosition.y);
		grid.Reposition();
		gridTransform.localPosition = new Vector3(gridPosition.x, gridPosition.y, 0f);
	}

	public void Hide()
	{
		PlayTweens(UnShowRewardTweens, true);
		foreach (UITweener tween in ShowRewardTweens)
		{
			tween.enabled = false;
		}
	}

	protected override void SDLPanel_OnOpen()
	{
		// On open, the idle tween is rewound and left disabled.
		IdleTween.ResetToBeginning();
		IdleTween.enabled = false;
	}
}
