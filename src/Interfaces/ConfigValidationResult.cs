using System.Collections.Generic;

namespace JalvoTra.SDK.Interfaces
{
    /// <summary>
    /// 配置验证结果
    /// </summary>
    public class ConfigValidationResult
    {
        private bool _isValid = true;

        /// <summary>
        /// 配置是否有效；只要 Errors 中有错误即为 false
        /// </summary>
        public bool IsValid
        {
            get => _isValid && Errors.Count == 0;
            set => _isValid = value;
        }

        /// <summary>
        /// 验证错误
        /// </summary>
        public List<ConfigValidationError> Errors { get; } = new List<ConfigValidationError>();

        /// <summary>
        /// 验证警告，不影响有效性
        /// </summary>
        public List<ConfigValidationWarning> Warnings { get; } = new List<ConfigValidationWarning>();

        /// <summary>
        /// 创建有效的结果
        /// </summary>
        public static ConfigValidationResult Success() => new ConfigValidationResult();
    }
}
