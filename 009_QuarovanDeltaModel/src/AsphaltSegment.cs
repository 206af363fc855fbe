/*
 * Models an asphalt revetment segment that holds an asphalt description, a safety factor and a
 * stability factor, each stored through DataEventPublisherHelper.SetAndNotify with a cascading
 * change event. The inherited SegmentDescription property reads and writes the same field as
 * AsphaltDescription. Clone builds an independent copy that shares the surface line provider.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Quarovan.Geotechnics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.DeltaModel
{
    public class AsphaltSegment : SurfaceLineRevetmentSegment, Standard.ICloneable<AsphaltSegment>
    {
        private AsphaltDescription asphaltDescription;
        private double stabilityFactor;
        private double safetyFactor;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsphaltSegment" /> class.
        /// </summary>
        /// <param name="surfaceLineProvider">The surface line provider.</param>
        public AsphaltSegment(IHasSurfaceLine surfaceLineProvider) : this(surfaceLineProvider, new AsphaltDescription()) { }

        /// <summary>
        /// Leaves asphaltDescription null, as no description is created here.
        /// </summary>
        private AsphaltSegment() { }

        private AsphaltSegment(IHasSurfaceLine surfaceLineProvider, AsphaltDescription asphaltDescription): base(surfaceLineProvider)
        {
            // The public constructor supplies a fresh AsphaltDescription, so segments built
            // through it start with a non-null description.
            this.asphaltDescription = asphaltDescription;
        }

        /// <summary>
        /// Gets or sets the asphalt description.
        /// </summary>
        /// <value>
        /// The asphalt description.
        /// </value>
        [Browsable(false)]
        public AsphaltDescription AsphaltDescription
        {
            get
            {
                return asphaltDescription;
            }
            set
            {
                // Unlike the two factor setters, no comparison precedes this call, so it runs even
                // when the same description is assigned again.
                DataEventPublisherHelper.SetAndNotify(this, out asphaltDescription, value, s => s.AsphaltDescription, DataEventType.CascadingChange);
            }
        }

        /// <summary>
        /// Gets or sets the safety factor.
        /// </summary>
        [Unit(UnitType.RelativeDifference)]
        [Category("Allowed safety factors")]
        [PropertyOrder(4, 1)]
        [Format("F3")]
        public double SafetyFactor
        {
            get
            {
                return safetyFactor;
            }
            set
            {
                // Equal values skip SetAndNotify, so reassigning the current factor raises no
                // event; with NaN the comparison is always unequal, so the guard never skips it.
                if (value != safetyFactor)
                {
                    DataEventPublisherHelper.SetAndNotify(this, out safetyFactor, value, a => a.SafetyFactor, DataEventType.CascadingChange);
                }
            }
        }

        /// <summary>
        /// Gets or sets the stability factor.
        /// </summary>
        [PropertyOrder(5, 1)]
        [Category("Safety factors")]
        public double StabilityFactor
        {
            get
            {
                return stabilityFactor;
            }
            set
            {
                if (value != stabilityFactor)
                {
                    DataEventPublisherHelper.SetAndNotify(this, out stabilityFactor, value, a => a.StabilityFactor, DataEventType.CascadingChange);
                }
            }
        }

        /// <summary>
        /// SegmentDescription of revetment: surface, bottom and revetment protection
        /// </summary>
        [Browsable(false)]
        public override ISegmentDescription SegmentDescription
        {
            get
            {
                return AsphaltDescription;
            }
            set
            {
                // The as cast yields null for any description that is not an AsphaltDescription,
                // and that null is what gets stored.
                AsphaltDescription = value as AsphaltDescription;
            }
        }

        public AsphaltSegment Clone()
        {
            // The description is cloned but the provider is shared, and the factors are written
            // straight to the fields, so their setters and events are bypassed.
            return new AsphaltSegment(SurfaceLineProvider, asphaltDescription.Clone() as AsphaltDescription)
                {
                    StartX = StartX,
                    EndX = EndX,
                    safetyFactor = safetyFactor,
                    stabilityFactor = stabilityFactor
                };
        }
    }
}
