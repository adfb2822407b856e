/*
 * Checks that ResultItem.Dispose clears its delegates and context actions, and that it disposes
 * Data and PreviewContent when they are IDisposable and then nulls them. All of this happens once
 * even when Dispose is called twice, and Data that is not disposable is kept.
 */
using JalvoTra.SDK.Models.Plugin;

namespace JalvoTra.SDK.Tests;

public class ResultItemTests
{
    /// <summary>
    /// Counts Dispose calls, so double disposal would show as 2.
    /// </summary>
    private sealed class CountingDisposable : IDisposable
    {
        public int DisposeCount { get; private set; }

        public void Dispose() => DisposeCount++;
    }

    [Fact]
    public void Dispose_ReleasesActionsDataAndPreview_Once()
    {
        var action = new ContextAction { Name = "打开", Action = () => { } };
        var data = new CountingDisposable();
        var preview = new CountingDisposable();
        // The null entry checks that Dispose tolerates null actions while still emptying the list.
        var actions = new List<ContextAction> { action, null! };
        var item = new ResultItem { ContextActions = actions, Data = data, PreviewContent = preview, PrimaryAction = () => { } };

        item.Dispose();
        // The second call must not dispose data or preview again; both counts stay at 1.
        item.Dispose();

        Assert.Null(action.Action);
        Assert.Empty(actions);
        Assert.Equal(1, data.DisposeCount);
        Assert.Equal(1, preview.DisposeCount);
        Assert.Null(item.Data);
        Assert.Null(item.PreviewContent);
        Assert.Null(item.PrimaryAction);
    }

    [Fact]
    public void Dispose_KeepsDataThatIsNotDisposable()
    {
        var item = new ResultItem { Data = "payload" };

        item.Dispose();

        Assert.Equal("payload", item.Data);
    }
}
