using System;

namespace Quarovan.Standard.Application
{
    /// <summary>
    /// The project the main window holds and its file state: the file it came from, whether it was
    /// saved before and whether it has changed since.
    /// </summary>
    public class ApplicationBase
    {
        public object Project { get; private set; }
        public string FileName { get; set; } = "";
        public bool HasBeenSavedPreviously { get; set; }
        public bool HasUnsavedChanges { get; set; }

        /// <summary>
        /// The name a new project file starts from ("Project", then "Project1", ... in a folder).
        /// </summary>
        public string BaseProjectFileName { get; set; } = "Project";

        /// <summary>
        /// Makes the project the creator returns (a new or a read project) the current one. When the
        /// creator throws, the current project stays.
        /// </summary>
        public void CreateNewProject(Func<object> creator)
        {
            Project = creator();
        }
    }
}
