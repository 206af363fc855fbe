using Quarovan.Dam.Data;

namespace Quarovan.Dam.TestHelper
{
    /// <summary>
    /// Opens a project file (.damx) of this or an older version for the tests, as the program does.
    /// </summary>
    public static class ProjectLoader
    {
        public static DamProjectData LoadProjectData(string fileName)
        {
            return DamProject.LoadData(fileName);
        }
    }
}
