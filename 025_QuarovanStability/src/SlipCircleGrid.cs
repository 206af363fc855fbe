/*
 * Holds a rectangle of slip circle centres as its four edges plus a point count per direction,
 * with interval counts derived from those point counts and a bounding box for drawing it.
 */
using System.Drawing;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard.Units;

namespace Quarovan.Stability
{
    /// <summary>
    /// Rectangular grid of slip circle centres from GridXLeft to GridXRight and GridZBottom to
    /// GridZTop, with a number of points in each direction (one more than the intervals).
    /// </summary>
    public class SlipCircleGrid : GeometryObject
    {
        public SlipCircleGrid()
        {
            // Starting at one point per direction means zero intervals in X and Z.
            GridXNumber = 1;
            GridZNumber = 1;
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
        /// Stores nothing itself but reads and writes GridXNumber, so only the point count is
        /// serialized; setting 5 intervals makes GridXNumber 6.
        /// </summary>
        [XmlIgnore]
        public int XIntervalNumber
        {
            get { return GridXNumber - 1; }
            set { GridXNumber = value + 1; }
        }

        /// <summary>
        /// Works like XIntervalNumber: it is GridZNumber minus one.
        /// </summary>
        [XmlIgnore]
        public int ZIntervalNumber
        {
            get { return GridZNumber - 1; }
            set { GridZNumber = value + 1; }
        }

        [XmlIgnore]
        public Color Color { get; set; } = Color.Black;

        [XmlIgnore]
        public bool IsReadOnly { get; set; }

        [XmlIgnore]
        public ISlipCircleGridOwner Owner { get; set; }

        public override GeometryBounds GetGeometryBounds()
        {
            // The edges are passed in the order left, right, bottom, top.
            return new GeometryBounds(GridXLeft, GridXRight, GridZBottom, GridZTop);
        }
    }
}
