/*
 * Holds the outcome of one table OCR run: a success flag, the HTML the engine returned, an error
 * message, the engine name and timing. Row and column counts are not stored but recomputed from
 * HtmlContent by case-insensitive substring scans on every read, so they follow any later change
 * to HtmlContent. GetStyledHtml and ToString build display text from the same fields.
 */
using System;

namespace JalvoTra.SDK.Services.Ocr.Models
{
    public class TableOcrResult
    {
        public bool Success
        {
            get;
            set;
        }

        public int RowCount
        {
            get
            {
                if (string.IsNullOrWhiteSpace(HtmlContent))
                {
                    return 0;
                }
                int rowCount = 0;
                int searchIndex = 0;
                // Only the exact text "<tr>" is counted, so
                // "<tr><td>a</td></tr><tr><td>b</td></tr>" gives 2.
                while ((searchIndex = HtmlContent.IndexOf("<tr>", searchIndex, StringComparison.OrdinalIgnoreCase)) != -1)
                {
                    rowCount++;
                    // Moves past the four-character tag so the next search cannot find the same
                    // match again.
                    searchIndex += 4;
                }
                return rowCount;
            }
        }

        public int ColumnCount
        {
            get
            {
                if (string.IsNullOrWhiteSpace(HtmlContent))
                {
                    return 0;
                }
                int rowStart = HtmlContent.IndexOf("<tr>", StringComparison.OrdinalIgnoreCase);
                if (rowStart == -1)
                {
                    return 0;
                }
                int rowEnd = HtmlContent.IndexOf("</tr>", rowStart, StringComparison.OrdinalIgnoreCase);
                if (rowEnd == -1)
                {
                    return 0;
                }
                // The slice runs from the first "<tr>" up to, but not including, its "</tr>"; only
                // this row decides the column count.
                string firstRow = HtmlContent.Substring(rowStart, rowEnd - rowStart);
                int columnCount = 0;
                int searchIndex = 0;
                // Matching "<td" without ">" counts cells that carry attributes too, so
                // "<tr><td>a</td><td colspan=2>b</td></tr>" gives 2; "</td" never matches.
                while ((searchIndex = firstRow.IndexOf("<td", searchIndex, StringComparison.OrdinalIgnoreCase)) != -1)
                {
                    columnCount++;
                    searchIndex += 3;
                }
                return columnCount;
            }
        }

        public long ElapsedMilliseconds
        {
            get;
            set;
        }

        public string HtmlContent
        {
            get;
            set;
        } = string.Empty;

        public string ErrorMessage
        {
            get;
            set;
        } = string.Empty;

        public string EngineName
        {
            get;
            set;
        } = "PaddleStructure";

        /// <summary>
        /// Defaults to the local time when the object is created, not when OCR finished.
        /// </summary>
        public DateTimeOffset Timestamp
        {
            get;
            set;
        } = DateTimeOffset.Now;

        /// <summary>
        /// Only a successful run with blank HTML counts as empty; a failed run never does.
        /// </summary>
        public bool IsEmpty()
        {
            return Success && string.IsNullOrWhiteSpace(HtmlContent);
        }

        public string GetStyledHtml()
        {
            if (string.IsNullOrWhiteSpace(HtmlContent))
            {
                return string.Empty;
            }
            string styleBlock = "<style>\r\ntable {\r\n    border-collapse: collapse;\r\n    border-spacing: 0;\r\n    width: 100%;\r\n}\r\ntd, th {\r\n    border: 1px solid #333;\r\n    padding: 8px;\r\n    text-align: left;\r\n}\r\nth {\r\n    background-color: #f2f2f2;\r\n    font-weight: bold;\r\n}\r\n</style>";
            if (HtmlContent.Contains("<html>", StringComparison.OrdinalIgnoreCase))
            {
                // Replace inserts the style block after every "<html>" occurrence, not just the
                // first.
                return HtmlContent.Replace("<html>", "<html>" + styleBlock, StringComparison.OrdinalIgnoreCase);
            }
            return "<html>" + styleBlock + "<body>" + HtmlContent + "</body></html>";
        }

        public override string ToString()
        {
            if (!Success)
            {
                return "[失败] " + ErrorMessage;
            }
            return $"[{EngineName}] 识别表格 {RowCount} 行 x {ColumnCount} 列，耗时: {ElapsedMilliseconds}ms";
        }
    }
}
