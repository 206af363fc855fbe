namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// A line segment that no slip plane may cross.
    /// </summary>
    public class TForbiddenLine
    {
        public double XStart { get; set; }
        public double ZStart { get; set; }
        public double XEnd { get; set; }
        public double ZEnd { get; set; }

        /// <summary>
        /// True when the lower arc of the circle between AXLeft and AXRight crosses this line.
        /// </summary>
        public bool CircleIntersectsForbiddenLine(double AXMid, double AZMid, double ARadius, double AXLeft, double AXRight)
        {
            int count = 0;
            double xs1 = 0, zs1 = 0, xs2 = 0, zs2 = 0;
            MStabDatafunctions.Intersect_Circle_line(AXMid, AZMid, ARadius, XStart, XEnd, ZStart, ZEnd, ref count, ref xs1, ref zs1, ref xs2, ref zs2);
            return (count > 0 && IsOnArc(xs1, zs1, AZMid, AXLeft, AXRight))
                || (count > 1 && IsOnArc(xs2, zs2, AZMid, AXLeft, AXRight));
        }

        /// <summary>
        /// True when the segment (AX1, AZ1)-(AX2, AZ2) crosses this line.
        /// </summary>
        public bool LineIntersectsForbiddenLine(double AX1, double AZ1, double AX2, double AZ2)
        {
            double xs = 0, zs = 0;
            return MStabDatafunctions.IntersectLines(XStart, ZStart, XEnd, ZEnd, AX1, AZ1, AX2, AZ2, ref xs, ref zs);
        }

        private static bool IsOnArc(double AX, double AZ, double AZMid, double AXLeft, double AXRight)
        {
            return AZ <= AZMid && AX >= System.Math.Min(AXLeft, AXRight) && AX <= System.Math.Max(AXLeft, AXRight);
        }
    }
}
