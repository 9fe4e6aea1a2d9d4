/// <summary>
/// Holds static price and value tables per upgradeable, indexed by upgrade level. The price at a
/// level is the cost of the next purchase, so the number of prices is the number of steps. Each
/// value table has exactly one entry more, so every level from 0 up to the step count has a value.
/// Levels -2 and -1 are read as 0 for lookups. CanAfford refuses -2 and maxed levels, and
/// BuyableCount counts items at -1.
/// </summary>
public static class UpgradeContainer {
    /// <summary>
    /// Surf, for example, has five prices for levels 0 to 4 and six values for levels 0 to 5.
    /// </summary>
    static int[] Surf_UpgradePrices      = new int[] {1500, 4800,  6000, 7200, 7800  };
    static float[] Surf_UpgradeValues    = new float[] {10f, 15f, 20f, 25f, 30f, 32.5f   };
    static int[] Boost_UpgradePrices    = new int[] {3000, 9600, 12000, 15000, 18000};
    static float[] Boost_UpgradeValues  = new float[] {5f, 6f, 8f, 10f, 12f, 14f};
    static int[] Boat_UpgradePrices     = new int[] {1500, 4500, 5100, 5500, 6000};
    static float[] Boat_UpgradeValues   = new float[] {20, 25, 30, 35, 37.5f, 40f  };
    static int[] Magnet_UpgradePrices   = new int[] {1800, 5400, 6500, 7600, 8200 };
    static float[] Magnet_UpgradeValues = new float[] {15f, 20f, 25f, 30f, 35f, 37.5f };
    static int[] Jump_UpgradePrices     = new int[] {2000, 7200, 9600, 12000};
    static float[] Jump_UpgradeValues   = new float[] {1f, 2f, 3f, 4f, 5f    };
    static int[] Revive_UpgradePrices   = new int[] {3500, 6300};
    static float[] Revive_UpgradeValues = new float[] {1f, 2f, 3f};

    static int[] Balloon_UpgradePrices = new int[] { 1400, 4500, 5600, 8000, 8600 };
    static float[] Balloon_UpgradeValues = new float[] { 10f, 12f, 15f, 19f, 23, 27 };
    static int[] DoubleCoin_UpgradePrices = new int[] { 1600, 4800, 5900, 6800, 7500 };
    static float[] DoubleCoin_UpgradeValues = new float[] { 15f, 20f, 25f, 30f, 35f, 37.5f };
    static int[] Stone_UpgradePrices = new int[] { 1500, 4300, 6400, 7500, 8100 };
    static float[] Stone_UpgradeValues = new float[] { 15, 22.5f, 30f, 32.5f, 35f, 40f };

    /// <summary>
    /// Maps -2 and -1 to level 0, so an item not yet opened shows its first price. An upgradeable
    /// without a table gives -1.
    /// </summary>
    public static int GetPrice(GameController.Upgradeable upgradeable, int grade)
    {
        grade = grade == -2 || grade == -1 ? 0 : grade;
        int[] prices = GetPriceArray(upgradeable);
        // grade must be below prices.Length; Revive, for example, accepts only 0 or 1. CanAfford
        // checks GetSteps before calling this method.
        return (prices == null) ? -1 : prices[grade];
    }

    public static bool CanAfford(GameController.Upgradeable upgradeable)
    {
        // The level comes from GameController, where -2 and -1 are special states, not purchase
        // counts.
        int upgradeLevel = GameController.Instance.GetPowerupUpgradeLevel(upgradeable);

        if (upgradeLevel == -2) return false;
        // A level equal to the step count means every purchase is made, for example Jump at 4.
        if (upgradeLevel >= GetSteps(upgradeable)) return false;//have all already
        int price = GetPrice(upgradeable, upgradeLevel);
        // For example, Boost at level 1 costs 9600, so 9600 coins is enough and 9599 is not.
        if (price <= GameController.Instance.GetPlayerCoins()) return true;
        return false;
    }

