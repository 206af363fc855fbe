/*
 * Asphalt revetment cross section: the generic base supplies segment bookkeeping, and this class
 * adds a foreland level and makes the segment list create AsphaltSegments bound to the current
 * surface line provider. CopyTo transfers the level and a cloned segment list into another
 * instance.
 */
using System.ComponentModel;
using System.Linq;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Asphalt cross section class
    /// </summary>
    public class AsphaltCrossSection: RevetmentCrossSection<AsphaltSegment>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AsphaltCrossSection"/> class.
        /// </summary>
        /// <param name="surfaceLineProvider">
        /// The surface line provider.
        /// </param>
        public AsphaltCrossSection(IHasSurfaceLine surfaceLineProvider) : base(surfaceLineProvider)
        {
            // Set in both constructors so that segments created through the list are
            // AsphaltSegments built by CreateMethod.
            this.Segments.CreateMethod = CreateMethod;
        }

        private AsphaltCrossSection()
        {
            this.Segments.CreateMethod = CreateMethod;
        }

        #region Hydraulic Data

        private double forelandLevel;
        [PropertyOrder(20, 2)]
        [Category("HydraulicData")]
        [Format("F3")]
        [Unit(UnitType.MeterRdinh)]
        public double ForelandLevel
        {
            get
            {
                return forelandLevel;
            }
            set
            {
                // Assigning an equal value does nothing and raises no events; a real change is
                // bracketed by the before and after change notifications.
                if (value != forelandLevel)
                {
                    DataEventPublisher.BeforeChange(this, x => x.ForelandLevel);
                    forelandLevel = value;
                    DataEventPublisher.AfterChange(this, x => x.ForelandLevel);
                }
            }
        }

        #endregion
        public void CopyTo(AsphaltCrossSection other)
        {
            // Writes the field directly rather than through the property, so no change events are
            // raised on the target.
            other.forelandLevel = forelandLevel;

            // The target's segments are replaced, not merged, and each source segment is added as
            // its Clone() result rather than as the same reference, iterating over a snapshot of
            // the list.
            other.Segments.Clear();
            foreach (var asphaltSegment in Segments.ToList())
            {
                other.Segments.Add(asphaltSegment.Clone());
            }
        }
        
        private AsphaltSegment CreateMethod()
        {
            return new AsphaltSegment(SurfaceLineProvider);
        }

    }
}
