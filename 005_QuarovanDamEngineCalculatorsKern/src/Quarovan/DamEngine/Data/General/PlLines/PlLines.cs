using System.Collections.Generic;
using Quarovan.DamEngine.Data.Geometry;

namespace Quarovan.DamEngine.Data.General.PlLines
{
    public enum PlLineType
    {
        Pl1,
        Pl2,
        Pl3,
        Pl4
    }

    /// <summary>
    /// A piezometric level line: the phreatic line (PL1) or the head in an aquifer (PL3, PL4), as
    /// points in order of X.
    /// </summary>
    public class PlLine
    {
        public List<Point2D> Points { get; } = new List<Point2D>();

        /// <summary>
        /// Level at x, linearly interpolated; beyond the ends the end level.
        /// </summary>
        public double ZFromX(double x)
        {
            if (x <= Points[0].X)
            {
                return Points[0].Z;
            }
            for (var i = 1; i < Points.Count; i++)
            {
                if (x <= Points[i].X)
                {
                    var p1 = Points[i - 1];
                    var p2 = Points[i];
                    return p2.X - p1.X < 1e-9 ? p2.Z : p1.Z + (x - p1.X) * (p2.Z - p1.Z) / (p2.X - p1.X);
                }
            }
            return Points[Points.Count - 1].Z;
        }
    }

    public class PlLines
    {
        public Dictionary<PlLineType, PlLine> Lines { get; } = new Dictionary<PlLineType, PlLine>();
    }
}
