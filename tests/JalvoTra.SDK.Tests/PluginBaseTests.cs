/*
 * Tests PluginBase through TestPlugin and the recording contexts from TestPlugin.cs. Init rejects
 * null, exposes the context during OnInit and sets IsInitialized only after OnInit returns without
 * throwing. Language change events reach the plugin until Dispose detaches it. Capability helpers
 * return an error code on a plain context and work on one that provides the lifecycle manager.
 * Setting, copy and log helpers pass through to the context's services.
 */
namespace JalvoTra.SDK.Tests;

public class PluginBaseTests
{
    [Fact]
    public void Init_WithNull_Throws()
    {
        var plugin = new TestPlugin();

        // A null context throws before the plugin is marked initialized.
        Assert.Throws<ArgumentNullException>(() => plugin.Init(null!));
        Assert.False(plugin.Initialized);
    }

    [Fact]
    public void Init_ContextUsableInOnInit_AndInitializedAfterwards()
    {
        var context = new TestPluginContext();
        IPluginContext? seen = null;
        // InitAction runs inside OnInit, so seen captures Context at that moment, which must
        // already be the context passed to Init.
        var plugin = new TestPlugin { InitAction = p => seen = p.CurrentContext };

        plugin.Init(context);

        Assert.Same(context, seen);
        Assert.True(plugin.Initialized);
    }

    [Fact]
    public void Init_WhenOnInitThrows_StaysUninitialized()
    {
        var plugin = new TestPlugin { InitAction = _ => throw new InvalidOperationException("boom") };

        // The exception from OnInit propagates unchanged and IsInitialized stays false.
        Assert.Throws<InvalidOperationException>(() => plugin.Init(new TestPluginContext()));
        Assert.False(plugin.Initialized);
    }

    [Fact]
    public void LanguageChanged_ReachesPluginUntilDispose()
    {
        var context = new TestPluginContext();
        var plugin = new TestPlugin();
        plugin.Init(context);

        // The second event fires after Dispose and must not be recorded, so Dispose detaches the
        // LanguageChanged handler.
        context.RaiseLanguageChanged("en-US");
        plugin.Dispose();
        context.RaiseLanguageChanged("ja-JP");

        Assert.Equal(new[] { "en-US" }, plugin.LanguageChanges);
    }

    [Fact]
    public void PlainContext_ProvidesNoCapability()
    {
        var context = new TestPluginContext();
        var plugin = new TestPlugin();
        plugin.Init(context);

        Assert.False(plugin.HasLifecycleManager);
        // TestPluginContext offers no capability provider, so tracking returns the
        // "lifecycle.not_provided" code instead of throwing.
        var result = plugin.CallTrackDisposable(new MemoryStream());
        Assert.False(result.IsSuccess);
        Assert.Equal("lifecycle.not_provided", result.ErrorCode);

        plugin.Dispose();
    }

    [Fact]
    public void CapableContext_TracksResources_AndDisposeReleasesThem()
    {
        var context = new CapableTestPluginContext();
        var plugin = new TestPlugin();
        plugin.Init(context);
        var stream = new MemoryStream();
        using var cancellation = new CancellationTokenSource();

        Assert.True(plugin.HasLifecycleManager);
        Assert.True(plugin.CallTrackDisposable(stream).IsSuccess);
        Assert.True(plugin.CallTrackCancellation(cancellation).IsSuccess);
        // Resources are forwarded in call order with the names TestPlugin passes; nothing is
        // released until the plugin is disposed, which calls ReleaseTrackedResources exactly once.
        Assert.Equal(new (object, string?)[] { (stream, "resource"), (cancellation, "cancellation") }, context.Tracked);
        Assert.Equal(0, context.ReleaseCount);

        plugin.Dispose();

        Assert.Equal(1, context.ReleaseCount);
    }

    [Fact]
    public void SettingHelpers_ReachStorage()
    {
        var context = new TestPluginContext();
        var plugin = new TestPlugin();
        plugin.Init(context);

        // The default 5 is returned until a value is saved. Removal runs twice: the first call
        // removes the key, the second gets the storage.missing failure from the context.
        Assert.Equal(5, plugin.CallGetSetting("count", 5));
        plugin.CallSaveSetting("count", 7);
        Assert.Equal(7, plugin.CallGetSetting("count", 5));
        Assert.True(plugin.CallTrySaveSetting("name", "abc").IsSuccess);
        Assert.Equal("abc", plugin.CallTryGetSetting("name", "").Value);
        Assert.True(plugin.CallTryRemoveSetting("name").IsSuccess);
        Assert.False(context.Settings.ContainsKey("name"));
        Assert.Equal("storage.missing", plugin.CallTryRemoveSetting("name").ErrorCode);
    }

    [Fact]
    public void Copy_AndLogHelpers_ReachHost()
    {
        var context = new TestPluginContext();
        var plugin = new TestPlugin();
        plugin.Init(context);

        plugin.CallCopy("hello");
        plugin.CallLog("started");
        plugin.CallLogError("failed", new IOException("disk"));

        // Copy also shows a toast, and the log helpers prefix the plugin Name in brackets;
        // LogError passes the exception, whose message the context appends after a colon.
        Assert.Equal(
            new[] { "Copy:hello", "Toast:已复制到剪贴板", "Info:[TestPlugin] started", "Error:[TestPlugin] failed:disk" },
            context.Calls);
    }
}
