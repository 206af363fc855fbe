namespace Quarovan.Maps
{
    using System.Collections.Generic;

    /// <summary>
    /// Reads objects from a source.
    /// </summary>
    public interface IReader<out T>
    {
        IEnumerable<T> Read();
    }

    /// <summary>
    /// Reads objects from a file.
    /// </summary>
    public interface IFileReader<out TFile, out TObject> : IReader<TObject>
        where TFile : class, IFile
    {
        TFile File { get; }
    }
}
