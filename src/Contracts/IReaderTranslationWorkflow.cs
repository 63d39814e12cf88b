/*
 * Per-host translation workflow, created by the factory; it is also an easy-read plugin and
 * disposable, exposes progress and error state, and runs on triggers, viewport changes and
 * retranslation.
 */
using NxReader.Core.Contracts.Plugins;

namespace NxReader.Core.Contracts;

public interface IReaderTranslationWorkflow : IReaderEasyReadPlugin, IDisposable
{
    bool IsTranslating { get; }
    bool TranslationDone { get; }
    int TranslatingCompleted { get; }
    int TranslatingTotal { get; }
    string? TranslationError { get; }

    string GetProgressVisibilityClass();
    Task HandleViewportChangedAsync();
    Task TriggerAsync();
    Task TriggerAssistedReadingOverlayAsync(Dictionary<string, string[]>? retainedSentences = null);
    Task RetranslateChapterAsync();
    /// <summary>
    /// Flags choose whether cancelling also clears the scheduler and resets progress; the trigger
    /// is cancelled unless told otherwise.
    /// </summary>
    void Cancel(bool clearScheduler, bool resetProgress, bool cancelTrigger = true);
}

public interface IReaderTranslationWorkflowFactory
{
    IReaderTranslationWorkflow Create(IReaderTranslationHost host);
}
