/*
 * Tests reader route parsing and building, plus the mode state that pairs a base reading mode with
 * word annotation. Routes have the form /read/{type}/{id}/{chapter}, and a legacy query form is
 * also parsed. PlanRouteSync chooses between a browser-history update, an in-app navigation, or
 * nothing.
 */
using NxReader.Core.Models;
using NxReader.Core.Services;

namespace NxReader.Core.Tests;

public class RouteAndModeTests
{
    [Fact]
    public void TryParse_ReadsTypeIdAndChapterBeforeTheQuery()
    {
        // The query and fragment after the chapter are ignored.
        Assert.True(ReaderRouteHelper.TryParse("/read/ebook/a.epub/3?x=1#top", out ReaderRouteInfo route));
        Assert.Equal(new ReaderRouteInfo("ebook", "a.epub", 3), route);
        // Only paths under /read parse.
        Assert.False(ReaderRouteHelper.TryParse("/library/a.epub/3", out _));
    }

    [Fact]
    public void TryParseCompatible_ReadsTheLegacyQueryForm()
    {
        // The file value is URL-decoded, and the type is ebook.
        Assert.True(ReaderRouteHelper.TryParseCompatible("/read?file=my%20book.epub&chapter=2", out ReaderRouteInfo route));
        Assert.Equal(new ReaderRouteInfo("ebook", "my book.epub", 2), route);
        // Without a file parameter the legacy form fails.
        Assert.False(ReaderRouteHelper.TryParseCompatible("/read?chapter=2", out _));
    }

    [Fact]
    public void BuildRouteAndPageId_WebDropsTheChapter()
    {
        // The type is lowercased, web routes drop the chapter, and web page ids use
        // "web-article-".
        Assert.Equal("/read/web/42", ReaderRouteHelper.BuildRoute("Web", "42", 5));
        Assert.Equal("web-article-42", ReaderRouteHelper.BuildGlobalPageId("Web", "42"));
        Assert.Equal("/read/ebook/a.epub/3", ReaderRouteHelper.BuildRoute("EBook", "a.epub", 3));
        Assert.Equal("read-ebook-a.epub", ReaderRouteHelper.BuildGlobalPageId("EBook", "a.epub"));
    }

    [Fact]
    public void PlanRouteSync_PicksBrowserHistoryAppNavigationOrNone()
    {
        // The route missing its leading slash gets one.
        Assert.Equal(
            new ReaderRouteSyncPlan(ReaderRouteSyncTarget.BrowserHistory, "/read/ebook/a.epub/1", false),
            ReaderRouteHelper.PlanRouteSync("read-ebook-a.epub", "/library", "read/ebook/a.epub/1", null));
        // Leaving the reader while the URL still shows a reader route navigates the app to "/".
        Assert.Equal(
            new ReaderRouteSyncPlan(ReaderRouteSyncTarget.AppNavigation, "/", true),
            ReaderRouteHelper.PlanRouteSync("library", "/read/ebook/a.epub", null, null));
        // Paths that differ only by query need no sync.
        Assert.False(ReaderRouteHelper.PlanRouteSync(
            "read-ebook-a.epub", "/read/ebook/a.epub/1?x=2", "/read/ebook/a.epub/1", null).HasValue);
        // A non-reader page on a non-reader URL needs no sync.
        Assert.False(ReaderRouteHelper.PlanRouteSync("library", "/settings", null, "/").HasValue);
    }

    [Fact]
    public void ReaderModeState_KeepsBaseModeAndAssistanceInStep()
    {
        // Each annotated value here is the base mode plus two: 4 is base 2 with annotation, and
        // base 3 with annotation gives 5.
        ReaderModeState state = ReaderModeState.FromEasyReadMode(4);
        Assert.Equal((2, true), (state.ReadingMode, state.WordAnnotationEnabled));
        Assert.Equal(2, state.ToggleWordAnnotation());
        Assert.Equal(3, state.SetReadingMode(3));
        Assert.Equal(5, state.ToggleWordAnnotation());
    }

    /// <summary>
    /// Both 4 and 2 have base 2, so switching between them needs no reset; 0 to 3 needs none
    /// either.
    /// </summary>
    [Theory]
    [InlineData(2, 3, true)]
    [InlineData(1, 2, true)]
    [InlineData(4, 2, false)]
    [InlineData(0, 3, false)]
    public void NeedsFullReset_OnlyBetweenDifferentNonBilingualBases(int oldMode, int newMode, bool expected)
        => Assert.Equal(expected, ReaderModeState.NeedsFullReset(oldMode, newMode));
}
