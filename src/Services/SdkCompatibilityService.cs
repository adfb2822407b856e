/*
 * Decides whether a plugin's required SDK version is no higher than the current SDK version, and
 * reports a compatibility flag and a message. The string overload treats blank text as no
 * requirement and returns a failure only for unparsable text. Otherwise it delegates to the
 * Version overload. That overload always returns success and reports incompatibility through
 * IsCompatible, not through IsSuccess.
 */
using System;
using JalvoTra.SDK.Models;

namespace JalvoTra.SDK.Services
{
    /// <summary>
    /// 检查插件要求的 SDK 版本是否与当前 SDK 兼容
    /// </summary>
    public class SdkCompatibilityService
    {
        /// <summary>
        /// 检查插件要求的 SDK 版本；未声明要求时视为兼容
        /// </summary>
        public OperationResult<SdkCompatibilityResult> CheckRequiredSdkVersion(Version? requiredVersion)
        {
            if (requiredVersion == null)
            {
                return OperationResult<SdkCompatibilityResult>.Success(new SdkCompatibilityResult
                {
                    IsCompatible = true,
                    StatusMessage = "插件未声明 SDK 版本要求"
                });
            }

            // Missing parts count as 0, so 1.0 and 1.0.0.0 both equal 1.0.0.
            bool isCompatible = Normalize(requiredVersion) <= Normalize(SdkVersion.Current);
            return OperationResult<SdkCompatibilityResult>.Success(new SdkCompatibilityResult
            {
                IsCompatible = isCompatible,
                StatusMessage = isCompatible
                    ? $"插件要求 SDK {requiredVersion}，当前 SDK {SdkVersion.Current}，兼容"
                    : $"插件要求 SDK {requiredVersion} 或更高版本，当前 SDK 版本为 {SdkVersion.Current}"
            });
        }

        /// <summary>
        /// 检查以文本给出的 SDK 版本要求；空白文本视为未声明，无法解析的文本返回失败结果
        /// </summary>
        public OperationResult<SdkCompatibilityResult> CheckRequiredSdkVersion(string? requiredVersion)
        {
            if (string.IsNullOrWhiteSpace(requiredVersion))
            {
                // The cast selects the Version overload; a bare null would be ambiguous between
                // the Version? and string? overloads.
                return CheckRequiredSdkVersion((Version?)null);
            }

            if (!Version.TryParse(requiredVersion, out var version))
            {
                // On this failure path Value is null, so callers must read ErrorCode
                // sdk.invalid_version instead of IsCompatible.
                return OperationResult<SdkCompatibilityResult>.Failure(
                    $"无法识别插件要求的 SDK 版本: {requiredVersion}", "sdk.invalid_version");
            }

            return CheckRequiredSdkVersion(version);
        }

        /// <summary>
        /// Version leaves an unspecified Build or Revision as -1, which Math.Max raises to 0.
        /// Without this, 1.0 (Build -1) would compare lower than 1.0.0.
        /// </summary>
        private static Version Normalize(Version version) =>
            new Version(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
    }
}
