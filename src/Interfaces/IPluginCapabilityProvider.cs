using System.Diagnostics.CodeAnalysis;

namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 可选能力提供者。主程序的插件上下文可以实现此接口，以提供额外能力（如 <see cref="IPluginLifecycleManager"/>）
    /// </summary>
    public interface IPluginCapabilityProvider
    {
        /// <summary>
        /// 尝试获取指定能力，主程序未提供时返回 false
        /// </summary>
        bool TryGetCapability<TCapability>([MaybeNullWhen(false)] out TCapability capability) where TCapability : class;
    }
}
