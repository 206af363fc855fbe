using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Quarovan.Standard
{
    /// <summary>
    /// String support methods
    /// </summary>
    public static class StringSupport
    {
        #region Fields
        /// <summary>
        /// Strong separators
        /// </summary>
        private static readonly char[] strongSeparators = {';', ',', '\t' };
        /// <summary>
        /// Weak separators
        /// </summary>
        private static readonly char[] weakSeparators = { ' ', ':', '\n' };
        /// <summary>
        /// Common separators
        /// </summary>
        private static readonly char[] commonSeparators = { ';', '\t', ',', ' ' };
        /// <summary>
        /// Start separators
        /// </summary>
        private static readonly char[] startSeparators = { '[', '{' };
        /// <summary>
        /// End separators
        /// </summary>
        private static readonly char[] endSeparators = { ']', '}' };
        /// <summary>
        /// Non present characters
        /// </summary>
        private static readonly char[] nonPresentCharacters = { ';', ',', ':', '#', '!', '\t', '\n', '©' };
        /// <summary>
        /// Quote characters
        /// </summary>
        private static readonly char[] quoteCharacters = { '"', '\'' };
        /// <summary>
        /// Different characters to split versions 
        /// </summary>
        private static readonly char[] versionSeparators = { '.', '_' };
        /// <summary>
        /// Cultures
        /// </summary>
        private static readonly CultureInfo[] cultures = {
            CultureInfo.GetCultureInfo("da-DK"),
            CultureInfo.GetCultureInfo("fr-FR"),
            CultureInfo.GetCultureInfo("de-DE"),
            CultureInfo.GetCultureInfo("ja-JP"),
            CultureInfo.GetCultureInfo("sv-SE"),
            CultureInfo.InvariantCulture
        };
        /// <summary>
        /// Date time reference date
        /// </summary>
        private static DateTime referenceDate = new DateTime(2000, 1, 1);
        #endregion

        /// <summary>
        /// Replaces invalid characters with "_"
        /// </summary>
        public static string GetTextForFileName(string text)
        {
            char[] invalidFileChars = Path.GetInvalidFileNameChars();

            foreach (char invalidChar in invalidFileChars)
            {
                if (text.Contains(invalidChar))
                {
                    text = text.Replace(invalidChar, '_');
                }
            }

            return text;
        }
        
        /// <summary>
        /// Reduces the string
        /// </summary>
        public static string GetReducedString(string text)
        {
            string[] lines = text.Split('\n');

            StringBuilder sb = new StringBuilder();
            string separator = "";

            // At most 10000 lines are kept, each cut to 1000 characters plus "...", and the lines
            // are rejoined with "\r\n".
            for (int i = 0; i < Math.Min(lines.Length, 10000); i++)
            {
                if (lines[i].Length > 1000)
                {
                    lines[i] = lines[i].Substring(0, 1000) + "...";
                }

                // Splitting on '\n' leaves '\r' from CRLF input, which is trimmed here.
                sb.Append(separator).Append(lines[i].TrimEnd('\r', '\n'));
                separator = "\r\n";
            }

            if (lines.Length > 10000)
            {
                sb.Append(separator).Append("...");
            }

            return sb.ToString();
        }

        #region Replace strings

        /// <summary>
        /// Replaces the first occurence of the given text
        /// </summary>
        public static string ReplaceFirstOccurrence(string text, string oldText, string newText)
        {
            int i = text.IndexOf(oldText, StringComparison.Ordinal);
            if (i >= 0)
            {
                return text.Remove(i, oldText.Length).Insert(i, newText);
            }

            return text;
        }

        /// <summary>
        /// Replaces the last occurence of the given text
        /// </summary>
        public static string ReplaceLastOccurrence(string text, string oldText, string newText)
        {
            int i = text.LastIndexOf(oldText, StringComparison.Ordinal);
            if (i >= 0)
            {
                return text.Remove(i, oldText.Length).Insert(i, newText);
            }

            return text;
        }

        /// <summary>
        /// Replace interval
        /// </summary>
        public static string ReplaceInterval(string text, string oldText, string newText, int interval)
        {
            string newString = text;
            int i = newString.IndexOf(oldText, StringComparison.Ordinal);
            // The counter starts at interval - 1, so the interval-th occurrence is the first
            // replaced. Example: interval 2 on "a b c d" replacing " " changes the second and
            // fourth spaces. Interval 1 replaces every occurrence.
            int j = interval - 1;
            while (i >= 0)
            {
                if (j == 0)
                {
                    newString = newString.Remove(i, oldText.Length).Insert(i, newText);
                    j = interval - 1;
                    i += newText.Length;
                }
                else
                {
                    j -= 1;
                    i += oldText.Length;
                }

                // Searching resumes after the inserted text length so a replacement that itself
                // contains the old text is not matched again, or after a skipped occurrence.
                i = newString.IndexOf(oldText, i, StringComparison.Ordinal);
            }

            return newString;
        }

        /// <summary>
        /// Replaces all occurences of the old text, ignoring case
        /// </summary>
        public static string ReplaceCaseInsensitive(string text, string oldText, string newText)
        {
            for (int i = text.IndexOf(oldText, StringComparison.OrdinalIgnoreCase); i >= 0;
                i = text.IndexOf(oldText, i + newText.Length, StringComparison.OrdinalIgnoreCase))
            {
                text = text.Remove(i, oldText.Length).Insert(i, newText);
            }

            return text;
        }

        #endregion

        #region Number and Date time methods

        /// <summary>
        /// Determines whether the specified word is numeric.
        /// </summary>
        public static bool IsNumeric(this string word)
        {
            double value;
            // NumberStyles.Any allows thousands separators, currency symbols and surrounding
            // whitespace, so "1,000" and "1,5" both count as numeric (the latter reading as 15).
            return double.TryParse(word, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Determines whether the specified text is numeric.
        /// </summary>
        public static bool IsNumericValues(string text)
        {
            string[] words = GetWords(text);
            return AreAllWordsNumeric(words);
        }

        /// <summary>
        /// Determines whether the specified text are date time values.
        /// </summary>
        public static bool IsDateTimeValues(string text, out CultureInfo cultureInfo)
        {
            string[] words = GetWords(text);
            return AreAllWordsDateTime(words, out cultureInfo);
        }

        /// <summary>
        /// Determines whether the specified text is numeric.
        /// </summary>
        public static bool IsFirstWordNumeric(string text)
        {
            string[] words = GetWords(text);
            return (words.Length >= 1) && IsNumeric(words[0]);
        }

        /// <summary>
        ///  Gets the amount of words
        /// </summary>
        public static int GetWordCount(string text)
        {
            string[] words = GetWords(text);
            return words.Length;
        }

        /// <summary>
        ///  Gets the amount of words
        /// </summary>
        public static int GetWordCount(string text, int preferredLength, char separator)
        {
            string[] words = GetWords(text, preferredLength, separator);
            return words.Length;
        }

        /// <summary>
        /// Gets the common separator.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static char GetSeparator(string text)
        {
            // Separators are tried in the order ';', tab, ',', space; with none present ';' is
            // returned.
            for (int i = 0; i < commonSeparators.Length; i++)
            {
                if (text.Contains(commonSeparators[i]))
                {
                    return commonSeparators[i];
                }
            }

            return commonSeparators[0];
        }

        /// <summary>
        /// Gets the words
        /// </summary>
        public static string[] GetWords(string text)
        {
            // The outer brackets are removed once per side, so "[1, 2]" splits as "1, 2".
            text = text.Trim().TrimStart(startSeparators).TrimEnd(endSeparators);
            if (ContainsAny(text, quoteCharacters))
            {
                string[] words;
                // Strong separators keep empty fields, so ";;" yields an empty word between them;
                // weak separators only split when no unquoted strong one exists and drop empties,
                // so runs of spaces count as one.
                if (ContainsUnquoted(text, strongSeparators))
                {
                    words = SplitUnquoted(text, strongSeparators, StringSplitOptions.None);
                }
                else
                {
                    words = SplitUnquoted(text, weakSeparators);
                }

                return words.Select(p => p.Trim()).ToArray();
            }

            {
                // Without quotes, a single resulting word means no strong separator was present,
                // and only then is the text split on weak separators.
                string[] words = text.Split(strongSeparators, StringSplitOptions.None);
                if (words.Length == 1)
                {
                    words = text.Split(weakSeparators, StringSplitOptions.RemoveEmptyEntries);
                }

                return words.Select(p => p.Trim()).ToArray();
            }
        }

        /// <summary>
        /// Gets the words
        /// </summary>
        public static string[] GetWords(string text, char separator)
        {
            text = text.Trim().TrimStart(startSeparators).TrimEnd(endSeparators);
            // Empty fields are kept only for strong separators, matching the rule in the
            // single-argument overload.
            StringSplitOptions splitOptions = strongSeparators.Any(p => p == separator)
                ? StringSplitOptions.None
                : StringSplitOptions.RemoveEmptyEntries;

            if (ContainsAny(text, quoteCharacters))
            {
                string[] words = SplitUnquoted(text, new[] {separator}, splitOptions);
                return words.Select(p => p.Trim()).ToArray();
            }

            {
                string[] words = text.Split(new[] {separator}, splitOptions);
                return words.Select(p => p.Trim()).ToArray();
            }
        }

        /// <summary>
        /// Gets the words
        /// </summary>
        public static string[] GetWords(string text, int preferredLength, char separator)
        {
            text = text.Trim().TrimStart(startSeparators).TrimEnd(endSeparators);
            StringSplitOptions splitOptions = strongSeparators.Any(p => p == separator)
                ? StringSplitOptions.None
                : StringSplitOptions.RemoveEmptyEntries;

            if (ContainsAny(text, quoteCharacters))
            {
                string[] words = SplitUnquoted(text, new[] {separator}, splitOptions);
                // A quoted split that gives a different count than asked for is dropped for a
                // plain split that ignores quotes; a preferred length of zero or less keeps the
                // quoted result.
                if (words.Length != preferredLength && preferredLength > 0)
                {
                    words = text.Split(new[] {separator}, splitOptions);
                }

                return words.Select(p => p.Trim()).ToArray();
            }

            {
                string[] words = text.Split(new[] {separator}, splitOptions);
                return words.Select(p => p.Trim()).ToArray();
            }
        }

        /// <summary>
        /// Determines whether the words are doubles
        /// </summary>
        public static bool AreAllWordsNumeric(string[] words)
        {
            foreach (string word in words)
            {
                if (!IsNumeric(word))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the words are date time values
        /// </summary>
        public static bool AreAllWordsDateTime(string[] words, out CultureInfo cultureInfo)
        {
            // On success the returned culture is the one that parsed the last word; on failure it
            // is null. An empty array returns true with the invariant culture.
            CultureInfo dateTimeCulture = CultureInfo.InvariantCulture;

            foreach (string word in words)
            {
                if (!IsDateTime(word, out dateTimeCulture))
                {
                    cultureInfo = dateTimeCulture;
                    return false;
                }
            }

            cultureInfo = dateTimeCulture;
            return true;
        }

        /// <summary>
        /// Gets the numeric values text
        /// </summary>
        public static string GetNumericValuesText(double[] values)
        {
            // G17 with the invariant culture writes each double so it reads back to the same
            // value; values are joined with the first strong separator, ";".
            return string.Join(strongSeparators[0].ToString(), values.Select(p => p.ToString("G17", CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Gets the numeric values
        /// </summary>
        public static double[] GetNumericValues(string text)
        {
            string[] words = GetWords(text);
            return GetNumericValues(words);
        }

        /// <summary>
        /// Gets the date time values
        /// </summary>
        public static double[] GetDateTimeValues(string text, CultureInfo culture)
        {
            string[] words = GetWords(text);
            return GetDateTimeValues(words, culture);
        }

        /// <summary>
        /// Gets the first numeric value, returns NaN if no numeric value was found
        /// </summary>
        public static double GetFirstNumericValue(string text)
        {
            string[] words = GetWords(text);
            if (words.Length >= 1)
            {
                return GetNumericValue(words[0]);
            }

            return double.NaN;
        }

        /// <summary>
        /// Gets the numeric values
        /// </summary>
        public static double[] GetNumericValues(string[] words)
        {
            double[] values = new double[words.Length];
            for (int i = 0; i < words.Length; i++)
            {
                values[i] = GetNumericValue(words[i]);
            }

            return values;
        }

        /// <summary>
        /// Gets the date time values
        /// </summary>
        public static double[] GetDateTimeValues(string[] words, CultureInfo culture)
        {
            double[] values = new double[words.Length];
            for (int i = 0; i < words.Length; i++)
            {
                values[i] = GetDateTimeValue(words[i], culture);
            }

            return values;
        }

        /// <summary>
        /// Gets the numeric value
        /// </summary>
        public static double GetNumericValue(this string word)
        {
            double value;
            // Unparseable words become NaN rather than throwing, so the result array always has
            // one entry per word.
            if (!double.TryParse(word, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                return double.NaN;
            }

            return value;
        }

        /// <summary>
        /// Determines whether the specified word is DateTime.
        /// </summary>
        public static bool IsDateTime(string word, out CultureInfo dateTimeCulture)
        {
            // The first culture in the list that parses the word wins, so the list order decides
            // how an ambiguous day/month word is read.
            foreach (CultureInfo culture in cultures)
            {
                if (DateTime.TryParse(word, culture, DateTimeStyles.AllowWhiteSpaces, out DateTime _))
                {
                    dateTimeCulture = culture;
                    return true;
                }
            }

            dateTimeCulture = null;
            return false;
        }

        /// <summary>
        /// Gets the numeric value
        /// </summary>
        public static double GetDateTimeValue(string word, CultureInfo culture)
        {
            if (DateTime.TryParse(word, culture, DateTimeStyles.AllowWhiteSpaces, out DateTime dateTime))
            {
                // Dates become days since 2000-01-01 as a fraction. Example: 2000-01-02 12:00
                // gives 1.5; a date before the reference gives a negative value.
                return (dateTime - referenceDate).TotalDays;
            }

            return double.NaN;
        }

        /// <summary>
        /// Gets the numeric value
        /// </summary>
        public static double GetDateTimeValue(DateTime dateTime)
        {
            return (dateTime - referenceDate).TotalDays;
        }

        /// <summary>
        /// Gets the date time string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="culture">The culture.</param>
        public static string GetDateTimeString(double value, CultureInfo culture)
        {
            DateTime dateTime = GetDateTime(value);
            return dateTime.ToString(culture);
        }

        /// <summary>
        /// Gets the date time.
        /// </summary>
        /// <param name="value">The value.</param>
        public static DateTime GetDateTime(double value)
        {
            // NaN maps to the reference date instead of throwing from AddDays.
            return double.IsNaN(value)
                       ? referenceDate
                       : referenceDate.AddDays(value);
        }
        
        /// <summary>
        /// Determines whether the specified strings is numeric.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <returns>
        ///   <c>true</c> if the specified words are numeric; otherwise, <c>false</c>.
        /// </returns>
        public static bool AreSomeWordsNumeric(string line)
        {
            string[] words = GetWords(line);
            return AreSomeWordsNumeric(words);
        }

        /// <summary>
        /// Determines whether the specified words are numeric.
        /// </summary>
        public static bool AreSomeWordsNumeric(string[] words)
        {
            foreach (string word in words)
            {
                if (IsNumeric(word))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified words are numeric.
        /// </summary>
        public static bool[] AreWordsNumeric(string[] words)
        {
            bool[] areWordsNumeric = new bool[words.Length];
            for (int i = 0; i < words.Length; i++)
            {
                areWordsNumeric[i] = IsNumeric(words[i]);
            }

            return areWordsNumeric;
        }

        #endregion

        #region Compare

        /// <summary>
        /// Compares two texts with the given type
        /// </summary>
        public static bool Compare(string text, string compareText, StringCompareType compareType, bool caseSensitive)
        {
            if (!caseSensitive)
            {
                // Both texts are lowered with the current culture, then compared ordinally through
                // the case-sensitive branch.
                return Compare(text.ToLower(), compareText.ToLower(), compareType, true);
            }

            switch (compareType)
            {
                case StringCompareType.Equals:
                    return text.Equals(compareText, StringComparison.Ordinal);
                case StringCompareType.StartsWith:
                    return text.StartsWith(compareText, StringComparison.Ordinal);
                case StringCompareType.EndsWith:
                    return text.EndsWith(compareText, StringComparison.Ordinal);
                case StringCompareType.Contains:
                    return text.Contains(compareText);
                default:
                    throw new NotSupportedException(compareType.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Gets the non empty lines
        /// </summary>
        public static string[] GetNonEmptyLines(string[] lines)
        {
            List<string> nonEmptyLines = new List<string>();
            foreach (string line in lines)
            {
                if (!string.IsNullOrWhiteSpace(line))
                {
                    nonEmptyLines.Add(line);
                }
            }

            return nonEmptyLines.ToArray();
        }

        /// <summary>
        /// Gets the common separators
        /// </summary>
        public static char[] CommonSeparators
        {
            get { return commonSeparators; }
        }

        /// <summary>
        /// Contains any of the given characters
        /// </summary>
        private static bool ContainsAny(string text, char[] containsCharacters)
        {
            for (int i = 0; i < containsCharacters.Length; i++)
            {
                if (text.Contains(containsCharacters[i].ToString()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the text contains unquoted any of the characters
        /// </summary>
        public static bool ContainsUnquoted(string text, params char[] containsCharacters)
        {
            // Even indices of a split on quote characters are the text outside quotes, so only
            // those are searched.
            string[] words = text.Split(quoteCharacters, StringSplitOptions.None);
            for (int i = 0; i < words.Length; i += 2)
            {
                if (ContainsAny(words[i], containsCharacters))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Splits the string unquouted
        /// </summary>
        /// <param name="text"> The text. </param>
        /// <param name="splitCharacters"> The characters to split. </param>
        /// <param name="splitOptions"> The split options. </param>
        /// <returns> Array of split words. </returns>
        public static string[] SplitUnquoted(string text, char[] splitCharacters, StringSplitOptions splitOptions = StringSplitOptions.RemoveEmptyEntries)
        {
            // Split on quotes to determine quoted areas
            string[] quoted = text.Split(quoteCharacters, StringSplitOptions.None);
            bool isquoted = false;

            // Split the quoted words when quoted is false
            // else add the quoted words instead
            List<string> parts = new List<string>();

            for (int j = 0; j < quoted.Length; j++)
            {
                if (isquoted)
                {
                    parts.Add(quoted[j]);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(quoted[j]))
                    {
                        // Separators are trimmed first so a part like ", x," next to a quote adds
                        // no empty field at its edges, even with StringSplitOptions.None.
                        parts.AddRange(quoted[j].Trim(splitCharacters).Split(splitCharacters, splitOptions));
                    }
                }

                // Each quote character flips the state, and either quote kind closes either kind,
                // so 'a" counts as one quoted area.
                isquoted = !isquoted;
            }

            return parts.ToArray();
        }

        /// <summary>
        /// Splits the string unquouted
        /// </summary>
        public static string[] SplitUnquoted(string text, char[] splitCharacters, int counted)
        {
            string[] words = SplitUnquoted(text, splitCharacters);
            if (words.Length <= counted)
            {
                return words;
            }

            // The surplus words are joined with single spaces into the last item, so counted must
            // be at least 1.
            string lastWord = string.Join(" ", words.Skip(counted - 1));
            List<string> splitted = new List<string>(words.Take(counted - 1));
            splitted.Add(lastWord);
            return splitted.ToArray();
        }

        /// <summary>
        /// Gets the available characters of the given characters
        /// </summary>
        /// <param name="text">The text to scan</param>
        /// <param name="characters">The characters to check for</param>
        /// <returns>An array of characters available in the text</returns>
        public static char[] GetAvailableCharacters(string text, char[] characters)
        {
            return characters.Where(p => text.Contains(p)).ToArray();
        }

        /// <summary>
        /// Gets a surrounder text of a given text
        /// </summary>
        public static string Surrounded(string text, string surround)
        {
            return surround + text + surround;
        }

        /// <summary>
        /// Gets the sentence cased text
        /// </summary>
        public static string GetSentenceCase(string text)
        {
            StringBuilder sb = new StringBuilder();
            // Words are joined without spaces. Example: "hello WORLD" gives "HelloWorld".
            foreach (string word in text.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                if (word.Length > 0)
                {
                    sb.Append(word.ToUpper()[0]);
                }

                if (word.Length > 1)
                {
                    sb.Append(word.ToLower().Substring(1));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets the part of the sentence case which follows determined rules
        /// </summary>
        public static string GetMidSentenceCase(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return text;
            }

            // Only a capital followed by all-lowercase text is lowered. Example: "Value" gives
            // "value", "XML" stays.
            if (char.IsUpper(text[0]))
            {
                string rest = text.Substring(1);
                if (rest.Equals(rest.ToLower(), StringComparison.Ordinal))
                {
                    return text.ToLower();
                }

                return text;
            }

            return text;
        }

        /// <summary>
        /// Gets the next index pointing to an empty line
        /// </summary>
        public static int GetNextEmptyLineIndex(string[] lines, int index)
        {
            for (int i = index; i < lines.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(lines[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Replaces single spaces in the string (thus preserving multiple spaces)
        /// </summary>
        public static string RemoveSingleSpaces(string text)
        {
            List<char> newString = new List<char>();
            for (int i = 0; i < text.Length; i++)
            {
                // 'X' stands for the missing neighbour at either end, so a single space at the
                // start or end is removed as well.
                char pre = i > 0 ? text[i - 1] : 'X';
                char nex = i < text.Length - 1 ? text[i + 1] : 'X';
                if (text[i] != ' ' || pre == ' ' || nex == ' ')
                {
                    newString.Add(text[i]);
                }
            }

            return new string(newString.ToArray());
        }

        /// <summary>
        /// Gets the first non-numeric part
        /// </summary>
        public static string GetFirstNonNumericPart(string text)
        {
            foreach (string word in text.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                if (!IsNumeric(word))
                {
                    return word;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the first non-numeric part
        /// </summary>
        public static string GetFirstNonNumericParts(string text)
        {
            string[] words = text.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string rest = text;
            for (int i = 0; i < words.Length; i++)
            {
                if (IsNumeric(words[i]))
                {
                    // Each numeric word is removed from the front of the remaining text; when
                    // every word is numeric the result is empty.
                    rest = ReplaceFirstOccurrence(rest, words[i], string.Empty);
                }
                else
                {
                    return rest.Trim();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Determines whether the given words on the given indices are numeric
        /// </summary>
        public static bool AreNumeric(string[] words, int[] indices)
        {
            foreach (int index in indices)
            {
                if (!(index >= 0 && index < words.Length && IsNumeric(words[index])))
                {
                    return false;
                }
            }

            return true;
        }

        /// <returns>Creates a unique hash</returns>
        public static int GetUniqueNumber(string text)
        {
            MD5 md5 = MD5.Create();
            // The first four bytes of the MD5 hash give a number that is the same for a text on
            // every run, unlike string.GetHashCode. Distinct texts can still share a number.
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            return BitConverter.ToInt32(hash, 0);
        }

        /// <summary>
        /// Casts the value of an example word layed out to match each computational value to put
        /// </summary>
        public static string GetNumericValuesText(string example, double[] values)
        {
            bool containsDecimalSeparator = example.Contains(".");

            // A single number also passes IsNumericValues, so this check has to come first to keep
            // a lone value without separators or brackets. The array must hold at least one value
            // here.
            if (IsNumeric(example))
            {
                return GetTextualValue(values[0], containsDecimalSeparator);
            }

            if (IsNumericValues(example))
            {
                char separator = GetSeparator(example);
                string text = string.Join(separator.ToString(), values.Select(p => GetTextualValue(p, containsDecimalSeparator)));

                // The values are spread over the same number of lines as the example. Example: six
                // values and one line break in the example give an interval of 6 / 2 = 3, so every
                // third space becomes a line break followed by a space. This only has spaces to
                // act on when the separator chosen is a space.
                int newLines = example.Count(p => p == '\n');
                if (newLines > 0)
                {
                    text = ReplaceInterval(text, " ", "\n ", values.Length / (newLines + 1));
                }

                // Only brackets at the very start are restored; GetWords trimmed them off when the
                // example was read.
                if (example.StartsWith("[", StringComparison.OrdinalIgnoreCase))
                {
                    return "[" + text + "]";
                }

                if (example.StartsWith("{", StringComparison.OrdinalIgnoreCase))
                {
                    return "{" + text + "}";
                }

                return text.Trim();
            }

            // Only the first word is replaced and the remaining words are joined again with
            // spaces, whatever separated them in the example.
            if (IsFirstWordNumeric(example))
            {
                string[] words = GetWords(example);
                words[0] = GetTextualValue(values[0], containsDecimalSeparator);
                return string.Join(" ", words);
            }

            // The culture that parsed the example is reused to write the values, so the output
            // follows the example's date layout.
            if (IsDateTimeValues(example, out CultureInfo culture))
            {
                char separator = GetSeparator(example);
                string text = string.Join(separator.ToString(), values.Select(p => GetDateTimeString(p, culture)));

                int newLines = example.Count(p => p == '\n');
                if (newLines > 0)
                {
                    text = ReplaceInterval(text, " ", "\n ", values.Length / (newLines + 1));
                }

                if (example.StartsWith("[", StringComparison.OrdinalIgnoreCase))
                {
                    return "[" + text + "]";
                }

                if (example.StartsWith("{", StringComparison.OrdinalIgnoreCase))
                {
                    return "{" + text + "}";
                }

                return text.Trim();
            }

            {
                // Fallback when the example matches no known layout: all values joined with
                // spaces.
                return string.Join(" ", values.Select(p => GetTextualValue(p, containsDecimalSeparator)));
            }
        }

        /// <summary>
        /// Gets the textual value of the numeric value
        /// </summary>
        public static string GetTextualValue(double numericValue, bool shouldContainDecimalSeparator)
        {
            // Example: 3 gives "3", which becomes "3.0" when a decimal separator is wanted;
            // "1E+20" and NaN are left as they are because adding ".0" would make them
            // unparseable.
            string field = numericValue.ToString(CultureInfo.InvariantCulture);
            if (shouldContainDecimalSeparator && !double.IsNaN(numericValue) &&
                !field.Contains(".") && !field.ToLower().Contains("e"))
            {
                return field + ".0";
            }

            return field;
        }

        /// <summary>
        /// Determines whether the words are exactly the same
        /// </summary>
        public static bool AreWordsSame(string word, string otherWord)
        {
            return word.Equals(otherWord, StringComparison.Ordinal);
        }

        /// <summary>
        /// Determines whether the words are exactly the same
        /// </summary>
        public static bool AreWordsSame(string[] words, string[] otherWords)
        {
            if (words.Length != otherWords.Length)
            {
                return false;
            }

            for (int i = 0; i < words.Length; i++)
            {
                if (!AreWordsSame(words[i], otherWords[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets a non empty array from the inputs
        /// </summary>
        /// <param name="words"> The words. </param>
        /// <returns> Array of strings. </returns>
        public static string[] GetNonEmptyArray(params string[] words)
        {
            List<string> names = new List<string>();

            foreach (string word in words)
            {
                if (!string.IsNullOrWhiteSpace(word))
                {
                    names.Add(word);
                }
            }

            return names.ToArray();
        }

        /// <summary>
        /// Converts a camelcased string to a spaced lowercased text
        /// </summary>
        public static string NaiveCamelCaseToSpacedName(string camelCase)
        {
            // A lowercase letter followed by capitals gets a space before the capital run.
            // Example: "myXMLFile" gives "my xmlfile".
            string spacedName = Regex.Replace(camelCase, "(?<1>[a-z])(?<2>[A-Z]+)", "$1 $2");
            return spacedName.ToLower();
        }

        /// <summary>
        /// Checks whether the value starts with any of the given values
        /// </summary>
        public static bool StartsWithAny(string value, params string[] equalValues)
        {
            return equalValues.Any(p => value.StartsWith(p, StringComparison.Ordinal));
        }

        /// <summary>
        /// Key smart multiple space replacement
        /// </summary>
        public static string ReplaceMultipleSpaces(string text)
        {
            while (text.Contains("  "))
            {
                text = text.Replace("  ", " ");
            }

            return text;
        }

        /// <summary>
        /// Key smart single space replacement
        /// </summary>
        private static string ReplaceSingleSpaces(string text, char replaceChar)
        {
            StringBuilder result = new StringBuilder();
            // The first and last characters are copied unchanged, so text must not be empty; a
            // space at either end is never replaced.
            result.Append(text[0]);
            for (int i = 1; i < text.Length - 1; i++)
            {
                if (text[i] != ' ')
                {
                    result.Append(text[i]);
                }
                else if (text[i - 1] == ' ' || text[i + 1] == ' ')
                {
                    result.Append(text[i]);
                }
                else
                {
                    result.Append(replaceChar);
                }
            }

            result.Append(text[text.Length - 1]);
            return result.ToString();
        }

        /// <summary>
        /// Multiple span application independent split method (also works when line separator is '\n')
        /// </summary>
        public static string[] Split(string text, char[] lineSeparators, StringSplitOptions splitOptions)
        {
            List<string> items = new List<string>();
            int i = text.IndexOfAny(lineSeparators);
            int j = 0;
            while (i >= 0)
            {
                // Items are trimmed, so "\r\n" line ends split on '\n' leave no trailing '\r'.
                string item = text.Substring(j, i - j).Trim();
                if (splitOptions == StringSplitOptions.None || (item.Length > 0))
                {
                    items.Add(item);
                }

                j = i + 1;
                i = text.IndexOfAny(lineSeparators, j);
            }

            string lastItem = text.Substring(j).Trim();
            if (splitOptions == StringSplitOptions.None || (lastItem.Length > 0))
            {
                items.Add(lastItem);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Attemps to split a given text with the given separators, but limits the amount of splitted items to the given count.
        /// </summary>
        /// <param name="text"> The text. </param>
        /// <param name="count"> The amount. </param>
        /// <returns> The splitted parts, or an empty array when the amount could not be achieved. </returns>
        public static string[] SplitCounted(string text, int count)
        {
            // Splitting on ';', tab, ',' and space outside quotes.
            string[] words = SplitUnquoted(text, commonSeparators);
            if (words.Length > count)
            {
                // With too many parts, single spaces are turned into '©' so words separated by one
                // space stay together, while runs of spaces still split. Example: "Max Value  3"
                // gives "Max Value" and "3" for a count of 2.
                text = ReplaceSingleSpaces(text, '©');
                words = SplitUnquoted(text, commonSeparators);
            }

            if (words.Length == count)
            {
                // The placeholder goes back to a space only in the returned words.
                words = words.Select(p => p.Replace('©', ' ')).ToArray();
                return words;
            }

            // An empty array, not null, signals that the count could not be reached.
            return new string[0];
        }

        /// <summary>
        /// Gets the split character of the given line
        /// </summary>
        public static char GetSplitCharacter(string text)
        {
            // Strong separators win over weak ones; a line with none of them yields a space.
            foreach (char separator in strongSeparators)
            {
                if (text.Contains(separator.ToString()))
                {
                    return separator;
                }
            }

            foreach (char separator in weakSeparators)
            {
                if (text.Contains(separator.ToString()))
                {
                    return separator;
                }
            }

            return ' ';
        }

        /// <summary>
        /// Determines whether the given text consists of a single repeated character
        /// </summary>
        public static bool IsSingleCharacterLine(string text)
        {
            // True when the trimmed line is made of one repeated character. Example: "-----" is
            // true, "-+-" is false, whitespace-only is false.
            return text.Trim().Length > 0 && string.IsNullOrEmpty(text.Trim().Trim(text.Trim()[0]));
        }

        /// <summary>
        /// Determines whether the given text is one alphanumeric information
        /// </summary>
        public static bool IsAlphaNumerical(string text)
        {
            // True when the text holds at least one character whose case changes; digits alone
            // give false.
            return text.ToLower() != text.ToUpper();
        }

        /// <summary>
        /// Determines whether the given text is one alphanumeric information
        /// </summary>
        public static bool IsOnlyAlphaNumerical(string text)
        {
            foreach (char c in text)
            {
                if (c == '_' || char.IsLetterOrDigit(c)) continue;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the given text is readable and therefore qualified for processing
        /// </summary>
        public static bool IsReadable(string text)
        {
            foreach (char c in text)
            {
                // Find alphanumeric characters and white spaces
                if (c != '\t' && (c < 32 || c > 127) && !char.IsLetterOrDigit(c))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the given text is displayable
        /// </summary>
        public static bool IsDisplayable(string text)
        {
            foreach (char c in text)
            {
                // Null, tab, carriage return and line feed are accepted, any other control
                // character below 32 is not.
                if (c != '\0' && c != '\t' && c != '\r' && c != '\n' && c < 32)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets a character that is not present in any of the texts
        /// </summary>
        /// <param name="texts"> The texts. </param>
        /// <returns> A character not present in the texts. </returns>
        private static char GetNonPresentCharacter(string[] texts)
        {
            foreach (char nonPresentCharacter in nonPresentCharacters)
            {
                bool isPresent = false;
                foreach (string text in texts)
                {
                    if (text.Contains(nonPresentCharacter))
                    {
                        isPresent = true;
                        break;
                    }
                }

                if (!isPresent)
                {
                    return nonPresentCharacter;
                }
            }

            // Returned only when every listed candidate occurs in some text.
            return '¶';
        }

        /// <summary>
        /// Ensures the name uniqueness
        /// </summary>
        public static string GetUniqueName(string[] names, string format)
        {
            int amount = 1;
            // The format must hold a {0} placeholder; numbering starts at 1 and the comparison is
            // ordinal and case-sensitive.
            string name = string.Format(format, amount);
            while (names.Any(p => p.Equals(name)))
            {
                amount += 1;
                name = string.Format(format, amount);
            }

            return name;
        }

        /// <summary>
        /// Joins the given string array
        /// </summary>
        public static string Join(string[] names)
        {
            // The separator is a character absent from every name, so Unjoin can split on it
            // without cutting a name. Example: "a" and "b" give ";a;b;".
            char separator = GetNonPresentCharacter(names);
            StringBuilder text = new StringBuilder();

            foreach (string name in names)
            {
                text.Append(separator).Append(name);
            }

            // The separator is written at both ends, so the first character of the result always
            // names the separator Unjoin needs.
            text.Append(separator);

            return text.ToString();
        }

        /// <summary>
        /// Unjoins the given string
        /// </summary>
        public static string[] Unjoin(string value)
        {
            // The first character is taken as the separator, so the value must not be empty. Empty
            // entries are removed, so empty names from Join do not come back.
            char separator = value[0];
            string[] unjoinedValue = value.Split(new[] {separator}, StringSplitOptions.RemoveEmptyEntries);
            return unjoinedValue;
        }

        /// <summary>
        /// Compares the versions of the given texts
        /// </summary>
        public static int CompareVersions(this string version1, string version2)
        {
            // Only '.' splits components here, unlike IsVersion. Numeric components compare by
            // value, so "1.10" is above "1.9"; others compare ordinally ignoring case.
            string[] components1 = version1.Trim().Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] components2 = version2.Trim().Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < Math.Min(components1.Length, components2.Length); i++)
            {
                if (!components1[i].Equals(components2[i]))
                {
                    // The versions differ
                    if (IsNumeric(components1[i]) && IsNumeric(components2[i]))
                    {
                        return GetNumericValue(components1[i]).CompareTo(GetNumericValue(components2[i]));
                    }

                    return string.Compare(components1[i], components2[i], StringComparison.OrdinalIgnoreCase);
                }
            }

            // Compare length of versions
            return components1.Length.CompareTo(components2.Length);
        }

        /// <summary>
        /// Determines whether the versions match on their common components
        /// </summary>
        public static bool IsVersion(this string version1, string version2)
        {
            string[] components1 = version1.Trim().Split(versionSeparators, StringSplitOptions.RemoveEmptyEntries);
            string[] components2 = version2.Trim().Split(versionSeparators, StringSplitOptions.RemoveEmptyEntries);

            // Only the shared prefix is compared, so "1.2" matches "1.2.3", and an empty version
            // matches anything.
            for (int i = 0; i < Math.Min(components1.Length, components2.Length); i++)
            {
                if (!components1[i].Equals(components2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the given version is a valid version
        /// </summary>
        public static bool IsValidVersion(this string version)
        {
            string[] components = version.Trim().Split(versionSeparators, StringSplitOptions.RemoveEmptyEntries);
            // An empty or separator-only version has no components and is rejected.
            return components.Length > 0 && AreAllWordsNumeric(components);
        }

        /// <summary>
        /// Gets the single version of the given text
        /// </summary>
        public static string GetSingle(string text)
        {
            // "ies" becomes "y" and "xes" loses "es"; any other trailing "s" is dropped. The
            // checks are case-sensitive.
            if (text.EndsWith("ies", StringComparison.Ordinal))
            {
                return text.Substring(0, text.Length - 3) + "y";
            }

            if (text.EndsWith("xes", StringComparison.Ordinal))
            {
                return text.Substring(0, text.Length - 2);
            }

            if (text.EndsWith("s", StringComparison.Ordinal))
            {
                return text.Substring(0, text.Length - 1);
            }

            return text;
        }

        /// <summary>
        /// Determines whether the text starts with the start string and ends with the end string
        /// </summary>
        public static bool IsSurroundedBy(string text, string start, string end)
        {
            return text.StartsWith(start, StringComparison.Ordinal) && text.EndsWith(end, StringComparison.Ordinal);
        }

        /// <summary>
        /// Determines whether the word in the gien text is surrounded using the given characters
        /// </summary>
        public static bool IsSurroundedInText(string text, string word, char[] characters)
        {
            // Only the first occurrence is checked. When the word is absent both indices are
            // negative and the method returns true; the start or end of the text also counts as
            // surrounded.
            int prevIndex = text.IndexOf(word, StringComparison.Ordinal) - 1;
            int afterIndex = text.IndexOf(word, StringComparison.Ordinal);
            if (afterIndex >= 0)
            {
                afterIndex += word.Length;
            }

            if (prevIndex >= 0 && characters.All(p => !p.Equals(text[prevIndex])))
            {
                return false;
            }

            if (afterIndex >= 0 && afterIndex < text.Length && characters.All(p => !p.Equals(text[afterIndex])))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets a useable string from bytes
        /// </summary>
        public static string GetStringFromBytes(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Gets the text parenthiszed if the text contains the combining characters
        /// </summary>
        public static string GetParenthisedText(string text, char[] combineChars)
        {
            // Text already wrapped in parentheses is left alone, even when it contains a combining
            // character.
            if (!IsSurroundedBy(text, "(", ")") && text.IndexOfAny(combineChars) >= 0)
            {
                return string.Format("({0})", text);
            }

            return text;
        }

        /// <summary>
        /// Adds quotes to the text
        /// </summary>
        /// <param name="text">The text to quotify</param>
        /// <returns>The quotified text</returns>
        public static string Quote(string text)
        {
            return "\"" + text + "\"";
        }

        /// <summary>
        /// Makes sure a value surrounds with quote
        /// For example to store pathData
        /// </summary>
        public static string SafeQuote(this string text)
        {
            // Empty or whitespace-only text is quoted too, so it stays visible as a field.
            return text.Contains(" ") || string.IsNullOrWhiteSpace(text)
                       ? "\"" + text + "\""
                       : text;
        }
    }
}
