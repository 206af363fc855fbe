using System.IO;
using System.Linq;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// Shared logic for delimited tables: finds the header row and the separator. Unused options
    /// return empty results.
    /// </summary>
    public class BaseCsvHandler : IPossibleParametersProvider
    {
        /// <summary>
        /// The <see cref="RunModelData"/> which is the root of the calculation.
        /// </summary>
        public RunModelData RunModelData { get; set; }

        /// <summary>
        /// Set by GetPossibleParameters; -1 means no header has been found yet. Callers must call
        /// that method on the same file first.
        /// </summary>
        protected int HeaderLine { get; private set; } = -1;

        /// <summary>
        /// Separators in order of preference: semicolon, tab, space.
        /// </summary>
        protected char[] separators = new char[] { ';', '\t', ' ' };

        /// <summary>
        /// Returns the possible parameters.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns></returns>
        public string[] GetPossibleParameters(string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);
            HeaderLine = -1;
            // The header is the first non-empty line that has as many fields as the line after it.
            // For example, "a;b" followed by "1;2" gives header index 0.
            for (int i = 0; i < lines.Length - 1; i++)
            {
                string[] splits1 = lines[i].Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
                string[] splits2 = lines[i + 1].Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
                if (splits1.Length != 0 && (splits1.Length == splits2.Length))
                {
                    HeaderLine = i;
                    return splits1;
                }
            }
            // No line pair matched, so HeaderLine stays -1.
            return new string[0];
        }

        /// <summary>
        /// Returns the possible attributes.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="caption">The caption.</param>
        /// <returns></returns>
        public string[] GetPossibleAttributes(string fileName, string caption)
        {
            return new string[0];
        }

        /// <summary>
        /// Returns the possible names.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="caption">The caption.</param>
        /// <returns></returns>
        public string[] GetPossibleNames(string fileName, string caption)
        {
            return new string[0];
        }

        /// <summary>
        /// Returns True if this FileHandler supports Headers.
        /// A header is used to define different locations.
        /// </summary>
        public bool SupportsHeaders()
        {
            return false;
        }

        /// <summary>
        /// Returns True if this FileHandler supports Searching.
        /// Some files, like XML files, support searching for tags eg:
        /// /root/tag/subTag
        /// </summary>
        public bool SupportsSearching()
        {
            return false;
        }

        /// <summary>
        /// Returns True if this FileHandler supports Attribute.
        /// Some files, like XML files, support defining attributes in the tags eg:
        /// /root/tag@AttributeName
        /// </summary>
        public bool SupportsAttributes()
        {
            return true;
        }

        /// <summary>
        /// Gets the referenced files for the specified fileName.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns></returns>
        public string[] GetReferencedFiles(string fileName)
        {
            return new string[0];
        }

        /// <summary>
        /// Gets the referenced file which contain the specified parameter.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="fileNameId">The unique name of the parameter.</param>
        /// <returns></returns>
        public string GetReferencedFile(string fileName, string fileNameId)
        {
            return fileName;
        }

        /// <summary>
        /// The first separator that appears in the line wins, so a line holding both ';' and ' ' is
        /// treated as semicolon-separated.
        /// </summary>
        protected char GetSeparator(string line)
        {
            for (int i = 0; i < separators.Length; i++)
            {
                if (line.Contains(separators[i]))
                    return separators[i];
            }
            // With no known separator in the line, the semicolon is used.
            return separators[0];
        }
    }
}
