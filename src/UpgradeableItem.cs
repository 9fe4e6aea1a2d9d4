/*
 * Drives one row of the upgrade shop for a single upgradeable. Awake fills in the labels and icon
 * and finds the NewUnlocked indicator. OnEnable and Start then sync the row's visibility,
 * indicator, price and level bar with the saved level. Upgrade opens a confirmation popup whose
 * answer comes back through PopupResult; PopupResult either opens the coin offers or calls
 * DoUpgrade, which spends coins, raises the level and refreshes the row. The info text folds and
 * unfolds through a play tween, and PanelsController collapses the other rows when this one opens.
 * Level -2 hides the row, and level -1 shows the indicator until the row is opened or upgraded.
 */
using UnityEngine;
using galrerel;

public class UpgradeableItem : MonoBehaviour
{
    [SerializeField]
    private GameController.Upgradeable MyUpgradeable;
    [SerializeField]
    private UpgradeBar upgradeBar;
    [SerializeField]
    private UILabel priceLabel;
    [SerializeField]
    private UILabel Description;
    [SerializeField]
    private UILabel DescriptionText;
    [SerializeField]
    private UISprite Icon;
    [SerializeField]
    private UIPlayTween InfoTextToggle;
    [SerializeField]
    private NewUnlockedIndicator UnlockedIndicator;
    /// <summary>
    /// Read by FinishedFoldUnfoldTween and guarded by UnfoldText and FoldText so that each fold and
    /// unfold happens only once.
    /// </summary>
    public bool isExpanded = false;

    /// <summary>
    /// Refreshes the row each time it is enabled, in instant mode so the maxed checkmark does not
    /// replay its tween.
    /// </summary>
    private void OnEnable()
    {
        SetPrice(true);
    }

    /// <summary>
    /// Awake runs before OnEnable and Start, so UnlockedIndicator is already found when SetPrice
    /// first uses it.
    /// </summary>
    private void Awake()
    {
        SetTextsAndIcon();
    }

    public void FinishedFoldUnfoldTween()
    {
        // The hidden text is turned off only when the row is collapsed, so calling this after an
        // unfold leaves the text showing.
        if (!isExpanded)
        {
            transform.Find("BG/InfoText/HiddenText").gameObject.SetActive(false);
        }
    }
    
    private void Start() {
        // The bar receives the total step count and the current saved level.
        upgradeBar.SetBar(GameController.Instance.GetUpgradeSteps (MyUpgradeable), GameController.Instance.GetPowerupUpgradeLevel(MyUpgradeable));
        
        SetPrice(true);
    }
    
