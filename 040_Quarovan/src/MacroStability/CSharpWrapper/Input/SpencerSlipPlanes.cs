using System.Collections.Generic;
using Quarovan.MacroStability.CSharpWrapper.Input;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that contains info about the spencer slip plane constraints.
    /// </summary>
    public class SpencerSlipPlanes
    {
        /// <summary>
        /// Gets or sets a collection of point defining the upper slip plane.
        /// </summary>
        public IEnumerable<Point2D> UpperSlipPlane { get; set; }

        /// <summary>
        /// Gets or sets a collection of point defining the lower slip plane.
        /// </summary>
        public IEnumerable<Point2D> LowerSlipPlane { get; set; }
    }
}
