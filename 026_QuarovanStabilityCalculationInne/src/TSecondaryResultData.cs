/*
 * Two plain records with public fields. TSingleResultData holds stability, reliability, zone
 * numbers and left, right and tangent levels. TCircleData holds a circle's centre, its left and
 * right x, tangent level and stability. Each constructor only sets its message string to empty.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// secondary result data
    /// </summary>
    public class TSingleResultData
    {
        public string CircleMessage;
        public int FHeadZoneNr;
        public double FReliability;
        public double FStability;
        public int FSubZoneNr;
        public bool IsDumped;

        public double XLeft;
        public double XRight;
        public double ZLeft;
        public double ZRight;
        public double ZTangent;

        public TSingleResultData()
        {
            this.CircleMessage = "";
        }
    }

    public class TCircleData
    {
        public string CircelMessage;
        public double FStability;
        public double XLeft;
        public double XMid;
        public double XRight;
        public double ZMid;
        public double ZTangent;

        public TCircleData()
        {
            this.CircelMessage = "";
        }
    }

}