    /// <summary>
    /// Returns false when the row is maxed or the coins are short. For example, 1000 coins against
    /// a price of 1500 returns false.
    /// </summary>
    public bool CanAffordUpgrade() {
        if (GameController.Instance.GetPowerupUpgradeLevel(MyUpgradeable) >= GameController.Instance.GetUpgradeSteps(MyUpgradeable)) {
            return false;
        }
        if (GameController.Instance.GetPlayerCoins() < GameController.Instance.GetUpgradePrice(MyUpgradeable)) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Passes false, so the click sound plays when unfolding.
    /// </summary>
    public void ToogleTextClicked()
    {
        if (isExpanded)
            FoldText(false);
        else
            UnfoldText(false);
    }

    public void ToogleText(bool noSound = true)
    {
    }

    public void UnfoldText(bool noSound = true)
    {
        // The guard makes a repeat call harmless and keeps the toggle's scale flip paired with the
        // fold.
        if (isExpanded)
            return;
        isExpanded = true;
        if (!noSound)
            AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        transform.Find("BG/InfoText/HiddenText").gameObject.SetActive(true);
        // The first opening turns -1 into 0. This hides the new indicator and removes the item
        // from UpgradeContainer.BuyableCount.
        if (GameController.Instance.GetPowerupUpgradeLevel(MyUpgradeable) == -1)
        {
            if (UnlockedIndicator.IsVisible())
            {
                UnlockedIndicator.Show(false, false);
            }
            GameController.Instance.SetPowerupUpgradeLevel(MyUpgradeable, 0);
        }
        // Collapses the other rows so that only this one is expanded.
        PanelsController.Instance.Upgrade.FoldOthers(this);
        InfoTextToggle.HG_TriggerPlay(true);
        // Flipping the y scale on every unfold and fold turns the toggle upside down; the
        // isExpanded guards keep the flips alternating.
        InfoTextToggle.transform.localScale = Vector3.Scale(InfoTextToggle.transform.localScale, new Vector3(1, -1, 1));
    }

    /// <summary>
    /// Does not hide the text itself; FinishedFoldUnfoldTween turns it off once the row is
    /// collapsed. The noSound argument is not used here.
    /// </summary>
    public void FoldText(bool noSound = true)
    {
        if (!isExpanded)
            return;
        isExpanded = false;
        InfoTextToggle.HG_TriggerPlay(false);
        InfoTextToggle.transform.localScale = Vector3.Scale(InfoTextToggle.transform.localScale, new Vector3(1, -1, 1));
    }

    private void SetTextsAndIcon()
    {
        // Replaces any serialized indicator with the NewUnlocked child of the icon's parent.
        UnlockedIndicator = Icon.transform.parent.Find("NewUnlocked").GetComponent<NewUnlockedIndicator>();
        // The labels receive T_ key strings, the same form that Upgrade passes through
        // Language.Get.
        switch (MyUpgradeable)
        {
            case GameController.Upgradeable.Balloon:
                Description.text = "T_UPGRADES_BALLOON";
                DescriptionText.text = "T_UPGRADES_BALLOON_TEXT";
                Icon.spriteName = "spr_CollectBalloon2";
                Icon.GetAtlasSprite();
                break;
            case GameController.Upgradeable.Boat:
                Description.text = "T_UPGRADES_BOAT";
                DescriptionText.text = "T_UPGRADES_BOAT_TEXT";
                Icon.spriteName = "spr_CollectBoat01";
                Icon.GetAtlasSprite();                
                break;
            case GameController.Upgradeable.Boost:
                Description.text = "T_UPGRADES_BOOST";
                DescriptionText.text = "T_UPGRADES_BOOST_TEXT";
                Icon.spriteName = "spr_CollectBoost";
                Icon.GetAtlasSprite();
                break;
            case GameController.Upgradeable.DoubleCoin:
                Description.text = "T_UPGRADES_DOUBLECOINS";
                DescriptionText.text = "T_UPGRADES_DOUBLECOINS_TEXT";
                Icon.spriteName = "spr_CollectDoubleCoinl";
                Icon.GetAtlasSprite();
                break;
            case GameController.Upgradeable.Jump:
                Description.text = "T_UPGRADE_JUMP";
                DescriptionText.text = "T_UPGRADE_JUMP_TEXT";
                Icon.spriteName = "spr_Upgrades_DoubleJump01";
                Icon.GetAtlasSprite();
                break;
            case GameController.Upgradeable.Magnet:
                Description.text = "T_UPGRADES_MAGNET";
                DescriptionText.text = "T_UPGRADES_MAGNET_TEXT";
                Icon.spriteName = "spr_CollectMagnet";
                Icon.GetAtlasSprite();
                break;
            case GameController.Upgradeable.Revive:
                Description.text = "T_UPGRADES_HEARTS";
                DescriptionText.text = "T_UPGRADES_HEARTS_TEXT";
                Icon.spriteName = "spr_Upgrades_Revive01";
                Icon.GetAtlasSprite();
                break;
            case GameController.Upgradeable.Surf:
                Description.text = "T_UPGRADES_SURFBOARD";
                DescriptionText.text = "T_UPGRADES_SURFBOARD_TEXT";
                Icon.spriteName = "spr_CollectSurfboard01";
                Icon.GetAtlasSprite();
                break;
        }
    }

    /// <summary>
    /// A declined popup does nothing. The coins are checked again when the player confirms, and if
    /// they are short the coin offers panel opens instead of the purchase.
    /// </summary>
    public void PopupResult(bool result) {
        if (result) {
            if (GameController.Instance.GetPlayerCoins() < GameController.Instance.GetUpgradePrice(MyUpgradeable)) {
                PanelsController.Instance.Offers.SetShownItems(Panel_Offers.Items.Coins);
                PanelsController.Instance.OpenPanel(PanelsController.Instance.Offers);
            } else {
                DoUpgrade ();
            }
        }
    }

    private void DoUpgrade() {
        // The coin deduction and the expense report both read the price before the level is raised
        // below.
        GameController.Instance.SetPlayerCoins (GameController.Instance.GetPlayerCoins () - GameController.Instance.GetUpgradePrice (MyUpgradeable));
        PanelsController.Instance.MenuHUD.UpdateCoinLabel();

        HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.Expenses,
                                                                GameController.Instance.GetUpgradePrice(MyUpgradeable)));

        // For example, a purchase from level 0 stores 1 and sends the first-level achievement. A
        // purchase that reaches the step count, such as Revive going from 1 to 2, sends the
        // max-level achievement with the upgradeable's id. Because of the else, a single-step item
        // going from 0 to 1 sends only the first one.
        int grade = GameController.Instance.GetPowerupUpgradeLevel (MyUpgradeable);
        GameController.Instance.SetPowerupUpgradeLevel (MyUpgradeable, grade + 1);
        upgradeBar.SetLevel (grade + 1);
        AudioController.Instance.PlaySound(SoundClip.BuyUpgrade);

        TrackEvent(grade + 1);

