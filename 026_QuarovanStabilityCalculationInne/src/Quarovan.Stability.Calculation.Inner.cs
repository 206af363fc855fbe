/*
 * Declares ten public string constants on MStabProbabilisticData and nothing else, so each is read
 * through the class name without an instance.
 */
using Quarovan.Mathematics;
using Quarovan.Standard.Language;

namespace Quarovan.Stability.Calculation.Inner
{
    public class MStabProbabilisticData
    {
        /// <summary>
        /// The first six values end in a space and the last four do not.
        /// </summary>
        public const string CCohName = "Cohesion ";
        public const string CPhiName = "Phi ";
        public const string CPorePresurename = "Pore pressure ";
        public const string CUMeasuredname = "Cu measured ";
        public const string CUCalculatedname = "Cu calculated ";
        public const string CuStressTableName = "StressTable ";
        public const string CuGradientName = "Cu gradient";
        public const string CUCalcPassivename = "Cu calc. passive";
        public const string CUCalcActivename = "Cu calc. active";
        public const string CPopName = "Pop";
    }
}
