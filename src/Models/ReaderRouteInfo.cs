using NxReader.Core.Services;

namespace NxReader.Core.Models;

/// <summary>Parsed result for (contentType, contentId, chapterIndex).</summary>
public readonly record struct ReaderRouteInfo(
    string ContentType,
    string ContentId,
    int? ChapterIndex
)
{
    /// <summary>Global pageId derived from (contentType, contentId).</summary>
    public string PageId => ReaderRouteHelper.BuildGlobalPageId(ContentType, ContentId);

    /// <summary>Route string built from (contentType, contentId, chapterIndex).</summary>
    public string Route => ReaderRouteHelper.BuildRoute(ContentType, ContentId, ChapterIndex);
}
