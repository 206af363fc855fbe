/*
 * A point string for a slip plane. It keeps a non-serialized reference to its stability model and
 * reports its end points as its attached points.
 */
namespace Quarovan.Stability
{
    using Quarovan.Geometry;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.Language;
    using Quarovan.Standard.Validation;
    using System.ComponentModel;
    using System.Xml.Serialization;

    public class SlipPlane : GeometryPointString, IHasGeometryPointStringAttachedPoints
    {
        private StabilityModel stabilityModel;

        [Browsable(false)]
        [XmlIgnore]
        public StabilityModel StabilityModel
        {
            // Below the getter.
            get
            {
                return this.stabilityModel;
            }

            // Below the setter.
            set
            {
                this.stabilityModel = value;
            }
        }

        public GeometryPoint[] GetGeometryPointStringAttachedPoints()
        {
            // Returns at most two points: none for an empty string, the single point when there is
            // one, and otherwise the first and last, e.g. Points[0] and Points[4] for five points;
            // interior points are never returned.
            if (this.Points.Count == 0)
            {
                return new GeometryPoint[0];
            }

            if (this.Points.Count == 1)
            {
                return new[]
                {
                    this.Points[0]
                };
            }

            return new[]
            {
                this.Points[0],
                this.Points[this.Points.Count - 1]
            };
        }
    }
}
