using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Utility functions related to CsvReader.
    /// </summary>
    public class CsvReaderUtilities
    {
        /// <summary>
        /// Make sure that, when reading a csv file with dynamic record where each record might have a different length, all lines get equal columns.
        /// </summary>
        /// <param name="fileName">The file name of the csv file.</param>
        public static void EnsureProperHeaderForDynamicRecordLengthInCsvFile(string fileName)
        {
            // A missing file is left alone and nothing is created.
            if (!File.Exists(fileName)) return;

            int maxColumnCount = 0;
            List<string> allLines = new List<string>();

            using (var stream = new StreamReader(fileName))
            {
                string line;
                while ((line = stream.ReadLine()) != null)
                {
                    allLines.Add(line);

                    // Only ';' is counted as a separator here, whatever the file really uses.
                    var columns = line.Split(';');
                    maxColumnCount = Math.Max(maxColumnCount, columns.Count());
                }
            }

            // An empty file leaves maxColumnCount at 0, which skips the header padding and avoids
            // indexing allLines[0] on an empty list.
            if (maxColumnCount > 0)
            {
                // add dummy columns to headers
                string header = allLines[0];
                int headerColumnsCount = header.Split(';').Count();
                // Each padding column gets a name that ends with ';'. For example, a 3-column
                // header and a longest line of 5 columns gives "A3;A4;" appended after a separator.
                if (headerColumnsCount < maxColumnCount && !header.EndsWith(";"))
                {
                    header += ";";
                }
                for (int c = headerColumnsCount; c < maxColumnCount; c++) // start counting at zero is corrrect
                {
                    header += string.Format("A{0};", c);
                }

                allLines[0] = header;
            }

            // rewrite file
            using (var stream = new StreamWriter(fileName))
            {
                foreach (var line in allLines)
                {
                    stream.WriteLine(line);
                }
            }
        }

        /// <summary>
        /// Determines the <see cref="CultureInfo"/> that Dutch or English based on the decimal point of values in 
        /// the csv file.
        /// </summary>
        /// <param name="fileName">Fully qualified csv file name.</param>
        /// <returns><see cref="CultureInfo"/> found based on values in the csv file.</returns>
        public static CultureInfo DetermineCultureForFile(string fileName)
        {
            // A missing file gives null rather than the en-US fallback.
            if (!File.Exists(fileName)) return null;
            
            var allLines = new List<string>();
            bool foundDecimalSeparator = false;
            CultureInfo cultureInfo = null;

            using (var stream = new StreamReader(fileName))
            {
                string line;
                // Reading stops at the first line that shows a decimal separator, so only the
                // first matching value decides the culture.
                while ((line = stream.ReadLine()) != null && !foundDecimalSeparator)
                {
                    allLines.Add(line);
                    
                    var columns = line.Split(';');
                    foreach (var column in columns)
                    {
                        try
                        {
                            if (column.Contains('.'))
                            {
                                var dotIndex = column.IndexOf('.');
                                // Checking a single dot followed by a digit skips values such as
                                // "1.2.3" and trailing-dot text. A dot at the end throws, and the
                                // catch below skips that column.
                                if ( dotIndex != column.LastIndexOf('.') || !Char.IsDigit(column[dotIndex+1]))
                                {
                                    // more than one '.' found, or the '.' is not followed by a digit
                                    continue;
                                }

                                // A dot decimal maps to the invariant culture, built from its
                                // LCID.
                                cultureInfo = new CultureInfo(CultureInfo.InvariantCulture.LCID, false);
                                foundDecimalSeparator = true;
                                break;
                            }
                            if (column.Contains(','))
                            {
                                var commaIndex = column.IndexOf(',');
                                // A comma is taken as a decimal separator only when it occurs once
                                // and is followed by a digit, for example "3,5" gives nl-NL.
                                if (commaIndex == column.LastIndexOf(',') && Char.IsDigit(column[commaIndex + 1]))
                                {
                                    cultureInfo = new CultureInfo("nl-NL", false);
                                    foundDecimalSeparator = true;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Skip over the current iteration, because we cannot determine the number style (no valid indexes found.)
                            continue;
                        }

                    }
                }
            }

            // If we arrive here with no cultureInfo found -> fallback on the English culture info.
            return cultureInfo ?? new CultureInfo("en-US", false);
        }

        /// <summary>
        /// Returns the first index whose name matches, ignoring case, or -1 when none does.
        /// </summary>
        public static int GetHeaderIndexByString(string[] headers, string headerName)
        {
            for (int i = 0; i < headers.Count(); i++)
            {
                if (headerName.ToUpper() == headers[i].ToUpper())
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
