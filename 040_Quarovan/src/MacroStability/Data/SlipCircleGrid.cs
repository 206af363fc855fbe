/*
 * Describes a rectangular grid of slip-circle centres by its x and z limits and its node count in
 * each direction. Interval counts are derived from the node counts. ContainsPoint tests a point
 * against the grid rectangle and widens the rectangle by a tolerance when the grid is a single row
 * or column.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    /// <summary>
    /// Container for all data related to the grid
    /// </summary>
    public class SlipCircleGrid : GeometryObject
    {
        /// <summary>
        /// There is one more node than there are intervals: setting XIntervalNumber to 4 stores
        /// GridXNumber 5, and reading it back subtracts the same 1.
        /// </summary>
        private const int numberIntervalCorrection = 1;

        public SlipCircleGrid()
        {
            GridZBottom = 0;
            GridZTop = 0;
            GridXRight = 0;
            GridXLeft = 0;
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

        public int ZIntervalNumber
        {
            get
            {
                return GridZNumber - numberIntervalCorrection;
            }
            set
            {
                GridZNumber = value + numberIntervalCorrection;
            }
        }

        public int XIntervalNumber
        {
            get
            {
                return GridXNumber - numberIntervalCorrection;
            }
            set
            {
                GridXNumber = value + numberIntervalCorrection;
            }
        }

        public int NumberOfRefinements { get; set; }

        public bool MoveGrid { get; set; }

        public bool ContainsPoint(GeometryPoint point, double tolerance)
        {
            GeometryBounds gridBounds = GetGeometryBounds();
            // Only a grid with a single node in either direction gets the tolerance; e.g.
            // GridXNumber 1 at x 10 with tolerance 0.01 accepts x from 9.99 to 10.01. Larger grids
            // use their exact limits.
            if (GridXNumber == 1 || GridZNumber == 1)
            {
                // When the height or width of the grid is zero (e.g. one node only), an empty bounds is returned, but point must be compared to grid center.
                gridBounds = new GeometryBounds(gridBounds.Left - tolerance, gridBounds.Right + tolerance,
                                                gridBounds.Bottom - tolerance, gridBounds.Top + tolerance);
            }
            return gridBounds.ContainsPoint(point.X, point.Z);
        }
        public override GeometryBounds GetGeometryBounds()
        {
            return new GeometryBounds(GridXLeft, GridXRight, GridZBottom, GridZTop);
        }
    }
}
