namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Defines a delegate that allows a function to be passed, which opens a file with a given filename.
    /// </summary>
    /// <param name="fileName">The filename of the file to be opened.</param>
    public delegate object OpenFile(string fileName);
}
