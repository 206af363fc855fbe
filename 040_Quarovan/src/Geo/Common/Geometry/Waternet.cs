using System.Collections.Generic;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// The water pressures of a construction stage: a phreatic line, head lines and the waternet lines whose
    /// pressures follow a head line.
    /// </summary>
    public class Waternet : GeometryObject
    {
        /// <summary>
        /// Unit weight of water in kN/m³.
        /// </summary>
        public double UnitWeightWater { get; set; } = 9.81;

        public HeadLine PhreaticLine { get; set; } = new HeadLine();

        public List<HeadLine> HeadLineList { get; } = new List<HeadLine>();

        public List<WaternetLine> WaternetLineList { get; } = new List<WaternetLine>();

        /// <summary>
        /// True when the waternet was made by the waternet creator instead of given.
        /// </summary>
        public bool IsGenerated { get; set; }

        public void AddWaternetLine(WaternetLine waternetLine)
        {
            WaternetLineList.Add(waternetLine);
        }

        /// <summary>
        /// The level at which a vertical meets a waternet line, with the head line of that waternet line.
        /// </summary>
        public class IntersectWaterLine
        {
            public double Z { get; set; }

            public HeadLine HeadLine { get; set; }
        }
    }
}
