/*
 * Tests the progress service against the in-memory store. It covers round trips of fragments and
 * of pagination JSON keyed by signature, plus the mapping of read fragments onto pages as segments
 * and an overall percentage. Cfi builds a CFI from a chapter step, a paragraph step and an offset.
 * TwoChapters lists its chapters and pages out of order, so the expected results also depend on
 * FromJson sorting them.
 */
using Microsoft.Extensions.DependencyInjection;
using NxReader.Core.Models;
using NxReader.Core.Services;

namespace NxReader.Core.Tests;

public class ReadProgressTests
{
    /// <summary>
    /// xUnit creates a new class instance per test, so each test gets its own provider and empty
    /// store.
    /// </summary>
    private readonly IReadProgressService _progress = TestServices.Build().GetRequiredService<IReadProgressService>();

    [Fact]
    public async Task Service_RoundTripsFragmentsAndPaginationBySignature()
    {
        CfiFragmentList saved = CfiFragmentList.FromJson(
            "[{\"spineIndex\":2,\"startCfi\":\"epubcfi(/6/6!/4/2/1:0)\",\"endCfi\":\"epubcfi(/6/6!/4/8/1:3)\",\"readCount\":2}]");
        await _progress.SaveFragmentsAsync("book", saved);
        // The camel-case JSON names map onto the record's properties, and the records compare by
        // value.
        Assert.Equal([new CfiFragment(2, "epubcfi(/6/6!/4/2/1:0)", "epubcfi(/6/6!/4/8/1:3)", 2)],
            (await _progress.GetFragmentsAsync("book"))!.GetFragments());
        // An unknown book gives an empty list, not null.
        Assert.Empty((await _progress.GetFragmentsAsync("other"))!.GetFragments());

        await _progress.SavePaginationJsonBySignatureAsync("book", "sig1", "{}", "layout one");
        await _progress.SavePaginationJsonBySignatureAsync("book", "sig2", "{}", "layout two");
        Assert.Equal("layout one", await _progress.GetPaginationJsonBySignatureAsync("book", "sig1"));
        // sig2 was saved last, so it is the latest.
        Assert.Equal("layout two", await _progress.GetLatestPaginationJsonBySignatureAsync("book"));
        await _progress.DeletePaginationJsonBySignatureAsync("book", "sig1");
        // After the delete, the store finds no entry and returns null.
        Assert.Null(await _progress.GetPaginationJsonBySignatureAsync("book", "sig1"));
    }

    private static string Cfi(int chapterStep, int paragraph, int offset = 0)
        => $"epubcfi(/6/{chapterStep}!/4/{paragraph}/1:{offset})";

    /// <summary>
    /// After sorting, chapter 0 holds pages 0–3 and chapter 1 holds global pages 4–5 with starts
    /// Cfi(4,2) and Cfi(4,10).
    /// </summary>
    private static PaginationData TwoChapters() => PaginationData.FromJson(
        "{\"allPaginated\":true,\"data\":[" +
        $"{{\"key\":1,\"value\":[{{\"pageIndex\":1,\"cfi\":\"{Cfi(4, 10)}\"}},{{\"pageIndex\":0,\"cfi\":\"{Cfi(4, 2)}\"}}]}}," +
        $"{{\"key\":0,\"value\":[{{\"pageIndex\":0,\"cfi\":\"{Cfi(2, 2)}\"}},{{\"pageIndex\":1,\"cfi\":\"{Cfi(2, 4)}\"}}," +
        $"{{\"pageIndex\":2,\"cfi\":\"{Cfi(2, 8)}\"}},{{\"pageIndex\":3,\"cfi\":\"{Cfi(2, 10)}\"}}]}}]}}");

