/*
 * Holds the head levels HeadPl1, HeadPl2 and HeadInPlLine2Inwards together with the inward and
 * outward leakage lengths for Pl3 and Pl4. Unit attributes mark the heads as depths and the
 * leakage lengths as lengths. The heads start as NaN until they are assigned, and the constructor
 * gives all four leakage lengths the same default. Name satisfies IName and starts as an empty
 * string.
 */
using Quarovan.Geo.Common.Standard;

namespace Quarovan.WaternetCreator.Creator
{
    public class PiezometricHeads : IName
    {
        #region Constants

        /// <summary>
        /// Default for all four leakage lengths, applied by the constructor.
        /// </summary>
        private const double CDefaultLeakageLength = 300;
        #endregion

        #region Fields
        private string name;
        #endregion

        #region Constructors

        public PiezometricHeads()
        {
            this.LeakageLengthInwardsPl3 = CDefaultLeakageLength;
            this.LeakageLengthInwardsPl4 = CDefaultLeakageLength;
            this.LeakageLengthOutwardsPl3 = CDefaultLeakageLength;
            this.LeakageLengthOutwardsPl4 = CDefaultLeakageLength;
            name = string.Empty;
        }
        #endregion

        #region Properties
        [Unit(UnitType.Depth)]
        public double HeadPl1 { get; set; } = double.NaN;

        [Unit(UnitType.Depth)]
        public double HeadPl2 { get; set; } = double.NaN;


        [Unit(UnitType.Depth)]
        public double HeadInPlLine2Inwards { get; set; } = double.NaN;


        [Unit(UnitType.Length)]
        public double LeakageLengthOutwardsPl3 { get; set; }


        [Unit(UnitType.Length)]
        public double LeakageLengthOutwardsPl4 { get; set; }


        [Unit(UnitType.Length)]
        public double LeakageLengthInwardsPl3 { get; set; }


        [Unit(UnitType.Length)]
        public double LeakageLengthInwardsPl4 { get; set; }


        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // The field is assigned only when the new value differs from the current one by
                // string equality.
                if (!name.Equals(value))
                {
                    name = value;
                }
            }
        }


        #endregion Properties
    }
}
