using NxReader.Core.Models;

namespace NxReader.Core.Services
{
    /// <summary>
    /// 进度服务接口
    /// 负责分片数据和分页数据的读取/保存，以及基于两者的进度计算
    /// 分片数据（CfiFragmentList）在阅读过程中实时更新
    /// 分页数据（PaginationData）存储阅读器报告的分页结果
    ///
    /// 存储策略（signature-based）：
    /// - 分片数据：按 bookId 查找，阅读器实时更新后保存
    /// - 分页数据：按 (bookId, signatureHash) 查找，每个签名仅保留一版
    /// - 保存分页前会先删除该 signatureHash 的旧数据
    /// </summary>
    public interface IReadProgressService
    {
        /// <summary>
        /// 获取分片数据（CFI 范围列表）。
        /// 存储层按 bookId 索引。阅读过程中由阅读器实时写入。
        /// </summary>
        Task<CfiFragmentList?> GetFragmentsAsync(string bookId, CancellationToken ct = default);

        /// <summary>
        /// 保存分片数据（CFI 范围列表）。
        /// 存储层按 bookId 索引。
        /// </summary>
        Task SaveFragmentsAsync(string bookId, CfiFragmentList fragments, CancellationToken ct = default);

        /// <summary>
        /// 按 signature hash 查找并返回分页数据。
        /// 用于阅读时命中：signature 匹配即可直接恢复先前的布局。
        /// </summary>
        Task<string?> GetPaginationJsonBySignatureAsync(string bookId, string signatureHash, CancellationToken ct = default);

        /// <summary>
        /// 按签名保存分页数据。
        /// 保存前先删除该 (bookId, signatureHash) 的旧数据，只保留一份最新分页文件。
        /// 用于阅读后保存新生成的分页结果。
        /// </summary>
        Task SavePaginationJsonBySignatureAsync(string bookId, string signatureHash, string signatureJson, string json, CancellationToken ct = default);

        /// <summary>
        /// 删除指定书的分页数据（基于 signature hash）。
        /// 可用于清除特定版式的缓存数据。
        /// </summary>
        Task DeletePaginationJsonBySignatureAsync(string bookId, string signatureHash, CancellationToken ct = default);

        /// <summary>
        /// 获取每本书最新的分页数据（按时间戳排序）。
        /// 用于启动期间进度恢复：当 PaginateAndSaveAsync 为 signature mismatch 重新分页后，
        /// resolve.ts 可立即恢复新版分页，避免旧版数据覆盖新版进度。
        /// </summary>
        Task<string?> GetLatestPaginationJsonBySignatureAsync(string bookId, CancellationToken ct = default);

        /// <summary>
        /// 计算已读区段列表。以分片为单位计算阅读进度。
        /// </summary>
        List<ReadSegment> ComputeSegments(
            CfiFragmentList fragments,
            PaginationData pagination,
            int? chapterFilter = null);

        /// <summary>
        /// 计算章节总体百分比。
        /// 基于分片（阅读过的区域）计算。
        /// </summary>
        double ComputeOverallPercentage(CfiFragmentList fragments, PaginationData pagination);
    }
}
