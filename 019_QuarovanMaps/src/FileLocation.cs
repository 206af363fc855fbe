/*
 * Builds a full path from an optional folder, a file name and an extension, and exposes parts of
 * that path along with checks on it. The path is fixed in the constructor, and every other
 * property derives from it through System.IO Path or File on each read.
 */
namespace Quarovan.Maps
{
    using System.IO;

    /// <inheritdoc />
    public abstract class FileLocation : IFile
    {
        private const string TheGeometryFileIsNotValid = "The file is not valid";

        /// <summary>
        /// Initializes a new instance of the <see cref="FileLocation"/> class.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileExtension">The file extension.</param>
        protected FileLocation(string fileName, string fileExtension)
            : this(string.Empty, fileName, fileExtension)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileLocation"/> class.
        /// </summary>
        /// <param name="fileLocation">The file location.</param>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileExtension">The file extension.</param>
        protected FileLocation(string fileLocation, string fileName, string fileExtension)
        {
            // A blank name leaves FullPath null, so the path-based properties return null, and
            // Exists and IsValid are false.
            if (IsNullOrEmptyOrWhiteSpace(fileName))
            {
                return;
            }

            // Without an extension, the name is kept exactly as given, with no folder added.
            FullPath = fileName;

            if (IsNullOrEmptyOrWhiteSpace(fileExtension))
            {
                return;
            }

            // The match is case-sensitive: "data.SHP" with ".shp" becomes "data.SHP.shp".
            if (!fileName.EndsWith(fileExtension))
            {
                fileName += fileExtension;
            }

            // A blank folder, "." or ".\" means the current working directory at the time of
            // construction.
            if (IsNullOrEmptyOrWhiteSpace(fileLocation) || fileLocation == "." || fileLocation == @".\")
            {
                FullPath = Path.Combine(Directory.GetCurrentDirectory(), fileName);
                return;
            }

            // When fileName is rooted, Path.Combine returns it and ignores fileLocation.
            FullPath = Path.Combine(fileLocation, fileName);
        }

        /// <inheritdoc />
        public bool Exists => File.Exists(FullPath);

        /// <inheritdoc />
        public string FileExtension => Path.GetExtension(FullPath);

        /// <inheritdoc />
        public bool IsValid => HasValidData(FileName, FileExtension);

        /// <inheritdoc />
        public string DirectoryName => Path.GetDirectoryName(FullPath);

        /// <inheritdoc />
        public string FileName => Path.GetFileName(FullPath);

        /// <inheritdoc />
        public string FullPath { get; } = null;

        /// <inheritdoc />
        public string NameWithoutExtension => Path.GetFileNameWithoutExtension(FullPath);

        /// <inheritdoc />
        public override string ToString()
        {
            return this.FullPath;
        }

        private static bool HasValidData(string fileName, string fileExtension)
        {
            if (IsNullOrEmptyOrWhiteSpace(fileExtension))
            {
                return false;
            }

            // Both arguments come from FullPath itself, so any name that has an extension passes,
            // not only one with the extension given to the constructor.
            return !IsNullOrEmptyOrWhiteSpace(fileName) && fileName.EndsWith(fileExtension);
        }

        private static bool IsNullOrEmptyOrWhiteSpace(string value)
        {
            // A whitespace-only value such as "  " counts as blank.
            return string.IsNullOrEmpty(value) || (value.Trim() == string.Empty);
        }
    }
}
