/*
 * Tests the helpers that unpack an EPUB into a cache folder and derive reader-facing values: base
 * URLs, resolved SVG links, CFIs read from payloads, and shell book ids, languages and scroll
 * modes. The extraction test builds a real zip with WriteEpub and then rewrites it in place. It
 * checks that the folder is reused while the file is unchanged and refilled when it changes.
 */
using System.IO.Compression;
using NxReader.Core.Models;
using NxReader.Core.Services;

namespace NxReader.Core.Tests;

public class EpubAndContentTests
{
    [Fact]
    public async Task EnsureExtractedAsync_ReusesTheFolderUntilTheFileChanges()
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        string epub = Path.Combine(root, "book.epub");
        string cache = Path.Combine(root, "cache");
        WriteEpub(epub, "one");

        string dir = (await EpubExtractionHelper.EnsureExtractedAsync(epub, cache))!;
        string chapter = Path.Combine(dir, "OEBPS", "ch01.xhtml");
        Assert.Equal("one", File.ReadAllText(chapter));
        string extra = Path.Combine(dir, "extra.txt");
        // This marker file is not in the archive. It survives a reuse but disappears after
        // re-extraction, which shows that the folder is cleared rather than overwritten.
        File.WriteAllText(extra, "left by a reuse");

        Assert.Equal(dir, await EpubExtractionHelper.EnsureExtractedAsync(epub, cache));
        Assert.True(File.Exists(extra));

        // The new chapter text has a different length, so the archive file itself changes.
        WriteEpub(epub, "two, longer");
        // The folder path stays the same after the file changes, so the key depends on the file's
        // path and not its content.
        Assert.Equal(dir, await EpubExtractionHelper.EnsureExtractedAsync(epub, cache));
        Assert.False(File.Exists(extra));
        Assert.Equal("two, longer", File.ReadAllText(chapter));

        // A file that does not exist yields null instead of a folder.
        Assert.Null(await EpubExtractionHelper.EnsureExtractedAsync(Path.Combine(root, "missing.epub"), cache));

        // The base URL names the same folder as the extraction.
        string key = Path.GetFileName(dir);
        // The base URL is the prefix, then the folder key, then the chapter's directory. A chapter
        // at the archive root gives just the key folder.
        Assert.Equal($"/epub/{key}/OEBPS/", EpubExtractionHelper.ComputeBaseUrl("/epub", epub, "OEBPS/ch01.xhtml"));
        Assert.Equal($"/epub/{key}/", EpubExtractionHelper.ComputeBaseUrl("/epub", epub, "ch01.xhtml"));
    }

    private static void WriteEpub(string path, string chapterText)
    {
        // The file must be removed first because ZipFile.Open in Create mode fails when the file
        // already exists.
        File.Delete(path);
        using ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create);
        foreach ((string name, string text) in new[] { ("META-INF/container.xml", "<container/>"), ("OEBPS/ch01.xhtml", chapterText) })
        {
            using StreamWriter writer = new(zip.CreateEntry(name).Open());
            writer.Write(text);
        }
    }

    [Fact]
    public void ContentBaseUrl_OnlyForEbookContent()
    {
        ReaderContent content = new() { BaseUrl = "/epub/abc/OEBPS/" };
        Assert.Equal("/epub/abc/OEBPS/", ContentBaseUrlHelper.GetReaderContentBaseUrl(content, isEbookContent: true));
        Assert.Null(ContentBaseUrlHelper.GetReaderContentBaseUrl(content, isEbookContent: false));
        // A null content also yields null.
        Assert.Null(ContentBaseUrlHelper.GetReaderContentBaseUrl(null, isEbookContent: true));
    }

    [Fact]
    public void SvgXlinkHref_ResolvesRelativeLinksOnly()
    {
        // The four links are relative, absolute, root-relative and a fragment. Only the relative
        // one is joined to the base, which is given without a trailing slash.
        string html = "<image xlink:href=\"img/a.png\"/><image xlink:href=\"https://x/b.png\"/><image xlink:href=\"/c.png\"/><use xlink:href=\"#s\"/>";
        Assert.Equal(
            "<image xlink:href=\"/epub/k/OEBPS/img/a.png\"/><image xlink:href=\"https://x/b.png\"/><image xlink:href=\"/c.png\"/><use xlink:href=\"#s\"/>",
            SvgXlinkHrefResolver.Resolve(html, "/epub/k/OEBPS"));
    }

    [Fact]
    public void CfiPayload_ReadsBothFormsAndTheChapter()
    {
        Assert.Equal("epubcfi(/6/4!/4)", ReaderCfiPayloadHelper.ParseCfiPayload("{\"cfi\":\"epubcfi(/6/4!/4)\"}"));
        Assert.Equal("epubcfi(/6/8)", ReaderCfiPayloadHelper.ParseCfiPayload("{\"bookMark\":{\"cfi\":\"epubcfi(/6/8)\"}}"));
        Assert.Null(ReaderCfiPayloadHelper.ParseCfiPayload("{\"other\":1}"));
        // Spine steps count in twos from /6/2, so step 6 is chapter index 2. The bracketed id does
        // not matter.
        Assert.Equal(2, ReaderCfiPayloadHelper.TryGetChapterIndexFromCfi("epubcfi(/6/6[chapter-3]!/4/2)", 5));
        // Step 14 would be index 6, which is outside 5 chapters, so the result is null.
        Assert.Null(ReaderCfiPayloadHelper.TryGetChapterIndexFromCfi("epubcfi(/6/14!/4)", 5));
    }

    [Fact]
    public void ShellContent_BookIdLanguageAndScrollMode()
    {
        // Other content types are lowercased and joined to the id with "-". For ebook the id is
        // returned unchanged.
        Assert.Equal("web-42", ReaderShellContentHelper.BuildReaderBookId("Web", "42"));
        Assert.Equal("a.epub", ReaderShellContentHelper.BuildReaderBookId("ebook", "a.epub"));
        // en-US shortens to en, but zh-TW is kept whole.
        Assert.Equal("en", ReaderShellContentHelper.GetEasyReadLangCode("en-US"));
        Assert.Equal("zh-TW", ReaderShellContentHelper.GetEasyReadLangCode("zh-TW"));
        // The .EPUB extension matches regardless of case and gives paged mode; web content scrolls
        // continuously.
        Assert.Equal("h-paged", ReaderShellContentHelper.ResolveInitialScrollMode("document", "a.EPUB"));
        Assert.Equal("v-continuous", ReaderShellContentHelper.ResolveInitialScrollMode("web", "42"));
    }
}