        if (grade == 0)
            AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo (AchievementInfo.AchievementSendInfo.Target.FirstLevelUpgrade, null));
        else if (grade + 1 >= GameController.Instance.GetUpgradeSteps(MyUpgradeable))
            AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo (AchievementInfo.AchievementSendInfo.Target.MaxLevelUpgrade, (int)MyUpgradeable));

        // Not instant, so reaching the maximum plays the checkmark tween.
        SetPrice ();
    }
    
    /// <summary>
    /// Builds a label such as MAGNET_LEVEL_3 for a purchase that brought Magnet to level 3.
    /// </summary>
    private void TrackEvent(int upgradeLevel) {
        string eventName = string.Empty;
        switch (MyUpgradeable) {
        case GameController.Upgradeable.Balloon:
            eventName = "BALLOON";
            break;
        case GameController.Upgradeable.Boat:
            eventName = "BOAT";
            break;
        case GameController.Upgradeable.Boost:
            eventName = "BOOST";
            break;
        case GameController.Upgradeable.DoubleCoin:
            eventName = "DOUBLECOIN";
            break;
        case GameController.Upgradeable.Jump:
            eventName = "JUMP";
            break;
        case GameController.Upgradeable.Magnet:
            eventName = "MAGNET";
            break;
        case GameController.Upgradeable.Revive:
            eventName = "HEARTS";
            break;
        case GameController.Upgradeable.Surf:
            eventName = "SURF";
            break;
        }
        GameController.Instance.TrackEvent("PURCHASE", "UPGRADES", eventName + "_LEVEL_" + upgradeLevel);
    }
    
    public void Upgrade(){
        // A maxed row ignores the press, so no popup or sound follows.
        if (GameController.Instance.GetPowerupUpgradeLevel (MyUpgradeable) >= GameController.Instance.GetUpgradeSteps (MyUpgradeable)) {
            return;
        }
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.OpenPanel(PanelsController.Instance.PopUp);
        var popup = (Panel_Popup)PanelsController.Instance.PopUp;
        // PopupResult receives the player's answer later; this method does not wait for it.
        popup.Init(new Panel_Popup.ButtonResult(this.PopupResult), Language.Get("T_CONFIRMATION"));
        
        // Marks the row as seen even if the popup is then declined, which clears the new indicator
        // the same way UnfoldText does.
        if (GameController.Instance.GetPowerupUpgradeLevel (MyUpgradeable) == -1)
        {
            if (UnlockedIndicator.IsVisible())
            {
                UnlockedIndicator.Show(false, false);
            }
            GameController.Instance.SetPowerupUpgradeLevel (MyUpgradeable, 0);

        }
    }

    private void SetPrice (bool instant= false) {

        // Level -2 hides the whole row. It is reactivated below once the level changes.
        if (GameController.Instance.GetPowerupUpgradeLevel (MyUpgradeable) == -2) {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        // The indicator is shown only when not already visible, so it is not restarted on every
        // refresh.
        if (GameController.Instance.GetPowerupUpgradeLevel(MyUpgradeable) == -1)
        {
            if (!UnlockedIndicator.IsVisible())
            {
                UnlockedIndicator.Show(true, true);
            }
        }
        else
        {
            UnlockedIndicator.Show(false, true);
        }

        // A maxed row switches to a finished look: the checkmark, a grey box sprite and no price
        // label.
        if (GameController.Instance.GetPowerupUpgradeLevel (MyUpgradeable) >= GameController.Instance.GetUpgradeSteps (MyUpgradeable)) {
            GameObject checkmark = priceLabel.transform.parent.Find ("Checkmark").gameObject;
            checkmark.SetActive (true);

            priceLabel.transform.parent.GetComponent<UISprite> ().spriteName = "spr_BoxBuy_Grey01";

            if (!instant)
                checkmark.GetComponent <UITweener> ().PlayForward ();

            // Removing the collider stops the box from taking further clicks. The null checks let
            // this branch run again on later refreshes after the collider and coin icon are gone.
            if (priceLabel.transform.parent.GetComponent <BoxCollider> () != null) {
                Destroy (priceLabel.transform.parent.GetComponent <BoxCollider> ());

            }
            priceLabel.enabled = false;

            if (priceLabel.transform.parent.Find ("CoinIcon") != null) {
                Destroy (priceLabel.transform.parent.Find ("CoinIcon").gameObject);
            }
            
            
        } else {
            // A row that is not maxed only updates its price text.
            priceLabel.text = GameController.Instance.GetUpgradePrice (MyUpgradeable).ToString ();
        }
    }
    
    /// <summary>
    /// Returns the raw saved level, including the special values -2 and -1.
    /// </summary>
    public int GetUpgradeLevelFromSavegame(){
        return GameController.Instance.GetPowerupUpgradeLevel (MyUpgradeable);
    }
}
