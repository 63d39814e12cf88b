/*
 * Highlight storage: highlights are listed and saved under a book ID, but deleted by the
 * highlight's own ID alone.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts;

public interface IReaderHighlightStore
{
    Task<IReadOnlyList<ReaderHighlight>> ListAsync(string bookId, CancellationToken ct = default);
    Task SaveAsync(string bookId, ReaderHighlight highlight, CancellationToken ct = default);
    Task DeleteAsync(string highlightId, CancellationToken ct = default);
}
