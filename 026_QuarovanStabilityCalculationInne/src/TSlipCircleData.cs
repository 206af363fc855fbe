/*
 * Plain fields hold separate centre-point bounds and interval counts for the active and passive
 * sides, plus tangent-line bounds and a fixed point.
 */
namespace Quarovan.Stability.Calculation.Inner
{
	public struct TSlipCircleData
	{
		public double Zfixed;
		public double XFixed;
		public double TopTangentX;
		public double TopTangentZ;
		public double BottomTangentX;
		public double BottomTangentZ;
		public int XIntervalCount;
		public int ZIntervalCount;
		public int TangentIntervalCount;
		public int XIntervalCountPassive;
		public int ZIntervalCountPassive;
		/// <summary>
		/// This defaults to false, so a zeroed record has the fixed point off.
		/// </summary>
		public bool UseFixedpoint;
		public double XLeftCenterPoint;
		public double XRightCenterPoint;
		public double ZBottomCenterPoint;
		public double ZTopCenterPoint;
		public double XLeftCenterPointPassive;
		public double XRightCenterPointPassive;
		public double ZBottomCenterPointPassive;
		public double ZTopCenterPointPassive;
	}
}
