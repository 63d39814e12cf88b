using NxReader.Core.Models;

namespace NxReader.Core.Services
{
    /// <summary>
    /// 阅读样式服务接口 — 加载和保存用户的阅读偏好设置。
    /// 当设置发生变化时触发 SettingsChanged 事件，供阅读器重新渲染。
    /// 两个 SaveAsync 重载用于区分触发者：不带 sender 的重载以 null 触发（跨组件生效），
    /// 带 sender 的重载将 sender 传给订阅者。
    ///
    /// 核心层持有通用签名（object?），不依赖任何 UI 框架类型。
    /// </summary>
    public interface IReadingStyleService
    {
        /// <summary>
        /// Loads the stored reading style settings.
        /// </summary>
        Task<ReadingStyleSettings> LoadAsync(CancellationToken ct = default);

        /// <summary>
        /// 保存设置并触发 SettingsChanged（sender=null，跨组件路由）。
        /// </summary>
        Task SaveAsync(ReadingStyleSettings settings, CancellationToken ct = default);

        /// <summary>
        /// 保存设置并触发 SettingsChanged（指定 sender，路由到阅读器显示更新）。
        /// </summary>
        Task SaveAsync(ReadingStyleSettings settings, object? sender, CancellationToken ct = default);

        /// <summary>
        /// 设置变更事件。sender 为 null → 重新加载所有阅读器；
        /// sender 非 null → 点对点路由至所在页面。
        /// </summary>
        event Action<object?>? SettingsChanged;
    }
}