    /// <summary>
    /// Counts how many of the eight listed upgradeables are at -1. UpgradeableItem shows its
    /// NewUnlocked indicator for that level and sets it to 0 when the row is opened or upgraded.
    /// </summary>
    public static int BuyableCount()
    {
        int ret = 0;

        ret += (GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.Balloon) == -1) ? 1 : 0;
        ret += (GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.Boost) == -1) ? 1 : 0;
        ret += (GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.DoubleCoin) == -1) ? 1 : 0;
        ret += (GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.Jump) == -1) ? 1 : 0;
        ret += (GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.Magnet) == -1) ? 1 : 0;
        ret += (GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.Revive) == -1) ? 1 : 0;
        ret += (GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.Surf) == -1) ? 1 : 0;
        ret += (GameController.Instance.GetPowerupUpgradeLevel(GameController.Upgradeable.Stone) == -1) ? 1 : 0;

        return ret;
    }
    /// <summary>
    /// Magnet at -1 or 0 gives 15 and at 5 gives 37.5. Upgradeables without a table give -1.
    /// </summary>
    public static float GetValues(GameController.Upgradeable upgradeable, int grade)
    {
        grade = grade == -2 || grade == -1 ? 0 : grade;

        float[] values = GetValuesArray(upgradeable);
        return (values == null) ? -1 : values[grade];
    }

    /// <summary>
    /// The step count equals the number of prices, for example 5 for Surf and 2 for Revive; it is
    /// -1 when no table exists.
    /// </summary>
    public static int GetSteps(GameController.Upgradeable upgradeable) {
        int[] prices = GetPriceArray(upgradeable);
        return (prices == null) ? -1 : prices.Length;
    }

    /// <summary>
    /// Upgradeables without a case return null, which GetPrice, GetValues and GetSteps turn into
    /// -1.
    /// </summary>
    private static int[] GetPriceArray(GameController.Upgradeable upgradeable)
    {
        switch(upgradeable) {
        case GameController.Upgradeable.Boat:
            return Boat_UpgradePrices;
        case GameController.Upgradeable.Boost:
            return Boost_UpgradePrices;
        case GameController.Upgradeable.Jump:
            return Jump_UpgradePrices;
        case GameController.Upgradeable.Magnet:
            return Magnet_UpgradePrices;
        case GameController.Upgradeable.Revive:
            return Revive_UpgradePrices;
        case GameController.Upgradeable.Surf:
            return Surf_UpgradePrices;
        case GameController.Upgradeable.Balloon:
            return Balloon_UpgradePrices;
        case GameController.Upgradeable.DoubleCoin:
            return DoubleCoin_UpgradePrices;
        case GameController.Upgradeable.Stone:
            return Stone_UpgradePrices;
        default:
            return null;
        }
    }

    /// <summary>
    /// Has the same cases as GetPriceArray, so each price table stays paired with its value table.
    /// </summary>
    private static float[] GetValuesArray(GameController.Upgradeable upgradeable) {
        switch(upgradeable) {
        case GameController.Upgradeable.Boat:
            return Boat_UpgradeValues;
        case GameController.Upgradeable.Boost:
            return Boost_UpgradeValues;
        case GameController.Upgradeable.Jump:
            return Jump_UpgradeValues;
        case GameController.Upgradeable.Magnet:
            return Magnet_UpgradeValues;
        case GameController.Upgradeable.Revive:
            return Revive_UpgradeValues;
        case GameController.Upgradeable.Surf:
            return Surf_UpgradeValues;
        case GameController.Upgradeable.Balloon:
            return Balloon_UpgradeValues;
        case GameController.Upgradeable.DoubleCoin:
            return DoubleCoin_UpgradeValues;
        case GameController.Upgradeable.Stone:
            return Stone_UpgradeValues;
        default:
            return null;
        }
    }


}
