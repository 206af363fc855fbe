/*
 * Converts tables of doubles to and from a text form, and transposes them. The form is: column
 * headers joined by ';', then ':', then row headers joined by ';', then '|', then rows separated
 * by ':' with values separated by ';' in invariant culture. For example, columns a and b, row r1
 * and data {1, 2.5} give "a;b:r1|1;2.5". In headers, ':', ';' and '|' are escaped as #colon#,
 * #semicolon# and #vertical#, so they cannot break the splitting.
 */
namespace Quarovan.Probabilistic.Calculation {
    using System.Collections.Generic;
    using System;
    using System.Text;
    using System.Globalization;

    public class Support {
        /// <summary>
        /// Transposes rows into columns, e.g. [[1,2,3],[4,5,6]] becomes [[1,4],[2,5],[3,6]]. Every
        /// row must be at least as long as the first one, and an empty list throws at values[0].
        /// </summary>
        public static List<double[]> Mirror(List<double[]> values) {
            List<double[]> transposed = new List<double[]>();
            for (int i = 0; i < values[0].Length; i++) {
                transposed.Add(new double[values.Count]);
                for (int j = 0; j < values.Count; j++) {
                    transposed[i][j] = values[j][i];
                }
            }
            return transposed;
        }

        public static string ArrayToString(string[] columns, string[] rows, List<double[]> arrays) {
            StringBuilder text = new StringBuilder();

            for (int i = 0; i < columns.Length; i++) {
                if (i > 0) {
                    text.Append(';');
                }
                text.Append(GetStringHeader(columns[i]));
            }
            text.Append(':');

            for (int j = 0; j < rows.Length; j++) {
                if (j > 0) {
                    text.Append(';');
                }
                text.Append(GetStringHeader(rows[j]));
            }
            text.Append('|');
            text.Append(ArrayToString(arrays));

            return text.ToString();
        }

        /// <summary>
        /// The single array becomes one row, so no ':' appears in the output.
        /// </summary>
        public static string ArrayToString(double[] arrays) {
            return ArrayToString(new List<double[]> { arrays });
        }

        /// <summary>
        /// An empty list gives an empty string. An empty row adds nothing between its separators,
        /// e.g. {[1],[],[2]} gives "1::2".
        /// </summary>
        public static string ArrayToString(List<double[]> arrays) {
            StringBuilder text = new StringBuilder();

            for (int i = 0; i < arrays.Count; i++) {
                if (i > 0) {
                    text.Append(':');
                }

                for (int j = 0; j < arrays[i].Length; j++) {
                    if (j > 0) {
                        text.Append(';');
                    }
                    text.Append(arrays[i][j].ToString(CultureInfo.InvariantCulture));
                }
            }
            return text.ToString();
        }

        public static List<double[]> StringToArray(string text) {
            string[] tmpNodes = text.Split('|');

            string[] realizationNodes = tmpNodes[tmpNodes.Length - 1].Split(':');
            List<double[]> values = new List<double[]>();
            for (int i = 0; i < realizationNodes.Length; i++) {
                if (realizationNodes[i].Trim().Equals("")) {
                    values.Add(new double[0]);
                    continue;
                }

                string[] valueStrings = realizationNodes[i].Split(';');
                values.Add(new double[valueStrings.Length]);
                for (int j = 0; j < valueStrings.Length; j++) {
                    values[i][j] = Convert.ToDouble(valueStrings[j], CultureInfo.InvariantCulture);
                }
            }

            return values;
        }

        /// <summary>
        /// The text is split on both '|' and ':', and part 0 holds the column headers. For
        /// "a;b:r1|1;2.5" that is "a;b".
        /// </summary>
        public static string[] StringToColumns(string text) {
            string[] tmpNodes = text.Split('|', ':');

            // Without a '|' the text has no header section, and no headers are
            // returned.
            if (text.IndexOf('|') >= 0 && tmpNodes.Length >= 3) {
                List<string> columnHeaders = new List<string>(tmpNodes[0].Split(';'));

                for (int i = 0; i < columnHeaders.Count; i++) {
                    columnHeaders[i] = GetHeader(columnHeaders[i]);
                }
                return columnHeaders.ToArray();
            }

            return new string[0];
        }

        public static string[] StringToRows(string text) {
            string[] tmpNodes = text.Split('|', ':');

            // Part 1 holds the row headers, e.g. "r1" for "a;b:r1|1;2.5". Any data parts after it
            // are ignored here.
            if (text.IndexOf('|') >= 0 && tmpNodes.Length >= 3) {
                List<string> rowHeaders = new List<string>(tmpNodes[1].Split(';'));

                for (int i = 0; i < rowHeaders.Count; i++) {
                    rowHeaders[i] = GetHeader(rowHeaders[i]);
                }
                return rowHeaders.ToArray();
            }

            return new string[0];
        }

        /// <summary>
        /// Splits the same way as StringToArray but only rejects empty fields. "1;;2" gives false,
        /// while non-numeric text such as "1;x" still gives true.
        /// </summary>
        public static bool IsValidArray(string text) {
            string[] tmpNodes = text.Split('|');

            string[] realizationNodes = tmpNodes[tmpNodes.Length - 1].Split(':');

            var values = new double[realizationNodes.Length][];
            for (int i = 0; i < realizationNodes.Length; i++) {
                if (realizationNodes[i].Trim().Equals("")) {
                    values[i] = new double[0];
                    continue;
                }

                string[] valueStrings = realizationNodes[i].Split(';');
                values[i] = new double[valueStrings.Length];
                for (int j = 0; j < valueStrings.Length; j++) {
                    if (string.IsNullOrEmpty(valueStrings[j])) {
                        return false;
                    }
                }
            }
            return true;
        }

        private static string GetStringHeader(string header) {
            // Each replacement is undone by GetHeader below, so column and row headers round-trip
            // through ArrayToString and StringToColumns or StringToRows.
            return header.Replace(":", "#colon#").Replace(";", "#semicolon#").Replace("|", "#vertical#");
        }

        private static string GetHeader(string stringHeader) {
            return stringHeader.Replace("#colon#", ":").Replace("#semicolon#", ";").Replace("#vertical#", "|");
        }
    }
}
