using System;
using System.IO;
using System.Linq;
using Quarovan.Probabilistic.ModelData;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Shared base for the delimited-file handlers. It finds the header row of a file and splits
    /// rows on any of the separators.
    /// </summary>
    public class BaseCsvHandler : IPossibleParametersProvider
    {
        /// <summary>
        /// Rows are split on all three characters at once, so runs of mixed spaces and tabs count
        /// as one break.
        /// </summary>
        protected char[] separators = new char[] {';', '\t', ' '};
        /// <summary>
        /// Stays -1 until GetPossibleParameters finds a header. Until then HeaderLine + 1 points at
        /// the first line of the file.
        /// </summary>
        private int headerLine = -1;
        
		#region Properties
		private RunModelData runModelData;
        public RunModelData RunModelData
        {
        	get { return runModelData; } 
        	set { runModelData = value; }
        }
        
        protected int HeaderLine
        {
        	get { return headerLine; }
        }
        #endregion
        
		#region Methods
		/// <summary>
		/// The header is the first line whose field count equals that of the line after it. For
		/// example, "a;b;c" over "1;2;3" gives header index 0. This also sets HeaderLine, so
		/// callers must call it before they use HeaderLine.
		/// </summary>
		public string[] GetPossibleParameters(string fileName)
		{
			var lines = File.ReadAllLines(fileName);
            headerLine = -1;
			// Stops one short of the end because each line is compared with the next. A one-line
			// file never has a header.
			for(int i = 0; i < lines.Length - 1; i++)
			{
				var identifiers = lines[i].Split(separators, StringSplitOptions.RemoveEmptyEntries);
				var firstLine = lines[i+1].Split(separators, StringSplitOptions.RemoveEmptyEntries);
				if (identifiers.Length > 0 && identifiers.Length == firstLine.Length)
				{
					headerLine = i;
					return identifiers;
				}
			}
			// No header was found, so HeaderLine stays -1.
			return new string[0];
		}
        
        /// <summary>
        /// Gets the possible attributes. These are the key/value pairs that will be read from 
        /// the input file.s
        /// </summary>
        /// <param name="fileName">The path to the input file.</param>
        /// <param name="caption">The caption of the parameter, may be null if not applicable</param>
        /// <returns>
        /// The string array consisting of the values of all attributes.
        /// Will never be null, but may be empty.
        /// </returns>
        public string[] GetPossibleAttributes(string fileName, string caption)
		{
			return new string[0];
		}
        
        /// <summary>
        /// Gets the parameter names.
        /// </summary>
        /// <param name="fileName">The path to the input file.</param>
        /// <param name="caption">The caption of the attribute that identifies the parameter.</param>
        /// <returns>
        /// The string array consisting of the values of all parameters.
        /// Will never be null, but may be empty.
        /// </returns>
        public string[] GetPossibleNames(string fileName, string caption)
		{
			return new string[0];
		}
		
		/// <summary>
		/// Picks the first separator in the order ';', tab, space that occurs in the line.
		/// Rewritten rows are joined with this one character.
		/// </summary>
		protected char GetSeparator(string line)
		{
			for(int i = 0; i < separators.Length; i++)
			{
				if (line.Contains(separators[i]))
				{
					return separators[i];
				}
			}
			// Falls back to ';' when none of the separators occurs.
			return separators[0];
		}

		public bool SupportsHeaders()
		{
			return false;
		}

		public bool SupportsSearching()
		{
			return false;
		}

		public bool SupportsAttributes()
		{
			return true;
		}

        public string[] GetReferencedFiles(string fileName)
        {
			return new string[0];
        }
        
        public string GetReferencedFile(string fileName, string fileNameId)
        {
			return fileName;
		}
		#endregion
    }
}
