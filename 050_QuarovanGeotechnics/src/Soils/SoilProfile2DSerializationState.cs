/*
 * Holds the fields of a soil surface profile as plain settable properties, so they can be captured
 * and restored as one object; Surfaces starts as an empty list.
 */
using System.Collections.Generic;
using Quarovan.Geometry;

namespace Quarovan.Geotechnics.Soils
{
    public class SoilProfile2DSerializationState
    {
        public SoilProfile2DSerializationState()
        {
            Surfaces = new List<SoilLayer2D>();
        }

        public Soil DikeEmbankmentMaterial { get; set; }

        public GeometryPointString SurfaceLine { get; set; }

        public SoilProfile2D Profile { get; set; }

        public bool Dirty { get; set; }

        public List<SoilLayer2D> Surfaces { get; set; }

        public GeometryData Geometry { get; set; }
    }
}
