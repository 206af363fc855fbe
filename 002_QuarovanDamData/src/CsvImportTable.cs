using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Quarovan.Standard.IO;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A semicolon-separated file of the import data set: its header and rows, read with the
    /// decimal separator the file uses (a point or a comma).
    /// </summary>
    internal class CsvImportTable
    {
        private readonly Dictionary<string, int> columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public CsvImportTable(string fileName)
        {
            FileName = fileName;
            Culture = CsvReaderUtilities.DetermineCultureForFile(fileName) ?? CultureInfo.InvariantCulture;
            var lines = File.ReadAllLines(fileName).Where(l => l.Trim().Length > 0).ToList();
            Headers = lines.Count > 0 ? lines[0].TrimStart('\uFEFF').Split(';').Select(h => h.Trim()).ToArray() : new string[0];
            for (int i = 0; i < Headers.Length; i++)
            {
                if (!columns.ContainsKey(Headers[i]))
                {
                    columns.Add(Headers[i], i);
                }
            }
            Rows = lines.Skip(1).Select(l => l.Split(';').Select(v => v.Trim()).ToArray()).ToList();
        }

        public string FileName { get; }
        public CultureInfo Culture { get; }
        public string[] Headers { get; }
        public List<string[]> Rows { get; }

        public bool HasColumn(string name)
        {
            return columns.ContainsKey(name);
        }

        public int IndexOf(string name)
        {
            int index;
            return columns.TryGetValue(name, out index) ? index : -1;
        }

        /// <summary>
        /// The text in the column of the row; null when the file has no such column or the row is
        /// too short.
        /// </summary>
        public string Text(string[] row, string column)
        {
            var index = IndexOf(column);
            return index >= 0 && index < row.Length ? row[index] : null;
        }

        /// <summary>
        /// The number in the column of the row; null when absent or empty.
        /// </summary>
        /// <exception cref="FormatException">The text is not a number.</exception>
        public double? Number(string[] row, string column)
        {
            var text = Text(row, column);
            return string.IsNullOrEmpty(text) ? (double?) null : ParseNumber(text);
        }

        public double ParseNumber(string text)
        {
            return double.Parse(text, NumberStyles.Float, Culture);
        }
    }
}
