/*
 * Takes snapshots of the running process's memory in megabytes and writes them, or their
 * differences, to Trace. GetCurrentUsage is the single source of snapshots. MeasureMemory takes
 * one before and one after running an action and passes both to LogMemoryDiff.
 * ForceGarbageCollection compares the managed figure around a full collection. No state is kept
 * between calls.
 */
using System.Diagnostics;

namespace JalvoTra.SDK.Diagnostics;

/// <summary>
/// 内存诊断工具
/// </summary>
public static class MemoryDiagnostics
{
    /// <summary>
    /// 获取当前进程内存使用情况
    /// </summary>
    public static MemoryUsage GetCurrentUsage()
    {
        var process = Process.GetCurrentProcess();
        return new MemoryUsage
        {
            WorkingSetMB = process.WorkingSet64 / (1024.0 * 1024.0),
            PrivateBytesMB = process.PrivateMemorySize64 / (1024.0 * 1024.0),
            ManagedMemoryMB = GC.GetTotalMemory(false) / (1024.0 * 1024.0),
            VirtualMemoryMB = process.VirtualMemorySize64 / (1024.0 * 1024.0)
        };
    }

    /// <summary>
    /// 记录内存使用快照
    /// </summary>
    public static void LogMemorySnapshot(string label)
    {
        var usage = GetCurrentUsage();
        Trace.WriteLine($"[MemoryDiagnostics] {label}: {usage}");
    }

    /// <summary>
    /// 记录内存使用差异
    /// </summary>
    public static void LogMemoryDiff(MemoryUsage before, MemoryUsage after, string operationName)
    {
        var workingSetDiff = after.WorkingSetMB - before.WorkingSetMB;
        var privateDiff = after.PrivateBytesMB - before.PrivateBytesMB;
        var managedDiff = after.ManagedMemoryMB - before.ManagedMemoryMB;
        // Virtual memory is captured in the snapshots but does not appear in this diff line.
        Trace.WriteLine($"[MemoryDiagnostics] {operationName}: Working Set {FormatDiff(workingSetDiff)} MB, Private {FormatDiff(privateDiff)} MB, Managed {FormatDiff(managedDiff)} MB");
    }

    /// <summary>
    /// 测量操作的内存使用
    /// </summary>
    public static (MemoryUsage Before, MemoryUsage After) MeasureMemory(Action action, string operationName)
    {
        var before = GetCurrentUsage();
        // If the action throws, the exception propagates, so no after snapshot is taken and
        // nothing is logged.
        action();
        var after = GetCurrentUsage();

        LogMemoryDiff(before, after, operationName);

        return (before, after);
    }

    private static string FormatDiff(double diff)
    {
        // Zero and positive values get an explicit plus: 1.5 becomes "+1.50". Negatives already
        // carry their minus: -0.25 becomes "-0.25".
        return diff >= 0 ? $"+{diff:F2}" : $"{diff:F2}";
    }

    /// <summary>
    /// 强制执行 GC
    /// </summary>
    public static void ForceGarbageCollection()
    {
        var before = GetCurrentUsage();

        GC.Collect();
        // Waiting for finalizers lets objects released by finalizers be reclaimed by the second
        // Collect.
        GC.WaitForPendingFinalizers();
        GC.Collect();

        var after = GetCurrentUsage();

        // Positive when the collection shrank the managed heap, negative if managed memory grew
        // between the two snapshots.
        var freed = before.ManagedMemoryMB - after.ManagedMemoryMB;
        Trace.WriteLine($"[MemoryDiagnostics] GC 释放托管内存: {freed:F2} MB");
    }
}

/// <summary>
/// 内存使用情况
/// </summary>
public class MemoryUsage
{
    public double WorkingSetMB { get; set; }
    public double PrivateBytesMB { get; set; }
    public double ManagedMemoryMB { get; set; }
    public double VirtualMemoryMB { get; set; }

    public override string ToString()
    {
        // Virtual memory is left out of this text.
        return $"Working Set: {WorkingSetMB:F2} MB, Private: {PrivateBytesMB:F2} MB, Managed: {ManagedMemoryMB:F2} MB";
    }
}
