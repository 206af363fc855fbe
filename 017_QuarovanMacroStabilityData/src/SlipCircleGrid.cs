/*
 * Holds a rectangular grid given by its X and Z edges and the number of grid points along each
 * axis. The interval counts are not stored; they are derived from the point counts. Its bounds
 * come straight from the four edges, and the point test widens them by a tolerance only when the
 * grid collapses to a single row or column.
 */
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    public class SlipCircleGrid : GeometryObject
    {
        private const int numberIntervalCorrection = 1;

        public SlipCircleGrid()
        {
            GridZBottom = 0.0;
            GridZTop = 0.0;
            GridXRight = 0.0;
            GridXLeft = 0.0;
        }

        [Unit(UnitType.Length)]
        public double GridXLeft { get; set; }

        [Unit(UnitType.Length)]
        public double GridXRight { get; set; }

        [Unit(UnitType.Length)]
        public double GridZTop { get; set; }

        [Unit(UnitType.Length)]
        public double GridZBottom { get; set; }

        public int GridXNumber { get; set; }

        public int GridZNumber { get; set; }

        /// <summary>
        /// Intervals lie between grid points, so 5 points give 4 intervals, and setting 4 intervals
        /// stores 5 points; a point count of 0 reads as -1 intervals.
        /// </summary>
        public int ZIntervalNumber
        {
            get
            {
                return GridZNumber - 1;
            }
            set
            {
                GridZNumber = value + 1;
            }
        }

        public int XIntervalNumber
        {
            get
            {
                return GridXNumber - 1;
            }
            set
            {
                GridXNumber = value + 1;
            }
        }

        public int NumberOfRefinements { get; set; }
        public bool MoveGrid { get; set; }

        public bool ContainsPoint(GeometryPoint point, double tolerance)
        {
            var bounds = GetGeometryBounds();
            // With a point count of 1 along either axis the grid is a single row or column, so the
            // bounds grow by the tolerance on all four sides; for example, X from 2 to 2 with
            // tolerance 0.1 becomes 1.9 to 2.1. Otherwise the tolerance is not used.
            if (GridXNumber == 1 || GridZNumber == 1)
            {
                bounds = new GeometryBounds(bounds.Left - tolerance, bounds.Right + tolerance, bounds.Bottom - tolerance, bounds.Top + tolerance);
            }
            return bounds.ContainsPoint(point.X, point.Z);
        }

        public override GeometryBounds GetGeometryBounds()
        {
            return new GeometryBounds(GridXLeft, GridXRight, GridZBottom, GridZTop);
        }
    }
}
