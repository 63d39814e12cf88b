using System.Text.RegularExpressions;

namespace NxReader.Core.Models;

/// <summary>
/// One read range of a chapter, from StartCfi to EndCfi, read ReadCount times.
/// </summary>
public sealed record CfiFragment(int SpineIndex, string StartCfi, string EndCfi, int ReadCount = 1)
{
    /// <summary>
    /// Orders EPUB CFIs in document order: numeric steps in turn, a prefix path first, the
    /// character offset last. Id assertions are ignored; strings that are not CFIs compare
    /// ordinally.
    /// </summary>
    public static int CompareStrings(string a, string b)
    {
        if (!TryParseCfi(a, out List<int> stepsA, out int offsetA) ||
            !TryParseCfi(b, out List<int> stepsB, out int offsetB))
            return string.CompareOrdinal(a, b);

        for (int i = 0; i < Math.Min(stepsA.Count, stepsB.Count); i++)
        {
            if (stepsA[i] != stepsB[i])
                return stepsA[i].CompareTo(stepsB[i]);
        }

        return stepsA.Count != stepsB.Count
            ? stepsA.Count.CompareTo(stepsB.Count)
            : offsetA.CompareTo(offsetB);
    }

    /// <summary>
    /// pages are one chapter's page-start CFIs in order. Returns the page that holds startCfi and
    /// the number of pages from there to the one that holds endCfi, at least 1.
    /// </summary>
    public static (int pageStart, int pageSpan) CalcPageCount(string startCfi, string endCfi, List<string> pages)
    {
        int pageStart = PageOf(startCfi, pages);
        int pageEnd = PageOf(endCfi, pages);
        return (pageStart, Math.Max(1, pageEnd - pageStart + 1));
    }

    /// <summary>
    /// The last page whose start is at or before the CFI; page 0 when it lies before the first.
    /// </summary>
    private static int PageOf(string cfi, List<string> pages)
    {
        int page = 0;
        for (int i = 0; i < pages.Count && CompareStrings(pages[i], cfi) <= 0; i++)
            page = i;
        return page;
    }

    private static bool TryParseCfi(string cfi, out List<int> steps, out int offset)
    {
        steps = [];
        offset = 0;
        if (!cfi.StartsWith("epubcfi(", StringComparison.Ordinal) || !cfi.EndsWith(')'))
            return false;

        string body = Regex.Replace(cfi["epubcfi(".Length..^1], @"\[[^\]]*\]", "");
        int colon = body.IndexOf(':');
        if (colon >= 0)
        {
            if (!int.TryParse(body[(colon + 1)..], out offset))
                return false;
            body = body[..colon];
        }

        foreach (string step in body.Split(['/', '!'], StringSplitOptions.RemoveEmptyEntries))
        {
            if (!int.TryParse(step, out int n))
                return false;
            steps.Add(n);
        }

        return steps.Count > 0;
    }
}
