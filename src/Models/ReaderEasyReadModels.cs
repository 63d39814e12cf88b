using System.Text.Json.Serialization;

namespace NxReader.Core.Models;

/// <summary>Easy-read request carrying the text to process.</summary>
public sealed record ReaderEasyReadRequest(
    string Text
);

/// <summary>Easy-read processing result.</summary>
public sealed record ReaderEasyReadResult(
    [property: JsonPropertyName("mode")] int Mode,
    [property: JsonPropertyName("wordOverlay")] bool WordOverlay,
    [property: JsonPropertyName("sourceLang")] string? SourceLang,
    [property: JsonPropertyName("words")] IReadOnlyDictionary<string, AnnotationWordResult>? Words,
    [property: JsonPropertyName("sentences")] IReadOnlyDictionary<string, string[]>? Sentences,
    [property: JsonPropertyName("targetLangCount")] int TargetLangCount
);

/// <summary>Reading highlight record.</summary>
public sealed record ReaderHighlight(
    string Id,
    string BookId,
    int ChapterIndex,
    string Cfi,
    string Quote,
    string Color,
    string? NoteId,
    DateTimeOffset CreatedAt,
    DateTimeOffset UpdatedAt
);

/// <summary>Reading note record.</summary>
public sealed record ReaderNote(
    string Id,
    string BookId,
    int ChapterIndex,
    string Cfi,
    string Quote,
    string Content,
    DateTimeOffset CreatedAt,
    DateTimeOffset UpdatedAt
);
