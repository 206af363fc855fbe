using System;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// 2D layer
    /// </summary>
    [Serializable]
    [XmlOldName(new[] {"Quarovan.Geotechnics.SoilLayer2D"})]
    public class SoilLayer2D : SoilLayer
    {
        private GeometrySurface geometrySurface;

        /// <summary>
        /// Name of the <see cref="SoilLayer2D"/>
        /// </summary>
        public override string Name
        {
            // The 2D name always follows the soil, so the setter below does nothing and serialized
            // names are ignored.
            get { return Soil == null ? "NoSoilAssigned" : Soil.Name; }
            set
            {
                //We cannot set the name for 2D
            }
        }

        /// <summary>
        /// The geometry surface of the <see cref="SoilLayer2D"/>
        /// </summary>
        public GeometrySurface GeometrySurface
        {
            get { return geometrySurface; }
            set { geometrySurface = value; }
        }

        /// <summary>
        /// Gets the geometry bounds of the 2D soil layer by taking the bounds from the surface.
        /// </summary>
        /// <returns>The <see cref="GeometryBounds"/>.</returns>
        public override GeometryBounds GetGeometryBounds()
        {
            // Falls back to the base bounds when no surface is attached yet.
            return GeometrySurface != null ? GeometrySurface.GetGeometryBounds() : base.GetGeometryBounds();
        }
    }
}
