/*
 * Builds PaginationData from read fragments alone. Each chapter's distinct start and end CFIs,
 * sorted in CFI order, become its pages. Chapters without fragments get placeholder pages. The
 * result is written as JSON and parsed with PaginationData.FromJson, and it is null when no
 * fragment has a non-negative spine index.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Services;

public static class SyntheticPaginationBuilder
{
    public static PaginationData? BuildFromFragments(
        IReadOnlyList<CfiFragment> fragments,
        int totalChapters)
    {
        SortedDictionary<int, SortedSet<string>> chapterCfis = new();

        foreach (CfiFragment fragment in fragments)
        {
            if (fragment.SpineIndex < 0)
                continue;

            if (!chapterCfis.TryGetValue(fragment.SpineIndex, out SortedSet<string>? cfis))
            {
                // Ordering by CfiFragment.CompareStrings puts pages in CFI order. CFIs that
                // compare equal are kept only once.
                cfis = new SortedSet<string>(Comparer<string>.Create(CfiFragment.CompareStrings));
                chapterCfis[fragment.SpineIndex] = cfis;
            }

            cfis.Add(fragment.StartCfi);
            cfis.Add(fragment.EndCfi);
        }

        if (chapterCfis.Count == 0)
            return null;

        // This is the page count for placeholder chapters. For example, chapters with 3 and 4 CFIs
        // average 3.5, which rounds up to 4. The minimum is 2.
        int typicalPages = (int)Math.Ceiling(chapterCfis.Values.Average(c => c.Count));
        if (typicalPages < 2)
            typicalPages = 2;

        // Chapters run to whichever is larger, totalChapters - 1 or the highest fragment chapter,
        // so every fragment chapter is covered even when totalChapters is too small.
        int maxChapter = Math.Max(totalChapters - 1, chapterCfis.Keys.Max());
        List<string> chapterJsons = new();

        for (int ch = 0; ch <= maxChapter; ch++)
        {
            List<string> pageJsons = new();

            if (chapterCfis.TryGetValue(ch, out SortedSet<string>? cfis))
            {
                int page = 0;
                foreach (string cfi in cfis)
                {
                    pageJsons.Add($"{{\"pageIndex\":{page},\"cfi\":\"{EscapeJson(cfi)}\"}}" );
                    page++;
                }
            }
            else
            {
                for (int page = 0; page < typicalPages; page++)
                {
                    pageJsons.Add($"{{\"pageIndex\":{page},\"cfi\":\"placeholder-ch{ch}-p{page}\"}}");
                }
            }

            chapterJsons.Add($"{{\"key\":{ch},\"value\":[{string.Join(",", pageJsons)}]}}");
        }

        string paginationJson = "{\"allPaginated\":true,\"data\":[" + string.Join(",", chapterJsons) + "]}";
        return PaginationData.FromJson(paginationJson);
    }

    /// <summary>
    /// Backslashes are escaped before quotes so the backslashes added for quotes are not doubled.
    /// </summary>
    private static string EscapeJson(string value)
        => value.Replace("\\", "\\\\").Replace("\"", "\\\"");
}
