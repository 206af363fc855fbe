namespace Quarovan.Standard.Forms.DExpress.Interfaces
{
    /// <summary>
    /// Defines an interface that can be used as a plugin for a settings form in a standardform, and that
    /// defines methods that specfify what to do when settings could be created, loaded, saved and adjusted.
    /// </summary>
    public interface ISettingsFormPlugin
    {
        /// <summary>
        /// Method that is called when settings are created.
        /// </summary>
        void CreateSettings();

        /// <summary>
        /// Method that is called when settings should be loaded.
        /// </summary>
        void LoadSettings();

        /// <summary>
        /// Method that is called when settings are being saved.
        /// </summary>
        void SaveSettings();

        /// <summary>
        /// Method that is called when a parent form decides the settings should be changed.
        /// </summary>
        void Settings();

    }
}
