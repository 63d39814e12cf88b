/*
 * Two word plugins: the learning plugin marks a word reference or checks an answer for it, each
 * returning progress; the wordbook saves, checks and removes words, taking a book ID only when
 * saving.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts.Plugins;

public interface IReaderWordLearningPlugin
{
    Task<ReaderWordProgressResult> MarkAsync(string refId, string krankKey, string bookId, CancellationToken ct = default);
    Task<ReaderWordProgressResult> AnswerAsync(string refId, string answer, string krankKey, string bookId, CancellationToken ct = default);
}

public interface IReaderWordbookPlugin
{
    Task SaveWordAsync(string word, string bookId, CancellationToken ct = default);
    Task<bool> IsWordSavedAsync(string word, CancellationToken ct = default);
    Task RemoveWordAsync(string word, CancellationToken ct = default);
}
