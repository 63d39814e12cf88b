/*
 * Contract for asynchronously fetching a book's metadata and the HTML of one chapter, both keyed
 * by book ID.
 */
using NxReader.Core.Models;

namespace NxReader.Core.Contracts
{
    /// <summary>
    /// 提供电子书内容和章节 HTML 的异步契约。
    /// </summary>
    public interface IBookContentProvider
    {
        Task<BookInfo> GetBookAsync(string bookId, CancellationToken ct = default);
        Task<string> GetChapterHtmlAsync(string bookId, int chapterIndex, CancellationToken ct = default);
    }
}
