/*
 * Checks the plugin id rules in PluginConstants: a valid id passes both IsValidPluginId and
 * GetValidationError, and each bad id fails both. The message names the first rule broken: a
 * prefix in the wrong case, nothing after the prefix, or an invalid character such as a space.
 * Underscores, hyphens and digits after the prefix are accepted.
 */
using JalvoTra.SDK;

namespace JalvoTra.SDK.Tests;

public class PluginConstantsTests
{
    [Fact]
    public void ValidId_PassesBothChecks()
    {
        Assert.True(PluginConstants.IsValidPluginId("com.PriveNor.sample_plugin-2"));
        Assert.Null(PluginConstants.GetValidationError("com.PriveNor.sample_plugin-2"));
    }

    [Theory]
    [InlineData("COM.PriveNor.sample", "开头")]
    [InlineData("com.PriveNor.", "前缀后至少需要一个字符")]
    [InlineData("com.PriveNor.a b", "无效字符: ' '")]
    public void InvalidId_IsRejected_WithTheFirstRuleThatFails(string id, string expectedMessagePart)
    {
        Assert.False(PluginConstants.IsValidPluginId(id));
        Assert.Contains(expectedMessagePart, PluginConstants.GetValidationError(id));
    }
}
