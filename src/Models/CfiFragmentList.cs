using System.Text.Json;

namespace NxReader.Core.Models;

/// <summary>
/// A book's read fragments, stored as a camel-case JSON array.
/// </summary>
public sealed class CfiFragmentList(IEnumerable<CfiFragment>? fragments)
{
    private readonly List<CfiFragment> _fragments = fragments?.ToList() ?? [];

    public IReadOnlyList<CfiFragment> GetFragments() => _fragments;

    public static CfiFragmentList FromJson(string json)
        => new(JsonSerializer.Deserialize<List<CfiFragment>>(json, JsonSerializerOptions.Web));

    public string ToJson() => JsonSerializer.Serialize(_fragments, JsonSerializerOptions.Web);
}
