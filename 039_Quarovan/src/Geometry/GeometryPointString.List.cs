using System;
using System.Globalization;
using System.Linq;

namespace Quarovan.Geometry
{
    public partial class GeometryPointString
    {
        /// <summary>
        /// Number of points.
        /// </summary>
        public int Count => Points.Count;

        /// <summary>
        /// The point at index in the list of points.
        /// </summary>
        public GeometryPoint this[int index]
        {
            get => Points[index];
            set => Points[index] = value;
        }

        /// <summary>
        /// The points as text, "(x, z)" each with three decimals, separated by spaces; for example
        /// "(0.000, 1.000) (2.500, 1.500)".
        /// </summary>
        public string PointsDescription =>
            string.Join(" ", Points.Select(p => string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3})", p.X, p.Z)));

        /// <summary>
        /// A copy of the string (same type) with the name and copies of the points.
        /// </summary>
        public virtual object Clone()
        {
            var clone = (GeometryPointString) Activator.CreateInstance(GetType());
            clone.Name = Name;
            foreach (var point in Points)
            {
                clone.Points.Add(new GeometryPoint(point));
            }
            return clone;
        }
    }
}
