using System;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Marks a property as a column of a CSV export: its header and its position (columns are
    /// written in ascending position; a position may be used once).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CsvExportColumnAttribute : Attribute
    {
        public CsvExportColumnAttribute(string name, int index)
        {
            Name = name;
            Index = index;
        }

        public string Name { get; }
        public int Index { get; }
    }
}
