namespace Quarovan.Standard.Forms.DExpress.Interfaces
{
    /// <summary>
    /// Interface that defines a IHelpFileManager.
    /// </summary>
    public interface IHelpFileManager
    {
        /// <summary>
        /// Gets the help file path.
        /// </summary>
        string HelpFilePath { get; set;}
        
        /// <summary>
        /// Gets the help location provider.
        /// </summary>
        IHelpLocationProvider HelpLocationProvider { get;}

        /// <summary>
        /// Opens the help.
        /// </summary>
        /// <param name="control">The help file is associated with the specified control</param>
        void OpenHelp(System.Windows.Forms.Control control);

    }

    /// <summary>
    /// Interface that defines a IHelpLocationProvider.
    /// </summary>
    public interface IHelpLocationProvider
    {
 
        /// <summary>
        /// Gets the help location for the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>The location associated with the help</returns>
        string GetHelpLocation(System.Windows.Forms.Control control);

    }


}
