using System;
using Quarovan.Dam.Data.DataPlugins.Configuration;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Import of a data set into a project (the new project dialog's job).
    /// </summary>
    public static class DamProjectImport
    {
        /// <summary>
        /// The importers of the data set's sources (shape files, CSV files, soil databases) are
        /// not in this build yet: the import is refused with a message, the project stays as it was.
        /// </summary>
        public static void Import(this DamProject damProject, string path, DataSourceContainer dataSourceContainer,
                                  DamProjectType damProjectType, Delegate progress)
        {
            throw new NotSupportedException($"Importing the data set in '{path}' is not supported yet: its importers are not built.");
        }
    }
}
