using System;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Base class for handling his file input.
    /// </summary>
    public class BaseHisHandler : IPossibleParametersProvider
    {
        private RunModelData runModelData;

        /// <summary>
        /// Gets or sets how to run the model.
        /// </summary>
        public RunModelData RunModelData
        {
            get { return runModelData; }
            set { runModelData = value; }
        }

        /// <summary>
        /// Gets all the possible parameters for a certain his file.
        /// </summary>
        /// <param name="fileName">File name of the his file.</param>
        /// <returns>All location names.</returns>
        public string[] GetPossibleParameters(string fileName)
        {
            using (var reader = new HisFileReader(fileName))
            {
                // The header lists every location in the his file; these become the selectable
                // parameters.
                var header = reader.GetHisFileHeader;
                return header.Locations.ToArray();
            }
        }

        /// <summary>
        /// Gets all the possible names in a certain his file.
        /// </summary>
        /// <param name="fileName">File name of the his file.</param>
        /// <param name="caption">Caption of the considered section.</param>
        /// <returns>All attribute names.</returns>
        public string[] GetPossibleAttributes(string fileName, string caption)
        {
            using (var reader = new HisFileReader(fileName))
            {
                var header = reader.GetHisFileHeader;
                // The caption is not used: a his file has one flat list of components, returned
                // for any section.
                return header.Components.ToArray();
            }
        }

        /// <summary>
        /// Gets all the possible names in a certain his file.
        /// </summary>
        /// <param name="fileName">File name of the his file.</param>
        /// <param name="caption">Caption of the considered section.</param>
        /// <returns>All names.</returns>
        public string[] GetPossibleNames(string fileName, string caption)
        {
            // His files have no separate names, so the list is always empty.
            return new string[] { };
        }

        /// <summary>
        /// Does this File Support contain section headers.
        /// </summary>
        /// <returns>The Boolean Statement.</returns>
        public bool SupportsHeaders()
        {
            // False because a his file has no sections; callers should not offer captions for it.
            return false;
        }

        /// <summary>
        /// Does this File handler support searching Names.
        /// </summary>
        /// <returns>The Boolean statement.</returns>
        public bool SupportsSearching()
        {
            return false;
        }

        /// <summary>
        /// Does this File hanlder support searching attributes.
        /// </summary>
        /// <returns>The Boolean Statement.</returns>
        public bool SupportsAttributes()
        {
            return true;
        }

        /// <summary>
        /// Gets all the referenced files in a certain his file.
        /// </summary>
        /// <param name="fileName">File name of the his file.</param>
        /// <returns>All file names.</returns>
        public string[] GetReferencedFiles(string fileName)
        {
            // A his file links no other files, so there is nothing to list.
            return new string[] { };
        }

        /// <summary>
        /// Gets the referenced file given the fileName.
        /// </summary>
        /// <param name="fileName">File name of the his file.</param>
        /// <param name="fileNameId">Id of the requested file.</param>
        /// <returns>Required file name.</returns>
        public string GetReferencedFile(string fileName, string fileNameId)
        {
            // With no linked files, every id resolves to the his file itself.
            return fileName;
        }
    }
}
