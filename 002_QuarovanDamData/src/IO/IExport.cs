namespace Quarovan.Dam.Data.IO
{
    /// <summary>
    /// Writes data to a file.
    /// </summary>
    public interface IExport
    {
        void Export();
    }
}
