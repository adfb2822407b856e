/*
 * Pins down the IOHelper.Retry and RetryAsync contract. maxRetries counts total attempts, and only
 * IOException triggers another attempt. Once attempts run out, the last IOException is rethrown as
 * the same instance, while any other exception surfaces after one attempt. With maxRetries 0 the
 * action never runs: the void form returns quietly and the value form throws IOException. delayMs
 * is 0 or 1 to keep the tests fast, and TraceCapture collects the trace output.
 */
using PriveNor.Helpers;

namespace JalvoTra.SDK.Tests;

public class IOHelperTests
{
    [Fact]
    public void Retry_SucceedsAfterTransientIOExceptions()
    {
        var attempts = 0;
        // Attempts 1 and 2 throw and attempt 3 succeeds, so three calls happen within the limit of
        // 5.
        IOHelper.Retry(() => { if (++attempts < 3) throw new IOException("locked"); }, maxRetries: 5, delayMs: 0);
        Assert.Equal(3, attempts);

        var calls = 0;
        // The value form returns the result of the first call that succeeds: calls reaches 2, and
        // that call returns 2.
        var value = IOHelper.Retry(() => ++calls < 2 ? throw new IOException("locked") : calls, maxRetries: 5, delayMs: 0);
        Assert.Equal((2, 2), (calls, value));
    }

    [Fact]
    public void Retry_AfterMaxRetries_RethrowsLastIOException()
    {
        var attempts = 0;
        IOException? last = null;

        // Every attempt throws a new instance; Assert.Same proves the third is rethrown unwrapped,
        // not the first one or a wrapper.
        var thrown = Assert.Throws<IOException>(() => IOHelper.Retry(() => { last = new IOException($"locked {++attempts}"); throw last; }, maxRetries: 3, delayMs: 0));

        Assert.Equal(3, attempts);
        Assert.Same(last, thrown);
    }

    [Fact]
    public void Retry_DoesNotRetryOtherExceptions()
    {
        var attempts = 0;

        // InvalidOperationException is not retried, so the action runs exactly once.
        Assert.Throws<InvalidOperationException>(() => IOHelper.Retry(() => { attempts++; throw new InvalidOperationException(); }, maxRetries: 3, delayMs: 0));

        Assert.Equal(1, attempts);
    }

    [Fact]
    public void Retry_WithZeroRetries_NeverRuns()
    {
        var attempts = 0;

        // With zero retries the loop body never executes; the value overload has nothing to
        // return, so it throws IOException, while the void overload simply returns.
        IOHelper.Retry(() => { attempts++; }, maxRetries: 0);
        Assert.Throws<IOException>(() => IOHelper.Retry(() => ++attempts, maxRetries: 0));

        Assert.Equal(0, attempts);
    }

    [Fact]
    public async Task RetryAsync_KeepsTheSameRules()
    {
        var attempts = 0;
        await IOHelper.RetryAsync(async () => { await Task.Yield(); if (++attempts < 2) throw new IOException("locked"); }, maxRetries: 3, delayMs: 1);
        Assert.Equal(2, attempts);

        attempts = 0;
        IOException? last = null;
        // The same exhaustion rule holds asynchronously: two attempts for maxRetries 2, and the
        // last exception is rethrown as is.
        var thrown = await Assert.ThrowsAsync<IOException>(() => IOHelper.RetryAsync<int>(() => { last = new IOException($"locked {++attempts}"); throw last; }, maxRetries: 2, delayMs: 1));
        Assert.Equal(2, attempts);
        Assert.Same(last, thrown);

        attempts = 0;
        await Assert.ThrowsAsync<InvalidOperationException>(() => IOHelper.RetryAsync(() => { attempts++; throw new InvalidOperationException(); }, maxRetries: 3, delayMs: 1));
        Assert.Equal(1, attempts);

        attempts = 0;
        await IOHelper.RetryAsync(() => { attempts++; return Task.CompletedTask; }, maxRetries: 0);
        await Assert.ThrowsAsync<IOException>(() => IOHelper.RetryAsync(() => Task.FromResult(++attempts), maxRetries: 0));
        Assert.Equal(0, attempts);
    }

    [Fact]
    public void Retry_WritesRetryAndFailureLinesToTrace()
    {
        using var capture = new TraceCapture();

        // Two failed attempts give two matching lines, a retry line and then a final failure line.
        // Both start with the IOHelper tag and the context, and both end with the exception
        // message.
        Assert.Throws<IOException>(() => IOHelper.Retry(() => throw new IOException("disk busy"), maxRetries: 2, delayMs: 0, context: "保存配置 trace-test"));

        // Filtering on the "trace-test" marker keeps trace output from other code out of the
        // count.
        var lines = capture.Lines.Where(line => line.Contains("trace-test")).ToList();
        Assert.Equal(2, lines.Count);
        Assert.StartsWith("[IOHelper] 保存配置 trace-test", lines[0]);
        Assert.Contains("第 2 次", lines[0]);
        Assert.Contains("已尝试 2 次", lines[1]);
        Assert.All(lines, line => Assert.EndsWith("disk busy", line));
    }
}
