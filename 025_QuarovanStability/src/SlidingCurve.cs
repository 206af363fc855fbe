using System.Collections.Generic;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard;
using Quarovan.Geotechnics;
using Quarovan.Standard.Extensions;

namespace Quarovan.Stability
{
    /// <summary>
    /// Main container for all calculation results relevant for a sliding curve and its slices
    /// </summary>
    public class SlidingCurve : GeometryObject
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SlidingCurve()
        {
            // Every slice added through the list gets this curve set as its owner.
            slices.AddMethod = AddSlice;
        }

        /// <summary>
        /// Result of stability calculation, intention: if lower than 1.0, island is not stable.
        /// </summary>
        [Format("F3"), Label("Safety factor")]
        public double SafetyFactor
        {
            get { return safetyFactor; }
            set { safetyFactor = value; }
        }

        /// <summary>
        ///  Returns the current slices
        /// </summary>
        public IList<Slice> Slices
        {
            get { return slices; }
        }

        /// <summary>
        /// Gets or sets the geotextile results of this sliding curve.
        /// </summary>
        public List<GeotextileResults> GeotextileResults
        {
            get { return geotextileResults; }
        }

        /// <summary>
        /// First point of the horizontal part of the sliding curve.
        /// </summary>
        public GeometryPoint LeftPoint
        {
            get { return leftPoint; }
            set { leftPoint = value; }
        }

        /// <summary>
        /// Second point of the horizontal part of the sliding curve.
        /// </summary>
        public GeometryPoint RightPoint
        {
            get { return rightPoint; }
            set { rightPoint = value; }
        }

        /// <summary>
        /// Maximum width for the slices within the sliding curve.
        /// </summary>
        public double MaximumSliceWidth
        {
            get { return maximumSliceWidth; }
            set
            {
                DataEventPublisher.BeforeChange(this, "MaximumSliceWidth");
                maximumSliceWidth = value;
                DataEventPublisher.AfterChange(this, "MaximumSliceWidth");
            }
        }

        /// <summary>
        /// Method to update index of all slices
        /// </summary>
        public void SetSliceIndices()
        {
            // Indices follow the order that Slice's own comparison gives after the sort, so the
            // order used for indexing depends on that comparison.
            Slices.Sort();
            for (int i = 0; i < Slices.Count; i++)
            {
                // Not efficient, but simple: realize that altering inner indices will result in considerable number of notifies... 
                (Slices)[i].Index = i;
            }
        }

        /// <summary>
        /// Updates the phi's in SliceIndices list to the ANewmValue.
        /// There can be more than 1 slice. This can hapen when a discontunity point is inside a slice.
        /// List has a least 1 slice number.(slice number = index of list)
        /// </summary>
        /// <param name="ANewmValue">The new value for phi</param>
        /// <param name="SliceIndexes">The list of slice numbers</param>
        public void UpdatePhiInSlices(double ANewmValue, List<int> SliceIndexes)
        {
            // An index that is negative, too large or points to a null slice is skipped without
            // error, so one bad entry leaves the others applied.
            for (int i = 0; i < SliceIndexes.Count; i++)
            {
                var index = SliceIndexes[i];
                if (index >= 0 && index < Slices.Count && Slices[index] != null)
                {
                    Slices[index].Phi = ANewmValue;
                }
            }
        }

        /// <summary>
        /// Updates the cohesion's in SliceIndices list to the ANewmValue.
        /// The cohesion can differ for slices at the crest of a dike
        /// within the top layer. For this reason, SliceIndexes is a list of SliceIndex.
        /// There can be more than 1 slice. This can hapen when a discontunity point is inside a slice.
        /// </summary>
        /// <param name="ANewmValue">The new value for cohesion</param>
        /// <param name="SliceIndexes">The list with slice indices</param>
        public void UpdateCohesioniInSlices(double ANewmValue, List<int> SliceIndexes)
        {
            // Invalid or null slice indices are skipped silently, just as in UpdatePhiInSlices.
            for (int i = 0; i < SliceIndexes.Count; i++)
            {
                var index = SliceIndexes[i];
                if (index >= 0 && index < Slices.Count && Slices[index] != null)
                {
                    Slices[index].Cohesion = ANewmValue;
                }
            }
        }

        private void AddSlice(Slice slice)
        {
            slice.SlidingCurve = this;
        }

        /// <summary>
        /// Static and not serialized, so one stress mode is shared by all sliding curves in the
        /// process.
        /// </summary>
        private static StressMode currentStressMode = StressMode.EffectiveStress;
        /// <summary>
        /// Holds a DelegatedList so that AddSlice runs on every insert.
        /// </summary>
        private readonly Quarovan.Standard.Data.DelegatedList<Slice> slices = new DelegatedList<Slice>();
        private double safetyFactor;
        private List<GeotextileResults> geotextileResults = new List<GeotextileResults>();
        private double maximumSliceWidth;
        private GeometryPoint leftPoint;
        private GeometryPoint rightPoint;

        /// <summary>
        /// Gets or sets the current stress mode; this is used to derive shear strength..... 
        /// </summary>
        /// <value>The current stress mode.</value>
        [XmlIgnore]
        public static StressMode CurrentStressMode
        {
            get { return SlidingCurve.currentStressMode; }
            set { SlidingCurve.currentStressMode = value; }
        }
    }
}
