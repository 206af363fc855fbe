/*
 * Holds the results of a stability calculation: safety zones, sliding curves, probabilistic
 * results and two profiles. The zone and curve lists are created once and handed out by reference,
 * so callers fill them in place. CurrentZone falls back to the first safety zone, and its setter
 * announces that zone's minimum safety curve as the current selection. DeleteDrawingObjects
 * publishes a deletion for each of those curves but leaves the zones in the list.
 */
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Quarovan.Stability
{
    public class SlidingModel : GeometryObject
    {
        /// <summary>
        /// Readonly, and the matching properties have no setter, so the same list instances last
        /// for the lifetime of the model.
        /// </summary>
        readonly List<Zone> safetyZones = new List<Zone>();
        /// <summary>
        /// Typed as SlidingCurve, so the list can hold SlidingCircle and SlidingPlane items side by
        /// side.
        /// </summary>
        readonly List<SlidingCurve> slidingCircles = new List<SlidingCurve>();
        private Zone currentZone;
        public SlidingModel()
        {

        }
        [XmlOrder(11)]
        [Impact(Impact.Changed)]
        public Zone CurrentZone
        {
            get
            {
                // Re-selects whenever the stored zone is null or reports IsEmpty: the first listed
                // zone is taken if there is one, otherwise Zone.Empty() is stored.
                if (currentZone == null || currentZone.IsEmpty)
                {
                    currentZone = (SafetyZones.Count > 0) ? SafetyZones[0] : Zone.Empty();
                }

                return currentZone;
            }
            set
            {
                this.currentZone = value;
                // Reads the getter rather than the field, so assigning null while two zones are
                // listed stores null, the getter then substitutes SafetyZones[0], and that zone's
                // MinimumSafetyCurve is announced.
                DataEventPublisher.SelectionChanged(CurrentZone.MinimumSafetyCurve);
                DataEventPublisher.AfterChange(this, "CurrentZone");
            }
        }
        [XmlOrder(10)]
        public List<Zone> SafetyZones
        {
            get
            {
                return safetyZones;
            }
        }
        [XmlOrder(12)]
        public List<SlidingCurve> SlidingCurves
        {
            get
            {
                return slidingCircles;
            }
        }
        private List<ProbabilisticResult> probabilisticResults = new List<ProbabilisticResult>();
        private RestProfile restProfile = new RestProfile();
        private SafeProfile safeProfile = new SafeProfile();
        [XmlOrder(20)]
        public List<ProbabilisticResult> ProbabilisticResults
        {
            get { return probabilisticResults; }
            set { probabilisticResults = value; }
        }
        [XmlOrder(17)]
        public RestProfile RestProfile
        {
            get
            {
                return restProfile;
            }
            set
            {
                restProfile = value;
            }
        }
        [XmlOrder(18)]
        public SafeProfile SafeProfile
        {
            get
            {
                return safeProfile;
            }
            set
            {
                safeProfile = value;
            }
        }

        public void DeleteDrawingObjects()
        {
            // Skips zones whose MinimumSafetyCurve is null; the query is lazy and is evaluated by
            // the loop below.
            IEnumerable<SlidingCurve> curvesToRemove = safetyZones
                .Where(z => z.MinimumSafetyCurve != null)
                .Select(c => c.MinimumSafetyCurve);
            foreach (SlidingCurve curve in curvesToRemove)
            {
                DataEventPublisher.Delete(curve);
            }
        }

        /// <summary>
        /// Removes drawingobject that still remains from the previous calculation
        /// Used when loading a model and the slidingcurve drawingobjects had
        /// not been deleted because of a previous exception occurred
        /// </summary>
        public void DeletePreviousDrawingObjects()
        {
            // Passes the type rather than an instance, so the deletion refers to SlidingModel as a
            // whole.
            DataEventPublisher.Delete(typeof(SlidingModel));
        }
    }
}
