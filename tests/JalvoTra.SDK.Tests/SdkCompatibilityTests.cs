/*
 * Checks the SDK compatibility rule. No required version, or one at or below the current SDK
 * version, is compatible; a higher one is not, and its reason names both versions.
 * SdkVersionCompatibility parses version text: blank text counts as no requirement, and unparsable
 * text gives a failed result instead of throwing.
 */
using JalvoTra.SDK;

namespace JalvoTra.SDK.Tests;

public class SdkCompatibilityTests
{
    [Fact]
    public void NoRequirement_IsCompatible()
    {
        Assert.True(SdkVersion.IsCompatible(null!));
        Assert.Null(SdkVersion.GetIncompatibilityReason(null!));
    }

    [Theory]
    [InlineData("1.0")]
    [InlineData("1.0.0.0")]
    [InlineData("0.9.5")]
    public void EqualOrLowerVersion_IsCompatible(string required)
    {
        var version = Version.Parse(required);

        Assert.True(SdkVersion.IsCompatible(version));
        Assert.Null(SdkVersion.GetIncompatibilityReason(version));
    }

    [Fact]
    public void HigherVersion_IsIncompatible_WithReasonNamingBothVersions()
    {
        var version = new Version(1, 0, 1);

        Assert.False(SdkVersion.IsCompatible(version));
        var reason = SdkVersion.GetIncompatibilityReason(version);
        Assert.NotNull(reason);
        Assert.Contains("1.0.1", reason);
        Assert.Contains(SdkVersion.CurrentString, reason);
    }

    [Fact]
    public void VersionText_IsParsed_AndBadTextFailsWithoutThrowing()
    {
        var good = SdkVersionCompatibility.CheckRequiredSdkVersion("1.0");
        Assert.True(good.IsSuccess);
        Assert.True(good.Value!.IsCompatible);

        // Whitespace-only text counts as no requirement: the result succeeds and is compatible.
        var blank = SdkVersionCompatibility.CheckRequiredSdkVersion("  ");
        Assert.True(blank.IsSuccess);
        Assert.True(blank.Value!.IsCompatible);

        // Unparsable text gives a failed result with no value and a user message quoting the
        // input.
        var bad = SdkVersionCompatibility.CheckRequiredSdkVersion("abc");
        Assert.False(bad.IsSuccess);
        Assert.Null(bad.Value);
        Assert.Contains("abc", bad.UserMessage);
    }
}
