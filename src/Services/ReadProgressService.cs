/*
 * Reads and saves per-book read CFI fragments and pagination cache JSON through the injected
 * store, and derives sidebar progress from them. Fragments are stored as JSON and turned back into
 * a CfiFragmentList on load, while the pagination methods pass straight through to the store.
 * ComputeSegments and ComputeOverallPercentage follow the same path. For each chapter they take
 * its page CFIs from AllCfis using ChapterRanges, skip fragments from other chapters or lying
 * outside the chapter, and map each remaining fragment onto page indices with
 * CfiFragment.CalcPageCount. Segments keep the highest read count per page, while the percentage
 * counts distinct pages.
 */
using NxReader.Core.Contracts;
using NxReader.Core.Models;

namespace NxReader.Core.Services;

/// <summary>
/// 阅读进度服务实现。
/// </summary>
public sealed class ReadProgressService : IReadProgressService
{
    private readonly IReadProgressStore _store;

    public ReadProgressService(IReadProgressStore store)
    {
        _store = store;
    }

    // ─── CFI 片段 ─────────────────────────────

    /// <summary>获取已读 CFI 片段（直接读取，不加串行锁）。</summary>
    public async Task<CfiFragmentList> GetFragmentsAsync(
        string bookId, CancellationToken ct = default)
    {
        string? json = await _store.GetCfiFragmentsJsonAsync(bookId, ct);

        // A missing or blank value is not parsed and yields a list built from null instead.
        if (string.IsNullOrWhiteSpace(json))
            return new CfiFragmentList(null);

        return CfiFragmentList.FromJson(json);
    }

    /// <summary>保存已读 CFI 片段。</summary>
    public async Task SaveFragmentsAsync(
        string bookId,
        CfiFragmentList fragments,
        CancellationToken ct = default)
    {
        await _store.SaveCfiFragmentsJsonAsync(
            bookId,
            fragments.ToJson(),
            ct);
    }

    // ─── 分页缓存 ─────────────────────────────

    /// <summary>按签名哈希获取分页缓存 JSON。</summary>
    public Task<string?> GetPaginationJsonBySignatureAsync(
        string bookId,
        string signatureHash,
        CancellationToken ct = default)
    {
        // The pagination cache methods add no logic of their own; keys, ordering and absence
        // handling are whatever the store implements.
        return _store.GetPaginationCacheBySignatureAsync(
            bookId,
            signatureHash,
            ct);
    }

    /// <summary>获取最新的分页缓存 JSON。</summary>
    public Task<string?> GetLatestPaginationJsonBySignatureAsync(
        string bookId,
        CancellationToken ct = default)
    {
        return _store.GetLatestPaginationCacheBySignatureAsync(bookId, ct);
    }

    /// <summary>按签名哈希保存分页缓存。</summary>
    public Task SavePaginationJsonBySignatureAsync(
        string bookId,
        string signatureHash,
        string signatureJson,
        string json,
        CancellationToken ct = default)
    {
        return _store.SavePaginationCacheBySignatureAsync(
            bookId,
            signatureHash,
            signatureJson,
            json,
            ct);
    }

    /// <summary>按签名哈希删除分页缓存。</summary>
    public Task DeletePaginationJsonBySignatureAsync(
        string bookId,
        string signatureHash,
        CancellationToken ct = default)
    {
        return _store.DeletePaginationCacheBySignatureAsync(
            bookId,
            signatureHash,
            ct);
    }

    // ─── 业务计算 ─────────────────────────────

    /// <summary>
    /// 将已读 CFI 碎片转换为 ReadSegment 列表，供侧栏进度条渲染。
    /// </summary>
    /// <param name="fragments">已读碎片集合</param>
    /// <param name="pagination">分页数据</param>
    /// <param name="chapterFilter">
    /// 章节过滤：null = 全书模式（segment 位置相对全书）；
    /// >= 0 = 章节模式（segment 位置相对章节自身）
    /// </param>
    public List<ReadSegment> ComputeSegments(
        CfiFragmentList fragments,
        PaginationData pagination,
        int? chapterFilter = null)
    {
        List<ReadSegment> result = new List<ReadSegment>();

        // Returning here also keeps TotalPages from being used as a zero denominator in book mode.
        if (pagination.TotalPages == 0)
            return result;

        IReadOnlyList<CfiFragment> list = fragments.GetFragments();

        if (list.Count == 0)
            return result;

        // 确定需要计算的章节索引列表
        if (chapterFilter.HasValue)
        {
            // 章节模式：只计算指定章节，位置相对章节自身
            ComputeChapterSegments(
                result, list, pagination,
                chapterFilter.Value, bookMode: false);
        }
        else
        {
            // 全书模式：遍历所有章节，位置相对全书
            foreach (int ch in pagination.ChapterRanges.Keys)
            {
                ComputeChapterSegments(
                    result, list, pagination,
                    ch, bookMode: true);
            }
        }

        return result;
    }

