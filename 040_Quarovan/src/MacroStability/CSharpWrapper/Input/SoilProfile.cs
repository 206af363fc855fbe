using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that contains all the information relating the the soilprofile.
    /// </summary>
    public class SoilProfile
    {
        /// <summary>
        /// Gets or sets the geometry defining the soilprofile.
        /// </summary>
        public Geometry Geometry { get; set; } = new Geometry();

        /// <summary>
        /// Gets the collection of soil surfaces.
        /// </summary>
        public ICollection<SoilProfileSurface> SoilSurfaces { get; set; } = new List<SoilProfileSurface>();
    }
}
