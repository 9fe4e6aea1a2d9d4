/// General Enumerations, only do NOT update enums inside them, 
/// only add new enums at the end of the existing ones, new sections must be added too
public class Common
{
    /// <summary>
    /// The numeric value is the database category id, so it must not be renumbered.
    /// </summary>
    public enum DBCategoryIds
    {
        WorldMapLevel = 4
    }
}
/// <summary>
/// Values are implicit positions; following the rule above, add new countries only at the end.
/// </summary>
public enum CountryCodeAmerica
{
	America		,
	Canada		,
	Mexico		,
	Cuba		,
	Greenland	,
	Hawaii		,
}
public enum CountryCodeEurope
{
	Scotland    ,
	Ireland     ,
	England     ,
	Netherlands ,
	France      ,
	Portugal    ,
	Germany     ,
	Spain       ,
	Switzerland ,
	Monaco      ,
	Denmark     ,
	Austria     ,
	Italy       ,
	Serbia      ,
	Macedonia   ,
	Greece      ,
	Turkey      ,
	Romania     ,
	Ukraine     ,
	Belarus     ,
	Poland      ,
	Finland     ,
	Sweden      ,
	Norway      ,
	Iceland     ,
	Belgium     ,
	Sicily      ,
	Cyprus      ,
	Bulgaria    ,
	Hungary     ,
	Slovakia    ,
	Czechia     ,
	Latvia      ,
	SanMarino   ,
	Corsica     ,
}
/// <summary>
/// Database category ids for the code that passes them as plain ints.
/// </summary>
public static class CATEGORY
{
	public const int WORLDS = (int)Common.DBCategoryIds.WorldMapLevel;
}
public static class ObjectCategory
{
	public const int LEVELOBJECT = 0;
	public const int PROP = 3;
}
public enum ShopCategoryList
{
	Character = 2
}
/// <summary>
/// The customization sub-categories whose items character creation won't take off: the hats and
/// trinkets (the shop's own check, 5, 7, 8 and 10, is its tops and pants).
/// </summary>
public enum Subcategory
{
	UniHat = 1,
	FemaleHat = 11,
	MaleHat = 12,
	Trinket = 13
}
/// <summary>
/// The ShoppedItemClass.status of an item the player owns.
/// </summary>
public enum ItemStatus
{
	EQUIPPED = (int)ShopItemState.Bought
}
/// <summary>
/// TYPE_BOAT and TYPE_SURF are compared with the current power-up (StateSwitcher.PowerUps), the
/// mushroom with the upgraded item (GameController.Upgradeable.Boost).
/// </summary>
public enum BoosterType
{
	TYPE_MUSHROOM = (int)GameController.Upgradeable.Boost,
	TYPE_BOAT = (int)StateSwitcher.PowerUps.Boat,
	TYPE_SURF = (int)StateSwitcher.PowerUps.Surfing
}
