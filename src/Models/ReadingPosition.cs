namespace NxReader.Core.Models;

/// <summary>
///     Stored reading progress for a given book.
/// </summary>
public sealed record ReadingPosition(string BookId,
    int ChapterIndex, string Cfi, DateTimeOffset UpdatedAt, int? PageNumber = null);
