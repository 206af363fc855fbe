using System;
using System.ComponentModel;
using System.Text;
using Quarovan.Geographic;
using System.Collections.Generic;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Maps
{
    /// <summary>
    /// Holds information about a background layer feature
    /// </summary>
    [Serializable]
    [XmlNoKey]
    public class BackgroundFeature : IWKT
    {
        /// <summary>
        /// Gets/sets the additional attributes of the feature
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        [XmlOmit("")]
        public string Attributes { get; set; } = string.Empty;

        /// <summary>
        /// Gets/sets the feature geometry, well-known text compliant.
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        public string WKT { get; set; } = string.Empty;
    }

    /// <summary>
    /// Holds information about a background layer.
    /// </summary>
    public class BackgroundMap
    {
        /// <summary>
        /// Gets an array of <see cref="BackgroundFeature"/>.
        /// </summary>
        public List<BackgroundFeature> Features { get; } = new List<BackgroundFeature>();

        /// <summary>
        /// Gets/sets the name of the background map
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Gets/sets the projection of the background map
        /// </summary>
        public string Projection { get; set; } = string.Empty;

        /// <summary>
        /// Gets/sets the character-based column names
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        [XmlOmit("")]
        public string Columns { get; set; } = string.Empty;

        /// <summary>
        /// Gets/sets the character-based column types
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        [XmlOmit("")]
        public string ColumnTypes { get; set; } = string.Empty;

        /// <summary>
        /// Saves the current background map to the given DataTable.
        /// </summary>
        /// <param name="dataTable">Output table to which the information will be saved.</param>
        public void SaveToTable(System.Data.DataTable dataTable)
        {
            // Existing columns are removed so the table's schema matches the stored Columns text
            // exactly.
            dataTable.Columns.Clear();
            // Column names are separated by '|'. Empty entries are dropped, so "a||b" gives two
            // columns while ColumnTypes is still read by position.
            string[] columns = Columns.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            Type[] columnTypes = new Type[columns.Length]; 
            for(int i = 0;i<columns.Length;i++)
            {
                // ColumnTypes holds one character per column, in the same order as Columns. For
                // example, Columns "Name|Height" with ColumnTypes "SD" gives a string column and a
                // double column.
                columnTypes[i] = IdentifierToType(ColumnTypes[i]);
                dataTable.Columns.Add(columns[i],columnTypes[i]);
            }
            for(int i = 0;i<Features.Count;i++)
            {
                // Attributes are split without dropping empty entries, so an empty value keeps its
                // position in the row.
                string[] values = Features[i].Attributes.Split('|');
                if (i >= dataTable.Rows.Count)
                {
                    dataTable.Rows.Add(dataTable.NewRow());
                }
                for (int j = 0; j < dataTable.Columns.Count; j++)
                {
                    // Values are converted from text with the current culture, so the text must
                    // have been written in the same culture.
                    object attField = values[j].Length == 0 && columnTypes[j] != typeof(string)
                        ? DBNull.Value
                        : Convert.ChangeType(values[j], columnTypes[j]);
                    // Rows are written by index; a row missing for a feature is added above.
                    dataTable.Rows[i][j] = attField;
                }
            }
        }

        /// <summary>
        /// Loads from a DataTable.
        /// </summary>
        /// <param name="dataTable">Table to be used as input for conversion.</param>
        public void LoadFromTable(System.Data.DataTable dataTable)
        {
            StringBuilder columns = new StringBuilder();
            StringBuilder columnTypes = new StringBuilder();
            // The separator is empty only before the first name, so "a|b" has no leading '|'.
            string seperator = "";
            foreach (System.Data.DataColumn dataColumn in dataTable.Columns)
            {
                columns.Append(seperator);
                columns.Append(dataColumn.ColumnName);
                seperator = "|";
                // Type identifiers get no separator, because each identifier is exactly one
                // character.
                columnTypes.Append(TypeToIdentifier(dataColumn.DataType));
            }
            Columns = columns.ToString();
            ColumnTypes = columnTypes.ToString();

            // Attributes are written only for existing features, taking row i for feature i; the
            // table needs at least as many rows as there are features.
            for(int i = 0;i<Features.Count;i++)
            {
                StringBuilder attributes = new StringBuilder();
                seperator = "";
                for (int j = 0; j < dataTable.Columns.Count; j++)
                {
                    attributes.Append(seperator);
                    // Values are written with their default text form. A value that itself
                    // contains '|' would shift every later column when the text is read back.
                    attributes.Append(dataTable.Rows[i].ItemArray[j]);
                    seperator = "|";
                }
                Features[i].Attributes = attributes.ToString();
            }
        }
        private char TypeToIdentifier(Type columnType)
        {
            if (columnType.Equals(typeof(int)))
            {
                return 'I';
            }
            if (columnType.Equals(typeof(short)))
            {
                // Both short and int map to 'I', so a short column is read back as an int.
                return 'I';
            }
            if (columnType.Equals(typeof(double)))
            {
                return 'D';
            }
            if (columnType.Equals(typeof(float)))
            {
                return 'F';
            }
            if (columnType.Equals(typeof(decimal)))
            {
                return 'L';
            }
            if (columnType.Equals(typeof(bool)))
            {
                return 'B';
            }
            if (columnType.Equals(typeof(string)))
            {
                return 'S';
            }
            if (columnType.Equals(typeof(DateTime)))
            {
                return 'T';
            }

            // Types that are not listed map to 'O' and are read back as object.
            return 'O';
        }
        private Type IdentifierToType(char identifier)
        {
            switch(identifier)
            {
                case 'I': return typeof(int);
                case 'D': return typeof(double);
                case 'F': return typeof(float);
                case 'L': return typeof(decimal);
                case 'B': return typeof(bool);
                case 'S': return typeof(string);
                case 'T': return typeof(DateTime);
                case 'O': return typeof(object);
            };
            // Unknown identifiers fall back to object, just like 'O'.
            return typeof(object);
        }
    }
}
