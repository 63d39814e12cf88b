/*
 * Route sync destinations: none, browser history, or app navigation.
 */
namespace NxReader.Core.Models;

public enum ReaderRouteSyncTarget
{
    None = 0,
    BrowserHistory = 1,
    AppNavigation = 2
}
