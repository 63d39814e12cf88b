/*
 * Holds one dictionary lookup entry for JSON, with System.Text.Json attributes mapping each
 * property to a short wire key. The properties are init-only, so an entry is fixed once built, and
 * Headword starts as an empty string.
 */
using System.Text.Json.Serialization;

namespace NxReader.Core.Models;

public sealed class ReaderDictionaryLookupResult
{
    [JsonPropertyName("hw")]
    public string Headword { get; init; } = "";

    [JsonPropertyName("phonetic")]
    public string? Phonetic { get; init; }

    [JsonPropertyName("def")]
    public string? Definition { get; init; }

    [JsonPropertyName("firstDef")]
    public string? FirstDefinition { get; init; }

    [JsonPropertyName("brief")]
    public string? Brief { get; init; }

    [JsonPropertyName("meaning")]
    public string? Meaning { get; init; }

    [JsonPropertyName("krankKey")]
    public string? KrankKey { get; init; }

    [JsonPropertyName("level")]
    public int? Level { get; init; }

    [JsonPropertyName("refId")]
    public string? ReferenceId { get; init; }

    [JsonPropertyName("isPropNoun")]
    public bool IsProperNoun { get; init; }

    /// <summary>
    /// Unlike the nullable Level, a missing key here leaves 0, so an absent rank looks the same as
    /// a rank of zero.
    /// </summary>
    [JsonPropertyName("freqRank")]
    public int FrequencyRank { get; init; }

    [JsonPropertyName("needsUpgrade")]
    public bool NeedsUpgrade { get; init; }
}
