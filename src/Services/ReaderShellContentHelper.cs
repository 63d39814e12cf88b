/*
 * Maps reader content to the values the reader starts with: a book id that keeps web items apart,
 * a language code cut to its primary subtag except for Chinese, and the initial scroll mode.
 */
namespace NxReader.Core.Services;

public static class ReaderShellContentHelper
{
    public static string BuildReaderBookId(string contentType, string contentId)
    {
        return contentType.ToLowerInvariant() == "web"
            ? $"web-{contentId}"
            : contentId;
    }

    public static string GetEasyReadLangCode(string normalizedCode)
    {
        // Chinese keeps its region or script, e.g. "zh-TW" stays whole while "en-US" becomes "en";
        // a bare "zh" passes unchanged.
        if (normalizedCode.StartsWith("zh-", StringComparison.OrdinalIgnoreCase))
            return normalizedCode;

        var dash = normalizedCode.IndexOf('-');
        if (dash > 0)
            return normalizedCode[..dash];

        return normalizedCode;
    }

    public static string ResolveInitialScrollMode(string contentType, string contentId)
    {
        if (string.Equals(contentType, "ebook", StringComparison.OrdinalIgnoreCase))
            return "h-paged";

        // Content of another type still pages horizontally when its id ends in .epub.
        return string.Equals(Path.GetExtension(contentId), ".epub", StringComparison.OrdinalIgnoreCase)
            ? "h-paged"
            : "v-continuous";
    }
}
