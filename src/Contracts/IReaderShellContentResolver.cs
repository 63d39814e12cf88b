/*
 * Resolves a content type, content ID and chapter index into the reader shell's bootstrap data.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts;

public interface IReaderShellContentResolver
{
    Task<ReaderShellBootstrap> LoadAsync(string contentType, string contentId, int chapterIndex, CancellationToken ct = default);
}
