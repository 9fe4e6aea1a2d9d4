/*
 * Animates a mission reward on the level score screen and then grants it through GameController.
 * Init must run first, because it caches the Overlay/Grid children and the tweens that every other
 * method uses. ShowReward arms a timer-driven state machine that Update advances: after the given
 * delay it shows the matching icon and fades it in, 0.55 s later it flies the grid to a
 * world-space destination while shrinking it, and 0.65 s after that it applies the reward.
 * SetRewardVisible shows the icon straight away with no flight and no reward.
 */
using System;
using UnityEngine;

public class LevelScoreRewards : MonoBehaviour
{
    /// <summary>
    /// rewardAmount is parsed according to the type: comma-separated item IDs for Item, a powerup
    /// number for Powerup, and an integer for Hearts and Coins. Minigame ignores it.
    /// </summary>
    public struct RewardStruct
    {
        public MissionRewardTypes rewardType;
        public string rewardAmount;
        public Vector3 flyDestination;
    }

    private enum States
    {
        Idle,
        Show,
        Fly,
        ApplyReward
    }

    private LevelScoreRewards.States state;
    private Transform myTransform;
    private Transform overlay;
    private Transform gridTransform;
    private UITweener Cross1;
    private UITweener Cross2;
    private GameObject Coins;
    private GameObject Hearts;
    private GameObject Item;
    private GameObject Powerup;
    private GameObject Minigame;
    private Vector3 rewardOrigPosition;
    private Vector3 destination;
    /// <summary>
    /// Counts down in unscaled time. Update does nothing while it is exactly 0, so a ShowReward
    /// delay of 0 never starts the sequence.
    /// </summary>
    private float rewardTimer;
    /// <summary>
    /// Makes Init run its lookups only once; later calls return at once.
    /// </summary>
    private bool init;
    private TweenAlpha alpheTween;
    private LevelScoreRewards.RewardStruct rewardStruct;

    public void Init()
    {
        if (!this.init)
        {
            this.state = LevelScoreRewards.States.Idle;
            this.rewardTimer = 0f;
            this.myTransform = base.transform;
            // Needs the hierarchy Overlay/Grid/{Coins, Hearts, Item, Powerup, Minigame} and
            // Overlay/Cross/1 and Overlay/Cross/2, each Cross child carrying a TweenFillAmount.
            this.overlay = this.myTransform.Find("Overlay");
            this.gridTransform = this.overlay.Find("Grid");
            this.Coins = this.gridTransform.Find("Coins").gameObject;
            this.Hearts = this.gridTransform.Find("Hearts").gameObject;
            this.Item = this.gridTransform.Find("Item").gameObject;
            this.Powerup = this.gridTransform.Find("Powerup").gameObject;
            this.Minigame = this.gridTransform.Find("Minigame").gameObject;
            this.Cross1 = this.overlay.Find("Cross/1").transform.GetComponent<TweenFillAmount>();
            this.Cross2 = this.overlay.Find("Cross/2").transform.GetComponent<TweenFillAmount>();
            // Kept so that the grid can be put back after the fly tween has moved and shrunk it.
            this.rewardOrigPosition = this.gridTransform.localPosition;
            this.overlay.gameObject.SetActive(false);
            this.alpheTween = base.GetComponent<TweenAlpha>();
            this.init = true;
        }
    }

