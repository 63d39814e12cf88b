namespace NxReader.Core.Models;

/// <summary>
/// A word lookup handed to the dictionary plug-in.
/// </summary>
public sealed record ReaderDictionaryLookupRequest;
