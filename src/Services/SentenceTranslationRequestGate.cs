/*
 * Starts sentence translation only when baseMode is at least 2, and on the content-view path only
 * with a trigger version.
 */
namespace NxReader.Core.Services;

public static class SentenceTranslationRequestGate
{
    public static bool ShouldStartSentenceTranslation(
        bool usesContentViewPath,
        int baseMode,
        int? triggerVersion,
        string? pendingParagraphJson)
    {
        if (baseMode < 2)
            return false;

        return !usesContentViewPath || triggerVersion.HasValue;
    }
}
