using System.ComponentModel;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics
{
    #region Geotextile Results

    /// <summary>
    /// GeotextileResults object
    /// </summary>
    public class GeotextileResults
    {
        /// <summary>
        /// Resisting moment
        /// </summary>
        [UnitAttribute(UnitType.Moment)]
        [PropertyOrder(2, 1)]
        [Format("F3")]
        [Mechanism(Mechanism.Stability)]
        public double ResistingMoment { get; set; }

        /// <summary>
        /// Mobilized embedded tensile strength
        /// </summary>
        [UnitAttribute(UnitType.Moment)]
        [PropertyOrder(1, 8)]
        [Format("F3")]
        [LabelAttribute("Mobilized Embedded Tensile Strength")]
        [Description("Mobilized Embedded Tensile Strength")]
        [Mechanism(Mechanism.Stability)]
        public double MobilizedTensile { get; set; }

        /// <summary>
        /// IntersectionX
        /// </summary>
        [UnitAttribute(UnitType.Length)]
        [Minimum(-1000000)]
        [Maximum(1000000)]
        [PropertyOrder(1, 3)]
        [LabelAttribute("Intersection X")]
        [Description("X-coordinate of intersection")]
        [Format("F2")]
        public double IntersectionX { get; set; }

        /// <summary>
        /// Get the IntersectionZ
        /// </summary>
        [UnitAttribute(UnitType.Length)]
        [Minimum(-1000000)]
        [Maximum(1000000)]
        [PropertyOrder(1, 4)]
        [LabelAttribute("Intersection Z")]
        [Description("Y-coordinate of intersection")]
        [Format("F2")]
        public double IntersectionZ { get; set; }

        /// <summary>
        /// Get the Intersection2Z
        /// </summary>
        [UnitAttribute(UnitType.Length)]
        [Minimum(-1000000)]
        [Maximum(1000000)]
        [PropertyOrder(1, 6)]
        [LabelAttribute("Intersection 2 Z")]
        [Description("Y-coordinate of second intersection")]
        [Format("F2")]
        public double Intersection2Z { get; set; }

        /// <summary>
        /// Get the Intersection2X
        /// </summary>
        [UnitAttribute(UnitType.Length)]
        [Minimum(-1000000)]
        [Maximum(1000000)]
        [PropertyOrder(1, 5)]
        [LabelAttribute("Intersection 2 X")]
        [Description("X-coordinate of second intersection")]
        [Format("F2")]
        public double Intersection2X { get; set; }

        /// <summary>
        /// EmbeddingLength
        /// </summary>
        [UnitAttribute(UnitType.Length)]
        [Minimum(-1000000)]
        [Maximum(1000000)]
        [PropertyOrder(1, 7)]
        [LabelAttribute("Embedding length")]
        [Description("Embedding length")]
        [Format("F2")]
        public double EmbeddingLength { get; set; }
    }

    #endregion
}
