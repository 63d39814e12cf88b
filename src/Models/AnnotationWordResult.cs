/*
 * Deserializable result of an annotation-panel word lookup, mapped from camelCase JSON properties.
 * Hw defaults to an empty string, so it is never null after construction. FreqRank and IsPropNoun
 * become 0 and false when absent, while Level stays null.
 */
using System.Text.Json.Serialization;

namespace NxReader.Core.Models;

/// <summary>
/// 注释面板单词查询返回结果。
/// 笔记本(GetNoteBookResult)和学程(GetStudyResult)均对应此结构。
/// </summary>
public sealed class AnnotationWordResult
{
    /// <summary>单词本身或星标配对使用的 hw 字段</summary>
    [JsonPropertyName("hw")]
    public string Hw { get; set; } = "";

    [JsonPropertyName("phonetic")]
    public string? Phonetic { get; set; }

    [JsonPropertyName("def")]
    public string? Def { get; set; }

    [JsonPropertyName("firstDef")]
    public string? FirstDef { get; set; }

    [JsonPropertyName("krankKey")]
    public string? KrankKey { get; set; }

    [JsonPropertyName("level")]
    public int? Level { get; set; }

    [JsonPropertyName("refId")]
    public string? RefId { get; set; }

    [JsonPropertyName("isPropNoun")]
    public bool IsPropNoun { get; set; }

    [JsonPropertyName("freqRank")]
    public int FreqRank { get; set; }
}
