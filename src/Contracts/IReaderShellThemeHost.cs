/*
 * Hands the host a content item's background seed as a hex string.
 */
namespace NxReader.Core.Contracts;

public interface IReaderShellThemeHost
{
    Task SyncBackgroundSeedAsync(string contentType, string contentId, string backgroundSeedHex, CancellationToken ct = default);
}
