/*
 * Immutable records and one class that carry data between a reader and its host, from route sync
 * and text selection to startup state, translation requests and word progress results, and only
 * the result class sets JSON names of its own.
 */
using System.Text.Json.Serialization;

namespace NxReader.Core.Models;

public readonly record struct ReaderRouteSyncPlan(
    ReaderRouteSyncTarget Target,
    string Route,
    bool Replace)
{
    /// <summary>
    /// Its route "/" never counts, since HasValue is false whenever the target is None.
    /// </summary>
    public static ReaderRouteSyncPlan None => new(ReaderRouteSyncTarget.None, "/", true);

    /// <summary>
    /// A plan with a real target but a route of "  " still reports false.
    /// </summary>
    public bool HasValue => Target != ReaderRouteSyncTarget.None && !string.IsNullOrWhiteSpace(Route);
}

public sealed record ReaderSelectionAction(
    string Id,
    string Label,
    string? Icon = null,
    bool IsPrimary = false,
    int Order = 0);

public sealed record ReaderSelectionContext(
    string BookId,
    int ChapterIndex,
    string Cfi,
    string SelectedText,
    string SourceLanguage,
    IReadOnlyList<string> TargetLanguages,
    string? SentenceText = null,
    string? Word = null);

public sealed record ReaderShellBootstrap(
    string ContentType,
    string ContentId,
    string ReaderBookId,
    int ChapterIndex,
    ReaderContent Content,
    BookInfo Book,
    string SourceLanguage,
    string TargetLanguage,
    int InitialEasyReadMode,
    string InitialScrollMode,
    IReadOnlyList<string> TranslationTargetLanguages);

public sealed record ReaderTranslateWordsRequest(string Text);

public sealed class ReaderWordProgressResult
{
    /// <summary>
    /// The JSON names fix the wire format, and both properties stay empty when the JSON omits them.
    /// </summary>
    [JsonPropertyName("krank")]
    public string Krank { get; init; } = "";

    [JsonPropertyName("refId")]
    public string ReferenceId { get; init; } = "";
}
