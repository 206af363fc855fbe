/*
 * The grid run turns each interpolated point line into a TSpencerPlane and reads its SafetyFactor.
 * It keeps the smallest positive factor in the inherited FMinStabilityFactor and adds one
 * TSpencerResult, built from that plane's slices, to the dump. The GA and LM entry points run the
 * same sweep.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    using System;
    using Quarovan.Mathematics;

    /// <summary>
    /// Spencer calculation over the slip planes between the bottom and top line of the model's
    /// SpencerPlaneData: plane k of NumberofIntervals lies k/N of the way from each bottom point to
    /// the matching top point. The lowest factor is kept and dumped.
    /// </summary>
    public class TSpencerCalculation : TStabilityCalculation
    {
        public override void CalculationGrid()
        {
            TSpencerPlaneData planeData = FInterfaceData.SpencerPlaneData;
            // Each interpolated point mixes bottom point i with top point i, so both lines must
            // pair up point by point.
            if (planeData.BottomLine == null || planeData.Topline == null || planeData.BottomLine.Length != planeData.Topline.Length)
            {
                throw new ArgumentException("Spencer plane data needs a top line and a bottom line with the same number of points");
            }
            // A negative interval count is treated as zero, which gives one plane: the bottom line
            // itself.
            int intervals = Math.Max(0, planeData.NumberofIntervals);
            FMinStabilityFactor = Constants.CFMinStart;
            TSpencerPlane minimumPlane = null;
            for (int k = 0; k <= intervals; k++)
            {
                // With 4 intervals, k = 2 gives fraction 0.5, the plane midway between the lines;
                // k runs to 4 inclusive, so there are 5 planes.
                double fraction = intervals > 0 ? (double)k / intervals : 0.0;
                TPoints[] points = new TPoints[planeData.BottomLine.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i].XCoor = planeData.BottomLine[i].XCoor + fraction * (planeData.Topline[i].XCoor - planeData.BottomLine[i].XCoor);
                    points[i].ZCoor = planeData.BottomLine[i].ZCoor + fraction * (planeData.Topline[i].ZCoor - planeData.BottomLine[i].ZCoor);
                }
                TSpencerPlane plane = new TSpencerPlane();
                plane.InterfaceData = FInterfaceData;
                plane.SlipPlanePoints = points;
                double safety = plane.SafetyFactor;
                // Factors of zero or below are never chosen, and on a tie the earlier plane stays.
                if (safety > 0.0 && safety < FMinStabilityFactor)
                {
                    FMinStabilityFactor = safety;
                    minimumPlane = plane;
                }
                // With 4 intervals the progress reported is 0.2, 0.4, 0.6, 0.8 and 1.0.
                DoProgress?.Invoke((k + 1.0) / (intervals + 1.0));
            }
            // When no plane gave a positive factor, nothing is dumped and the minimum stays at
            // CFMinStart.
            if (minimumPlane != null)
            {
                TSpencerResult result = new TSpencerResult();
                result.CalcMethod = FInterfaceData.ModelData.CalcType;
                result.StabilityFactor = FMinStabilityFactor;
                result.SetSliceDimension(minimumPlane.NSlices);
                for (int i = 0; i < minimumPlane.NSlices; i++)
                {
                    result.Slices[i] = new Tslice(minimumPlane.GetSlice(i));
                }
                FDumpData.SpencerResults.Add(result);
            }
        }

        /// <summary>
        /// The optimiser is not used; the interval sweep replaces it.
        /// </summary>
        public override void CalculationGA(GeneticAlgorithm AGeneticAlgorithm)
        {
            CalculationGrid();
        }

        public override void CalculationLM(LevenbergMarquardtExtreme ALevenbergMarquardt)
        {
            CalculationGrid();
        }
    }
}
