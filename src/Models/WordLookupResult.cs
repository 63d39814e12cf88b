namespace NxReader.Core.Models;

/// <summary>
///     Result from a word lookup.
/// </summary>
public sealed record WordLookupResult(
    string Word,
    string Phonetic,
    string Definition,
    int FrequencyRank);
