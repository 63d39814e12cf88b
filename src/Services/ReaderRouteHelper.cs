/*
 * Parses and builds in-app reader routes of the form /read/{contentType}/{contentId}[/{chapter}],
 * plus the older /read?file=…&chapter=… query form, and derives page ids from a content type and
 * id. Normalize strips the query and fragment and forces a leading slash, and every reader-route
 * test goes through TryParse on such a path. PlanRouteSync combines these when a page becomes
 * active. It decides whether browser history must follow the active reader page, or whether app
 * navigation must leave a reader route the browser still shows.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Services;

public static class ReaderRouteHelper
{
    public static bool TryParse(string? relativeUrl, out ReaderRouteInfo route)
    {
        route = default;
        if (string.IsNullOrWhiteSpace(relativeUrl))
            return false;

        var normalized = Normalize(relativeUrl);
        // Empty segments are dropped, so "//read//ebook/x" parses like "/read/ebook/x"; segments
        // after the fourth are ignored.
        var parts = normalized.Split('/', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length < 3)
            return false;

        if (!string.Equals(parts[0], "read", StringComparison.OrdinalIgnoreCase))
            return false;

        // Segments are kept as written, still percent-encoded.
        var contentType = parts[1];
        var contentId = parts[2];
        int? chapterIndex = null;
        // A non-numeric fourth segment leaves the chapter null instead of failing, e.g.
        // /read/ebook/a.epub/intro.
        if (parts.Length >= 4 && int.TryParse(parts[3], out var parsedChapterIndex))
            chapterIndex = parsedChapterIndex;

        route = new ReaderRouteInfo(contentType, contentId, chapterIndex);
        return true;
    }

    /// <summary>
    /// Compatible with legacy route format: /read?file=x&chapter=n → /read/{contentType}/{contentId}/{chapter}
    /// </summary>
    public static bool TryParseCompatible(string? relativeUrl, out ReaderRouteInfo route)
    {
        route = default;

        // Try standard format first
        if (TryParse(relativeUrl, out route))
            return true;

        if (string.IsNullOrWhiteSpace(relativeUrl))
            return false;

        // Fallback: legacy format /read?file=x&chapter=n
        var normalized = Normalize(relativeUrl);
        // The path must be exactly /read, so /read/ebook?file=x fails both this test and TryParse,
        // which sees only two segments.
        if (!string.Equals(normalized, "/read", StringComparison.OrdinalIgnoreCase))
            return false;

        var queryIndex = relativeUrl.IndexOf('?');
        if (queryIndex < 0)
            return false;

        var queryString = relativeUrl[queryIndex..];
        // The fixed host makes the query part of an absolute Uri; ParseQueryString then decodes
        // values, so file=a%20b.epub gives "a b.epub".
        var uri = new Uri($"http://reader.local{queryString}", UriKind.Absolute);
        var values = System.Web.HttpUtility.ParseQueryString(uri.Query);

        var contentId = values["file"];
        if (string.IsNullOrWhiteSpace(contentId))
            return false;

        int? chapterIndex = int.TryParse(values["chapter"], out var ch) ? ch : null;

        // The type is guessed from the extension: "book.epub" gives ebook, anything else document.
        route = new ReaderRouteInfo(ResolveContentType(null, contentId), contentId, chapterIndex);
        return true;
    }

    public static string BuildGlobalPageId(string contentType, string contentId)
    {
        // ("Ebook", "a.epub") gives read-ebook-a.epub, and ("WEB", "42") gives web-article-42;
        // these are the two prefixes IsReaderPageId accepts.
        if (contentType.ToLowerInvariant() == "web")
            return $"web-article-{contentId}";
        return $"read-{contentType.ToLowerInvariant()}-{contentId}";
    }

    public static string ResolveContentType(string? routeContentType, string contentId)
    {
        // An explicit type wins and is percent-decoded; extension guessing runs only when it is
        // missing.
        if (!string.IsNullOrWhiteSpace(routeContentType))
            return Uri.UnescapeDataString(routeContentType);

        if (string.IsNullOrWhiteSpace(contentId))
            return "document";

        var ext = Path.GetExtension(contentId);
        return ext.Equals(".epub", StringComparison.OrdinalIgnoreCase) ? "ebook" : "document";
    }

    public static string BuildRoute(string contentType, string contentId, int? chapterIndex)
    {
        var normalizedType = contentType.ToLowerInvariant();
        // Web routes never carry a chapter. The id is inserted unescaped, so an id containing '/',
        // '?' or '#' would not parse back to the same id.
        return normalizedType == "web"
            ? $"/read/web/{contentId}"
            : chapterIndex.HasValue
                ? $"/read/{normalizedType}/{contentId}/{chapterIndex.Value}"
                : $"/read/{normalizedType}/{contentId}";
    }

    /// <summary>
    /// "a.epub" gives /read/ebook/a.epub, and "notes.pdf" gives /read/document/notes.pdf.
    /// </summary>
    public static string BuildLibraryOpenRoute(string fileName)
    {
        var contentType = ResolveContentType(null, fileName);
        return BuildRoute(contentType, fileName, null);
    }

    /// <summary>
    /// Returns true when the given pageId corresponds to a reader page.
    /// </summary>
    public static bool IsReaderPageId(string? pageId)
    {
        return !string.IsNullOrWhiteSpace(pageId) &&
               (pageId.StartsWith("read-", StringComparison.OrdinalIgnoreCase) ||
                pageId.StartsWith("web-article-", StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Determines whether the current browser route should trigger shell content rendering.
    /// Returns true when the route is not a recognized reader route.
    /// This prevents premature In-App shell rendering before the app-level navigation machine
    /// has had a chance to reconstruct the target page.
    /// </summary>
    public static bool ShouldRenderShellRouteContent(string? currentBrowserRoute)
    {
        // True for anything not of the form /read/{type}/{id}, including "/", "/read" and the
        // legacy /read?file=x form.
        var normalized = Normalize(currentBrowserRoute);
        return !TryParse(normalized, out _);
    }

    /// <summary>
    /// Determines the route sync plan when a page becomes active or is reactivated.
    /// Returns the sync target and the route to use, or <c>ReaderRouteSyncPlan.None</c> when no sync action is needed.
    /// </summary>
    public static ReaderRouteSyncPlan PlanRouteSync(string? activePageId, string currentBrowserRoute,
        string? activePageRoute, string? fallbackRoute)
    {
        // The raw route keeps its query and fragment; the normalized forms are compared, so routes
        // differing only after '?' or '#' count as equal.
        var current = NormalizeBrowserRoute(currentBrowserRoute);
        var currentNorm = Normalize(currentBrowserRoute);

        if (IsReaderPageId(activePageId))
        {
            var target = NormalizeBrowserRoute(activePageRoute);
            var targetNorm = Normalize(activePageRoute);
            // A browser at /read/ebook/a.epub/3#p2 with page route /read/ebook/a.epub/3 gives
            // None.
            if (currentNorm == targetNorm)
                return ReaderRouteSyncPlan.None;

            // The plan's third value is true when the browser was itself on a reader route.
            var currentIsReaderRoute = TryParse(current, out _);
            return new ReaderRouteSyncPlan(
                ReaderRouteSyncTarget.BrowserHistory,
                target,
                currentIsReaderRoute);
        }

        // A non-reader page is active while the browser still shows a reader route, so app
        // navigation goes to the fallback route, or "/" when none is given.
        if (TryParse(currentNorm, out _))
        {
            return new ReaderRouteSyncPlan(
                ReaderRouteSyncTarget.AppNavigation,
                NormalizeBrowserRoute(fallbackRoute),
                true);
        }

        return ReaderRouteSyncPlan.None;
    }

    /// <summary>
    /// Normalizes a raw WebView navigation URI to an app-local relative URL.
    /// </summary>
    public static string NormalizeBrowserRoute(string? relativeUrl)
    {
        if (string.IsNullOrWhiteSpace(relativeUrl))
            return "/";
        // This only adds a leading slash; unlike Normalize, it keeps the query and fragment.
        return relativeUrl.StartsWith('/') ? relativeUrl : "/" + relativeUrl;
    }

    public static string Normalize(string? relativeUrl)
    {
        if (string.IsNullOrWhiteSpace(relativeUrl))
            return "/";

        var url = relativeUrl;
        var queryIndex = url.IndexOf('?');
        if (queryIndex >= 0)
            url = url[..queryIndex];

        var fragmentIndex = url.IndexOf('#');
        if (fragmentIndex >= 0)
            url = url[..fragmentIndex];

        // "?x=1" or "#top" leave nothing and map to "/"; "read/web/5?x#y" gives "/read/web/5".
        if (string.IsNullOrWhiteSpace(url))
            return "/";

        return url.StartsWith('/') ? url : "/" + url;
    }
}