    [Fact]
    public void Segments_KeepTheHigherReadCountInBookAndChapterMode()
    {
        CfiFragmentList read = new([
            new CfiFragment(0, Cfi(2, 2, 5), Cfi(2, 4, 9)),
            new CfiFragment(0, Cfi(2, 4, 3), Cfi(2, 8, 2), 2),
            new CfiFragment(1, Cfi(4, 2), Cfi(4, 8, 40)),
            // Starts after chapter 1's last page CFI, so it is skipped.
            new CfiFragment(1, Cfi(4, 12), Cfi(4, 14)),
        ]);
        PaginationData layout = TwoChapters();

        // The first fragment spans pages 0–1 once and the second spans pages 1–2 twice, so page 1
        // keeps 2. The third fragment ends before Cfi(4,10), so it covers only global page 4.
        Assert.Equal([new ReadSegment(0, 1 / 6.0, 1), new ReadSegment(1 / 6.0, 2 / 6.0, 2), new ReadSegment(4 / 6.0, 1 / 6.0, 1)],
            _progress.ComputeSegments(read, layout));
        // In chapter mode the fractions are of chapter 0's four pages.
        Assert.Equal([new ReadSegment(0, 0.25, 1), new ReadSegment(0.25, 0.5, 2)], _progress.ComputeSegments(read, layout, 0));
        // Pages 0, 1, 2 and 4 are read, so 4 of 6 pages gives 66.67.
        Assert.Equal(4 / 6.0 * 100, _progress.ComputeOverallPercentage(read, layout), 6);

        PaginationData empty = PaginationData.FromJson("{\"allPaginated\":true,\"data\":[]}");
        Assert.Empty(_progress.ComputeSegments(read, empty));
        // With no pages there are no segments and the result is 0, with no division by zero.
        Assert.Equal(0, _progress.ComputeOverallPercentage(read, empty));
    }

    [Fact]
    public void CompareStringsAndCalcPageCount_FollowDocumentOrder()
    {
        // Steps compare as numbers, so 10 is after 8 even though "1" sorts before "8" as text.
        Assert.True(CfiFragment.CompareStrings("epubcfi(/6/10!/4)", "epubcfi(/6/8!/4)") > 0);
        Assert.Equal(0, CfiFragment.CompareStrings("epubcfi(/6/4[ch2]!/4/2/1:3)", "epubcfi(/6/4!/4/2/1:3)"));
        // Offsets compare as numbers as well.
        Assert.True(CfiFragment.CompareStrings("epubcfi(/6/4!/4/2/1:3)", "epubcfi(/6/4!/4/2/1:12)") < 0);
        // When one path is a prefix of the other, the shorter path sorts first regardless of
        // offset.
        Assert.True(CfiFragment.CompareStrings("epubcfi(/6/4!/4/2/1:30)", "epubcfi(/6/4!/4/2/1/2:0)") < 0);
        // These are not CFIs, so they compare ordinally and "p10" sorts before "p2".
        Assert.True(CfiFragment.CompareStrings("placeholder-ch3-p10", "placeholder-ch3-p2") < 0);

        List<string> pages = [Cfi(4, 2), Cfi(4, 6), Cfi(4, 10)];
        // Cfi(2,30) lies before every page, so it falls on page 0. Cfi(4,8) falls on page 1, which
        // gives a span of 2.
        Assert.Equal((0, 2), CfiFragment.CalcPageCount(Cfi(2, 30), Cfi(4, 8), pages));
        Assert.Equal((1, 1), CfiFragment.CalcPageCount(Cfi(4, 6), Cfi(4, 6, 9), pages));
        // The start lies past the last page start, so it is page 2, and the end is page 0. The
        // span of 0−2+1 = −1 is raised to 1.
        Assert.Equal((2, 1), CfiFragment.CalcPageCount(Cfi(4, 12), Cfi(4, 4), pages));
    }

    [Fact]
    public void SyntheticPagination_FillsChaptersWithoutFragmentsWithPlaceholders()
    {
        CfiFragment[] read = [new(1, Cfi(4, 2), Cfi(4, 10)), new(1, Cfi(4, 10), Cfi(4, 20), 2)];
        PaginationData layout = SyntheticPaginationBuilder.BuildFromFragments(read, totalChapters: 3)!;

        // Chapters 0 and 2 have no fragments and get placeholder pages. Chapter 1's three pages
        // sit at 3–5, and index 8 is chapter 2's last placeholder.
        Assert.Equal(9, layout.TotalPages);
        Assert.Equal((3, 3), layout.ChapterRanges[1]);
        Assert.Equal("placeholder-ch2-p2", layout.AllCfis[8]);
        // Page 3 is read once and pages 4–5 twice.
        Assert.Equal([new ReadSegment(3 / 9.0, 1 / 9.0, 1), new ReadSegment(4 / 9.0, 2 / 9.0, 2)],
            _progress.ComputeSegments(new CfiFragmentList(read), layout));
        // Three read pages out of nine gives 33.33.
        Assert.Equal(100 / 3.0, _progress.ComputeOverallPercentage(new CfiFragmentList(read), layout), 6);
        // A negative spine index yields no layout.
        Assert.Null(SyntheticPaginationBuilder.BuildFromFragments([new CfiFragment(-1, Cfi(4, 2), Cfi(4, 4))], 3));
    }
}
