/*
 * Reads semicolon-separated text files for two independent jobs: rewriting a file so that its
 * header has as many columns as its longest line, and guessing the number culture of a file from
 * its first field that looks like a decimal number. A third helper finds a header by name
 * regardless of case. The methods share no state, and each opens and closes the file itself.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace Quarovan.Standard.IO
{
    internal class CsvReaderUtilities 
    {
        /// <summary>
        /// This function ensures that a csv file with numbers of unequal number will get
        /// padded with extra columns. 
        /// </summary>
        public static void EnsureProperHeaderForDynamicRecordLengthInCsvFile(string fileName)
        {
            // A missing file is left alone and nothing is written.
            if (!File.Exists(fileName))
            {
                return;
            }
            var maxColumnCount = 0;
            // Every line is kept in memory because the same file is overwritten with these lines
            // at the end.
            var lines = new List<string>();
            using (var sr = new StreamReader(fileName))
            {
                string currentLine;
                while ((currentLine = sr.ReadLine()) != null)
                {
                    lines.Add(currentLine);
                    var subStr = currentLine.Split(';');
                    // A trailing separator counts as a field, so "a;b;" counts as 3 columns.
                    maxColumnCount = System.Math.Max(maxColumnCount, subStr.Count());
                }
            }
            // Split always returns at least one element, so the count is 0 only for a file with no
            // lines, which keeps the lines[0] read below in range.
            if (maxColumnCount > 0)
            {
                var currentHeader = lines[0];
                var currentHeaderSplitted = currentHeader.Split(';');
                // Each missing header column gets a name made from its index. A 3-field header
                // padded to 5 gains "A3;A4;", after a separator if it does not end with one.
                if (currentHeaderSplitted.Count() < maxColumnCount && !currentHeader.EndsWith(";"))
                {
                    currentHeader += ";";
                }
                // Numbering starts at the header's own field count, so a header "a;b;" (3 fields
                // from the trailing separator) gets its first added name as A3.
                for (var i = currentHeaderSplitted.Count(); i < maxColumnCount; i++)
                {
                    currentHeader += string.Format("A{0};", i);
                }
                lines[0] = currentHeader;
            }
            // The file is rewritten even when the header needed no padding.
            using (var sw = new StreamWriter(fileName))
            {
                foreach (var line in lines)
                {
                    sw.WriteLine(line);
                }
            }
        }

        public static CultureInfo DetermineCultureForFile(string fileName)
        {
            // A missing file gives null, whereas an existing file with no number-like field gives
            // en-US.
            if (!File.Exists(fileName))
            {
                return null;
            }

            var lines = new List<string>();
            var cultureFound = false;
            CultureInfo culture = null;
            using (var sr = new StreamReader(fileName))
            {
                string currentLine;
                // Reading stops after the first line in which a culture was decided.
                while (((currentLine = sr.ReadLine()) != null) && !cultureFound)
                {
                    lines.Add(currentLine);
                    var subStr = currentLine.Split(';');
                    foreach (var str in subStr)
                    {
                        try
                        {
                            // A field with exactly one '.' followed by a digit, such as "3.14",
                            // selects the invariant culture; a field like "1.234.5" is skipped and
                            // its commas are not checked.
                            if (str.Contains('.'))
                            {
                                var index = str.IndexOf('.');
                                // When the separator is the last character, str[index + 1] throws,
                                // and the catch below skips that field.
                                if (index != str.LastIndexOf('.') || !char.IsDigit(str[index + 1]))
                                {
                                    continue;
                                }
                                culture = new CultureInfo(CultureInfo.InvariantCulture.LCID, false);
                                cultureFound = true;
                                break;
                            }
                            if (str.Contains(','))
                            {
                                var index = str.IndexOf(',');
                                if (index != str.LastIndexOf(',') || !char.IsDigit(str[index + 1]))
                                {
                                    continue;
                                }
                                // A field with exactly one ',' followed by a digit, such as
                                // "3,14", is read as a decimal comma and selects nl-NL.
                                culture = new CultureInfo("nl-NL", false);
                                cultureFound = true;
                                break;
                            }
                        }
                        catch (System.Exception)
                        {
                            continue;
                        }
                    }
                }
            }

            // en-US is the fallback when no field decides the culture.
            return culture ?? new CultureInfo("en-US", false);
        }

        /// <summary>
        /// Both names are upper-cased before comparing, so "depth" matches "DEPTH"; the first match
        /// wins and -1 means not found.
        /// </summary>
        public static int GetHeaderIndexByString(string[] headers, string headerName)
        {
            for (var i = 0; i < headers.Count(); i++)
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
