namespace NxReader.Core.Models;

/// <summary>
/// One bookmark of a book, as the app's bookmark store keeps it.
/// </summary>
public sealed record BookmarkEntry;
