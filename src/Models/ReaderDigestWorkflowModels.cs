namespace NxReader.Core.Models;

/// <summary>某话阅读要点提取请求，包含阅读书 ID、章节索引、正文内容与无 API Key 提示。</summary>
public sealed record ReaderDigestWorkflowRequest(
    string ReaderBookId, int ChapterIndex, ReaderContent Content, string NoApiKeyError);

/// <summary>话阅读要点提取结果，成功时包含 <see cref="Digest"/>，失败或跳过时包含 <see cref="Error"/>。</summary>
public sealed record ReaderDigestWorkflowResult(ReaderDigest? Digest, string? Error);
