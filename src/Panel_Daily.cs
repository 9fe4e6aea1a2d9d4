/*
 * Shows a seven-day reward strip when the panel opens and grants the current day's reward when the
 * player closes it. On open, Init rebuilds the table of reward sets per day. HandleReward then
 * reads the current day from the save data, picks one of that day's sets and records its index in
 * the save data. SetSprites lays out all seven day slots from those recorded indices. Closing goes
 * through Button_Close, which plays the collect animation on the current slot and, after a delay,
 * lets RewardPlayer grant the chosen set and write the save game.
 */
using UnityEngine;

public class Panel_Daily : Panel
{
	private enum RewardType
	{
		Coins = 0,
		Hearts = 1,
		MiniGame = 2
	}

	private struct Reward
	{
		public RewardType type;
		public int amount;

		public Reward(RewardType type, int amount)
		{
			this.type = type;
			this.amount = amount;
		}
	}

	/// <summary>
	/// A set of rewards granted together; SetRewardSprites has three UI slots, so a set can hold at
	/// most three rewards.
	/// </summary>
	private struct RewardContainer
	{
		public Reward[] rewards;

		public RewardContainer(params Reward[] rewards)
		{
			this.rewards = rewards;
		}
	}

	/// <summary>
	/// Day number read from the save data on open and used as a key into the reward table, so it
	/// must be 1 to 7.
	/// </summary>
	private int currentDay;
	/// <summary>
	/// Index of the chosen set within the current day's list; HandleReward sets it and RewardPlayer
	/// reads it.
	/// </summary>
	private int currentRewardIndex;
	private Transform currentDayTransform;

	/// <summary>
	/// Maps day number to the sets that day may offer; each day has one set, so the random pick in
	/// HandleReward always gives index 0.
	/// </summary>
	private System.Collections.Generic.Dictionary<int , System.Collections.Generic.List<RewardContainer>> rewards = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<RewardContainer>>(); 

	protected override void SDLPanel_OnOpen ()
	{
		GameController.Instance.TrackView("DAILY_REWARD");
		Init();
		HandleReward();
		base.SDLPanel_OnOpen ();
	}

	protected override void SDLPanel_OnClose()
	{
		GameController.Instance.PopTrackedView();
		base.SDLPanel_OnClose();
	}

	/// <summary>
	/// Fills the day table with keys 1 to 7, one list of containers per day. It is emptied first,
	/// as every open fills it again.
	/// </summary>
	private void Init()
	{
		rewards.Clear();
		int i = 1;

		//DAY 1: 50 Coins
		rewards.Add(i, new System.Collections.Generic.List<RewardContainer>());
		rewards[i].Add(new RewardContainer(new Reward(RewardType.Coins, 50)));
		i++;

		//DAY 2: 50 Coins, 1 Heart
		rewards.Add(2, new System.Collections.Generic.List<RewardContainer>());
		rewards[i].Add(new RewardContainer(new Reward(RewardType.Coins, 50), new Reward(RewardType.Hearts, 1)));
		i++;

		//DAY 3: 50 Coins, 2 Hearts
		rewards.Add(3, new System.Collections.Generic.List<RewardContainer>());
		rewards[i].Add(new RewardContainer(new Reward(RewardType.Coins, 50), new Reward(RewardType.Hearts, 1), new Reward(RewardType.Hearts, 1)));
		i++;

		//DAY 4: 80 Coins
		rewards.Add(4, new System.Collections.Generic.List<RewardContainer>());
		rewards[i].Add (new RewardContainer(new Reward(RewardType.Coins, 80)));
		i++;

		//DAY 5: 90 Coins
		rewards.Add(5, new System.Collections.Generic.List<RewardContainer>());
		rewards[i].Add (new RewardContainer(new Reward(RewardType.Coins, 90)));
		i++;

		//DAY 6: 100 Coins
		rewards.Add(6, new System.Collections.Generic.List<RewardContainer>());
		rewards[i].Add (new RewardContainer(new Reward(RewardType.Coins, 100)));
		i++;

		//DAY 7: 125 Coins
		rewards.Add(7, new System.Collections.Generic.List<RewardContainer>());
		rewards[i].Add (new RewardContainer(new Reward(RewardType.Coins, 125)));

	}

	/// <summary>
	/// Runs after Init, because it looks up the table Init fills. Random.Range with ints excludes
	/// the upper bound, so one set per day gives 0. The choice is stored at dailyIndex - 1 so that
	/// SetSprites can draw each day with its saved set.
	/// </summary>
	private void HandleReward()
	{
		currentDay = GameController.Instance.GetSaveDataContainer ().playerSaveData.dailyIndex;
		currentRewardIndex = Random.Range (0, rewards[currentDay].Count);
		GameController.Instance.GetSaveDataContainer ().playerSaveData.dailyRewardIndex[currentDay - 1] = currentRewardIndex;
		SetSprites (currentDay);
	}

