using System.Windows.Forms;


namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Defines an object that can manage the dialogs of a standard main form in silent mode, 
    /// where silent mode is specified to be true if it has been run from the command line
    /// or through pipeline invocation.
    /// </summary>
    public interface ISilentMainFormManager
    {
        /// <summary>
        /// Indicate whether the main form is run in silent mode. 
        /// </summary>
        /// <returns>True if the status of the main form is silent, false otherwise</returns>
        bool IsSilent();

        /// <summary>
        /// Obtain the file to be opened.
        /// </summary>
        /// <returns>A file to be opened or empty string if none.</returns>
        string GetOpenFile();

        /// <summary>
        /// Get the save file.
        /// </summary>
        /// <returns>The file to be saved or empty string if no file is to be saved.</returns>
        string GetSaveFile();

        /// <summary>
        /// Indicates the application shoud ignore erroneous file names.
        /// </summary>
        /// <returns>True if the application should not report erroneous file names, false otherwise.</returns>
        bool IgnoreNonExistingFile();

        /// <summary>
        ///  Indicates that modified project should be saved.
        /// </summary>
        /// <returns>True if the application is allowed to save modified projects, false otherwise</returns>
        bool SaveModifiedProject();

        /// <summary>
        /// Indicates that the application is allowed to exit the program.
        /// </summary>
        /// <returns>True if the application is allowed to exit, false otherwise.</returns>
        bool AllowExit();

    }
}
