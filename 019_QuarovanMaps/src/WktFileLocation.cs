namespace Quarovan.Maps
{
    /// <summary>
    /// Class for getting the location of a Wkt file.
    /// </summary>
    public class WktFileLocation : FileLocation
    {
        /// <summary>
        /// The file extension of the Wkt file, is ".wkt"
        /// </summary>
        public const string FileExtensionString = ".wkt";

        /// <summary>
        /// Initializes a new instance of the <see cref="WktFileLocation"/> class.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public WktFileLocation(string fileName)
            : base(fileName, FileExtensionString)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WktFileLocation"/> class.
        /// </summary>
        /// <param name="fileLocation">The file location.</param>
        /// <param name="fileName">The file name.</param>
        public WktFileLocation(string fileLocation, string fileName)
            : base(fileLocation, fileName, FileExtensionString)
        {
        }
    }
}
