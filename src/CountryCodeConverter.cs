/*
 * Turns a database item's stored country number into the name of a country-code enum value.
 * Continent 1 uses the European enum and 2 the American one; other continents give an empty string
 * or null.
 */
using System;



public static class CountryCodeConverter
{
	public static string Get (DBItem item)
	{
		if (item == null)
			return string.Empty;

		switch (item.subcategory) {
		case 1:	return ((CountryCodeEurope)item.GetItemType().country).ToString();
		case 2:	return ((CountryCodeAmerica)item.GetItemType().country).ToString();
		default:	return string.Empty;
		}
	}

	public static string[] ContinentToString(int continent)
	{
		switch (continent)
		{
		case 1:	return  System.Enum.GetNames(typeof(CountryCodeEurope));
		case 2:	return  System.Enum.GetNames(typeof(CountryCodeAmerica));
		default: 	return null;
		}
	}
}
