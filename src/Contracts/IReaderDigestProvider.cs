/*
 * Digest contracts: the provider fetches a chapter's digest, which may be null, or generates one
 * from a request; the workflow runs generation and returns a result.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts;

public interface IReaderDigestProvider
{
    Task<ReaderDigest?> GetAsync(string bookId, int chapterIndex, CancellationToken ct = default);
    Task<ReaderDigest> GenerateAsync(ReaderDigestGenerateRequest request, CancellationToken ct = default);
}

public interface IReaderDigestWorkflow
{
    Task<ReaderDigestWorkflowResult> GenerateAsync(ReaderDigestWorkflowRequest request, CancellationToken ct = default);
}
