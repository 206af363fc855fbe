using DevExpress.XtraEditors;


namespace Quarovan.Standard.Forms.DExpress.Interfaces
{
    /// <summary>
    /// Interface that defines a settings dialog plugin. This interface defines routines that are
    /// called when the application is closed. 
    /// </summary>
    public interface ISettingsDialogPlugin
    {
        /// <summary>
        /// Allows the plugin to save the settings of the dialog.
        /// </summary>
        void Save();
    }

}
