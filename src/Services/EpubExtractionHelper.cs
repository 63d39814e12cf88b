using System.Security.Cryptography;
using System.Text;

namespace NxReader.Core.Services;

/// <summary>
/// Unpacks EPUB archives into per-file cache folders and builds the matching base URLs.
/// </summary>
public static class EpubExtractionHelper
{
    /// <summary>
    /// Extract EPUB if needed, return the extraction directory under the cache root.
    /// The directory is keyed by the source file path; size + LastWriteTime decide re-extraction.
    /// </summary>
    public static async Task<string?> EnsureExtractedAsync(
        string epubFilePath,
        string cacheRootPath)
    {
        if (string.IsNullOrWhiteSpace(epubFilePath) || !File.Exists(epubFilePath))
            return null;

        Directory.CreateDirectory(cacheRootPath);

        // The key hashes the path string, not the file contents. The same file reached by a
        // differently spelled path gets its own folder.
        var cacheKey = ComputeCacheKey(epubFilePath);
        var extractDir = Path.Combine(cacheRootPath, cacheKey);

        var epubFileInfo = new FileInfo(epubFilePath);
        var markerFile = Path.Combine(extractDir, ".source.marker");
        bool needsExtraction;
        // A 52340-byte file last written at tick 638000000000000000 gives the marker
        // "52340:638000000000000000".
        string markerValue = $"{epubFileInfo.Length}:{epubFileInfo.LastWriteTimeUtc.Ticks}";
        var hasContainer = File.Exists(Path.Combine(extractDir, "META-INF", "container.xml"));

        // The existing folder is reused only when both container.xml and the marker exist.
        // Otherwise the folder is wiped and extracted again.
        if (Directory.Exists(extractDir) && hasContainer && File.Exists(markerFile))
        {
            string existingMarker = await File.ReadAllTextAsync(markerFile);
            needsExtraction = !string.Equals(existingMarker, markerValue, StringComparison.Ordinal);
        }
        else
        {
            needsExtraction = true;
        }

        if (needsExtraction)
        {
            // Deleting first removes files that the new archive might not contain.
            if (Directory.Exists(extractDir))
                Directory.Delete(extractDir, true);

            Directory.CreateDirectory(extractDir);

            System.IO.Compression.ZipFile.ExtractToDirectory(epubFilePath, extractDir);

            // The marker is written last, so an extraction that throws leaves no marker and is
            // redone on the next call.
            await File.WriteAllTextAsync(markerFile, markerValue);
        }

        return extractDir;
    }

    /// <summary>
    /// Compute base URL for the current chapter.
    /// The base directory is the directory that contains the current chapter file.
    /// This preserves same-file fragment navigation inside the chapter and avoids
    /// falling back to the opf root for relative renditions like OPS/chapter.xhtml.
    /// Example: chapterEntryPath = "OEBPS/ch01.xhtml" → "/cache-prefix/{hash}/OEBPS/"
    /// Example: chapterEntryPath = "OPS/chapter.xhtml" → "/cache-prefix/{hash}/OPS/"
    /// Example: chapterEntryPath = "ch01.xhtml (no dir)" → "/cache-prefix/{hash}/"
    /// </summary>
    public static string ComputeBaseUrl(
        string cacheUrlPrefix,
        string epubFilePath,
        string chapterEntryPath)
    {
        // This must produce the same key as EnsureExtractedAsync, so the URL points at the
        // extracted folder.
        var cacheKey = ComputeCacheKey(epubFilePath);

        // On Windows, GetDirectoryName returns "OEBPS\text" for "OEBPS/text/c1.xhtml". The
        // backslashes are turned back into URL slashes.
        var chapterDir = Path.GetDirectoryName(chapterEntryPath)?.Replace('\\', '/');

        if (!string.IsNullOrEmpty(chapterDir))
        {
            return $"{cacheUrlPrefix}/{cacheKey}/{chapterDir}/";
        }

        return cacheUrlPrefix + "/" + cacheKey + "/";
    }

    /// <summary>
    /// The key is the first 16 hex characters (64 bits) of the SHA-256 of the UTF-8 path. The same
    /// path string always gives the same folder.
    /// </summary>
    internal static string ComputeCacheKey(string epubFilePath)
    {
        var bytes = SHA256.HashData(Encoding.UTF8.GetBytes(epubFilePath));
        var hex = Convert.ToHexString(bytes).ToLowerInvariant();
        return hex[..16];
    }
}
