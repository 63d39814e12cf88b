using NxReader.Core.Models;

namespace NxReader.Core.Contracts
{
    /// <summary>
    /// 内容加载器接口 — 负责从不同来源加载阅读内容。
    /// </summary>
    public interface IContentLoader
    {
        /// <summary>
        /// 是否能加载该内容 ID
        /// </summary>
        bool CanLoad(string contentId);

        /// <summary>
        /// 加载阅读内容
        /// </summary>
        Task<ReaderContent> LoadAsync(string contentId, int? chapterIndex, CancellationToken ct = default);
    }
}
