using System;
using System.ComponentModel;

using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.IO
{
    /// <summary>
    /// Base class for all projects.
    /// </summary>
    public class ProjectBase : IProject
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectBase()
        {
            // Defaults for a new project; the name and version are read-only in property editors,
            // so these are what a user first sees.
            Version = "1.0";
            Name = "Project";
            var dt = DateTime.Now;
            // Rebuilt from its parts to drop sub-second ticks, so the time is whole seconds. Kind
            // stays Unspecified, not Local.
            CreationDateTime = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
        }
        /// <summary>
        /// <see cref="IProject.Name"/>
        /// </summary>
        [ReadOnly(true)]
        [Label("ProjectName")]
        public string Name { get; set; }

        /// <summary>
        /// <see cref="IProject.CreationDateTime"/>
        /// </summary>
        [ReadOnly(true)]
        public DateTime CreationDateTime { get; set; }

        /// <summary>
        /// <see cref="IProject.Version"/>
        /// </summary>
        [ReadOnly(true)]
        public string Version { get; set; }
    }
}
