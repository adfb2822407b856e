/*
 * Checks that MemoryDiagnostics reports positive process memory sizes. MeasureMemory must run its
 * action exactly once between two snapshots and let the action's exception propagate.
 * LogMemoryDiff must write one trace line with a signed difference per metric.
 */
using JalvoTra.SDK.Diagnostics;

namespace JalvoTra.SDK.Tests;

public class MemoryDiagnosticsTests
{
    [Fact]
    public void GetCurrentUsage_ReportsPositiveSizes()
    {
        var usage = MemoryDiagnostics.GetCurrentUsage();

        Assert.True(usage.WorkingSetMB > 0);
        Assert.True(usage.PrivateBytesMB > 0);
        Assert.True(usage.ManagedMemoryMB > 0);
        Assert.True(usage.VirtualMemoryMB > 0);
    }

    [Fact]
    public void MeasureMemory_RunsActionOnce_AndLetsExceptionsThrough()
    {
        var runs = 0;

        var (before, after) = MemoryDiagnostics.MeasureMemory(() => runs++, "measure");

        Assert.Equal(1, runs);
        Assert.True(before.WorkingSetMB > 0);
        Assert.True(after.WorkingSetMB > 0);
        Assert.Throws<InvalidOperationException>(() => MemoryDiagnostics.MeasureMemory(() => throw new InvalidOperationException(), "failing"));
    }

    [Fact]
    public void LogMemoryDiff_SignsGrowthAndShrink()
    {
        using var capture = new TraceCapture();
        // Working set grows 10 to 12.5 and Contains accepts "+2" as the start of "+2.5"; private
        // shrinks 10 to 9 to give "-1"; managed is unchanged, and zero is still printed with a
        // plus sign.
        var before = new MemoryUsage { WorkingSetMB = 10, PrivateBytesMB = 10, ManagedMemoryMB = 10 };
        var after = new MemoryUsage { WorkingSetMB = 12.5, PrivateBytesMB = 9, ManagedMemoryMB = 10 };

        MemoryDiagnostics.LogMemoryDiff(before, after, "diff-test");

        var line = Assert.Single(capture.Lines, l => l.Contains("diff-test"));
        Assert.Contains("Working Set +2", line);
        Assert.Contains("Private -1", line);
        Assert.Contains("Managed +0", line);
    }
}
