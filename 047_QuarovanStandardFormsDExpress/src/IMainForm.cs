namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The IMainForm interface defines a MainForm wrapper. This interface should allow the user to define
    /// a mainform class other than the MainForm of the framework.
    /// </summary>
    public interface IMainForm
    {
        /// <summary>
        /// Open a given deserialized project.
        /// </summary>
        /// <param name="project">The project to open</param>
        void OpenProject(object project);

        /// <summary>
        /// Allows the mainform to update its display.
        /// </summary>
        void UpdateForm();

        /// <summary>
        /// Save the settings of the form.
        /// </summary>
        void SaveSettings();
    }
}
