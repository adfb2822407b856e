/*
 * Pins down the string extensions: FuzzyMatch's score tiers, exact-length Truncate, first-match
 * HighlightMatch and the case-insensitive checks.
 */
using JalvoTra.SDK.Extensions;

namespace JalvoTra.SDK.Tests;

public class StringExtensionsTests
{
    /// <summary>
    /// The tiers are: a case-insensitive exact match scores 100, a prefix 90, a substring 70, and
    /// "vs", neither prefix nor substring, still 51. "xyz" scores 0, and an empty query counts as a
    /// full match at 100.
    /// </summary>
    [Theory]
    [InlineData("VisualStudio", "visualstudio", 100)]
    [InlineData("VisualStudio", "Vis", 90)]
    [InlineData("VisualStudio", "studio", 70)]
    [InlineData("VisualStudio", "vs", 51)]
    [InlineData("VisualStudio", "xyz", 0)]
    [InlineData("VisualStudio", "", 100)]
    public void FuzzyMatch_ScoresEachTier(string source, string query, int expected)
    {
        Assert.Equal(expected, source.FuzzyMatch(query));
    }

    [Fact]
    public void Truncate_ToExactlyMaxLength_OrUnchanged()
    {
        // The result is exactly 8 characters, five kept plus three dots; text already within the
        // limit is returned unchanged.
        Assert.Equal("Hello...", "Hello world".Truncate(8));
        Assert.Equal("Hello", "Hello".Truncate(8));
    }

    [Fact]
    public void HighlightMatch_WrapsOnlyFirstMatch_KeepingCase()
    {
        // Only the first case-insensitive match is wrapped, and it keeps the source's case
        // ("Note", not "note"); with no match the string is returned as is.
        Assert.Equal("<b>Note</b>pad note", "Notepad note".HighlightMatch("note"));
        Assert.Equal("Notepad", "Notepad".HighlightMatch("xyz"));
    }

    [Fact]
    public void IgnoreCaseChecks()
    {
        Assert.True("VisualStudio".ContainsIgnoreCase("STUDIO"));
        Assert.True("VisualStudio".StartsWithIgnoreCase("visual"));
        Assert.False("VisualStudio".StartsWithIgnoreCase("studio"));
    }
}
