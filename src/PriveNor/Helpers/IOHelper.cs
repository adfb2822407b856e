/*
 * Runs a caller's IO action again when it throws IOException, such as when a file is locked. The
 * four overloads share one loop: sync and async, each with or without a result. After a failed
 * attempt that is not the last, a Trace line is written and the loop waits a fixed delay before
 * trying again. The last failure is logged and the original exception is rethrown. Exceptions of
 * other types are not caught, so they leave at once without a retry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PriveNor.Helpers
{
    /// <summary>
    /// IO 操作重试辅助类 - 处理文件锁定等瞬时错误
    /// </summary>
    public static class IOHelper
    {
        /// <summary>
        /// With these defaults, an action that keeps failing runs 5 times with 4 waits of 200 ms,
        /// about 800 ms of waiting before the exception is rethrown.
        /// </summary>
        private const int DefaultMaxRetries = 5;
        private const int DefaultDelayMs = 200;

        /// <summary>
        /// 带重试的 IO 操作 (异步版本)
        /// </summary>
        public static async Task RetryAsync(
            Func<Task> action,
            int maxRetries = DefaultMaxRetries,
            int delayMs = DefaultDelayMs,
            string context = null)
        {
            for (int i = 0; i < maxRetries; i++)
            {
                try
                {
                    await action();
                    return;
                }
                catch (IOException ex)
                {
                    // Index maxRetries - 1 is the last attempt, and the bare throw rethrows the
                    // caught exception with its stack trace rather than wrapping it.
                    if (i == maxRetries - 1)
                    {
                        WriteFailure(ex, context, maxRetries);
                        throw;
                    }

                    // For example, a failure at i = 0 (attempt 1) logs that attempt 2 comes next.
                    WriteRetry(ex, context, i + 2);
                    // Task.Delay does not hold the thread during the wait, while the sync
                    // overloads block the calling thread with Thread.Sleep.
                    await Task.Delay(delayMs);
                }
            }
        }

        /// <summary>
        /// 带重试的 IO 操作 (同步版本)
        /// </summary>
        public static void Retry(
            Action action,
            int maxRetries = DefaultMaxRetries,
            int delayMs = DefaultDelayMs,
            string context = null)
        {
            for (int i = 0; i < maxRetries; i++)
            {
                try
                {
                    action();
                    return;
                }
                catch (IOException ex)
                {
                    if (i == maxRetries - 1)
                    {
                        WriteFailure(ex, context, maxRetries);
                        throw;
                    }

                    WriteRetry(ex, context, i + 2);
                    Thread.Sleep(delayMs);
                }
            }
        }

        /// <summary>
        /// 带重试且有返回值的 IO 操作 (异步版本)
        /// </summary>
        public static async Task<T> RetryAsync<T>(
            Func<Task<T>> action,
            int maxRetries = DefaultMaxRetries,
            int delayMs = DefaultDelayMs,
            string context = null)
        {
            for (int i = 0; i < maxRetries; i++)
            {
                try
                {
                    // Awaiting inside the try lets an IOException from a faulted task be caught
                    // here and retried.
                    return await action();
                }
                catch (IOException ex)
                {
                    if (i == maxRetries - 1)
                    {
                        WriteFailure(ex, context, maxRetries);
                        throw;
                    }

                    WriteRetry(ex, context, i + 2);
                    await Task.Delay(delayMs);
                }
            }
            // Reached only when maxRetries is zero or less, because every pass of the loop
            // otherwise returns or rethrows.
            throw new IOException($"[IOHelper] {context} 重试失败");
        }

        /// <summary>
        /// 带重试且有返回值的 IO 操作 (同步版本)
        /// </summary>
        public static T Retry<T>(
            Func<T> action,
            int maxRetries = DefaultMaxRetries,
            int delayMs = DefaultDelayMs,
            string context = null)
        {
            for (int i = 0; i < maxRetries; i++)
            {
                try
                {
                    return action();
                }
                catch (IOException ex)
                {
                    if (i == maxRetries - 1)
                    {
                        WriteFailure(ex, context, maxRetries);
                        throw;
                    }

                    WriteRetry(ex, context, i + 2);
                    Thread.Sleep(delayMs);
                }
            }
            throw new IOException($"[IOHelper] {context} 重试失败");
        }

        /// <summary>
        /// Called before each delay with the one-based number of the attempt that follows; the line
        /// goes through Trace, so a host's listener receives it in any build.
        /// </summary>
        private static void WriteRetry(IOException exception, string context, int nextAttempt)
        {
            Trace.WriteLine($"[IOHelper] {context} 操作失败，即将进行第 {nextAttempt} 次尝试: {exception.Message}");
        }

        /// <summary>
        /// Written once, just before the final rethrow, with the total number of attempts made.
        /// </summary>
        private static void WriteFailure(IOException exception, string context, int maxRetries)
        {
            Trace.WriteLine($"[IOHelper] {context} 已尝试 {maxRetries} 次，仍然失败: {exception.Message}");
        }
    }
}
