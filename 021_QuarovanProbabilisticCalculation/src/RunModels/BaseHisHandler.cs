using Quarovan.Probabilistic.IO;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// The <see cref="BaseHisHandler"/> can read Delft3D HIS files in binary format.
    /// </summary>
    /// <seealso cref="IPossibleParametersProvider"/>
    public class BaseHisHandler : IPossibleParametersProvider
    {
        /// <summary>
        /// The <see cref="RunModelData"/> which is the root of the calculation.
        /// </summary>
        public RunModelData RunModelData { get; set; }

        /// <summary>
        /// Returns the possible parameters.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <returns></returns>
        public string[] GetPossibleParameters(string fileName)
        {
            // The reader is disposed right after the header is taken, so the file is not held
            // open. If reading throws, Dispose is skipped.
            HisFileReader reader = new HisFileReader(fileName);
            HisFileReader.HisFileHeader header = reader.GetHisFileHeader;
            reader.Dispose();
            // Locations in the header become the selectable parameters.
            return header.Locations.ToArray();
        }

        /// <summary>
        /// Returns the possible attributes.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="caption">The caption.</param>
        public string[] GetPossibleAttributes(string fileName, string caption)
        {
            // The caption is not used; the same list of components is returned for every location.
            HisFileReader reader = new HisFileReader(fileName);
            HisFileReader.HisFileHeader header = reader.GetHisFileHeader;
            reader.Dispose();
            return header.Components.ToArray();
        }

        /// <summary>
        /// Returns the possible names.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="caption">The caption.</param>
        /// <returns></returns>
        public string[] GetPossibleNames(string fileName, string caption)
        {
            // This format has no names to offer.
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
            // Attributes are supported here and correspond to the header components.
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
            // A file does not reference other files, so the file itself holds every parameter.
            return fileName;
        }
    }
}
