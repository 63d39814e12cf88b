/*
 * Init-only timing and mode settings for the reader translation workflow, with defaults used when
 * not overridden.
 */
namespace NxReader.Core.Services.Translation;

public sealed class ReaderTranslationWorkflowOptions
{
    public IReadOnlyList<TimeSpan> ParagraphSnapshotPollDelays { get; init; } =
        DefaultParagraphSnapshotPollDelays;

    public TimeSpan InitialSentenceSettleDelay { get; init; } = TimeSpan.FromMilliseconds(500);

    public TimeSpan TranslationDoneIndicatorDelay { get; init; } = TimeSpan.FromMilliseconds(2500);

    /// <summary>
    /// Read from the environment whenever an instance is created without an explicit value. Either
    /// variable must equal exactly "1".
    /// </summary>
    public bool DeterministicTranslationEnabled { get; init; } =
        string.Equals(
            Environment.GetEnvironmentVariable("NEXTUI_E2E_FAKE_TRANSLATION"),
            "1",
            StringComparison.Ordinal) ||
        string.Equals(
            Environment.GetEnvironmentVariable("NEXTUI_E2E_AUTO_SEED"),
            "1",
            StringComparison.Ordinal);

    /// <summary>
    /// Static initialization finishes before any instance exists, so the property default above is
    /// never null. The default is 800 ms followed by seven 350 ms steps, 3250 ms in total.
    /// </summary>
    private static readonly IReadOnlyList<TimeSpan> DefaultParagraphSnapshotPollDelays =
    [
        TimeSpan.FromMilliseconds(800),
        TimeSpan.FromMilliseconds(350),
        TimeSpan.FromMilliseconds(350),
        TimeSpan.FromMilliseconds(350),
        TimeSpan.FromMilliseconds(350),
        TimeSpan.FromMilliseconds(350),
        TimeSpan.FromMilliseconds(350),
        TimeSpan.FromMilliseconds(350)
    ];
}
