using System.Collections.Generic;

namespace Quarovan.DamEngine.Data.Geometry
{
    /// <summary>
    /// A line of water heads (points in order of X).
    /// </summary>
    public class HeadLine
    {
        public string Name { get; set; }

        public List<Point2D> Points { get; } = new List<Point2D>();
    }

    /// <summary>
    /// A reference line: below it the pressure follows its head line.
    /// </summary>
    public class WaternetLine
    {
        public string Name { get; set; }

        public List<Point2D> Points { get; } = new List<Point2D>();

        public HeadLine HeadLine { get; set; }
    }

    /// <summary>
    /// The water pressures of a cross section: the phreatic line, and reference lines with their
    /// head lines.
    /// </summary>
    public class Waternet
    {
        public HeadLine PhreaticLine { get; set; }

        public List<HeadLine> HeadLineList { get; } = new List<HeadLine>();

        public List<WaternetLine> WaternetLineList { get; } = new List<WaternetLine>();
    }
}
