/*
 * Dictionary plugin contract: turns a lookup request into a lookup result asynchronously.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts.Plugins;

public interface IReaderDictionaryPlugin
{
    Task<ReaderDictionaryLookupResult> LookupAsync(ReaderDictionaryLookupRequest request, CancellationToken ct = default);
}
