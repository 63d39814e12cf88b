/*
 * Easy-read plugin contract: translates an easy-read request into a result.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts.Plugins;

public interface IReaderEasyReadPlugin
{
    Task<ReaderEasyReadResult> TranslateAsync(ReaderEasyReadRequest request, CancellationToken ct = default);
}
