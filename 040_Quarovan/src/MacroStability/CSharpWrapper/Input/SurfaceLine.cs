using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that contains all the surface line information.
    /// </summary>
    public class SurfaceLine
    {
        /// <summary>
        /// Gets the characteristic points defining the surface line.
        /// </summary>
        public ICollection<SurfaceLineCharacteristicPoint> CharacteristicPoints { get; set; } = new List<SurfaceLineCharacteristicPoint>();
    }
}
