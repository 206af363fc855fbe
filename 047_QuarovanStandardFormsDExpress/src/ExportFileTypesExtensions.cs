/*
 * Builds a file-dialog filter string from export file types: one description|wildcard pair per
 * type, using the enum member name as the extension. When there is more than one type, an All
 * files entry listing every wildcard is appended. For example, csv and pdf give CSV
 * files|*.csv|PDF files|*.pdf|All files|*.csv;*.pdf. An empty sequence gives an empty string, and
 * a value with no description throws ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class ExportFileTypesExtensions
    {
        public static string ExportFileTypesToFilter(this IEnumerable<ExportFileTypes> types)
        {
            var tempFormats = new List<string>();
            var extensionFilters = new List<string>();
            foreach (var ext in types)
            {
                var wildcard = String.Format("*.{0}", Enum.GetName(typeof(ExportFileTypes), ext));
                var tempFormat = String.Format("{0}|{1}", ext.GetFilterNameByExtension(), wildcard);
                tempFormats.Add(tempFormat);
                extensionFilters.Add(wildcard);
            }
            if (tempFormats.Count > 1)
            {
                tempFormats.Add("All files|" + string.Join(";", extensionFilters));
            }
            return string.Join("|", tempFormats);
        }

        private static string GetFilterNameByExtension(this ExportFileTypes ext)
        {
            switch (ext)
            {
                case ExportFileTypes.csv: return "CSV files";
                case ExportFileTypes.txt: return "Text files";
                case ExportFileTypes.pdf: return "PDF files";
                // xls and xlsx share one description, so both appear as Excel files, each with its
                // own wildcard.
                case ExportFileTypes.xls:
                case ExportFileTypes.xlsx: return "Excel files";
                case ExportFileTypes.shp: return "Shape files";
                case ExportFileTypes.png: return "PNG files";
                case ExportFileTypes.bmp: return "Bitmap files";
                case ExportFileTypes.gif: return "GIF files";
                case ExportFileTypes.jpeg: return "JPEG files";
                case ExportFileTypes.tiff: return "TIFF files";
                case ExportFileTypes.wmf: return "WMF files";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
