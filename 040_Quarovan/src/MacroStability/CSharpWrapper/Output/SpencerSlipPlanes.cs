using System;
using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    /// <summary>
    /// Type that is linked to <see cref="SpencerPreprocessingOutput"/>  
    /// It is only returned in case the calculation succeeds.
    /// </summary>
    public class SpencerSlipPlanes
    {
        /// <summary>
        /// The list of <see cref="Point2D"/> that represent the upper slip plane
        /// </summary>
        public IEnumerable<Point2D> UpperSlipPlane { get; set; }

        /// <summary>
        /// The list of <see cref="Point2D"/> that represent the lower slip plane
        /// </summary>
        public IEnumerable<Point2D> LowerSlipPlane { get; set; }
    }
}
