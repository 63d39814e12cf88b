/*
 * Note storage: notes are listed and saved under a book ID, but deleted by the note's own ID
 * alone.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts;

public interface IReaderNoteStore
{
    Task<IReadOnlyList<ReaderNote>> ListAsync(string bookId, CancellationToken ct = default);
    Task SaveAsync(string bookId, ReaderNote note, CancellationToken ct = default);
    Task DeleteAsync(string noteId, CancellationToken ct = default);
}
