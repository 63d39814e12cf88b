/*
 * Notifies the host of a viewport change, passing the current chapter index.
 */
namespace NxReader.Core.Contracts;

public interface IReaderShellViewportHost
{
    Task OnViewportChangedAsync(string contentType, string contentId, int chapterIndex, CancellationToken ct = default);
}
