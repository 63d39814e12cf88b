namespace NxReader.Core.Models;

/// <summary>
/// 书籍章节信息。
/// </summary>
public sealed record BookChapter(int Index, string Href, string Title);
