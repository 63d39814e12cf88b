/*
 * Immutable records for a chapter digest that pairs a summary, keywords and question-answer lists
 * in a primary and a secondary language, plus the request that asks for one.
 */
namespace NxReader.Core.Models;

public sealed record ReaderDigest(
    string Id,
    string PrimaryLanguage,
    string SecondaryLanguage,
    string SummaryPrimary,
    string SummarySecondary,
    IReadOnlyList<string> KeywordsPrimary,
    IReadOnlyList<string> KeywordsSecondary,
    IReadOnlyList<ReaderDigestQa> QaPrimary,
    IReadOnlyList<ReaderDigestQa> QaSecondary,
    DateTimeOffset CreatedAt);

public sealed record ReaderDigestQa(string Question, string Answer);

/// <summary>
/// ApiKey, Endpoint and Model are nullable, so a request may leave any of them unset.
/// </summary>
public sealed record ReaderDigestGenerateRequest(
    string BookId,
    int ChapterIndex,
    string ChapterText,
    string PrimaryLanguage,
    string SecondaryLanguage,
    string? ApiKey,
    string? Endpoint,
    string? Model);
