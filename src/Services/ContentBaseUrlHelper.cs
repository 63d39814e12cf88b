using NxReader.Core.Models;

namespace NxReader.Core.Services;

/// <summary>
/// Shared helpers for deciding when a relative <c>baseUrl</c> should be used
/// to configure the reader's iframe content base.
/// </summary>
public static class ContentBaseUrlHelper
{
    /// <summary>
    /// Returns <c>content.BaseUrl</c> only for ebook content; web articles
    /// must not provide a base URL, otherwise relative resources can bind
    /// inconsistently in WebView2 across reopen/switch cycles.
    /// </summary>
    public static string? GetReaderContentBaseUrl(ReaderContent? content, bool isEbookContent)
    {
        // A null result means no base URL is set. This happens both when content is missing and
        // when the content is a web article.
        if (content == null)
            return null;
        if (!isEbookContent)
            return null;
        return content.BaseUrl;
    }
}
