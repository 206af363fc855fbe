using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Writes a list of objects to a CSV file (";" separated, "." as decimal separator), one line
    /// per object, with a column per property marked with CsvExportColumn, in the columns'
    /// order. A column whose value is a list of name/value pairs gives one column per pair (the
    /// pair's name is its header); the header comes from the object with the most of them.
    /// An existing file is overwritten.
    /// </summary>
    public class CsvExporter<T>
    {
        private const string Separator = ";";
        private readonly string fileName;
        private readonly IList<T> items;

        public CsvExporter(string fileName, IList<T> items)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new CsvExporterException("No file name given for the CSV export.");
            }
            this.fileName = fileName;
            this.items = items ?? new List<T>();
        }

        /// <summary>
        /// Whether the first line holds the column names.
        /// </summary>
        public bool WriteHeaderInFirstLine { get; set; }

        public void WriteFile()
        {
            var columns = GetColumns();
            var rows = items.Select(item => columns.Select(c => GetCells(c.Property.GetValue(item, null))).ToList()).ToList();
            try
            {
                using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
                {
                    if (WriteHeaderInFirstLine)
                    {
                        var header = new List<string>();
                        for (int i = 0; i < columns.Count; i++)
                        {
                            var widest = rows.Select(r => r[i]).OrderByDescending(c => c.Count).FirstOrDefault();
                            if (widest == null)
                            {
                                header.Add(columns[i].Attribute.Name);
                            }
                            else
                            {
                                var name = columns[i].Attribute.Name;
                                header.AddRange(widest.Select(cell => cell.Key ?? name));
                            }
                        }
                        writer.WriteLine(string.Join(Separator, header));
                    }
                    foreach (var row in rows)
                    {
                        writer.WriteLine(string.Join(Separator, row.Select(cells => string.Join(Separator, cells.Select(c => c.Value)))));
                    }
                }
            }
            catch (IOException exception)
            {
                throw new CsvExporterException("Cannot write " + fileName + ": " + exception.Message, exception);
            }
        }

        private class Column
        {
            public PropertyInfo Property;
            public CsvExportColumnAttribute Attribute;
        }

        private static List<Column> GetColumns()
        {
            var columns = typeof(T).GetProperties()
                                   .Select(p => new Column { Property = p, Attribute = (CsvExportColumnAttribute)Attribute.GetCustomAttribute(p, typeof(CsvExportColumnAttribute)) })
                                   .Where(c => c.Attribute != null)
                                   .OrderBy(c => c.Attribute.Index)
                                   .ToList();
            var duplicate = columns.GroupBy(c => c.Attribute.Index).FirstOrDefault(g => g.Count() > 1);
            if (duplicate != null)
            {
                throw new CsvExporterException(string.Format("Column index {0} is declared more than once in {1}.", duplicate.Key, typeof(T).Name));
            }
            return columns;
        }

        /// <summary>
        /// The cells of a value: the pairs of a list of pairs, else one unnamed cell with its text.
        /// </summary>
        private static List<KeyValuePair<string, string>> GetCells(object value)
        {
            if (value is IEnumerable<KeyValuePair<string, string>> pairs)
            {
                return pairs.ToList();
            }
            return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(null, ToText(value)) };
        }

        private static string ToText(object value)
        {
            if (value == null)
            {
                return "";
            }
            return value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }
    }
}
