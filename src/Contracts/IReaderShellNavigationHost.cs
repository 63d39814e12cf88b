/*
 * Host navigation contract for the reader shell: begin a route exit with a keep-open or close
 * disposition, go to the default route, close, or sync the chapter into the route.
 */
namespace NxReader.Core.Contracts;

public enum ReaderShellRouteExitDisposition
{
    KeepOpen = 0,
    Close = 1
}

public interface IReaderShellNavigationHost
{
    /// <summary>
    /// Unlike the other members, this returns no task, so the caller only starts the exit and
    /// cannot await it.
    /// </summary>
    void BeginRouteExit(string contentType, string contentId, ReaderShellRouteExitDisposition disposition);
    Task NavigateToDefaultRouteAsync(string contentType, string contentId, CancellationToken ct = default);
    Task CloseAsync(string contentType, string contentId, CancellationToken ct = default);
    Task SyncChapterRouteAsync(string contentType, string contentId, int chapterIndex, bool replace, CancellationToken ct = default);
}
