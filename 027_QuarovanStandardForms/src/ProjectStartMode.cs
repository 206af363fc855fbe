using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Defines the project start mode.
    /// </summary>
    public enum ProjectStartMode
    {
        /// <summary>
        /// Start a new project.
        /// </summary>
        [Label("New project")]
        NewProject = 0,
        /// <summary>
        /// Start from the last opened project.
        /// </summary>
        [Label("Last project")]
        LastProject = 1
    }
}
