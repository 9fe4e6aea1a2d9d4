using System.Collections.Generic;

namespace galrerel
{
	/// <summary>
	/// Reads values of a module's backend data.
	/// </summary>
	public class Utility
	{
		public static string GetStringProperty(string key, Dictionary<string, string> properties, string defaultValue = null)
		{
			string value;
			if (properties.TryGetValue(key, out value)) {
				return value;
			}
			return defaultValue;
		}

		/// <summary>
		/// The default also stands for a value that is not an integer.
		/// </summary>
		public static int GetIntegerProperty(string key, Dictionary<string, string> properties, int defaultValue)
		{
			int value;
			return int.TryParse(GetStringProperty(key, properties), out value) ? value : defaultValue;
		}
	}
}
