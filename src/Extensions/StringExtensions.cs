/*
 * Case-insensitive string helpers for search ranking, truncation and highlighting. FuzzyMatch
 * scores a source against a query from 0 to 100, trying exact, prefix, substring and then in-order
 * abbreviation matches. HighlightMatch wraps the first case-insensitive occurrence in marker
 * strings.
 */
namespace JalvoTra.SDK.Extensions;

/// <summary>
/// 字符串扩展方法
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// 忽略大小写的包含检查
    /// </summary>
    public static bool ContainsIgnoreCase(this string source, string value)
    {
        return source.Contains(value, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// 忽略大小写的开头检查
    /// </summary>
    public static bool StartsWithIgnoreCase(this string source, string value)
    {
        return source.StartsWith(value, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// 模糊匹配字符串 (支持缩写)
    /// </summary>
    public static int FuzzyMatch(this string source, string query)
    {
        // An empty query matches everything at top score, and this is checked before source, so an
        // empty source with an empty query gives 100.
        if (string.IsNullOrEmpty(query))
            return 100;

        if (string.IsNullOrEmpty(source))
            return 0;

        var sourceLower = source.ToLower();
        var queryLower = query.ToLower();

        // 完全匹配
        if (sourceLower == queryLower)
            return 100;

        // 开头匹配
        if (sourceLower.StartsWith(queryLower))
            return 90;

        // 包含匹配
        if (sourceLower.Contains(queryLower))
            return 70;

        // 缩写匹配 (例如 "vs" 匹配 "VisualStudio")
        var queryIndex = 0;
        var matchCount = 0;

        // Greedy scan: each source character that equals the next query character advances the
        // query pointer, so query letters must appear in order but need not be adjacent.
        foreach (var c in sourceLower)
        {
            if (queryIndex < queryLower.Length && c == queryLower[queryIndex])
            {
                queryIndex++;
                matchCount++;
            }
        }

        if (queryIndex == queryLower.Length)
            return 50 + (matchCount * 10 / source.Length);

        return 0;
    }

    /// <summary>
    /// 截断字符串
    /// </summary>
    public static string Truncate(this string source, int maxLength, string suffix = "...")
    {
        if (string.IsNullOrEmpty(source) || source.Length <= maxLength)
            return source;

        // maxLength includes the suffix, so "abcdefghij".Truncate(8) gives "abcde...". A maxLength
        // shorter than the suffix makes Substring throw ArgumentOutOfRangeException.
        return source.Substring(0, maxLength - suffix.Length) + suffix;
    }

    public static string GetFileNameWithoutExtension(this string path)
    {
        return System.IO.Path.GetFileNameWithoutExtension(path);
    }

    /// <summary>
    /// 高亮匹配文本
    /// </summary>
    public static string HighlightMatch(this string source, string query, string highlightStart = "<b>", string highlightEnd = "</b>")
    {
        if (string.IsNullOrEmpty(query))
            return source;

        // Only the first occurrence is wrapped, and the matched slice keeps the source's casing:
        // "Visual" with "SUA" gives "Vi<b>sua</b>l".
        var index = source.IndexOf(query, StringComparison.OrdinalIgnoreCase);
        if (index < 0)
            return source;

        return source.Substring(0, index) +
               highlightStart +
               source.Substring(index, query.Length) +
               highlightEnd +
               source.Substring(index + query.Length);
    }
}
