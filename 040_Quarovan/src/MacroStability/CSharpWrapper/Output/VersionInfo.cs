using System;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type having details on the MStab Version
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// the current schema version
        /// </summary>   
        public int FileVersion { get; set; }

        /// <summary>
        /// the current assembly name
        /// </summary>
        public string AssemblyName { get; set; }

        /// <summary>
        /// the current wrapper's assembly version
        /// </summary>
        public string AssemblyVersion { get; set; }
      
    }
}
