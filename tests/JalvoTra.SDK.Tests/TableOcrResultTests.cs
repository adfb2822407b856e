/*
 * Checks the derived members of TableOcrResult: row and column counts read from the HTML, IsEmpty,
 * the styled HTML wrapper and the ToString summary.
 */
using JalvoTra.SDK.Services.Ocr.Models;

namespace JalvoTra.SDK.Tests;

public class TableOcrResultTests
{
    /// <summary>
    /// The first row holds a colspan 2 cell and one plain cell, the second row two cells; the
    /// expected ColumnCount of 2 rather than 3 means cells are counted as td elements without
    /// expanding colspan.
    /// </summary>
    private const string Table = "<table><tr><td colspan=\"2\">a</td><td>b</td></tr><tr><td>c</td><td>d</td></tr></table>";

    [Fact]
    public void RowAndColumnCount_ComeFromTheHtml()
    {
        var result = new TableOcrResult { Success = true, HtmlContent = Table };

        Assert.Equal(2, result.RowCount);
        Assert.Equal(2, result.ColumnCount);
        Assert.False(result.IsEmpty());
    }

    [Fact]
    public void IsEmpty_OnlyForSuccessWithoutContent()
    {
        // Only a success without content is empty; a failure never counts as empty.
        Assert.True(new TableOcrResult { Success = true }.IsEmpty());
        Assert.False(new TableOcrResult { Success = false }.IsEmpty());
    }

    [Fact]
    public void GetStyledHtml_WrapsFragment_AndInjectsIntoDocument()
    {
        // A bare fragment gets a full html, style and body wrapper; a full document gets the style
        // inserted before its existing body, with no second body added. An empty result yields an
        // empty string.
        var fragment = new TableOcrResult { HtmlContent = Table }.GetStyledHtml();
        var document = new TableOcrResult { HtmlContent = "<html><body>" + Table + "</body></html>" }.GetStyledHtml();

        Assert.StartsWith("<html><style>", fragment);
        Assert.EndsWith("<body>" + Table + "</body></html>", fragment);
        Assert.StartsWith("<html><style>", document);
        Assert.EndsWith("</style><body>" + Table + "</body></html>", document);
        Assert.Equal(string.Empty, new TableOcrResult().GetStyledHtml());
    }

    [Fact]
    public void ToString_DescribesSuccessAndFailure()
    {
        var success = new TableOcrResult { Success = true, HtmlContent = Table, EngineName = "Test", ElapsedMilliseconds = 12 };
        var failure = new TableOcrResult { Success = false, ErrorMessage = "超时" };

        // The success line shows the engine, the row and column counts and the elapsed ms; the
        // failure line shows only the error.
        Assert.Equal("[Test] 识别表格 2 行 x 2 列，耗时: 12ms", success.ToString());
        Assert.Equal("[失败] 超时", failure.ToString());
    }
}
