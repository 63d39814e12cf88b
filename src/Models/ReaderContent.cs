namespace NxReader.Core.Models;

/// <summary>
/// Content loaded for the reader. BaseUrl is the base for relative resources, or null.
/// </summary>
public sealed record ReaderContent
{
    public string? BaseUrl { get; init; }
}
