/*
 * Selection actions: the provider lists actions for a selection context, then runs one chosen by
 * its action ID.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts;

public interface IReaderSelectionActionProvider
{
    Task<IReadOnlyList<ReaderSelectionAction>> GetActionsAsync(ReaderSelectionContext context, CancellationToken ct = default);
    Task ExecuteAsync(string actionId, ReaderSelectionContext context, CancellationToken ct = default);
}
