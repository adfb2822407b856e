/*
 * Collects Trace output for tests: the constructor registers the listener globally, each Write or
 * WriteLine queues one entry, and Dispose unregisters it.
 */
using System.Collections.Concurrent;
using System.Diagnostics;

namespace JalvoTra.SDK.Tests;

/// <summary>
/// 在测试期间挂到 Trace.Listeners 上，收集写出的每一行
/// </summary>
internal sealed class TraceCapture : TraceListener
{
    private readonly ConcurrentQueue<string> _lines = new();

    public TraceCapture() => Trace.Listeners.Add(this);

    /// <summary>
    /// Returns a snapshot array, so later writes do not change a list already read.
    /// </summary>
    public IReadOnlyList<string> Lines => _lines.ToArray();

    /// <summary>
    /// Write queues a separate entry rather than joining onto the last one; null becomes an empty
    /// entry.
    /// </summary>
    public override void Write(string? message) => _lines.Enqueue(message ?? string.Empty);

    public override void WriteLine(string? message) => _lines.Enqueue(message ?? string.Empty);

    protected override void Dispose(bool disposing)
    {
        Trace.Listeners.Remove(this);
        base.Dispose(disposing);
    }
}
