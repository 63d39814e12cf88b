/*
 * State and callbacks a translation workflow uses on its reader: book, chapter, content and
 * language properties, all read-only except the source language; reads of the viewport range and
 * paragraph texts as JSON, which may be null; and pushes of annotations and translated sentences
 * back to the view, plus reset and refresh requests.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts;

public interface IReaderTranslationHost
{
    string ReaderBookId { get; }
    string ContentId { get; }
    int CurrentChapterIndex { get; }
    bool IsEbookContent { get; }
    ReaderContent? Content { get; }
    int EasyReadMode { get; }
    string SourceLanguage { get; set; }
    string TargetLanguage { get; }

    IReadOnlyList<string> ResolveTargetLanguages();
    Task<string?> ReadViewportRangeJsonAsync();
    Task<string?> ReadParagraphTextsJsonAsync();
    Task SetParallelTranslationSessionAsync(int sessionId);
    Task PushAnnotationResultAsync(string resultJson);
    Task PushContentViewSentencesAsync(
        Dictionary<string, string[]> translations,
        IReadOnlyDictionary<string, string>? sourceSentences);
    /// <summary>
    /// Besides the translations, this push reports how many of the total count are ready and an
    /// optional trigger version.
    /// </summary>
    Task PushParallelSentencesAsync(
        Dictionary<string, string[]> translations,
        int readyCount,
        int totalCount,
        IReadOnlyDictionary<string, string>? sourceSentences,
        int? triggerVersion);
    Task ResetChapterTranslationsAsync();
    Task RequestRefreshAsync();
}
