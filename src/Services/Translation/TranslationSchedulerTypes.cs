/*
 * Per-priority lane settings for a translation scheduler, looked up by integer priority.
 */
namespace NxReader.Core.Services.Translation;

public sealed record TranslationSchedulerLaneOptions(
    int MaxRunningTasks,
    int ChunkSentenceCount = 0);

public sealed class TranslationSchedulerOptions
{
    public required IReadOnlyDictionary<int, TranslationSchedulerLaneOptions> Lanes { get; init; }

    /// <summary>
    /// For example, maxConcurrency 4 gives lane 0 one task, lane 1 three tasks in 20-sentence
    /// chunks, and lane 3 zero tasks. Lane 1 never drops below 1.
    /// </summary>
    public static TranslationSchedulerOptions CreateDefault(int maxConcurrency)
        => new()
        {
            Lanes = new Dictionary<int, TranslationSchedulerLaneOptions>
            {
                [0] = new(1),
                [1] = new(Math.Max(1, maxConcurrency - 1), 20),
                [3] = new(0, 20)
            }
        };

    /// <summary>
    /// Priorities without a configured lane, such as 2 in the default options, return null.
    /// </summary>
    public TranslationSchedulerLaneOptions? GetLane(int priority)
        => Lanes.TryGetValue(priority, out TranslationSchedulerLaneOptions? options)
            ? options
            : null;
}
