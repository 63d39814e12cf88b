namespace NxReader.Core.Models;

/// <summary>
/// The language map is a mutable Dictionary inside a record. Record equality compares it by
/// reference, not by its entries.
/// </summary>
public sealed record ReadingStyleSettings
{
    /// <summary>
    /// Epub.js px-based font size scale.
    /// </summary>
    public double? FontSizeScale { get; init; }

    /// <summary>
    /// Fallback CSS font-family stack applied when no per-language override exists.
    /// Empty / null → app default.
    /// </summary>
    public string? FontFamily { get; init; }

    /// <summary>
    /// Per-language font-family overrides.
    /// Key: primary BCP-47 language tag (e.g. "en", "ja", "zh").
    /// When the book's language has no entry, FontFamily is used instead.
    /// </summary>
    public Dictionary<string, string> LangTagFontFamilyMap { get; init; } = [];

    /// <summary>Force all text to bold weight (overrides font's own weight).</summary>
    public bool IsBold { get; init; }

    /// <summary>When true, text is justified.
    /// When false, text is left-aligned with a ragged right edge.</summary>
    public bool IsJustified { get; init; }

    /// <summary>Unitless line-height multiplier, e.g. "1.6".</summary>
    public string? LineHeight { get; init; }

    /// <summary>CSS letter-spacing value applied to body text, e.g. "0.04em".</summary>
    public string? LetterSpacing { get; init; }

    /// <summary>CSS word-spacing value applied to body text, e.g. "0.1em".</summary>
    public string? WordSpacing { get; init; }

    /// <summary>
    /// Colour theme key, e.g. "Light", "Cream", "Sepia", "Dark", "Midnight", "OLED".
    /// Null = app default.
    /// </summary>
    public string? Theme { get; init; }

    /// <summary>
    /// When true, all rendered content including images is colour-inverted.
    /// </summary>
    public bool IsThemeInverted { get; init; }

    /// <summary>
    /// Column layout mode: "Default" or "Auto", "One", "Two".
    /// </summary>
    public string? ColumnMode { get; init; }

    /// <summary>When true, a vertical divider is drawn between the two columns.</summary>
    public bool ShowColumnDivider { get; init; }

    /// <summary>Gap between the two columns in rem.</summary>
    public double? ColumnGapRem { get; init; }

    /// <summary>Minimum column width in rem before the layout collapses to one column.</summary>
    public double? MinColumnWidthRem { get; init; }

    /// <summary>
    /// When true (default), the reading page status bar is always visible.
    /// When false, the bar is hidden and appears only on pointer movement near the bottom edge.
    /// </summary>
    public bool PinProgressBar { get; init; } = true;

    /// <summary>
    /// When true, display page position as "Page X of Y (Z%)"
    /// instead of the default percentage-only format.
    /// </summary>
    public bool ShowBookPageMode { get; init; }

    /// <summary>
    /// Scroll mode: "Paginated" (default) or "Continuous".
    /// </summary>
    public string? ScrollMode { get; init; }

    // ── Helpers ───────────────────────────────────────────────────────────────

    /// <summary>
    /// Resolves the effective font family key for the given language tag.
    /// Falls back to <see cref="FontFamily"/> when no per-language override exists.
    /// </summary>
    public string? GetFontFamilyKey(string langTag)
    {
        // Normalizing here and in WithFontFamilyKey keeps reads and writes on the same key.
        // "en-US" then finds an override stored under "en" or "EN-GB".
        string key = NormalizeLangKey(langTag);
        return LangTagFontFamilyMap.TryGetValue(key, out string? v) ? v : FontFamily;
    }

    /// <summary>
    /// Returns a copy with a per-language font override set.
    /// </summary>
    public ReadingStyleSettings WithFontFamilyKey(string langTag, string? fontKey)
    {
        string key = NormalizeLangKey(langTag);
        // Copies the map so the original record's dictionary stays unchanged. Otherwise a `with`
        // copy would share the same mutable map.
        Dictionary<string, string> map = new(LangTagFontFamilyMap);
        // A null font key removes the override, so lookups fall back to FontFamily again. Removing
        // a key that is absent does nothing.
        if (fontKey is null)
            map.Remove(key);
        else
            map[key] = fontKey;
        // Only the map is replaced; every other setting is carried over from this instance.
        return this with {LangTagFontFamilyMap = map};
    }

    private static string NormalizeLangKey(string langTag)
    {
        // Null, empty or whitespace tags all map to the empty key. Lookups and writes for such
        // tags therefore share one map entry instead of throwing.
        if (string.IsNullOrWhiteSpace(langTag))
            return "";
        // "zh-Hans-CN" → "zh"; "en-US" → "en"
        int dash = langTag.IndexOf('-');
        // Strips everything after the first dash and lowercases, so "zh-Hans-CN" and "ZH" both map
        // to "zh". A tag that starts with a dash has dash == 0 and is only lowercased, without
        // being cut.
        return (dash > 0 ? langTag[..dash] : langTag).ToLowerInvariant();
    }

    /// <summary>
    /// Returns a new instance on each access, so callers never share one mutable
    /// LangTagFontFamilyMap.
    /// </summary>
    public static ReadingStyleSettings Default => new();
}
