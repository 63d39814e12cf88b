/*
 * Bookmark storage per book: entries are listed, added and updated under a book ID, and deleted by
 * book ID plus bookmark ID.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts
{
    public interface IBookmarkStore
    {
        Task<IReadOnlyList<BookmarkEntry>> ListAsync(string bookId, CancellationToken ct = default);
        Task AddAsync(string bookId, BookmarkEntry entry, CancellationToken ct = default);
        Task UpdateAsync(string bookId, BookmarkEntry entry, CancellationToken ct = default);
        Task DeleteAsync(string bookId, string bookmarkId, CancellationToken ct = default);
    }
}
