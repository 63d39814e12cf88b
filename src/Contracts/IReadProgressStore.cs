namespace NxReader.Core.Contracts
{
    /// <summary>
    /// 读取进度存储契约。
    /// 分片数据和分页数据通过 signature hash 独立存取。
    /// 每个 (bookId, signatureHash) 对仅保留一个分页版本。
    /// </summary>
    public interface IReadProgressStore
    {
        /// <summary>获取指定书的分片数据（CFI fragments JSON），按 bookId 索引</summary>
        Task<string> GetCfiFragmentsJsonAsync(string bookId, CancellationToken ct = default);

        /// <summary>保存分片数据</summary>
        Task SaveCfiFragmentsJsonAsync(string bookId, string json, CancellationToken ct = default);

        /// <summary>
        /// 按 signature hash 查找分页数据。
        /// 用于阅读时命中：首先按 bookId + signatureHash 查找。
        /// </summary>
        Task<string> GetPaginationCacheBySignatureAsync(string bookId, string signatureHash, CancellationToken ct = default);

        /// <summary>
        /// 获取指定书最新的分页数据（按时间戳排序）。
        /// 用于启动期间导航：当 PaginateAndSaveAsync 重新分页后，
        /// resolve.ts 可立即恢复最新布局，避免旧版进度覆盖新版进度。
        /// </summary>
        Task<string> GetLatestPaginationCacheBySignatureAsync(string bookId, CancellationToken ct = default);

        /// <summary>
        /// 按 signature 保存分页数据。
        /// 保存行为：先删除该 (bookId, signatureHash) 的旧数据，再保存新数据。
        /// 同一种版式下只保留一份最新分页文件。
        /// </summary>
        Task SavePaginationCacheBySignatureAsync(string bookId, string signatureHash, string signatureJson, string json, CancellationToken ct = default);

        /// <summary>
        /// 按 signature hash 删除指定书的分页数据。
        /// 可用于清除特定版式的缓存。
        /// </summary>
        Task DeletePaginationCacheBySignatureAsync(string bookId, string signatureHash, CancellationToken ct = default);
    }
}
