using Quarovan.DSoilModel.Data;

namespace Quarovan.DSoilModel
{
    /// <summary>
    /// The plug-in through which a program offers the soil model's commands on its project. The program
    /// that hosts these controls builds on it; the context (DSoilModelContext) hides its OldProjectImport.
    /// </summary>
    public class DSoilModelPlugin
    {
        public DSoilModelPlugin(DSoilModelProject project)
        {
            Project = project;
        }

        public DSoilModelProject Project { get; }

        /// <summary>
        /// Adds the contents of an old project database (.mdb, .fdb, .gdb) to the project.
        /// </summary>
        public void OldProjectImport(string fileName)
        {
            DSoilModelIO.AddOldProjectDataBaseToProject(fileName, Project);
        }
    }
}
