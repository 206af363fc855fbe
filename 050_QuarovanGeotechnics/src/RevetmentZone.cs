using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The <c>RevetmentZone</c> class is the most abstract class defining objects
    /// that may carry a Revetment (i.e. either Waves or Wind).
    /// </summary>
    /// <seealso cref="ICloneable{RevetmentZone}" />
    public abstract class RevetmentZone : IGeographicPolygon, IGeographicString, IObjectIsPolygon, ICloneable<RevetmentZone>
    {
        private List<IGeographicLoop> holes;

        private IGeographicLoop outer;

        /// <summary>
        /// Gets the segment data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public abstract ISegmentDescription Data { get; }

        #region ICloneable<RevetmentZone> Members

        public abstract RevetmentZone Clone();

        #endregion

        /// <summary>
        /// Gets and sets the user define name with which the RevetmentZone should be recognizable.
        /// </summary>
        [Data]
        public string Name
        {
            get
            {
                // Name is stored on Data, so with no Data the name reads as empty and writes are
                // dropped without any change event.
                if (Data == null)
                {
                    return string.Empty;
                }
                return Data.Name;
            }
            set
            {
                if (Data == null)
                {
                    return;
                }
                DataEventPublisher.BeforeChange(this, x => x.Name);
                Data.Name = value;
                DataEventPublisher.AfterChange(this, x => x.Name);
            }
        }

        /// <summary>
        /// The holes.
        /// </summary>
        [Browsable(false)]
        public List<IGeographicLoop> Holes
        {
            // Created on first read so callers can add holes without a null check; the created
            // list is kept.
            get { return holes ?? (holes = new List<IGeographicLoop>()); }
            set { this.SetAndNotify2(out holes, value, x => x.Holes); }
        }

        [Browsable(false)]
        public IGeographicLoop Outer
        {
            // Same lazy creation as Holes, so Points can always reach a loop.
            get { return outer ?? (outer = new GeographicLoop()); }
            set { this.SetAndNotify2(out outer, value, x => x.Outer); }
        }

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        /// <value>
        /// The points that form the outer loop.
        /// </value>
        [Browsable(false)]
        [XmlIgnore]
        public IList<IGeographicPoint> Points
        {
            get
            {
                // Points is a view on the outer loop's polygon; holes are not included.
                return Outer.Polygon;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, x => x.Points);
                Outer.Polygon = value;
                DataEventPublisher.AfterChange(this, x => x.Points);
            }
        }
    }
}
