using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Object representing a phreatic line (a <see cref="GeometryPointString"/> that is attached
    /// to a <see cref="Waternet"/>)
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Category("Object Data")]
    public class PhreaticLine : GeometryPointString, IVisibleEnabled, IVisibleEnabledProvider
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public PhreaticLine()
        {

        }

        /// <summary>
        /// The parent <see cref="Waternet"/>
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Waternet Waternet { get; set; }

        /// <summary>
        /// Check if a property should be enabled
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="property">The property of the source</param>
        /// <returns>If it should be enabled</returns>
        public bool IsEnabled(object source, string property)
        {
            // Point coordinates are locked only when the waternet is generated. Any GeometryPoint
            // source returns here and never reaches the Points rule below.
            if (source is GeometryPoint)
            {
                if ((property == "X" || property == "Y" || property == "Z"))
                {
                    // This needs Waternet to be set, otherwise it throws NullReferenceException.
                    if (this.Waternet.IsGenerated)
                    {
                        return false;
                    }
                }

                return true;
            }

            // For other sources, Points is disabled while the waternet is generated, the same
            // rule as the single-argument overload below.
            if (property == "Points")
            {
                if (this.Waternet.IsGenerated)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Check if a property should be visible
        /// </summary>
        /// <param name="source">The source</param>
        /// <param name="property">The property of the source</param>
        /// <returns>If it should be visible</returns>
        public bool IsVisible(object source, string property)
        {
            return true;
        }

        /// <summary>
        /// List of geometric objects relevant for the waternet. It contains list of headlines and list of polders
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<GeometryObject> GeometricObjects { get { return null; } }

        /// <summary>
        /// Check if a property should be enabled
        /// </summary>
        /// <param name="property">The property of the source</param>
        /// <returns>If it should be enabled</returns>
        public bool IsEnabled(string property)
        {
            // Here Points is disabled for a generated waternet, the same rule that HeadLine uses.
            if (property == "Points")
            {
                if (this.Waternet.IsGenerated)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Check if a property should be visible
        /// </summary>
        /// <param name="property">The property of the source</param>
        /// <returns>If it should be visible</returns>
        public bool IsVisible(string property)
        {
            return true;
        }
    }
}
