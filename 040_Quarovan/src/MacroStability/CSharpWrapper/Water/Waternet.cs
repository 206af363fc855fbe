using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Water
{
    /// <summary>
    /// Type representing a Waternet input for MacroStabilityInwave
    /// </summary>
    public class Waternet
    {
        /// <summary>
        /// The phreatic line: the top
        /// </summary>
        public HeadLine PhreaticLine { get; set; }

        /// <summary>
        /// Collection of <see cref="HeadLine"/>s, which can (in MStab) be obtained by Waternet creator 
        /// </summary>
        public ICollection<HeadLine> HeadLines { get; set; } = new List<HeadLine>();

        /// <summary>
        /// Collection of <see cref="ReferenceLine"/>s, which can (in MStab) be obtained by Waternet creator 
        /// </summary>
        public ICollection<ReferenceLine> ReferenceLines { get; set; } = new List<ReferenceLine>();

        /// <summary>
        /// The name of the Waternet, this can be used to indicate the origin for instance
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the unit weight of water.
        /// </summary>
        /// <defaultValue>Default is 9.81 kN/m3</defaultValue>
        public double UnitWeightWater { get; set; } = 9.81;
    }
}
