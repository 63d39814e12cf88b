/*
 * Each Begin increments a shared version and swaps in a new CancellationTokenSource, cancelling
 * and disposing the previous one. This cancels every older lease's token. CancelCurrent bumps the
 * version and clears the source without issuing a lease. A lease may dispatch only while its token
 * is uncancelled and its version is still the latest.
 */
namespace NxReader.Core.Services;

public readonly record struct TranslationTriggerLease(int Version, CancellationToken Token);

public sealed class TranslationTriggerGate
{
    private int _currentVersion;
    private CancellationTokenSource? _currentCts;

    public TranslationTriggerLease Begin()
    {
        int version = Interlocked.Increment(ref _currentVersion);
        CancellationTokenSource cts = new();
        // Read before the swap: a concurrent Begin or CancelCurrent may dispose cts right after it.
        CancellationToken token = cts.Token;
        CancellationTokenSource? previous = Interlocked.Exchange(ref _currentCts, cts);
        previous?.Cancel();
        previous?.Dispose();
        return new TranslationTriggerLease(version, token);
    }

    public bool IsCurrent(int version)
        => version == Volatile.Read(ref _currentVersion);

    public bool AllowsDispatch(int version, CancellationToken token)
        => !token.IsCancellationRequested && IsCurrent(version);

    public void CancelCurrent()
    {
        // Bumping the version makes any outstanding lease stale, even one whose token was read
        // before the cancellation.
        Interlocked.Increment(ref _currentVersion);
        CancellationTokenSource? previous = Interlocked.Exchange(ref _currentCts, null);
        previous?.Cancel();
        previous?.Dispose();
    }
}
