using System;
using System.Linq;
using Quarovan.Mathematics;

namespace Quarovan.Geometry
{
    public partial class GeometryData
    {
        /// <summary>
        /// The first point of the geometry within tolerance of point (3D distance), or null.
        /// </summary>
        public GeometryPoint GetPoint(Point3D point, double tolerance = GeometryConstants.Accuracy)
        {
            return Points.FirstOrDefault(p => Math.Sqrt((p.X - point.X) * (p.X - point.X) + (p.Y - point.Y) * (p.Y - point.Y) +
                                                        (p.Z - point.Z) * (p.Z - point.Z)) <= tolerance);
        }

        /// <summary>
        /// Rounds the coordinates of all points to the nearest 0.001.
        /// </summary>
        public void RoundPointsCoordinates()
        {
            foreach (var point in Points)
            {
                point.SetXYZ(RoundValue(point.X), RoundValue(point.Y), RoundValue(point.Z));
            }
        }
    }
}
