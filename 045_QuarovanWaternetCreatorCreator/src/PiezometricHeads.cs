using Quarovan.Geo.Common.Standard;

namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// Data class to store the piezometric heads.
    /// </summary>
    public class PiezometricHeads : IName
    {
        /// <summary>
        /// All four leakage lengths start at this value. It is a length, in the unit of
        /// UnitType.Length.
        /// </summary>
        private const double CDefaultLeakageLength = 300.0; // default leakage length for initial leakage lenghs.

        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="PiezometricHeads"/> class.
        /// </summary>
        public PiezometricHeads()
        {
            // The heads start as NaN, which marks them as not set, while the leakage lengths start
            // at the default.
            LeakageLengthInwardsPl3 = CDefaultLeakageLength;
            LeakageLengthInwardsPl4 = CDefaultLeakageLength;
            LeakageLengthOutwardsPl3  = CDefaultLeakageLength;
            LeakageLengthOutwardsPl4 = CDefaultLeakageLength;
            name = string.Empty;
        }

        /// <summary>
        /// Head value of an polderlevel 1
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double HeadPl1 { get; set; } = double.NaN;

        /// <summary>
        /// Head value of an polderlevel 2
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double HeadPl2 { get; set; } = double.NaN;

        /// <summary>
        /// Leakage length of an polderlevel 3 with outwards direction
        /// </summary>
        [Unit(UnitType.Length)]
        public double LeakageLengthOutwardsPl3 { get; set; }

        /// <summary>
        /// Leakage length of an polderlevel 4 with outwards direction
        /// </summary>
        [Unit(UnitType.Length)]
        public double LeakageLengthOutwardsPl4 { get; set; }

        /// <summary>
        /// Leakage length of an polderlevel 3 with inwards direction
        /// </summary>
        [Unit(UnitType.Length)]
        public double LeakageLengthInwardsPl3 { get; set; }

        /// <summary>
        /// Leakage length of an polderlevel 4 with inwards direction
        /// </summary>
        [Unit(UnitType.Length)]
        public double LeakageLengthInwardsPl4 { get; set; }

        /// <summary>
        /// Head value of an polderlevel 2 in the inwards direction
        /// </summary>
        [Unit(UnitType.Pressure)]
        public double HeadInPlLine2Inwards { get; set; } = double.NaN;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get => name;

            set
            {
                // The value is only assigned when it differs from the current name. Setting null
                // throws here, and if null got stored, later gets return null and the next set
                // throws.
                if (!name.Equals(value))
                {
                    name = value;
                }
            }
        }
    }
}
