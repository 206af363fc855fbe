/*
 * Groups head lines, reference lines and a phreatic line under one name, with a water unit weight.
 */
using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper
{
    public class Waternet
    {
        public ICollection<HeadLine> HeadLines { get; set; } = new List<HeadLine>();
        public ICollection<ReferenceLine> ReferenceLines { get; set; } = new List<ReferenceLine>();
        /// <summary>
        /// Starts as null until assigned, unlike the collections above, which start empty.
        /// </summary>
        public HeadLine PhreaticLine { get; set; }

        public string Name { get; set; }
        public double UnitWeightWater { get; set; } = 9.81;
    }
}
