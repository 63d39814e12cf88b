namespace NxReader.Core.Models;

/// <summary>
///     A persistent highlighted segment in chapter-relative pixel coordinates.
///     Start = horizontal offset within the chapter text (in CSS pixels).
///     Width = segment width.
///     ReadCount = number of times this segment has been "read".
/// </summary>
public sealed record ReadSegment(double Start, double Width, int ReadCount = 1);
