using System;
using Quarovan.Dam.Data.DataPlugins.Configuration;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Import of a data set into a project (the new project dialog's job), for callers that report
    /// progress through another progress delegate than the import's (the plug-in hands the
    /// calculation engine's).
    /// </summary>
    public static class DamProjectImport
    {
        /// <summary>
        /// Imports through <see cref="DamProject.Import"/>, handing each progress report on to the
        /// given delegate (a delegate of one double parameter).
        /// </summary>
        public static void Import(this DamProject damProject, string path, DataSourceContainer dataSourceContainer,
                                  DamProjectType damProjectType, Delegate progress)
        {
            damProject.Import(path, dataSourceContainer, damProjectType,
                              progress == null ? null : new Quarovan.Standard.ProgressDelegate(fraction => progress.DynamicInvoke(fraction)));
        }
    }
}
