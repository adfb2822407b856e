using JalvoTra.SDK.Models;
using JalvoTra.SDK.Services;

namespace JalvoTra.SDK
{
    /// <summary>
    /// Convenience entry point for evaluating plugin SDK compatibility.
    /// </summary>
    public static class SdkVersionCompatibility
    {
        /// <summary>
        /// A single shared service instance handles every call through this class.
        /// </summary>
        private static readonly SdkCompatibilityService Service = new();

        /// <summary>
        /// Evaluates a requested SDK version and returns a typed compatibility decision.
        /// </summary>
        public static OperationResult<SdkCompatibilityResult> CheckRequiredSdkVersion(System.Version requiredVersion)
        {
            return Service.CheckRequiredSdkVersion(requiredVersion);
        }

        /// <summary>
        /// Evaluates a raw SDK version string and returns a typed compatibility decision.
        /// </summary>
        public static OperationResult<SdkCompatibilityResult> CheckRequiredSdkVersion(string? requiredVersion)
        {
            // The string overload lets raw or null version text reach the service, which reports
            // parse failures through OperationResult instead of throwing.
            return Service.CheckRequiredSdkVersion(requiredVersion);
        }
    }
}