    private void Update()
    {
        if (this.rewardTimer != 0f)
        {
            // NGUI's RealTime delta ignores Time.timeScale, so the sequence also runs while the
            // game is paused.
            this.rewardTimer -= RealTime.deltaTime;
            if (this.rewardTimer <= 0f)
            {
                // When the sequence ends the timer stays negative and is never set back to 0, so
                // every later frame lands in the Idle case until ShowReward re-arms it.
                switch (this.state)
                {
                    case LevelScoreRewards.States.Show:
                        this.overlay.gameObject.SetActive(true);
                        base.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                        this.gridTransform.localPosition = this.rewardOrigPosition;
                        this.gridTransform.localScale = Vector3.one;
                        this.SetCorrectReward();
                        this.alpheTween.ResetToBeginning();
                        this.alpheTween.PlayForward();
                        this.state = LevelScoreRewards.States.Fly;
                        this.rewardTimer = 0.55f;
                        break;
                    case LevelScoreRewards.States.Fly:
                        {
                            TweenPosition positionTween = this.gridTransform.GetComponent<TweenPosition>();
                            // worldSpace is true, so the flight starts from the grid's current
                            // world position and ends at flyDestination.
                            positionTween.from = this.gridTransform.position;
                            positionTween.to = this.destination;
                            positionTween.duration = 0.75f;
                            positionTween.worldSpace = true;
                            // Stops the overlay's hover motion so that it does not move during the
                            // flight.
                            this.Hover(false);
                            positionTween.ResetToBeginning();
                            positionTween.PlayForward();
                            TweenScale scaleTween = this.gridTransform.GetComponent<TweenScale>();
                            scaleTween.from = this.gridTransform.localScale;
                            scaleTween.to = Vector3.zero;
                            scaleTween.delay = 0.2f;
                            // The shrink starts 0.2 s in and lasts 0.55 s, so it ends with the
                            // 0.75 s move.
                            scaleTween.duration = positionTween.duration - scaleTween.delay;
                            scaleTween.ResetToBeginning();
                            scaleTween.PlayForward();
                            this.state = LevelScoreRewards.States.ApplyReward;
                            // 0.65 s, so the reward is granted 0.1 s before the flight ends.
                            this.rewardTimer = positionTween.duration - 0.1f;
                            break;
                        }
                    case LevelScoreRewards.States.ApplyReward:
                        this.ApplyReward();
                        this.state = LevelScoreRewards.States.Idle;
                        break;
                    case LevelScoreRewards.States.Idle:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Only turns on the matching icon and never turns others off, so callers deactivate all five
    /// first. Reposition then lays out the active icons.
    /// </summary>
    private void SetCorrectReward()
    {
        switch (this.rewardStruct.rewardType)
        {
            case MissionRewardTypes.Item:
                this.Item.SetActive(true);
                this.Item.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
                break;
            case MissionRewardTypes.Powerup:
                this.Powerup.SetActive(true);
                this.Powerup.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
                break;
            case MissionRewardTypes.Minigame:
                this.Minigame.SetActive(true);
                this.Minigame.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
                break;
            case MissionRewardTypes.Hearts:
                this.Hearts.SetActive(true);
                this.Hearts.transform.FindChild("Label").GetComponent<UILabel>().text = this.rewardStruct.rewardAmount.ToString();
                break;
            case MissionRewardTypes.Coins:
                this.Coins.SetActive(true);
                this.Coins.transform.FindChild("Label").GetComponent<UILabel>().text = this.rewardStruct.rewardAmount.ToString();
                break;
        }
        this.gridTransform.GetComponent<UIGrid>().Reposition();
    }

    private void ApplyReward()
    {
        switch (this.rewardStruct.rewardType)
        {
            case MissionRewardTypes.Item:
            {
                // For example, "3,7" adds items 3 and 7 as New and sends one ItemsUnlocked message
                // for each. An empty or non-numeric entry makes int.Parse throw.
                string[] itemIds = this.rewardStruct.rewardAmount.Split(new char[]
                {
                    ','
                });
                for (int i = 0; i < itemIds.Length; i++)
                {
                    GameController.Instance.AddShoppedItem(int.Parse(itemIds[i]), ShopItemState.New);
                    HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.ItemsUnlocked, new object[0]));
                }
                PanelsController.Instance.LevelScore.UpdateBackstageButton();
                break;
            }
            case MissionRewardTypes.Powerup:
                // The number is mapped through GetGCUpgradeableEnum and passed with -1.
                GameController.Instance.SetPowerupUpgradeLevel(this.GetGCUpgradeableEnum(int.Parse(this.rewardStruct.rewardAmount)), -1);
                PanelsController.Instance.LevelScore.UpdateBackstageButton();
                break;
            case MissionRewardTypes.Minigame:
                // Always grants one free minigame, whatever rewardAmount holds.
                GameController.Instance.IncrementFreeMinigames(1);
                break;
            case MissionRewardTypes.Hearts:
                GameController.Instance.IncrementHearts(int.Parse(this.rewardStruct.rewardAmount));
                if (PanelsController.Instance.MenuHUD != null)
                {
                    PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
                }
                break;
            case MissionRewardTypes.Coins:
            {
                int coins = int.Parse(this.rewardStruct.rewardAmount);
                GameController.Instance.IncrementPlayerCoins(coins);
                if (PanelsController.Instance.MenuHUD != null)
                {
                    // The counter starts from the balance before the reward: with 500 coins and a
                    // reward of 50 the total becomes 550, and counting starts at 500.
                    PanelsController.Instance.MenuHUD.StartCounting(GameController.Instance.GetPlayerCoins() - coins);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Maps the numbers 1, 2, 3, 4, 6, 7 and 9 to upgradeables; any other number gives NULL.
    /// </summary>
    private GameController.Upgradeable GetGCUpgradeableEnum(int powerup)
    {
        switch (powerup)
        {
            case 1:
                return GameController.Upgradeable.Balloon;
            case 2:
                return GameController.Upgradeable.Boat;
            case 3:
                return GameController.Upgradeable.Boost;
            case 9:
                return GameController.Upgradeable.Stone;
            case 4:
                return GameController.Upgradeable.Surf;
            case 7:
                return GameController.Upgradeable.DoubleCoin;
            case 6:
                return GameController.Upgradeable.Magnet;
            default:
                return GameController.Upgradeable.NULL;
        }
    }

    /// <summary>
    /// Each of the five icon objects must carry a UISprite.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        this.Coins.GetComponent<UISprite>().alpha = alpha;
        this.Hearts.GetComponent<UISprite>().alpha = alpha;
        this.Item.GetComponent<UISprite>().alpha = alpha;
        this.Powerup.GetComponent<UISprite>().alpha = alpha;
        this.Minigame.GetComponent<UISprite>().alpha = alpha;
    }

    /// <summary>
    /// Shows the reward at its rest position at once. It leaves state, timer and destination
    /// untouched, so a sequence already running carries on.
    /// </summary>
    public void SetRewardVisible(LevelScoreRewards.RewardStruct rewardStruct)
    {
        base.gameObject.SetActive(true);
        this.SetAlpha(1f);
        this.overlay.gameObject.SetActive(true);
        this.rewardStruct = rewardStruct;
        this.gridTransform.localPosition = this.rewardOrigPosition;
        this.gridTransform.localScale = Vector3.one;
        this.Coins.SetActive(false);
        this.Hearts.SetActive(false);
        this.Item.SetActive(false);
        this.Powerup.SetActive(false);
        this.Minigame.SetActive(false);
        this.SetCorrectReward();
    }

    public void Hover(bool hover)
    {
        this.overlay.GetComponent<TweenPosition>().enabled = hover;
    }

    public void CrossReward()
    {
    }

    /// <summary>
    /// Hides the cross container and rewinds both fill tweens.
    /// </summary>
    public void ResetCross()
    {
        this.Cross1.transform.parent.gameObject.SetActive(false);
        this.Cross1.ResetToBeginning();
        this.Cross2.ResetToBeginning();
    }

    /// <summary>
    /// Hides every icon and arms the Show state. The icon is chosen later, when the delay runs out
    /// in Update.
    /// </summary>
    public void ShowReward(LevelScoreRewards.RewardStruct rewardStruct, float delay)
    {
        base.gameObject.SetActive(true);
        this.rewardStruct = rewardStruct;
        this.destination = rewardStruct.flyDestination;
        this.Coins.SetActive(false);
        this.Hearts.SetActive(false);
        this.Item.SetActive(false);
        this.Powerup.SetActive(false);
        this.Minigame.SetActive(false);
        this.state = LevelScoreRewards.States.Show;
        this.rewardTimer = delay;
    }
}
