namespace Quarovan.Maps
{
    /// <summary>
    /// The location of a file and the parts of its path.
    /// </summary>
    public interface IFile
    {
        bool Exists { get; }

        string FileExtension { get; }

        /// <summary>
        /// True when the file name carries the expected extension.
        /// </summary>
        bool IsValid { get; }

        string DirectoryName { get; }

        string FileName { get; }

        string FullPath { get; }

        string NameWithoutExtension { get; }
    }
}
