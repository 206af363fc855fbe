using System.IO;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Definition of a project controller object definition
    /// </summary>
    interface IProjectController<T> where T : class, new()
    {
        #region Public Functions

        /// <summary>
        /// Return an empty project
        /// </summary>
        /// <returns>
        /// New project
        /// </returns>
        IProject NewProject();

        /// <summary>
        /// Open an existing project
        /// </summary>
        /// <param name="file">
        /// File to read in
        /// </param>
        /// <returns>
        /// The instantiate project
        /// </returns>
        T OpenProject(FileInfo file);

        /// <summary>
        /// Open an existing project
        /// </summary>
        /// <param name="fileName">
        /// File to read in
        /// </param>
        /// <returns>
        /// The instantiate project
        /// </returns>
        T OpenProject(string fileName);


        /// <summary>
        /// Enables you to save a project with the correct file format
        /// </summary>
        /// <param name="fileName">
        /// </param>
        /// <param name="projectData">The data (project or profile to write to file</param>
        void SaveProject(string fileName, T projectData);


        /// <summary>
        /// Enables you to save a project with the correct file format
        /// </summary>
        /// <param name="fileName">
        /// </param>
        /// <param name="projectData">The data (project or profile to write to file</param>
        void SaveProject(string filename, object projectData);

        /// <summary>
        /// Enables you to save a project with the correct file format
        /// </summary>
        /// <param name="file">
        /// File to save to
        /// </param>
        /// <param name="projectData">The data (project or profile to write to file</param>
        void SaveProject(FileInfo file, T projectData);

        #endregion
    }
}
