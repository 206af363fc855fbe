namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Defines a delegate that allows a function to be passed, which saves a file with a given filename.
    /// </summary>
    /// <param name="fileName">The filename of the file to be saved.</param>
    /// <param name="data">The data to be saved in the save file.</param>
    public delegate void SaveFile(string fileName, object data);
}