    /// <summary>
    /// 计算单个章节的已读 segments（提取为独立方法避免重复代码）。
    /// </summary>
    private static void ComputeChapterSegments(
        List<ReadSegment> result,
        IReadOnlyList<CfiFragment> frags,
        PaginationData pagination,
        int chapterIdx,
        bool bookMode)
    {

        // A chapter missing from ChapterRanges, or with zero or negative count, contributes no
        // segments.
        if (!pagination.ChapterRanges.TryGetValue(chapterIdx, out (int start, int count) range) ||
            range.count <= 0)
            return;

        // 构建该章节所有 pages
        List<string> pages = new List<string>(range.count);

        // The page list is clamped to AllCfis.Count, so it can be shorter than range.count.
        // pageMax below is still sized by range.count.
        for (int p = range.start;
             p < range.start + range.count &&
             p < pagination.AllCfis.Count;
             p++)
        {
            pages.Add(pagination.AllCfis[p]);
        }

        if (pages.Count == 0)
            return;

        string firstPageCfi = pages[0];
        string lastPageCfi = pages[^1];

        // 位图：记录每页的最大 read_count
        int pageCount = range.count;
        int[] pageMax = new int[pageCount];

        // 遍历碎片，并集到每一页的最大 read_count
        foreach (CfiFragment f in frags)
        {
            // In book mode this method runs once per chapter, so each fragment is considered only
            // for its own spine index.
            if (f.SpineIndex < 0 || f.SpineIndex != chapterIdx)
                continue;

            // A fragment starting after the last page CFI or ending before the first page CFI
            // cannot touch this chapter's pages.
            if (CfiFragment.CompareStrings(f.StartCfi, lastPageCfi) > 0 ||
                CfiFragment.CompareStrings(f.EndCfi, firstPageCfi) < 0)
                continue;

            (int pageStart, int pageSpan) = CfiFragment.CalcPageCount(
                f.StartCfi, f.EndCfi, pages);
            // A read count of 0 or less still marks pages as read once.
            int readCount = f.ReadCount > 0 ? f.ReadCount : 1;

            for (int p = pageStart; p < pageStart + pageSpan && p < pageCount; p++)
                pageMax[p] = Math.Max(pageMax[p], readCount);
        }

        // 扫描相同值的连续段合并为 ReadSegment
        double denominator = bookMode ? pagination.TotalPages : pageCount;

        int start = -1;
        int curVal = 0;

        // The loop runs one step past the end with a sentinel 0 so the final run is closed. For
        // example, with pageMax [0,2,2,1], range.start 10 and TotalPages 100 in book mode, it
        // emits Start 0.11 Width 0.02 count 2, then Start 0.13 Width 0.01 count 1.
        for (int i = 0; i <= pageMax.Length; i++)
        {
            int v = (i < pageMax.Length) ? pageMax[i] : 0;

            if (v != curVal)
            {
                // Unread runs (value 0) emit nothing. start is always set by an earlier change
                // before a positive run is emitted, so its initial -1 is never used.
                if (curVal > 0)
                {
                    int absStart = bookMode ? range.start + start : start;
                    result.Add(new ReadSegment(
                        Start: absStart / denominator,
                        Width: (i - start) / denominator,
                        ReadCount: curVal));
                }

                start = i;
                curVal = v;
            }
        }
    }

    /// <summary>
    /// 计算全书已读百分比。
    /// 遍历碎片，将跨页标记到对应页，统计已读页面比例。
    /// </summary>
    public double ComputeOverallPercentage(
        CfiFragmentList fragments,
        PaginationData pagination)
    {
        if (pagination.TotalPages == 0)
            return 0.0;

        IReadOnlyList<CfiFragment> list = fragments.GetFragments();
        if (list.Count == 0)
            return 0.0;

        // A set of book-absolute page indices counts a page once even when several fragments
        // overlap it.
        HashSet<int> readPages = new HashSet<int>();

        foreach (KeyValuePair<int, (int start, int count)> chapterRange in pagination.ChapterRanges)
        {
            (int chapterIdx, (int start, int count) range) = chapterRange;

            if (range.count <= 0)
                continue;

            // 构建该章节所有 pages
            List<string> pages = new List<string>(range.count);
            for (int p = range.start;
                 p < range.start + range.count &&
                 p < pagination.AllCfis.Count;
                 p++)
            {
                pages.Add(pagination.AllCfis[p]);
            }

            if (pages.Count == 0)
                continue;

            string firstPageCfi = pages[0];
            string lastPageCfi = pages[^1];

            foreach (CfiFragment f in list)
            {
                if (f.SpineIndex < 0 || f.SpineIndex != chapterIdx)
                    continue;

                if (CfiFragment.CompareStrings(f.StartCfi, lastPageCfi) > 0 ||
                    CfiFragment.CompareStrings(f.EndCfi, firstPageCfi) < 0)
                    continue;

                (int pageStart, int pageSpan) = CfiFragment.CalcPageCount(
                    f.StartCfi, f.EndCfi, pages);

                for (int p = pageStart;
                     p < pageStart + pageSpan && p < pages.Count;
                     p++)
                {
                    // Adding range.start turns the chapter-relative index into a book-absolute
                    // index.
                    readPages.Add(range.start + p);
                }
            }
        }

        // For example, 30 distinct read pages out of 120 gives 25.0. The result is capped at 100.
        return Math.Min(100.0, (double)readPages.Count / pagination.TotalPages * 100.0);
    }

    // 根据阅读次数计算不透明度。
    public static double CalcOpacity(int readCount)
    {
        if (readCount <= 0)
            return 0.25;

        // Opacity rises from 0.25 toward 0.85. For example, 1 read gives about 0.49 and 2 reads
        // give about 0.63.
        return 0.25 + 0.6 * (1.0 - Math.Exp(-0.5 * readCount));
    }
}
