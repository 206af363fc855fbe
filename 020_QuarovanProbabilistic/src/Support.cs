using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Quarovan.Probabilistic
{
    /// <summary>
    ///     Support function.
    /// </summary>
    public class Support
    {
        /// <summary>
        ///     Creates an array where all sub arrays in  <paramref name="values"/> are rotated by 90 degree.
        ///     Or said differently where row and columns are swapped.
        /// </summary>
        public static List<double[]> Mirror(List<double[]> values)
        {
            var mirroredValues = new List<double[]>();
            // All rows are assumed to have the length of the first row. An empty list throws, and
            // shorter rows throw IndexOutOfRange.
            for (var i = 0; i < values[0].Length; i++)
            {
                mirroredValues.Add(new double[values.Count]);
                for (var j = 0; j < values.Count; j++)
                {
                    mirroredValues[i][j] = values[j][i];
                }
            }

            return mirroredValues;
        }

        /// <summary>
        ///     Creates a single string from two string structures and the array values.
        /// </summary>
        /// <param name="columns">The column names.</param>
        /// <param name="rows">The row names.</param>
        /// <param name="arrays">The values.</param>
        public static string ArrayToString(string[] columns, string[] rows, List<double[]> arrays)
        {
            var builder = new StringBuilder();

            for (var i = 0; i < columns.Length; i++)
            {
                if (i > 0)
                {
                    builder.Append(';');
                }

                builder.Append(columns[i]);
            }

            // Format: column names joined by ';', then ':', then row names joined by ';', then
            // '|', then the values. Example: "a;b:r1|1;2:3;4".
            builder.Append(':');

            for (var i = 0; i < rows.Length; i++)
            {
                if (i > 0)
                {
                    builder.Append(';');
                }

                builder.Append(rows[i]);
            }

            builder.Append('|');
            builder.Append(ArrayToString(arrays));

            return builder.ToString();
        }

        /// <summary>
        /// Creates a string from double array, e.g. 3.1, 4.1, 6.3.
        /// </summary>
        /// <param name="arrays">The values in the array to put in the string.</param>
        /// <returns>The string with all values.</returns>
        public static string ArrayToString(double[] arrays)
        {
            return ArrayToString(new List<double[]> { arrays });
        }

        /// <summary>
        /// Creates a CSV string, value, value, value, value... These are Nx(sub)arrays, where N is perhaps different for all sub arrays.
        /// </summary>
        /// <param name="arrays">The values to be put in the string.</param>
        /// <returns>They combined string with all values.</returns>
        public static string ArrayToString(List<double[]> arrays)
        {
            var builder = new StringBuilder();
            for (var j = 0; j < arrays.Count; j++)
            {
                if (j > 0)
                {
                    // Sub-arrays are separated by ':' and values by ';'. For example, {1,2},{3}
                    // gives "1;2:3".
                    builder.Append(':');
                }

                for (var i = 0; i < arrays[j].Length; i++)
                {
                    if (i > 0)
                    {
                        builder.Append(';');
                    }

                    // The invariant culture keeps '.' as the decimal separator, so the output does
                    // not clash with ';' and parses back on any locale.
                    builder.Append(arrays[j][i].ToString(CultureInfo.InvariantCulture));
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Converts a string to an array of arrays of doubles.
        /// </summary>
        /// <param name="text">The string that is a CSV with sub arrays of values.</param>
        /// <returns>The sub arrays of doubles.</returns>
        public static List<double[]> StringToArray(string text)
        {
            var texts = text.Split('|');
            // Only the text after the last '|' is parsed, so any column and row header is skipped.
            var matrixText = texts[texts.Length - 1];
            var subArrays = matrixText.Split(':');
            var result = new List<double[]>();

            for (var h = 0; h < subArrays.Length; h++)
            {
                // A blank segment becomes an empty array, which keeps the positions of later
                // sub-arrays.
                if (subArrays[h].Trim().Equals(""))
                {
                    result.Add(new double[0]);
                    continue;
                }

                var values = subArrays[h].Split(';');
                result.Add(new double[values.Length]);
                for (var index = 0; index < values.Length; index++)
                {
                    result[h][index] = Convert.ToDouble(values[index], CultureInfo.InvariantCulture);
                }
            }

            return result;
        }

        /// <summary>
        ///     Reads the columns from a string.
        /// </summary>
        /// <param name="text">The string text.</param>
        /// <returns>The string array.</returns>
        public static string[] StringToColumns(string text)
        {
            var values = text.Split('|', ':');
            // Splitting on both '|' and ':' needs at least three parts, header
            // columns:rows|values, before any header can be read.
            if (values.Length >= 3)
            {
                return values[0].Split(';');
            }

            return new string[0];
        }

        /// <summary>
        ///     Reads the rows from a string.
        /// </summary>
        /// <param name="text">The string text.</param>
        /// <returns>The string array.</returns>
        public static string[] StringToRows(string text)
        {
            var values = text.Split('|', ':');
            if (values.Length >= 3)
            {
                return values[1].Split(';');
            }

            return new string[0];
        }

        /// <summary>
        ///     Returns whether the text is a valid array.
        /// </summary>
        /// <param name="text">The text to check.</param>
        /// <returns><c>True</c> when the statement is valid, <c>false</c> otherwise.</returns>
        public static bool IsValidArray(string text)
        {
            var texts = text.Split('|');
            var matrixText = texts[texts.Length - 1];
            var subArrays = matrixText.Split(':');
            double[][] result = new double[subArrays.Length][];

            for (var h = 0; h < subArrays.Length; h++)
            {
                if (subArrays[h].Trim().Equals(""))
                {
                    result[h] = new double[0];
                    continue;
                }

                var values = subArrays[h].Split(';');
                result[h] = new double[values.Length];
                for (var index = 0; index < values.Length; index++)
                {
                    // Only empty entries are rejected. The text is not checked for being numeric,
                    // so StringToArray can still throw on text this method accepts.
                    if (string.IsNullOrEmpty(values[index]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
