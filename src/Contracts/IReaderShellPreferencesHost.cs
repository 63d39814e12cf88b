/*
 * Persists the easy-read mode chosen for a content item and reader book.
 */
namespace NxReader.Core.Contracts;

public interface IReaderShellPreferencesHost
{
    Task PersistEasyReadModeAsync(string contentType, string contentId, string readerBookId, int easyReadMode, CancellationToken ct = default);
}
