using System.Linq;
using Quarovan.Geometry;

namespace Quarovan.Geotechnics.WaternetCreator
{
    /// <summary>
    /// Makes the phreatic line of a location from PL lines 2 and 4: at the river level on the outer
    /// side, at the polder level on the inner side, straight in between, over the width of the
    /// surface line. The river side is on the left for inward stability, else on the right.
    /// </summary>
    public class WaternetCreator : IWaternetCreator
    {
        public bool CanGenerateWaternet(Location location)
        {
            return location?.Surfaceline?.Geometry != null && location.Surfaceline.Geometry.Points.Count >= 2 &&
                   !double.IsNaN(location.WaterLevelRiver) && !double.IsNaN(location.WaterLevelPolder);
        }

        public void UpdateWaternet(Waternet waternet, Location location)
        {
            var points = location.Surfaceline.Geometry.Points;
            double left = points.Min(p => p.X);
            double right = points.Max(p => p.X);
            double levelLeft = location.Inwards ? location.WaterLevelRiver : location.WaterLevelPolder;
            double levelRight = location.Inwards ? location.WaterLevelPolder : location.WaterLevelRiver;

            var phreaticLine = new PhreaticLine { Name = "Phreatic line", Waternet = waternet };
            phreaticLine.Points.Add(new GeometryPoint(left, 0, levelLeft));
            phreaticLine.Points.Add(new GeometryPoint(right, 0, levelRight));
            waternet.PhreaticLine = phreaticLine;
            waternet.ExternalWaterLevel = location.WaterLevelRiver;
            waternet.IsGenerated = true;
        }
    }

    /// <summary>
    /// The 2011 method; it makes the phreatic line as the PL line 2 and 4 method does.
    /// </summary>
    public class WaternetCreatorWTI : WaternetCreator
    {
    }
}
