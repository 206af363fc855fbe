/*
 * Represents a revetment segment along a surface line whose segment description is always a
 * roughness description. The public and cloning constructors subscribe the segment to the shared
 * data event publisher. Whenever the publisher reports a change with the segment's own description
 * as sender, the segment publishes a change for itself. Cloning keeps the same surface-line
 * provider but copies the description.
 */
using System;
using System.ComponentModel;
using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Attributes;

namespace Quarovan.DeltaModel
{
    [XmlOldName("Quarovan.Geotechnics.Revetment")]
    public class RoughnessSegment : SurfaceLineRevetmentSegment, ICloneable<RoughnessSegment>
    {
        public RoughnessSegment(IHasSurfaceLine surfacelineProvider)
            : this(surfacelineProvider, new RoughnessDescription())
        {
        }

        /// <summary>
        /// Leaves the description unset and registers no change handler.
        /// </summary>
        private RoughnessSegment()
        {
        }

        private RoughnessSegment(IHasSurfaceLine surfacelineProvider, RoughnessDescription roughnessDescription)
            : base(surfacelineProvider)
        {
            this.roughnessDescription = roughnessDescription;

            // Subscribing here means edits made through the publisher to the description are
            // re-announced as changes of this segment.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        private RoughnessDescription roughnessDescription;

        [Browsable(false)]
        public RoughnessDescription RoughnessDescription
        {
            get
            {
                return roughnessDescription;
            }
            private set
            {
                roughnessDescription = value;
            }
        }

        [Browsable(false)]
        public override ISegmentDescription SegmentDescription
        {
            get
            {
                return RoughnessDescription;
            }

            set
            {
                var roughness = value as RoughnessDescription;
                // Descriptions of any other type are ignored and the current description stays.
                if (roughness != null)
                {
                    RoughnessDescription = roughness;
                }
            }
        }
        public override string ToString()
        {
            // A segment without a name yields text starting with "null|".
            return (Name ?? "null") + "|" + RoughnessDescription.RevetmentString + "|" + RoughnessDescription.Roughness;
        }

        public RoughnessSegment Clone()
        {
            // The clone gets its own description copy and subscribes through the private
            // constructor.
            return new RoughnessSegment(SurfaceLineProvider, this.roughnessDescription.Clone() as RoughnessDescription)
            {
                StartX = StartX,
                EndX = EndX
            };
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // This is a reference check, so a change to another segment's description is not
            // forwarded.
            if (sender == this.RoughnessDescription)
            {
                DataEventPublisher.AfterChange(this);
            }
        }
    }
}
