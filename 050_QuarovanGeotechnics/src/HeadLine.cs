/*
 * Represents a head line as a point string linked to a parent Waternet, and answers enable and
 * visibility queries by property name. While the parent reports IsGenerated, the Points property
 * is disabled, and so are the X, Y and Z of any GeometryPoint source. Every other property stays
 * enabled, and every property is visible. Waternet is excluded from XML serialization, so it has
 * to be assigned before these checks reach it.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Object representing a headline (a <see cref="GeometryPointString"/> that is attached
    /// to a <see cref="Waternet"/>)
    /// </summary>
    [Category("Object Data")]
    public class HeadLine : GeometryPointString, IVisibleEnabled,IVisibleEnabledProvider
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public HeadLine()
        {
        }

        /// <summary>
        /// The parent <see cref="Waternet"/>
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Waternet Waternet { get; set; }

        public bool IsEnabled(string property)
        {
            // The waternet is read only for Points, so any other name returns true without
            // touching Waternet.
            if (property == "Points")
            {
                if (this.Waternet.IsGenerated)
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsVisible(string property)
        {
            return true;
        }

        public bool IsEnabled(object source, string property)
        {
            // Coordinates are locked only for point sources; a non-point source gets true even for
            // Points, unlike the single-argument overload above.
            if (source is GeometryPoint)
            {
                if ((property == "X" || property == "Y" || property == "Z"))
                {
                    if (this.Waternet.IsGenerated)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public bool IsVisible(object source, string property)
        {
            return true;
        }
    }
}
