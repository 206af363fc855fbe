using System;

namespace Quarovan.MacroStability.Reliability.Data
{
    /// <summary>
    /// Version information.
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// Gets or sets the file version as read from the file. This is critical to determining how to interpret its contents.
        /// </summary>
        public int FileVersionAsRead { get; set; }

        /// <summary>
        /// Gets or sets the name of the assembly.
        /// </summary>
        /// <value>
        /// The name of the assembly.
        /// </value>
        public string AssemblyName { get; set; }

        /// <summary>
        /// Gets or sets the assembly version.
        /// </summary>
        /// <value>
        /// The assembly version.
        /// </value>
        public string AssemblyVersion { get; set; }

        /// <summary>
        /// Gets or sets the name of the assembly as read.
        /// </summary>
        /// <value>
        /// The name of the assembly as read.
        /// </value>
        public string AssemblyNameAsRead { get; set; }

        /// <summary>
        /// Gets or sets the assembly version as read.
        /// </summary>
        /// <value>
        /// The assembly version as read.
        /// </value>
        public string AssemblyVersionAsRead { get; set; }
    }
}
