/*
 * A layer of a 2D geometry whose shape is a GeometrySurface and whose name always comes from its
 * soil.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using System;
using System.Xml.Serialization;

namespace Quarovan.Geo.Common.Geometry
{
    [XmlOldName("Quarovan.Geotechnics.SoilLayer2D")]
    [Serializable]
    public class SoilLayer2D : SoilLayer
    {
        /// <summary>
        /// Writes are ignored; without a soil the name reads NoSoilAssigned.
        /// </summary>
        public override string Name
        {
            get
            {
                if (Soil == null)
                {
                    return "NoSoilAssigned";
                }
                return Soil.Name;
            }
            set { }
        }

        private GeometrySurface geometrySurface;
        public GeometrySurface GeometrySurface
        {
            get { return geometrySurface; }
            set { geometrySurface = value; }
        }

        /// <summary>
        /// Uses the surface bounds when a surface is set, otherwise the base bounds.
        /// </summary>
        public override GeometryBounds GetGeometryBounds()
        {
            if(GeometrySurface != null)
            {
                return GeometrySurface.GetGeometryBounds();
            }
            return base.GetGeometryBounds();
        }
    }
}
