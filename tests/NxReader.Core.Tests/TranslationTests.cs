/*
 * Tests the translation plumbing. It covers a gate that hands out versioned leases and cancels
 * older ones, the rule for starting sentence translation, the default scheduler lanes, and
 * streamed word translation through an annotation plug-in. WordsPlugin answers word requests from
 * a fixed dictionary and throws from the sentence members.
 */
using NxReader.Core.Contracts.Plugins;
using NxReader.Core.Models;
using NxReader.Core.Services;
using NxReader.Core.Services.Translation;

namespace NxReader.Core.Tests;

public class TranslationTests
{
    [Fact]
    public void TriggerGate_ANewBeginOrCancelMakesTheOlderLeaseStale()
    {
        TranslationTriggerGate gate = new();
        TranslationTriggerLease first = gate.Begin();
        // Each Begin cancels the token of the lease before it.
        TranslationTriggerLease second = gate.Begin();
        Assert.True(first.Token.IsCancellationRequested);
        // A stale lease is refused by both its version and its token.
        Assert.False(gate.AllowsDispatch(first.Version, first.Token));
        Assert.True(gate.AllowsDispatch(second.Version, second.Token));

        // CancelCurrent cancels the current lease, and its version stops being current.
        gate.CancelCurrent();
        Assert.True(second.Token.IsCancellationRequested);
        Assert.False(gate.IsCurrent(second.Version));
    }

    /// <summary>
    /// Off the content view, only mode 2 starts. On it, mode 3 starts only when a trigger value is
    /// given.
    /// </summary>
    [Theory]
    [InlineData(false, 1, null, false)]
    [InlineData(false, 2, null, true)]
    [InlineData(true, 3, null, false)]
    [InlineData(true, 3, 7, true)]
    public void SentenceGate_NeedsModeTwoAndATriggerOnTheContentViewPath(bool contentView, int mode, int? trigger, bool expected)
        => Assert.Equal(expected, SentenceTranslationRequestGate.ShouldStartSentenceTranslation(contentView, mode, trigger, null));

    [Fact]
    public void SchedulerOptions_DefaultLanes()
    {
        // Lane 0 runs one task at a time, lane 1 runs three with a second limit of 20, and lane 2
        // does not exist.
        TranslationSchedulerOptions options = TranslationSchedulerOptions.CreateDefault(4);
        Assert.Equal(new TranslationSchedulerLaneOptions(1), options.GetLane(0));
        Assert.Equal(new TranslationSchedulerLaneOptions(3, 20), options.GetLane(1));
        Assert.Null(options.GetLane(2));
        // With an argument of 1, lane 1 also runs only one task at a time.
        Assert.Equal(1, TranslationSchedulerOptions.CreateDefault(1).GetLane(1)!.MaxRunningTasks);
    }

    [Fact]
    public async Task TranslateWordsStreaming_DeliversOneBatchOnlyWhenWordsCameBack()
    {
        List<(int Done, int Total)> batches = [];
        // Records each batch as (done, total).
        Func<Dictionary<string, AnnotationWordResult>, int, int, Task> onBatch = (_, done, total) =>
        {
            batches.Add((done, total));
            return Task.CompletedTask;
        };

        IReaderAnnotationPlugin plugin = new WordsPlugin(new() { ["cat"] = new() { Hw = "cat" }, ["dog"] = new() { Hw = "dog" } });
        Assert.Equal(2, (await plugin.TranslateWordsStreamingAsync("cat dog", "en", "zh", onBatch)).Count);
        // Both words arrive in a single batch of 2 out of 2.
        Assert.Equal([(2, 2)], batches);

        IReaderAnnotationPlugin empty = new WordsPlugin([]);
        Assert.Empty(await empty.TranslateWordsStreamingAsync("...", "en", "zh", onBatch));
        // An empty result triggers no batch callback, so the count stays at one.
        Assert.Single(batches);
    }

    /// <summary>A plug-in as the app hands one in; only the word translation is used.</summary>
    private sealed class WordsPlugin(Dictionary<string, AnnotationWordResult> words) : IReaderAnnotationPlugin
    {
        public Task<Dictionary<string, AnnotationWordResult>> TranslateWordsAsync(
            string text, string sourceLang, string targetLang, CancellationToken ct = default) => Task.FromResult(words);

        public Task<Dictionary<string, string>> TranslateSentencesAsync(
            string text, string sourceLang, string targetLang, CancellationToken ct = default) => throw new NotSupportedException();

        public Task<Dictionary<string, string>> TranslateSentencesStreamingAsync(string text, string sourceLang, string targetLang,
            Func<Dictionary<string, string>, int, int, Task> onBatchReady, CancellationToken ct = default) => throw new NotSupportedException();

        public Task ClearSentenceCacheAsync(string text, string sourceLang,
            IReadOnlyList<string> targetLangs, CancellationToken ct = default) => throw new NotSupportedException();
    }
}
