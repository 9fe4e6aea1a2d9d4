using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class Utilities
{
    private static SerializeLevelController patternReader = new SerializeLevelController();

    /// <summary>
    /// Maps each object code the patterns place to the copies to pool for it: the most that any one
    /// of these patterns places. Pattern code 0 is skipped, as PatternHandler does.
    /// </summary>
    public static Dictionary<int, int> GetAllLevelObjectFromPatternList(List<DBLevelSerialized> patterns)
    {
        Dictionary<int, int> amounts = new Dictionary<int, int>();

        foreach (DBLevelSerialized pattern in patterns)
        {
            if (pattern.patternCode == 0)
                continue;

            foreach (IGrouping<int, SerializeLevelItem> group in patternReader.GetLevelSerializeContainer(pattern.patternCode).items.GroupBy(x => x.code))
            {
                int amount;
                amounts.TryGetValue(group.Key, out amount);
                amounts[group.Key] = Mathf.Max(amount, group.Count());
            }
        }

        return amounts;
    }

    public static Dictionary<int, int> GetAllLevelObjectFromLevel(int levelCode)
    {
        return GetAllLevelObjectFromPatternList(DB.instance.GetItem(levelCode).GetItemType().levelPatterns);
    }

    /// <summary>
    /// True for Chinese, Japanese and Korean, whose glyphs need larger fonts. The code may carry a
    /// region, e.g. "zh-TW".
    /// </summary>
    public static bool isAsianLanguage()
    {
        string code = galrerel.Language.currentLocale.LanguageCode;
        return code.StartsWith("zh") || code.StartsWith("ja") || code.StartsWith("ko");
    }

    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = 0; i < list.Count - 1; i++)
        {
            int j = Random.Range(i, list.Count);
            T value = list[i];
            list[i] = list[j];
            list[j] = value;
        }
    }
}
