/*
 * Supplies reader font choices by language. Each language key maps to an ordered list of pairs, a
 * display name and a CSS font-family value. A language tag is first reduced to a key the table
 * holds: the exact tag, then the part before its first dash, else the empty key with the Latin
 * fonts. So every lookup yields a list, and GetFontFamilyCss only has to search that list for a
 * display name.
 */
namespace NxReader.Core.Services;

public class FontService : IFontService
{
    /// <summary>
    /// Values are ready-to-use CSS font-family strings: names containing spaces are quoted, and the
    /// Chinese entries list several platform fallbacks ending in a generic family.
    /// </summary>
    private static readonly Dictionary<string, List<KeyValuePair<string, string>>> LangFontFamilyMap = new()
    {
        [""] =
        [
            new("Athelas", "Athelas"),
            new("Avenir Next", "\"Avenir Next\""),
            new("Charter", "Charter"),
            new("Georgia", "Georgia"),
            new("Palatino", "Palatino"),
            new("San Francisco", "\"San Francisco\""),
            new("Noto Sans", "\"Noto Sans\""),
            new("Noto Serif", "\"Noto Serif\""),
            new("New York", "\"New York\""),
            new("Seravek", "Seravek"),
            new("Times New Roman", "\"Times New Roman\""),
        ],
        ["zh"] =
        [
            new("宋体", "STSong, \"Songti SC\", SimSun, 宋体, serif"),
            new("黑体", "\"PingFang SC\", \"Heiti SC\", STXihei, STHeiti, SimHei, 黑体, sans-serif"),
            new("楷体", "\"Kaiti SC\", STKaiti, KaiTi, 楷体, serif"),
            new("仿宋", "STFangsong, FangSong, 仿宋, serif"),
            new("圆体", "\"Yuanti SC\", YouYuan, 圆体, serif"),
            new("宋體(繁體)", "STSong, \"Songti TC\", MingLiU, 宋體, serif"),
            new("黑體(繁體)", "\"PingFang TC\", \"Heiti TC\", STXihei, 黑體, sans-serif"),
            new("楷體(繁體)", "\"Kaiti TC\", STKaiti, 楷體, serif"),
            new("思源宋体", "\"Source Han Serif SC\", \"Noto Serif SC\", serif"),
            new("思源黑体", "\"Source Han Sans SC\", \"Noto Sans SC\", sans-serif"),
            new("中宋", "STZhongsong, 中宋, serif"),
            new("行楷", "STXingkai, \"Xingkai SC\", 行楷, serif"),
            new("隶书", "STLiti, \"Libian SC\", 隶书, serif"),
        ],
    };

    public List<KeyValuePair<string, string>> GetFontFamilyList(string langTag)
    {
        var lang = ResolveLangKey(langTag);
        // The miss branch only guards; ResolveLangKey returns nothing but keys present in the map.
        return LangFontFamilyMap.TryGetValue(lang, out var list)
            ? list
            : LangFontFamilyMap[""];
    }

    public string? GetFontFamilyCss(string langTag, string fontKey)
    {
        if (string.IsNullOrWhiteSpace(fontKey))
            return null;
        var list = GetFontFamilyList(langTag);
        foreach (var item in list)
        {
            // This match is ordinal, so the key must equal the display name exactly: "Georgia"
            // matches, "georgia" does not.
            if (string.Equals(item.Key, fontKey, StringComparison.Ordinal))
                return item.Value;
        }
        return null;
    }

    private static string ResolveLangKey(string langTag)
    {
        if (string.IsNullOrWhiteSpace(langTag))
            return "";
        // The exact lookup is case-sensitive, so "ZH" with no dash falls through to the empty key,
        // while "ZH-TW" reaches "zh" through the lowercased prefix below.
        if (LangFontFamilyMap.ContainsKey(langTag))
            return langTag;
        var dash = langTag.IndexOf('-');
        // A tag that starts with a dash, such as "-zh", yields no prefix and gets the default
        // list.
        if (dash > 0)
        {
            var prefix = langTag[..dash].ToLowerInvariant();
            if (LangFontFamilyMap.ContainsKey(prefix))
                return prefix;
        }
        return "";
    }
}
