namespace Quarovan.Stability.Calculation.Inner
{
    using System;

    /// <summary>
    /// Base of the circular slip-plane searches: a grid of centre points, each with one circle per
    /// horizontal tangent line (or one circle through the fixed point).
    /// </summary>
    public abstract class TCircularCalculation : TStabilityCalculation
    {
        protected TCentrePoints FCentrePoints;
        /// <summary>
        /// Working copy of the grid and tangent lines; grid moves change this copy only.
        /// </summary>
        protected TSlipCircleData FLocalSlipData;

        /// <summary>
        /// Fills FCentrePoints from FLocalSlipData: (XIntervalCount + 1) x (ZIntervalCount + 1)
        /// centres and (TangentIntervalCount + 1) tangent levels from bottom to top. Example: X 0
        /// to 10 with 5 intervals gives centres at 0, 2, ..., 10.
        /// </summary>
        protected void CreateCircles()
        {
            FCentrePoints = new TCentrePoints();
            int nx = Math.Max(0, FLocalSlipData.XIntervalCount);
            int nz = Math.Max(0, FLocalSlipData.ZIntervalCount);
            int nt = Math.Max(0, FLocalSlipData.TangentIntervalCount);
            double dx = nx > 0 ? (FLocalSlipData.XRightCenterPoint - FLocalSlipData.XLeftCenterPoint) / nx : 0.0;
            double dz = nz > 0 ? (FLocalSlipData.ZTopCenterPoint - FLocalSlipData.ZBottomCenterPoint) / nz : 0.0;
            double dt = nt > 0 ? (FLocalSlipData.TopTangentZ - FLocalSlipData.BottomTangentZ) / nt : 0.0;
            for (int i = 0; i <= nx; i++)
            {
                for (int j = 0; j <= nz; j++)
                {
                    TCentrePoint centrePoint = new TCentrePoint();
                    centrePoint.XMid = FLocalSlipData.XLeftCenterPoint + i * dx;
                    centrePoint.ZMid = FLocalSlipData.ZBottomCenterPoint + j * dz;
                    if (FLocalSlipData.UseFixedpoint)
                    {
                        double radius = MStabDatafunctions.Distance2D(centrePoint.XMid, centrePoint.ZMid, FLocalSlipData.XFixed, FLocalSlipData.Zfixed);
                        centrePoint.Addcircle(centrePoint.ZMid - radius);
                    }
                    else
                    {
                        for (int k = 0; k <= nt; k++)
                        {
                            double zTangent = FLocalSlipData.BottomTangentZ + k * dt;
                            // A tangent line at or above the centre gives no circle.
                            if (zTangent < centrePoint.ZMid)
                            {
                                centrePoint.Addcircle(zTangent);
                            }
                        }
                    }
                    FCentrePoints.AddCentrePoint(centrePoint);
                }
            }
        }

        /// <summary>
        /// Centres the grid on the given minimum, keeping the user's grid size and interval
        /// counts, and builds its circles.
        /// </summary>
        protected void CreateCircles(TMinCircleType AMinimum)
        {
            TSlipCircleData slipData = FInterfaceData.SlipCircleData;
            double deltaX = slipData.XRightCenterPoint - slipData.XLeftCenterPoint;
            double deltaZ = slipData.ZTopCenterPoint - slipData.ZBottomCenterPoint;
            FLocalSlipData.XLeftCenterPoint = AMinimum.ActiveCentrePointX - 0.5 * deltaX;
            FLocalSlipData.XRightCenterPoint = AMinimum.ActiveCentrePointX + 0.5 * deltaX;
            FLocalSlipData.ZBottomCenterPoint = AMinimum.ActiveCentrePointY - 0.5 * deltaZ;
            FLocalSlipData.ZTopCenterPoint = AMinimum.ActiveCentrePointY + 0.5 * deltaZ;
            FLocalSlipData.XIntervalCount = slipData.XIntervalCount;
            FLocalSlipData.ZIntervalCount = slipData.ZIntervalCount;
            CreateCircles();
        }

        /// <summary>
        /// Distance from a centre to the lowest tangent line, i.e. the largest radius it gets.
        /// </summary>
        protected double DistanceToTangentLine(double AXMid, double AZMid)
        {
            return AZMid - FLocalSlipData.BottomTangentZ;
        }
    }
}
