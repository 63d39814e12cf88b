namespace NxReader.Core.Models;

/// <summary>
/// A book's metadata, as the app's content provider returns it.
/// </summary>
public sealed record BookInfo;
