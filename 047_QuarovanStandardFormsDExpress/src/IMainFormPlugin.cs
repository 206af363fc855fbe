namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Defines a plugin that a standardform with a mainform,settingsform can use to 
    /// allow configuration of a menu
    /// </summary>
    public interface IMainFormPlugin
    {
        /// <summary>
        /// Allows a plugin to change the mainform prior to use.
        /// </summary>
        /// <param name="mainForm">The mainform</param>
        void Configure(MainForm mainForm);

        /// <summary>
        /// Allows the plugin to be configured with a source prior to processing
        /// </summary>
        /// <param name="source">The source object to be assigned to the interface</param>
        void Assign(object source);
    }

    
}
