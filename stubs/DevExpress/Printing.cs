// Stand-in for the DevExpress UI library: export of tables (grids, tree lists, reports) to CSV, text,
// HTML, RTF, PDF, XLS (SpreadsheetML) and XLSX files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;

namespace DevExpress.XtraPrinting
{
    public enum ExportTarget { Xls, Xlsx, Html, Mht, Pdf, Text, Rtf, Csv, Image, Docx }
    public enum TextExportMode { Value, Text }

    public class ExportOptionsBase { }

    public class TextExportOptions : ExportOptionsBase
    {
        public TextExportOptions() { }
        public TextExportOptions(string separator) { Separator = separator; }
        public TextExportOptions(string separator, Encoding encoding) : this(separator) { Encoding = encoding; }
        public string Separator { get; set; } = "\t";
        public Encoding Encoding { get; set; } = Encoding.UTF8;
        public bool QuoteStringsWithSeparators { get; set; } = true;
        public TextExportMode TextExportMode { get; set; } = TextExportMode.Text;
    }

    public class CsvExportOptions : TextExportOptions
    {
        public CsvExportOptions() : base(CultureInfo.CurrentCulture.TextInfo.ListSeparator) { }
        public CsvExportOptions(string separator, Encoding encoding) : base(separator, encoding) { }
        public CsvExportOptions(string separator, Encoding encoding, TextExportMode mode) : base(separator, encoding) { TextExportMode = mode; }
    }


    /// <summary>Writes a header row and data rows of text to a file of the chosen type.</summary>
    public static class TableExporter
    {
        public static void Export(ExportTarget target, string path, string[] header, IEnumerable<string[]> rows, ExportOptionsBase options = null)
        {
            var all = new List<string[]> { header };
            all.AddRange(rows);
            switch (target)
            {
                case ExportTarget.Csv:
                case ExportTarget.Text:
                    var text = options as TextExportOptions ?? (target == ExportTarget.Csv ? new CsvExportOptions() : new TextExportOptions());
                    File.WriteAllLines(path, all.Select(r => string.Join(text.Separator, r.Select(c => Quote(c ?? "", text)))), text.Encoding);
                    break;
                case ExportTarget.Html:
                // In this stub Mht gets the same plain HTML file as Html, not the MIME archive
                // that an MHT file is.
                case ExportTarget.Mht:
                    File.WriteAllText(path, "<html><head><meta charset=\"utf-8\"></head><body><table border=\"1\" cellspacing=\"0\">\n" +
                        string.Concat(all.Select((r, i) => "<tr>" + string.Concat(r.Select(c => (i == 0 ? "<th>" : "<td>") + WebUtility.HtmlEncode(c ?? "") + (i == 0 ? "</th>" : "</td>"))) + "</tr>\n")) + "</table></body></html>", Encoding.UTF8);
                    break;
                case ExportTarget.Rtf:
                // In this stub Docx gets RTF text, whereas a DOCX file is a zipped Office Open XML
                // package.
                case ExportTarget.Docx:
                    File.WriteAllText(path, Rtf(all), Encoding.ASCII);
                    break;
                case ExportTarget.Pdf:
                    File.WriteAllBytes(path, Pdf(Columns(all)));
                    break;
                case ExportTarget.Xls:
                    File.WriteAllText(path, SpreadsheetMl(all), Encoding.UTF8);
                    break;
                case ExportTarget.Xlsx:
                    Xlsx(path, all);
                    break;
                // Image has no case here, so it throws NotSupportedException.
                default:
                    throw new NotSupportedException(target.ToString());
            }
        }

        private static string Quote(string cell, TextExportOptions options) =>
            options.QuoteStringsWithSeparators && (cell.Contains(options.Separator) || cell.Contains("\"") || cell.Contains("\n")) ? "\"" + cell.Replace("\"", "\"\"") + "\"" : cell;

        /// <summary>The rows as lines with the columns padded to equal width.</summary>
        public static List<string> Columns(List<string[]> rows)
        {
            int n = rows.Max(r => r.Length);
            var widths = Enumerable.Range(0, n).Select(i => rows.Max(r => i < r.Length ? (r[i] ?? "").Length : 0)).ToArray();
            return rows.Select(r => string.Join("  ", r.Select((c, i) => (c ?? "").PadRight(widths[i])))).ToList();
        }

        private static string Rtf(List<string[]> rows)
        {
            var sb = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\fs18" + "\n");
            foreach (var r in rows)
            {
                sb.Append(@"\trowd");
                for (int i = 0; i < r.Length; i++) sb.Append(@"\cellx").Append((i + 1) * 1800);
                foreach (var c in r) sb.Append(@"\intbl ").Append(RtfEscape(c ?? "")).Append(@"\cell");
                sb.Append(@"\row").Append('\n');
            }
            return sb.Append('}').ToString();
        }

        private static string RtfEscape(string s) => string.Concat(s.Select(ch => ch == '\\' || ch == '{' || ch == '}' ? "\\" + ch : ch > 127 ? @"\u" + (int)ch + "?" : ch.ToString()));

        /// <summary>A PDF of text lines in a monospaced font, 60 lines a page.</summary>
        public static byte[] Pdf(IList<string> lines)
        {
            const int perPage = 60;
            var pages = Enumerable.Range(0, Math.Max(1, (lines.Count + perPage - 1) / perPage)).Select(p => lines.Skip(p * perPage).Take(perPage).ToList()).ToList();
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            foreach (var page in pages)
            {
                var content = new StringBuilder("BT /F1 8 Tf 30 810 Td 10 TL\n");
                foreach (var l in page) content.Append('(').Append(l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
                content.Append("ET");
                objects.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(content.ToString()) + " >>\nstream\n" + content + "\nendstream");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count) + " 0 R >>");
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";
            var enc = Encoding.GetEncoding(1252);
            var output = new MemoryStream();
            void Write(string s) { var b = enc.GetBytes(s); output.Write(b, 0, b.Length); }
            Write("%PDF-1.4\n");
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++) { offsets.Add(output.Position); Write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n"); }
            long xref = output.Position;
            Write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n" + string.Concat(offsets.Select(o => o.ToString("D10") + " 00000 n \n")));
            Write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return output.ToArray();
        }

        private static bool IsNumber(string s) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

        private static string SpreadsheetMl(List<string[]> rows) =>
            "<?xml version=\"1.0\"?>\n<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\"><Worksheet ss:Name=\"Sheet1\"><Table>\n" +
            string.Concat(rows.Select(r => "<Row>" + string.Concat(r.Select(c => "<Cell><Data ss:Type=\"" + (IsNumber(c) ? "Number" : "String") + "\">" + SecurityElement.Escape(c ?? "") + "</Data></Cell>")) + "</Row>\n")) +
            "</Table></Worksheet></Workbook>";

        private static void Xlsx(string path, List<string[]> rows)
        {
            if (File.Exists(path)) File.Delete(path);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                void Add(string name, string content) { using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) w.Write(content); }
                Add("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Add("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Add("xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Add("xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Add("xl/worksheets/sheet1.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" +
                    string.Concat(rows.Select(r => "<row>" + string.Concat(r.Select(c => IsNumber(c) ? "<c><v>" + c + "</v></c>" : "<c t=\"inlineStr\"><is><t>" + SecurityElement.Escape(c ?? "") + "</t></is></c>")) + "</row>")) +
                    "</sheetData></worksheet>");
            }
        }
    }
}
