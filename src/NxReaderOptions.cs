/*
 * Holds the settings that the registered core services read.
 */
namespace NxReader.Core;

public sealed class NxReaderOptions
{
    /// <summary>
    /// When left empty, the style store's file path is relative, so it resolves against the process
    /// working directory.
    /// </summary>
    public string DataDirectory { get; set; } = "";
}
