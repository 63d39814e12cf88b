/*
 * Read-aloud contract: plays sentences from a start index or speaks one text, with pause, resume,
 * stop and speed control; events signal highlight changes and playback end.
 */
namespace NxReader.Core.Contracts.Plugins;

public interface IReaderReadAloudPlugin
{
    bool IsPlaying { get; }
    bool IsPaused { get; }
    Task StartAsync(IReadOnlyList<TtsSentence> sentences, string? language = null, int startIndex = 0, int speed = 0);
    Task SpeakTextAsync(string text, string? language = null, CancellationToken ct = default);
    Task StopAsync();
    Task PauseAsync();
    Task ResumeAsync();
    void SetSpeed(int speed);
    event Action<int>? OnHighlightChanged;
    event Action? OnPlaybackEnded;
}
