/*
 * Models an operation's outcome as success, or as failure with a user-facing message and an
 * optional error code. A generic subclass also carries a value. Constructors are not public, so
 * results come only from the Success and Failure factories. Those factories leave the message and
 * code null on success.
 */
namespace JalvoTra.SDK.Models
{
    /// <summary>
    /// 操作结果：成功，或带有面向用户的失败消息
    /// </summary>
    public class OperationResult
    {
        /// <summary>
        /// Protected so the generic subclass can pass its state up, while outside code must go
        /// through the factories.
        /// </summary>
        protected OperationResult(bool isSuccess, string? userMessage, string? errorCode)
        {
            IsSuccess = isSuccess;
            UserMessage = userMessage;
            ErrorCode = errorCode;
        }

        /// <summary>
        /// 操作是否成功
        /// </summary>
        public bool IsSuccess { get; }

        /// <summary>
        /// 面向用户的消息，成功时为 null
        /// </summary>
        public string? UserMessage { get; }

        /// <summary>
        /// 错误代码（如 "lifecycle.not_provided"），成功时为 null
        /// </summary>
        public string? ErrorCode { get; }

        /// <summary>
        /// 创建成功结果
        /// </summary>
        public static OperationResult Success() => new OperationResult(true, null, null);

        /// <summary>
        /// 创建失败结果
        /// </summary>
        public static OperationResult Failure(string userMessage, string? errorCode = null) =>
            new OperationResult(false, userMessage, errorCode);
    }

    /// <summary>
    /// 带返回值的操作结果
    /// </summary>
    public class OperationResult<T> : OperationResult
    {
        /// <summary>
        /// On failure Value is default(T), for example 0 for int or null for a reference type, so
        /// callers should check IsSuccess before using it.
        /// </summary>
        private OperationResult(bool isSuccess, T? value, string? userMessage, string? errorCode)
            : base(isSuccess, userMessage, errorCode)
        {
            Value = value;
        }

        /// <summary>
        /// 操作返回的值，失败时为默认值
        /// </summary>
        public T? Value { get; }

        /// <summary>
        /// 创建带值的成功结果
        /// </summary>
        public static OperationResult<T> Success(T value) => new OperationResult<T>(true, value, null, null);

        /// <summary>
        /// 创建失败结果
        /// </summary>
        public static new OperationResult<T> Failure(string userMessage, string? errorCode = null) =>
            new OperationResult<T>(false, default, userMessage, errorCode);
    }
}