	/// <summary>
	/// The current day gets the sphere, is shifted right and is remembered for the animation. Past
	/// days fade to 40% alpha. Future days shift further right, show a question mark and hide their
	/// rewards. Offsets are added to the existing positions, not assigned.
	/// </summary>
	private void SetSprites(int day)
	{
		// This local array shadows the reward table field, which is reached through this.rewards;
		// entry i - 1 holds the saved set index for day i.
		int[] rewards = GameController.Instance.GetSaveDataContainer().playerSaveData.dailyRewardIndex;
		for(int i = 1 ; i < 8 ; i++)
		{
			Transform daily = transform.Find("Background/Day " + i);
			Transform back = daily.Find("Background");
			Transform reward = daily.Find("Rewards");
			Transform mark = daily.Find("QuestionMark");
			daily.Find("Sphere").gameObject.SetActive(i == day);
			back.gameObject.SetActive(i != day);
			mark.gameObject.SetActive(i > day);
			if (i == day)
			{
				daily.localPosition += Vector3.right * 50f;
				reward.localPosition += Vector3.right * 10f;
				this.currentDayTransform = daily;
			}  
			else if (i < day)
			{

				float fadeAlpha = 0.4f;
				back.GetComponent<UISprite>().alpha = fadeAlpha;
				foreach(UISprite sprite in reward.GetComponentsInChildren<UISprite>())
				{
					sprite.alpha = fadeAlpha;
				}


			}            
			else if (i > day)
			{
				daily.localPosition += Vector3.right * 100f;
				reward.gameObject.SetActive(false);
			}

			// Only the current day hides its check mark. The saved index must be valid for that
			// day's list, or the lookup throws.
			SetRewardSprites(reward, this.rewards[i][rewards[i - 1]], i == day);
		}
	}

	private void SetRewardSprites(Transform reward, RewardContainer container, bool activeDay)
	{
		//Set the "check" active
		reward.Find("Check").gameObject.SetActive(!activeDay);

		//Find all objects in the reward UI
		Transform[] rewards = new Transform[3];
		for(int i = 0 ; i < rewards.Length ; i++)
		{
			rewards[i] = reward.Find("Reward" + (i + 1));
			rewards[i].gameObject.SetActive(i < container.rewards.Length);
		}

		//Foreach RewardType, check if it's in the current container. If so, set its object active. Else, disable it.
		string[] names = System.Enum.GetNames (typeof(RewardType));
		for(int i = 0 ; i < container.rewards.Length ; i++)
		{
			for(int j = 0 ; j < names.Length ; j++)
			{
				// Child objects are named after the enum members, which GetNames returns in value
				// order, so position j matches values 0 to 2 and only the icon for the reward's
				// type stays active.
				rewards[i].Find (names[j]).gameObject.SetActive((int)container.rewards[i].type == j);
			}
			rewards[i].Find ("Amount").GetComponent<UILabel>().text = container.rewards[i].amount.ToString();
		}

		// One reward sits at x 0 at full scale. Two sit at 0.75 scale at x -25 and 45. Three sit
		// at 0.7 scale at (-25, 60), (-25, -30) and (45, 15).
		switch(container.rewards.Length)
		{
			case 1:
				rewards[0].localScale = Vector3.one;
				rewards[0].localPosition = new Vector3(0, rewards[0].localPosition.y, rewards[0].localPosition.z);
			break;
			case 2:
				rewards[0].localScale = Vector3.one * 0.75f;
				rewards[0].localPosition = new Vector3(-25, rewards[0].localPosition.y, rewards[0].localPosition.z);
				rewards[1].localScale = Vector3.one * 0.75f;
				// The second slot takes y and z from the first, so both sit on one row.
				rewards[1].localPosition = new Vector3(45, rewards[0].localPosition.y, rewards[0].localPosition.z);
			break;
			case 3:
				rewards[0].localScale = Vector3.one * 0.7f;
				rewards[0].localPosition = new Vector3(-25, 60, rewards[0].localPosition.z);
				rewards[1].localScale = Vector3.one * 0.7f;
				rewards[1].localPosition = new Vector3(-25, -30, rewards[0].localPosition.z);
				rewards[2].localScale = Vector3.one * 0.7f;
				rewards[2].localPosition = new Vector3(45, 15, rewards[0].localPosition.z);
			break;
		}
	}

	/// <summary>
	/// Grants the set chosen at the last opening. Coins restart the HUD counter from the number its
	/// label showed before, and int.Parse throws if that label is not a whole number. The save is
	/// written once, after all rewards.
	/// </summary>
	private void RewardPlayer()
	{
		System.Collections.Generic.List<RewardContainer> containers = this.rewards[currentDay];
		RewardContainer container = containers[currentRewardIndex];

		for(int i = 0 ; i < container.rewards.Length ; i++)
		{
			switch(container.rewards[i].type)
			{
				case RewardType.Coins:
					GameController.Instance.IncrementPlayerCoins(container.rewards[i].amount);
					if(PanelsController.Instance.MenuHUD != null)
					{
						PanelsController.Instance.MenuHUD.StartCounting(int.Parse(PanelsController.Instance.MenuHUD.coinCounterLabel.text));
					}
				break;
				case RewardType.Hearts:
					GameController.Instance.IncrementHearts(container.rewards[i].amount);
					GameController.Instance.AudioController.PlaySound(SoundClip.Heartbeat);
					if(PanelsController.Instance.MenuHUD != null)
					{
						PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
					}
				break;
				case RewardType.MiniGame:
					GameController.Instance.IncrementFreeMinigames(container.rewards[i].amount);
				break;
			}
		}
        GameController.Instance.WriteSaveGame(true);
	}

	private void PlayRewardAnimation()
	{
		currentDayTransform.GetComponent<Animator>().SetTrigger("CollectTrigger");
	}

	public void ClosePanel()
	{
		RewardPlayer();
		PanelsController.Instance.ClosePanel(this);
	}

	public void Button_Close()
	{
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PlayRewardAnimation();
		// The 0.75 s delay lets the collect animation play before the reward is granted and the
		// panel closes. A press within that time replaces the pending ClosePanel, so the reward is
		// granted once.
		CancelInvoke("ClosePanel");
		Invoke("ClosePanel", 0.75f);
	}

	/// <summary>
	/// Back takes the same path as the close button, so the reward is still granted.
	/// </summary>
	public override void Back()
	{
		Button_Close();
	}
}
