/*
 * Runs a horizontal-balance stability check. Horizontal planes are placed at evenly spaced levels
 * between a bottom and a top level, and a safety factor is computed for each. The lowest factor
 * and its plane's slices are stored in the dump data. CalculationGrid calls CreateShortCuts first
 * so that the input is read before the loop. The genetic-algorithm and Levenberg–Marquardt entry
 * points both run this same grid.
 */
using Quarovan.Mathematics;

namespace Quarovan.Stability.Calculation.Inner
{
    public class THorizontalBalanceCalculation : TStabilityCalculation
    {
        private double FXLeft;
        private double FXRight;
        private double FZBottom;
        private double FZTop;

        private int FNZInterval;
        private double FZFreaLeft;
        private double FZFreaRight;
        private double FDeltaZ;
        private double FGammaWater;
        /// <summary>
        /// Caches the X bounds, the phreatic level at both bounds, the Z range and the water unit
        /// weight. FDeltaZ divides by FNZInterval, so zero intervals gives an infinite or NaN step.
        /// Example: top -2, bottom -10 and 4 intervals give a step of 2.
        /// </summary>
        public override void CreateShortCuts()
        {
            THorizontalbalanceData Ahorizontal;
            Ahorizontal = FInterfaceData.GetHorizontalBalance();
            FXLeft = Ahorizontal.XCoorMin;
            FXRight = Ahorizontal.XCoormax;
            FZFreaLeft = DetermineFreaticlevelAtX(FXLeft);
            FZFreaRight = DetermineFreaticlevelAtX(FXRight);
            FZTop = Ahorizontal.ZCoorTop;
            FZBottom = Ahorizontal.ZCoorMin;
            FNZInterval = Ahorizontal.NumberOfIntervalOnZ;
            FDeltaZ = (FZTop - FZBottom) / FNZInterval;
            FGammaWater = FInterfaceData.CurrentWaternet.GammaWater;
        }
        public override void CalculationGrid()
        {
            CreateShortCuts();
            // Starting value equal to the 9999.999 that a plane returns when it has no net water
            // force. Because the test below is strict, such planes never become the minimum.
            FMinStabilityFactor = 9999.999;
            THorizontalBalancePlane MinSlipPlane = null;
            THorizontalBalanceResult VResult = new THorizontalBalanceResult();
            int iII = 0;
            // Inclusive loop, giving FNZInterval + 1 planes from FZBottom up to FZTop. With 4
            // intervals the levels are the bottom, then 1, 2, 3 and 4 steps above it.
            while (iII <= FNZInterval)
            {
                double ZTangent = FZBottom + (iII * FDeltaZ);
                THorizontalBalancePlane Plane = new THorizontalBalancePlane();
                Plane.InterfaceData = FInterfaceData;
                Plane.XLeftSurface = FXLeft;
                Plane.XRightSurface = FXRight;
                Plane.ZFreaLeft = FZFreaLeft;
                Plane.ZFreaRight = FZFreaRight;
                Plane.ZTangent = ZTangent;
                Plane.GamWater = FGammaWater;
                // Reading SafetyFactor runs the whole plane calculation, so Hor1, Hor2 and
                // Resisting are only valid after this line.
                double FV = Plane.SafetyFactor;
                TSingleHorizontalBalanceResult TempResult;
                TempResult.HorizontalForceleft = Plane.Hor1;
                TempResult.HorizontalForceRight = Plane.Hor2;
                TempResult.Resisting = Plane.Resisting;
                TempResult.XRight = FXRight;
                TempResult.XLeft = FXLeft;
                TempResult.Safety = FV;
                TempResult.ZTangent = ZTangent;
                VResult.AddResult(TempResult);
                // Strict less-than keeps the lower plane when two factors tie.
                if (FV < FMinStabilityFactor)
                {
                    FMinStabilityFactor = FV;
                    MinSlipPlane = Plane;
                }
                iII += 1;
            }

            // Null when no plane scored below the starting value. In that case nothing is added to
            // the dump data.
            if (MinSlipPlane != null)
            {
                int slicesCount = MinSlipPlane.NSlices;
                VResult.AddSliceDimension(slicesCount);

                int iVI = 0;
                while (iVI < slicesCount)
                {
                    VResult.Slices[iVI] = new Tslice(MinSlipPlane.GetSlice(iVI));
                    iVI += 1;
                }
                VResult.MinStability = FMinStabilityFactor;
                FDumpData.Horizontalbalance.Add(VResult);
            }
        }
        public override void CalculationGA(GeneticAlgorithm AGeneticAlgorithm)
        {
            CalculationGrid();
        }
        public override void CalculationLM(LevenbergMarquardtExtreme ALevenbergMarquardt)
        {
            CalculationGrid();
        }
        private double DetermineFreaticlevelAtX(double AXCoor)
        {
            // The phreatic level is the top Z of the phreatic PL line at the given X.
            double Result = MStabDatafunctions.ZTopAtSurface(AXCoor, FInterfaceData.CurrentWaternet.PLLines[FInterfaceData.CurrentWaternet.PhreaticLineNumber]);
            return Result;
        }
    }

}
