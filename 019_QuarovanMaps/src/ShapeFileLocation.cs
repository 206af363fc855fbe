namespace Quarovan.Maps
{
    /// <summary>
    /// Class for getting the location of a shape file.
    /// </summary>
    /// <remarks><seealso href="http://en.wikipedia.org/wiki/Shapefile"></seealso></remarks>
    public class ShapeFileLocation : FileLocation
    {
        /// <summary>
        /// The file extension of the shape file, is ".shp"
        /// </summary>
        public const string FileExtensionString = ".shp";

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeFileLocation"/> class.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public ShapeFileLocation(string fileName)
            : base(fileName, FileExtensionString)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShapeFileLocation"/> class.
        /// </summary>
        /// <param name="fileLocation">The file location.</param>
        /// <param name="fileName">The file name.</param>
        public ShapeFileLocation(string fileLocation, string fileName)
            : base(fileLocation, fileName, FileExtensionString)
        {
        }
    }
}
