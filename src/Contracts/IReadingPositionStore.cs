/*
 * Gets and sets a book's reading position by book ID; the getter may return null.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts
{
    public interface IReadingPositionStore
    {
        Task<ReadingPosition?> GetAsync(string bookId, CancellationToken ct = default);
        Task SetAsync(string bookId, ReadingPosition position, CancellationToken ct = default);
    }
}
