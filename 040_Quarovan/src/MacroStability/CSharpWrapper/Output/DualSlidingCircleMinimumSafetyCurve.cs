/*
 * Holds the result of a two-circle sliding calculation: an active and a passive circle, the
 * moments and forces acting on them, and the nail and geotextile contributions. Slices and
 * SafetyFactor come from MinimumSafetyCurveBase. Every member is a plain settable property with no
 * checks.
 */
using System.Collections.Generic;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.CSharpWrapper.Output
{
    public class DualSlidingCircleMinimumSafetyCurve : MinimumSafetyCurveBase
    {
        public Point2D ActiveCircleCenter { get; set; }
        public double ActiveCircleRadius { get; set; }
        public Point2D PassiveCircleCenter { get; set; }
        public double PassiveCircleRadius { get; set; }

        public double NailMoment { get; set; }
        /// <summary>
        /// Has no initial value, so it stays null unless whoever fills the result sets it.
        /// </summary>
        public IList<NailOutput> Nails { get; set; }
        public double GeoTextileMoment { get; set; }
        
        public double ResistingPassiveMoment { get; set; }
        public double ResistingActiveMoment { get; set; }

        public double DrivingPassiveMoment { get; set; }
        public double DrivingActiveMoment { get; set; }

        public double IteratedPassiveForce { get; set; }
        public double IteratedActiveForce { get; set; }
        public double IteratedHorizontalForce { get; set; }

        public double NonIteratedHorizontalForce { get; set; }
        public double NonIteratedPassiveForce { get; set; }
        public double NonIteratedActiveForce { get; set; }

        public double TangentLine { get; set; }
    }
}
