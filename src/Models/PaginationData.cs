/*
 * Flattens stored pagination JSON into one list of page-start CFIs, ordered by chapter key and
 * then by page index. For each chapter key it records the offset and count of that chapter's pages
 * in the list. FromJson is the only constructor path, and TotalPages is the length of the
 * flattened list.
 */
using System.Text.Json;

namespace NxReader.Core.Models;

/// <summary>
/// A book's page layout: every page's start CFI, chapters by ascending key, and where each
/// chapter's pages lie in that list.
/// </summary>
public sealed class PaginationData
{
    public IReadOnlyList<string> AllCfis { get; }

    public IReadOnlyDictionary<int, (int start, int count)> ChapterRanges { get; }

    public int TotalPages => AllCfis.Count;

    private PaginationData(List<string> allCfis, Dictionary<int, (int start, int count)> chapterRanges)
    {
        AllCfis = allCfis;
        ChapterRanges = chapterRanges;
    }

    /// <summary>
    /// Reads {"allPaginated":…,"data":[{"key":0,"value":[{"pageIndex":0,"cfi":"…"}, …]}, …]}.
    /// </summary>
    public static PaginationData FromJson(string json)
    {
        using JsonDocument doc = JsonDocument.Parse(json);
        List<string> allCfis = [];
        Dictionary<int, (int start, int count)> chapterRanges = [];

        foreach (JsonElement chapter in doc.RootElement.GetProperty("data").EnumerateArray()
                     .OrderBy(c => c.GetProperty("key").GetInt32()))
        {
            // A cfi that is null becomes an empty string. GetProperty throws when a required
            // property is missing.
            List<string> pages = chapter.GetProperty("value").EnumerateArray()
                .OrderBy(p => p.GetProperty("pageIndex").GetInt32())
                .Select(p => p.GetProperty("cfi").GetString() ?? "")
                .ToList();
            // The start is the list length before this chapter is appended. For example, chapters
            // of 4 and 2 pages give (0,4) and (4,2).
            chapterRanges[chapter.GetProperty("key").GetInt32()] = (allCfis.Count, pages.Count);
            allCfis.AddRange(pages);
        }

        return new PaginationData(allCfis, chapterRanges);
    }
}
