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
