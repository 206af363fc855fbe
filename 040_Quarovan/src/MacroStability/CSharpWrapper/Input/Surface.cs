using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that describes the geometry of a soil surface.
    /// </summary>
    public class Surface
    {
        /// <summary>
        /// Gets or sets the outer loop of the soil surface.
        /// </summary>
        public Loop OuterLoop { get; set; }

        /// <summary>
        /// Gets the collection of inner loops of the soil surface.
        /// </summary>
        public ICollection<Loop> InnerLoops { get; set; } = new List<Loop>();
    }
}
