/*
 * Extends the assessment result with the location, waternet and sliding curve of a stability
 * calculation, plus a list of log messages.
 */
using System.Collections.Generic;
using Quarovan.AssessmentMechanism;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Standard.Logging;

namespace Quarovan.Stability
{
    public class StabilityAssessmentCalculationResult : AssessmentCalculationResult
    {
        /// <summary>
        /// The list is created with the object and has no setter, so callers add to this one list:
        /// it is never null and cannot be replaced.
        /// </summary>
        private List<LogMessage> messages = new List<LogMessage>();
        private Location location;
        private Waternet waternet;
        private SlidingCurve curve;

        public Waternet Waternet
        {
            get { return waternet; }
            set { waternet = value; }
        }

        public SlidingCurve Curve
        {
            get { return curve; }
            set { curve = value; }
        }

        public List<LogMessage> Messages { get { return messages; } }

        public Location Location
        {
            get { return location; }
            set { location = value; }
        }
    }
}
