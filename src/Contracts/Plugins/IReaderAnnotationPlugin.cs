using NxReader.Core.Models;

namespace NxReader.Core.Contracts.Plugins;

/// <summary>
/// Provides inline word and sentence translations for the reader.
/// </summary>
public interface IReaderAnnotationPlugin
{
    /// <summary>
    /// Calls the translation API for all words in <paramref name="text"/>.
    /// Returns a dictionary keyed by normalized word form.
    /// </summary>
    Task<Dictionary<string, AnnotationWordResult>> TranslateWordsAsync(
        string text, string sourceLang, string targetLang, CancellationToken ct = default);

    /// <summary>
    /// Calls the translation API for each sentence in <paramref name="text"/>.
    /// Returns a dictionary keyed by verbatim sentence text.
    /// </summary>
    Task<Dictionary<string, string>> TranslateSentencesAsync(
        string text, string sourceLang, string targetLang, CancellationToken ct = default);

    /// <summary>
    /// Streaming variant of <see cref="TranslateSentencesAsync"/>: invokes <paramref name="onBatchReady"/>
    /// as soon as each batch is translated so callers can use partial results
    /// without waiting for the full translation to finish.
    /// Returns the complete dictionary after all batches are done.
    /// </summary>
    Task<Dictionary<string, string>> TranslateSentencesStreamingAsync(
        string text, string sourceLang, string targetLang,
        Func<Dictionary<string, string>, int, int, Task> onBatchReady,
        CancellationToken ct = default);

    /// <summary>
    /// Takes several target languages, so cached translations of the same text for more than one
    /// language can be cleared in a single call.
    /// </summary>
    Task ClearSentenceCacheAsync(string text, string sourceLang,
        IReadOnlyList<string> targetLangs, CancellationToken ct = default);

    /// <summary>
    /// Streaming variant of <see cref="TranslateWordsAsync"/>: <paramref name="onBatchReady"/> is called
    /// once with the complete word dictionary, when it is not empty, after the translation finishes.
    /// The default implementation wraps the non-streaming method — override for true incremental delivery.
    /// </summary>
    async Task<Dictionary<string, AnnotationWordResult>> TranslateWordsStreamingAsync(
        string text, string sourceLang, string targetLang,
        Func<Dictionary<string, AnnotationWordResult>, int, int, Task> onBatchReady,
        CancellationToken ct = default)
    {
        // The whole word set is delivered at once. Progress arguments are passed as (count,
        // count), so callers see a single batch that is already complete.
        var r = await TranslateWordsAsync(text, sourceLang, targetLang, ct);
        // The callback is skipped for an empty result, so callers cannot rely on being called at
        // least once. The result is still returned.
        if (r.Count > 0)
            await onBatchReady(r, r.Count, r.Count);
        return r;
    }
}

/// <summary>
/// A sentence for TTS.
/// Index is the document-order position of the sentence.
/// </summary>
public record TtsSentence(int Index, string Text);
