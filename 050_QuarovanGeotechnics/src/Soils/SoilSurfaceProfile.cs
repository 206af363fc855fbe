using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Mathematics;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// A 1D soil profile under a surface line: the layers span the X range of the line, the line
    /// cuts off what lies above it and the dike embankment material fills what lies between the
    /// top of the profile and the line. <see cref="ConvertToSoilProfile2D"/> gives the 2D profile.
    /// </summary>
    public class SoilSurfaceProfile : SoilSurfaceProfile2D
    {
        private SoilProfile1D soilProfile;
        private SurfaceLine2 surfaceLine2;

        /// <summary>
        /// The 1D profile.
        /// </summary>
        public SoilProfile1D SoilProfile
        {
            get => soilProfile;
            set
            {
                soilProfile = value;
                UpdateSource();
            }
        }

        /// <summary>
        /// The surface line; its geometry is the <see cref="SoilSurfaceProfile2D.SurfaceLine"/>.
        /// </summary>
        public SurfaceLine2 SurfaceLine2
        {
            get => surfaceLine2;
            set
            {
                surfaceLine2 = value;
                SurfaceLine = value?.Geometry;
                UpdateSource();
            }
        }

        /// <summary>
        /// Whether settlement zones are to be made in the 2D profile.
        /// </summary>
        public bool CreateSettlementZones { get; set; }

        /// <summary>
        /// A new 2D profile with this profile's name, layers and geometry (its own geometry
        /// object over the same surfaces).
        /// </summary>
        public SoilProfile2D ConvertToSoilProfile2D()
        {
            var result = new SoilProfile2D { Name = Name };
            foreach (var layer in Surfaces)
            {
                result.Surfaces.Add(new SoilLayer2D
                {
                    GeometrySurface = layer.GeometrySurface,
                    Soil = layer.Soil,
                    IsAquifer = layer.IsAquifer,
                    WaterpressureInterpolationModel = layer.WaterpressureInterpolationModel
                });
            }
            result.CreateGeometryData();
            return result;
        }

        /// <summary>
        /// Makes the 2D source profile: per 1D layer a rectangle over the X range of the surface line.
        /// </summary>
        private void UpdateSource()
        {
            if (soilProfile == null || surfaceLine2 == null || surfaceLine2.Geometry.Points.Count == 0 || soilProfile.Layers.Count == 0)
            {
                return;
            }

            var left = surfaceLine2.Geometry.GetMinX();
            var right = surfaceLine2.Geometry.GetMaxX();
            var layers = soilProfile.Layers.OrderByDescending(l => l.TopLevel).ToList();
            var levels = layers.Select(l => l.TopLevel).Concat(new[] { soilProfile.BottomLevel }).ToList();

            var geometry = new GeometryData { Left = left, Right = right, Bottom = soilProfile.BottomLevel };
            GeometryPoint previousLeft = null, previousRight = null;
            foreach (var level in levels)
            {
                var pointLeft = geometry.CreatePoint(new Point3D(left, 0, level), true);
                var pointRight = geometry.CreatePoint(new Point3D(right, 0, level), true);
                geometry.CreateCurve(null, pointLeft, pointRight);
                if (previousLeft != null)
                {
                    geometry.CreateCurve(null, previousLeft, pointLeft);
                    geometry.CreateCurve(null, previousRight, pointRight);
                }
                previousLeft = pointLeft;
                previousRight = pointRight;
            }
            geometry.RegenerateGeometry();

            var profile2D = new SoilProfile2D { Name = soilProfile.Name };
            foreach (var surface in geometry.Surfaces)
            {
                var zs = surface.OuterLoop.Points.Select(p => p.Z).ToList();
                var middle = (zs.Min() + zs.Max()) / 2;
                var layer = layers.FirstOrDefault(l => l.TopLevel >= middle && l.BottomLevel <= middle);
                if (layer != null)
                {
                    profile2D.Surfaces.Add(new SoilLayer2D
                    {
                        GeometrySurface = surface,
                        Soil = layer.Soil,
                        IsAquifer = layer.IsAquifer,
                        WaterpressureInterpolationModel = layer.WaterpressureInterpolationModel
                    });
                }
            }
            profile2D.Geometry = geometry;
            SoilProfile2D = profile2D;
        }
    }
}
