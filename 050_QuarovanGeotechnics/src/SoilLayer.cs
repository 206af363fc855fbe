/*
 * Holds a soil profile layer's soil and aquifer flag, announcing each change through
 * DataEventPublisher before and after the field is written. Color is not stored here but read from
 * and written to the assigned Soil. The list of allowed soils comes from one static DomainProvider
 * shared by every layer.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// <see cref="SoilLayer"></see> defines a layer in a <see cref="SoilProfile"></see>.
    /// </summary>
    [TrackChanges]
    public partial class SoilLayer : GeometryObject, IDomain
    {
        private bool isAquifer;
        private Soil soil;

        /// <summary>
        /// Gets or sets the soil.
        /// </summary>
        /// <value>The soil.</value>
        [PropertyOrder(0, 0)]
        [Validate]
        [XmlOldName("StabilitySoilMaterial")]
        public virtual Soil Soil
        {
            get { return soil; }
            set
            {
                // Listeners are notified under the name "Soil" both before and after the field is
                // written, even when the new value equals the old one.
                DataEventPublisher.BeforeChange(this, new[]
                {
                    "Soil"
                });
                soil = value;
                DataEventPublisher.AfterChange(this, new[]
                {
                    "Soil"
                });
            }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        [Browsable(false)]
        public Color Color
        {
            // With no soil the layer reports Transparent, and setting Color has no effect, since
            // nothing is stored on the layer.
            get { return Soil != null ? Soil.Color : Color.Transparent; }
            set
            {
                if (Soil != null)
                {
                    Soil.Color = value;
                }
            }
        }


        [XmlIgnore]
        [Browsable(false)]
        public static IDomain DomainProvider { get; set; }

        public virtual bool IsAquifer
        {
            get { return isAquifer; }
            set
            {
                // This is the same notification pair as for Soil, but it names the property
                // through a lambda instead of a string.
                DataEventPublisher.BeforeChange(this, _ => _.IsAquifer);
                isAquifer = value;
                DataEventPublisher.AfterChange(this, _ => _.IsAquifer);
            }
        }

        public virtual System.Collections.ICollection GetDomain(string property)
        {
            // Only "Soil" has a domain, taken from the static provider, which must be assigned
            // first; any other name gives null.
            switch (property)
            {
                case "Soil":
                    return DomainProvider.GetDomain(property);
            }
            return null;
        }
    }
}
