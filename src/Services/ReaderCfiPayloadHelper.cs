using System.Text.Json;
using System.Text.RegularExpressions;

namespace NxReader.Core.Services;

/// <summary>
/// Shared helpers for reader doc-ready / CFI math across platforms.
/// </summary>
public static class ReaderCfiPayloadHelper
{
    /// <summary>
    /// Reader JS posts <c>{ cfi: string }</c> or <c>{ bookMark: { cfi: string } }</c>.
    /// </summary>
    public static string? ParseCfiPayload(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
            return null;

        // Malformed JSON throws here rather than returning null. A cfi value that is neither a
        // string nor null makes GetString throw.
        using var doc = JsonDocument.Parse(json);
        // A top-level cfi wins over bookMark.cfi when both are present.
        if (doc.RootElement.TryGetProperty("cfi", out var cfiEl))
            return cfiEl.GetString();
        if (doc.RootElement.TryGetProperty("bookMark", out var bm)
            && bm.TryGetProperty("cfi", out var bmCfi))
            return bmCfi.GetString();
        return null;
    }

    /// <summary>
    /// EPUB CFI spine item is often <c>/{childIdx}</c> as in <c>/6/6[chapter-3]</c>;
    /// map to <c>[0, chapterCount)</c>.
    /// </summary>
    public static int? TryGetChapterIndexFromCfi(string? cfi, int chapterCount)
    {
        if (string.IsNullOrWhiteSpace(cfi))
            return null;

        // Only the second step is read: "epubcfi(/6/14!/4)" yields 14.
        var m = Regex.Match(cfi, @"epubcfi\(/\d+/(\d+)");
        if (!m.Success || !int.TryParse(m.Groups[1].Value, out var raw))
            return null;

        // Even steps are elements and step 2 is the first child, so 6 gives 6/2-1 = 2. Odd steps
        // round down, so 7 also gives 2.
        var idx = raw / 2 - 1;
        if (idx < 0 || idx >= chapterCount)
            return null;

        return idx;
    }
}
