// A host app's start: it hands in its own progress store, then reads and saves through the library.
using Microsoft.Extensions.DependencyInjection;
using NxReader.Core;
using NxReader.Core.Contracts;
using NxReader.Core.Models;
using NxReader.Core.Services;

// The data directory comes from the first command-line argument, or else a fixed subfolder of the
// temp path. It is passed to AddNxReaderCore as DataDirectory, and the style settings saved below
// end up there.
string dataDirectory = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "nxreader-example");
using ServiceProvider services = new ServiceCollection()
    .AddSingleton<IReadProgressStore, InMemoryProgressStore>()
    .AddNxReaderCore(o => o.DataDirectory = dataDirectory)
    .BuildServiceProvider();

// The same id keys the saved fragments, the pagination entry and the route built at the end.
const string bookId = "alice.epub";
IReadProgressService progress = services.GetRequiredService<IReadProgressService>();
// Spine 0 gets two fragments, and the second is read twice because ReadCount defaults to 1 when it
// is omitted. Spine 1 gets one fragment.
await progress.SaveFragmentsAsync(bookId, new CfiFragmentList([
    new CfiFragment(0, "epubcfi(/6/2!/4/2/1:0)", "epubcfi(/6/2!/4/6/1:12)"),
    new CfiFragment(0, "epubcfi(/6/2!/4/4/1:0)", "epubcfi(/6/2!/4/4/1:80)", 2),
    new CfiFragment(1, "epubcfi(/6/4!/4/2/1:0)", "epubcfi(/6/4!/4/2/1:50)"),
]));
// The layout is stored under the signature "w800-h600" along with its signature JSON. Chapter 0
// has four page starts and chapter 1 has two, so once flattened the book has six pages.
await progress.SavePaginationJsonBySignatureAsync(bookId, "w800-h600", "{\"width\":800,\"height\":600}",
    "{\"allPaginated\":true,\"data\":[" +
    "{\"key\":0,\"value\":[{\"pageIndex\":0,\"cfi\":\"epubcfi(/6/2!/4/2/1:0)\"},{\"pageIndex\":1,\"cfi\":\"epubcfi(/6/2!/4/4/1:0)\"}," +
    "{\"pageIndex\":2,\"cfi\":\"epubcfi(/6/2!/4/6/1:0)\"},{\"pageIndex\":3,\"cfi\":\"epubcfi(/6/2!/4/8/1:0)\"}]}," +
    "{\"key\":1,\"value\":[{\"pageIndex\":0,\"cfi\":\"epubcfi(/6/4!/4/2/1:0)\"},{\"pageIndex\":1,\"cfi\":\"epubcfi(/6/4!/4/6/1:0)\"}]}]}");

CfiFragmentList fragments = (await progress.GetFragmentsAsync(bookId))!;
PaginationData layout = PaginationData.FromJson((await progress.GetPaginationJsonBySignatureAsync(bookId, "w800-h600"))!);
// Prints "3 fragments over 6 pages".
Console.WriteLine($"{fragments.GetFragments().Count} fragments over {layout.TotalPages} pages");
// Start and Width are fractions of the whole book, so P0 shows them as percentages. Here chapter
// 0's pages 0–2 are read, page 1 twice, and chapter 1's first page is global page 4.
foreach (ReadSegment segment in progress.ComputeSegments(fragments, layout))
    Console.WriteLine($"  read {segment.ReadCount}x from {segment.Start:P0}, width {segment.Width:P0}");
// In the matching test, four read pages out of six give 66.67, and this data also covers four of
// six pages.
Console.WriteLine($"Overall: {progress.ComputeOverallPercentage(fragments, layout):F1}%");

IReadingStyleService style = services.GetRequiredService<IReadingStyleService>();
// WithFontFamilyKey returns a changed copy. The key applies only to the zh primary language, and
// other languages keep FontFamily.
await style.SaveAsync(new ReadingStyleSettings { FontFamily = "Georgia" }.WithFontFamilyKey("zh-CN", "楷体"));
ReadingStyleSettings settings = await style.LoadAsync();
string fontKey = settings.GetFontFamilyKey("zh-CN")!;
// GetFontFamilyCss maps the key to a CSS font stack for that language. It returns null when the
// key is not in the list it uses.
Console.WriteLine($"Font for zh-CN: {fontKey} -> {services.GetRequiredService<IFontService>().GetFontFamilyCss("zh-CN", fontKey)}");
Console.WriteLine($"Settings saved in {dataDirectory}");

// The tests show this yields "/read/ebook/alice.epub/1" and "read-ebook-alice.epub".
Console.WriteLine($"Route: {ReaderRouteHelper.BuildRoute("ebook", bookId, 1)}, page id: {ReaderRouteHelper.BuildGlobalPageId("ebook", bookId)}");

/// <summary>
/// The caller's part: the app keeps progress in its own store; this one lives in memory, latest
/// pagination last.
/// </summary>
public sealed class InMemoryProgressStore : IReadProgressStore
{
    /// <summary>
    /// Maps a book id to its serialized fragment list.
    /// </summary>
    private readonly Dictionary<string, string> _fragments = [];
    /// <summary>
    /// Entries stay in save order, so the most recently saved one for a book is always the last
    /// match.
    /// </summary>
    private readonly List<(string BookId, string Hash, string Json)> _pages = [];

    /// <summary>
    /// An unknown book yields an empty string. The tests show the service turns this into an empty
    /// fragment list.
    /// </summary>
    public Task<string> GetCfiFragmentsJsonAsync(string bookId, CancellationToken ct = default)
        => Task.FromResult(_fragments.GetValueOrDefault(bookId, ""));

    public Task SaveCfiFragmentsJsonAsync(string bookId, string json, CancellationToken ct = default)
    {
        _fragments[bookId] = json;
        return Task.CompletedTask;
    }

    /// <summary>
    /// When nothing matches, LastOrDefault returns a default tuple whose Json is null. That null is
    /// what the service hands back after a delete.
    /// </summary>
    public Task<string> GetPaginationCacheBySignatureAsync(string bookId, string signatureHash, CancellationToken ct = default)
        => Task.FromResult(_pages.LastOrDefault(p => p.BookId == bookId && p.Hash == signatureHash).Json);

    /// <summary>
    /// Takes the last-appended entry for the book, whatever its signature.
    /// </summary>
    public Task<string> GetLatestPaginationCacheBySignatureAsync(string bookId, CancellationToken ct = default)
        => Task.FromResult(_pages.LastOrDefault(p => p.BookId == bookId).Json);

    public async Task SavePaginationCacheBySignatureAsync(string bookId, string signatureHash, string signatureJson, string json, CancellationToken ct = default)
    {
        // Deleting first moves a re-saved signature to the end, which makes it the latest, and
        // keeps at most one entry per book and signature. The signature JSON is not kept.
        await DeletePaginationCacheBySignatureAsync(bookId, signatureHash, ct);
        _pages.Add((bookId, signatureHash, json));
    }

    public Task DeletePaginationCacheBySignatureAsync(string bookId, string signatureHash, CancellationToken ct = default)
    {
        // Removes every match; having none is not an error.
        _pages.RemoveAll(p => p.BookId == bookId && p.Hash == signatureHash);
        return Task.CompletedTask;
    }
}
