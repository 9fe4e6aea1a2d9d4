using System;
using System.Collections.Generic;
using UnityEngine;

namespace galrerel
{
	/// <summary>
	/// The localization table: a text resource of tab-separated lines, the first "KEY" and the
	/// language codes of its columns, then one key and its texts per line. Texts come from the
	/// column of the current locale, else from the first column.
	/// </summary>
	public class Language
	{
		public class Locale
		{
			public string LanguageCode;
		}

		public static Locale currentLocale;

		private static Dictionary<string, string> texts = new Dictionary<string, string>();

		/// <summary>
		/// The locale is the forced language code, else the platform's language, reduced to its
		/// language part ("en-US" gives "en").
		/// </summary>
		public static void Load(string resourcePath, string forcedLanguageCode)
		{
			string code = forcedLanguageCode ?? Platform.Instance.GetLanguage();
			currentLocale = new Locale();
			currentLocale.LanguageCode = code.Split('-')[0].ToLowerInvariant();
			texts = new Dictionary<string, string>();
			string[] lines = ((TextAsset) Resources.Load(resourcePath)).text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			int column = Math.Max(1, Array.IndexOf(lines[0].Split('\t'), currentLocale.LanguageCode));
			for (int i = 1; i < lines.Length; i++) {
				string[] fields = lines[i].Split('\t');
				texts[fields[0]] = fields[column < fields.Length && fields[column].Length > 0 ? column : 1];
			}
		}

		/// <summary>
		/// A key the table lacks gives the key itself.
		/// </summary>
		public static string Get(string key)
		{
			string text;
			return key != null && texts.TryGetValue(key, out text) ? text : key;
		}
	}
}
