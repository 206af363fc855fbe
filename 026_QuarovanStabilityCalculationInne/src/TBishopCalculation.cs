/*
 * Evaluates Bishop slip circles to find the lowest stability factor, either over a grid of circle
 * centres and tangent levels or through a genetic algorithm, and records the minimum circles.
 * CalculationGrid resets seven minimum slots, builds the circles and calls CalculateAllCircles.
 * That method runs CalculateCircles over every pending circle and may then let SearchForMinimum
 * shift the grid while the minimum lies on its edge. Each circle goes through CalculateCircle and
 * StartBishopCalculation, which replaces the shared FBishopCalculation, so HandleZoneData must run
 * after it to read that circle's geometry. The winning circles are then recomputed with
 * FDumpMinimumCircel set, so that full results reach FDumpData.
 */
using System;
using Quarovan.Mathematics;
using Quarovan.Standard.Language;
using System.Collections.Generic;
namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// Implements IExtremeCalculation through ComputeExtremeResult, which the genetic algorithm
    /// calls with this instance set as its GeneticCalculation.
    /// </summary>
    public class TBishopCalculation : TCircularCalculation, IExtremeCalculation
    {
        /// <summary>
        /// The circle most recently evaluated by StartBishopCalculation. CalculateCircle reads its
        /// CalculationNote and HandleZoneData reads its centre, radius and surface points, so both
        /// depend on it having just been replaced for the current circle.
        /// </summary>
        private TBishopSlipCirkel FBishopCalculation;
        /// <summary>
        /// When true, StartBishopCalculation also builds a full slice-and-moment result through
        /// AddMinimumCircle. CalculationGrid keeps it false during the search and sets it true only
        /// for the final recalculation of the minimum circles.
        /// </summary>
        private bool FDumpMinimumCircel;
        /// <summary>
        /// Sized to seven entries in CalculationGrid, matching the per-zone minimum arrays.
        /// </summary>
        private TCircleResult[] FMinimumResultCircles;
        /// <summary>
        /// One entry per slot 0 to 6, each holding the centre, radius and zone number of the lowest
        /// circle found. Slot 0 is the overall minimum and is written by CalculateCircles. The
        /// other slots are indexed by zone number and are written by HandleZoneData.
        /// </summary>
        private TMinCircleType[] FMinimumZoneIndication;
        public TBishopCalculation()
        {
        }
        /// <summary>
        /// Creates a fresh circle, assigns the centre, radius and interface data, then reads the
        /// factor from StabilityFactor and the slice values from GetSliceArray. Each call replaces
        /// FBishopCalculation, so earlier circle objects are no longer reachable through that
        /// field.
        /// </summary>
        public void StartBishopCalculation(double LXMid, double LZMid, double LRadius, int AZoneNr, ref double AStability, ref double[] ASliceData)
        {
            FBishopCalculation = new TBishopSlipCirkel();
            FBishopCalculation.XCenterPoint = LXMid;
            FBishopCalculation.ZCenterPoint = LZMid;
            FBishopCalculation.Radius = LRadius;
            FBishopCalculation.InterfaceData = FInterfaceData;
            AStability = FBishopCalculation.StabilityFactor;
            ASliceData = FBishopCalculation.GetSliceArray();
            // During the grid search the flag is false, so only the factor and slice array are
            // returned; the costlier per-slice result is built only for the final minimum circles.
            if (FDumpMinimumCircel)
            {
                AddMinimumCircle(FBishopCalculation, AZoneNr, AStability);
            }
        }
        public override void CalculationGrid()
        {
            int k;
            // Slot 0 holds the overall minimum and the remaining slots hold the zone numbers from
            // HandleZoneData. Those methods index these arrays directly by zone number, so every
            // zone and extra zone number must stay below 7.
            double[] minStability = new double[7];
            int[] minCircle = new int[7];
            int[] minCentrePoint = new int[7];
            FMinimumZoneIndication = new TMinCircleType[7];
            FMinimumResultCircles = new TCircleResult[7];
            // The penalty is zero for the first pass and is set to 10 only around the optional
            // second pass below.
            zonePenalty = 0.0;
            k = 0;
            while (k < 7)
            {
                // Start value for each slot. The loops below treat any slot still above 9998.999
                // as a zone in which no circle was found.
                minStability[k] = 9999.999;
                minCircle[k] = 0;
                k++;
            }
            // Kept off during the search so that StartBishopCalculation does not store a result
            // for every evaluated circle.
            FDumpMinimumCircel = false;
            // Budget of grid shifts. It is passed by ref, and SearchForMinimum decrements it once
            // per move.
            int autoGridMoves = FInterfaceData.CalculationOptions.NumberOfAutogridMoves;
            // The move methods shift the edges of FLocalSlipData, and SearchForMinimum compares
            // centres against them.
            FLocalSlipData = FInterfaceData.SlipCircleData;
            CreateCircles();
            // Saved so that the optional second pass starts with the full move budget again rather
            // than whatever the first pass left.
            int initialAutoGridMoves = autoGridMoves;
            CalculateAllCircles(ref minCentrePoint, ref minCircle, ref minStability, ref autoGridMoves);
            // A second pass runs only with a zone plot, useZone1Search and an overall minimum that
            // lies in zone 3 or higher. The first-pass minimum is remembered and slot 0 is reset.
            // Circles are then rebuilt from the zone 1 indication, and the search runs again with
            // a penalty of 10 added to circles in zones above 2.
            if (FInterfaceData.ModelData.HasZonePlot && useZone1Search && FMinimumZoneIndication[0].ZoneNumber > 2)
            {
                TMinCircleType previousIndication = FMinimumZoneIndication[0];
                double previousMinimum = minStability[0];
                minStability[0] = 9999.999;
                zonePenalty = 10.0;
                CreateCircles(FMinimumZoneIndication[1]);
                autoGridMoves = initialAutoGridMoves;
                CalculateAllCircles(ref minCentrePoint, ref minCircle, ref minStability, ref autoGridMoves);
                zonePenalty = 0.0;
                // Keeps the lower of the two passes. For example, a first-pass minimum of 1.20
                // beats a second-pass 1.35, so 1.20 and its indication are restored. A second-pass
                // 1.10 would be kept instead.
                if (minStability[0] > previousMinimum)
                {
                    minStability[0] = previousMinimum;
                    FMinimumZoneIndication[0] = previousIndication;
                }
            }
            // Turned on only for this loop, so each recalculated minimum circle is stored with its
            // slot index as the zone number.
            FDumpMinimumCircel = true;
            k = 0;
            while (k < 7)
            {
                // Skips slots where no circle was found, so no result is stored for an empty zone.
                if (minStability[k] < 9998.999)
                {
                    RecalculateMinimalCircle(FMinimumZoneIndication[k], k);
                }
                k++;
            }
            FDumpMinimumCircel = false;
            // The probabilistic step is run only on the minimum circles found, once per slot that
            // has one.
            if (FIsProbabilisticCalculation)
            {
                k = 0;
                while (k < 7)
                {
                    if (minStability[k] < 9998.999)
                    {
                        // An exception from the probabilistic calculation propagates to the caller
                        // and ends the loop for the remaining slots.
                        try
                        {
                            CalculateProbabilisticCircle(FMinimumZoneIndication[k]);
                        }
                        catch (Exception ex)
                        {
                            string text = ex.Message;
                            throw ex;
                        }
                    }
                    k++;
                }
            }
        }
        /// <summary>
        /// Sets up three genes, each given by a minimum and a span (Inc): centre x, centre z and
        /// tangent z, all taken from the grid and tangent limits. For example, XLeftCenterPoint 10
        /// and XRightCenterPoint 30 give Min 10 and Inc 20. The algorithm then drives
        /// ComputeExtremeResult, and the fittest genome is rebuilt as a circle and stored as the
        /// zone 0 minimum.
        /// </summary>
        public override void CalculationGA(GeneticAlgorithm AGeneticAlgorithm)
        {
            TBounds omega = default(TBounds);
            AGeneticAlgorithm.GenomeCount = 3;
            omega.Min = FInterfaceData.SlipCircleData.XLeftCenterPoint;
            omega.Inc = FInterfaceData.SlipCircleData.XRightCenterPoint - FInterfaceData.SlipCircleData.XLeftCenterPoint;
            AGeneticAlgorithm.SetBounds(0, omega);
            omega.Min = FInterfaceData.SlipCircleData.ZBottomCenterPoint;
            omega.Inc = FInterfaceData.SlipCircleData.ZTopCenterPoint - FInterfaceData.SlipCircleData.ZBottomCenterPoint;
            AGeneticAlgorithm.SetBounds(1, omega);
            omega.Min = FInterfaceData.SlipCircleData.BottomTangentZ;
            omega.Inc = FInterfaceData.SlipCircleData.TopTangentZ - FInterfaceData.SlipCircleData.BottomTangentZ;
            AGeneticAlgorithm.SetBounds(2, omega);
            // The algorithm calls back into ComputeExtremeResult on this instance to score each
            // genome.
            AGeneticAlgorithm.GeneticCalculation = this;
            AGeneticAlgorithm.Calculation();
            FDumpMinimumCircel = true;
            TBishopSlipCirkel tBishopSlipCirkel = new TBishopSlipCirkel();
            tBishopSlipCirkel.XCenterPoint = AGeneticAlgorithm.Fittest[0];
            tBishopSlipCirkel.ZCenterPoint = AGeneticAlgorithm.Fittest[1];
            // The radius is the centre height minus the tangent height; for example, a centre z of
            // 12 and a tangent z of 4 give a radius of 8.
            tBishopSlipCirkel.Radius = AGeneticAlgorithm.Fittest[1] - AGeneticAlgorithm.Fittest[2];
            tBishopSlipCirkel.InterfaceData = FInterfaceData;
            double stabilityFactor = tBishopSlipCirkel.StabilityFactor;
            FDumpMinimumCircel = false;
            // The stored factor is the fitness at index GenomeCount, which is index 3 after the
            // three genes.
            AddMinimumCircle(tBishopSlipCirkel, 0, AGeneticAlgorithm.Fittest[AGeneticAlgorithm.GenomeCount]);
        }
        public override void CalculationLM(LevenbergMarquardtExtreme ALevenbergMarquardt)
        {
        }
        /// <summary>
        /// Builds a circle from the genome the same way CalculationGA does and returns its factor.
        /// When the factor beats FMinStabilityFactor, the running minimum is updated and, if a
        /// listener is attached, the slice values are reported with the factor appended.
        /// </summary>
        public double ComputeExtremeResult(double[] AGenome)
        {
            TBishopSlipCirkel tBishopSlipCirkel = new TBishopSlipCirkel();
            tBishopSlipCirkel.XCenterPoint = AGenome[0];
            tBishopSlipCirkel.ZCenterPoint = AGenome[1];
            tBishopSlipCirkel.Radius = AGenome[1] - AGenome[2];
            tBishopSlipCirkel.InterfaceData = FInterfaceData;
            double stabilityFactor = tBishopSlipCirkel.StabilityFactor;
            if (stabilityFactor < FMinStabilityFactor)
            {
                FMinStabilityFactor = Math.Min(FMinStabilityFactor, stabilityFactor);
                if (DoSetValues != null)
                {
                    double[] sliceArray = tBishopSlipCirkel.GetSliceArray();
                    // One extra element carries the factor; for example, 20 slice values give an
                    // array of 21 elements with the factor at index 20.
                    double[] values = new double[sliceArray.Length + 1];
                    sliceArray.CopyTo(values, 0);
                    values[values.Length - 1] = FMinStabilityFactor;
                    DoSetValues("Bishop", values);
                }
            }
            return stabilityFactor;
        }
        /// <summary>
        /// Each move shifts both edges by (count − 1) steps, so the width is kept and the new
        /// window overlaps the old one by one interval. For example, edges 0 and 10 with 5
        /// intervals give a step of 2 and a shift of 8, so the new edges are −8 and 2.
        /// </summary>
        private void Movegridleft(double dx, int AXIntervalCount)
        {
            FLocalSlipData.XLeftCenterPoint -= (double)(AXIntervalCount - 1) * dx;
            FLocalSlipData.XRightCenterPoint -= (double)(AXIntervalCount - 1) * dx;
            NotifyChange("Grid", FLocalSlipData);
        }
        private void MovegridRight(double dx, int AXIntervalCount)
        {
            FLocalSlipData.XLeftCenterPoint += (double)(AXIntervalCount - 1) * dx;
            FLocalSlipData.XRightCenterPoint += (double)(AXIntervalCount - 1) * dx;
            NotifyChange("Grid", FLocalSlipData);
        }
        /// <summary>
        /// Moving to the bottom lowers both z edges; MoveGridTop raises them by the same amount.
        /// </summary>
        private void MoveGridBottom(double Dz, int AZIntervalCount)
        {
            FLocalSlipData.ZBottomCenterPoint -= (double)(AZIntervalCount - 1) * Dz;
            FLocalSlipData.ZTopCenterPoint -= (double)(AZIntervalCount - 1) * Dz;
            NotifyChange("Grid", FLocalSlipData);
        }
        private void MoveGridTop(double Dz, int AZIntervalCount)
        {
            FLocalSlipData.ZBottomCenterPoint += (double)(AZIntervalCount - 1) * Dz;
            FLocalSlipData.ZTopCenterPoint += (double)(AZIntervalCount - 1) * Dz;
            NotifyChange("Grid", FLocalSlipData);
        }
        /// <summary>
        /// The diagonal moves combine one x shift and one z shift, using the same (count − 1) ×
        /// step rule for each axis.
        /// </summary>
        private void MoveGridLeftBottom(double dx, double dz, int AXIntervalCount, int AZIntervalCount)
        {
            FLocalSlipData.XLeftCenterPoint -= (double)(AXIntervalCount - 1) * dx;
            FLocalSlipData.XRightCenterPoint -= (double)(AXIntervalCount - 1) * dx;
            FLocalSlipData.ZBottomCenterPoint -= (double)(AZIntervalCount - 1) * dz;
            FLocalSlipData.ZTopCenterPoint -= (double)(AZIntervalCount - 1) * dz;
            NotifyChange("Grid", FLocalSlipData);
        }
        private void MovegridRightBottom(double dx, double Dz, int AXIntervalCount, int AZIntervalCount)
        {
            FLocalSlipData.XLeftCenterPoint += (double)(AXIntervalCount - 1) * dx;
            FLocalSlipData.XRightCenterPoint += (double)(AXIntervalCount - 1) * dx;
            FLocalSlipData.ZBottomCenterPoint -= (double)(AZIntervalCount - 1) * Dz;
            FLocalSlipData.ZTopCenterPoint -= (double)(AZIntervalCount - 1) * Dz;
            NotifyChange("Grid", FLocalSlipData);
        }
        private void MoveGridLeftTop(double dx, double Dz, int AXIntervalCount, int AZIntervalCount)
        {
            FLocalSlipData.XLeftCenterPoint -= (double)(AXIntervalCount - 1) * dx;
            FLocalSlipData.XRightCenterPoint -= (double)(AXIntervalCount - 1) * dx;
            FLocalSlipData.ZBottomCenterPoint += (double)(AZIntervalCount - 1) * Dz;
            FLocalSlipData.ZTopCenterPoint += (double)(AZIntervalCount - 1) * Dz;
            NotifyChange("Grid", FLocalSlipData);
        }
        /// <summary>
        /// Both axes increase here, which moves the grid toward the right and the top.
        /// </summary>
        private void MoveGridRightTop(double Dx, double Dz, int AXIntervalCount, int AZIntervalCount)
        {
            FLocalSlipData.XLeftCenterPoint += (double)(AXIntervalCount - 1) * Dx;
            FLocalSlipData.XRightCenterPoint += (double)(AXIntervalCount - 1) * Dx;
            FLocalSlipData.ZBottomCenterPoint += (double)(AZIntervalCount - 1) * Dz;
            FLocalSlipData.ZTopCenterPoint += (double)(AZIntervalCount - 1) * Dz;
            NotifyChange("Grid", FLocalSlipData);
        }
        private void MoveTangentLineUp()
        {
        }
        private void MoveTangentLineDown()
        {
        }
        /// <summary>
        /// Moves the grid when the current minimum lies on an edge of the grid or of the tangent
        /// range, then rebuilds the circles and finds the old minimum's indices again. It returns
        /// false when there is nothing to move or no move is allowed, and that return ends the loop
        /// in CalculateAllCircles. The position codes are: 1 and 2 for left and right, 3 and 4 for
        /// bottom and top, 6 to 9 for the corners, and 12 and 13 for the tangent limits.
        /// </summary>
        private bool SearchForMinimum(ref int AutoGridMoves, ref int AMinCenterpoint, ref int AMinCircle)
        {
            bool result = true;
            int position = 0;
            // Tolerance used to decide whether a centre or radius coincides with a grid or tangent
            // limit.
            double dx = 0.0001;
            result = true;
            position = 0;
            // A centre without a circle list has nothing to compare, so the search stops.
            if (FCentrePoints.ArrayOfCentrePoints[AMinCenterpoint].circles == null)
            {
                result = false;
                return result;
            }
            bool moveGrid;
            double xMid = FCentrePoints.ArrayOfCentrePoints[AMinCenterpoint].XMid;
            double zMid = FCentrePoints.ArrayOfCentrePoints[AMinCenterpoint].ZMid;
            double radius;
            double fStability;
            // With an empty circle list, the radius and stability become double.MaxValue, so the
            // tangent-limit checks below cannot match.
            if (FCentrePoints.ArrayOfCentrePoints[AMinCenterpoint].circles.Count > 0)
            {
                radius = zMid - FCentrePoints.ArrayOfCentrePoints[AMinCenterpoint].circles[AMinCircle].ZTangent;
                fStability = FCentrePoints.ArrayOfCentrePoints[AMinCenterpoint].circles[AMinCircle].FStability;
            }
            else
            {
                radius = double.MaxValue;
                fStability = double.MaxValue;
            }
            // A grid needs at least two intervals on each axis before it can be moved.
            if (FLocalSlipData.XIntervalCount < 2 || FLocalSlipData.ZIntervalCount < 2)
            {
                result = false;
            }
            // A minimum still at its start value means no valid circle was found, so moving the
            // grid has no target.
            if (result && Math.Abs(fStability - 9999.999) < 0.0001)
            {
                result = false;
            }
            if (result)
            {
                position = 0;
                if (Math.Abs(xMid - FLocalSlipData.XLeftCenterPoint) < dx)
                {
                    position = 1;
                }
                if (Math.Abs(xMid - FLocalSlipData.XRightCenterPoint) < dx)
                {
                    position = 2;
                }
                // Combines the x edge with the bottom edge. With no x edge the code is 3, with the
                // left edge it is 6, and otherwise it is 7. For example, a centre at the right
                // edge and at the bottom gives 7, which calls MovegridRightBottom.
                if (Math.Abs(zMid - FLocalSlipData.ZBottomCenterPoint) < dx)
                {
                    if (position == 0)
                    {
                        position = 3;
                    }
                    else if (position == 1)
                    {
                        position = 6;
                    }
                    else
                    {
                        position = 7;
                    }
                }
                if (Math.Abs(zMid - FLocalSlipData.ZTopCenterPoint) < dx)
                {
                    if (position == 0)
                    {
                        position = 4;
                    }
                    else if (position == 1)
                    {
                        position = 8;
                    }
                    else
                    {
                        position = 9;
                    }
                }
                // Interior centres are tested against the tangent range only when there is more
                // than one tangent interval. The far limit is DistanceToTangentLine, and the near
                // limit subtracts the tangent segment length from it. For example, a distance of
                // 15 and a segment of 5 give a near limit of 10, so a radius of 10 yields position
                // 12.
                if (position == 0 && FLocalSlipData.TangentIntervalCount > 1)
                {
                    double maxDistance = DistanceToTangentLine(xMid, zMid);
                    double minDistance = maxDistance - MStabDatafunctions.Distance2D(FLocalSlipData.TopTangentX, FLocalSlipData.TopTangentZ, FLocalSlipData.BottomTangentX, FLocalSlipData.BottomTangentZ);
                    if (Math.Abs(radius - minDistance) < dx)
                    {
                        position = 12;
                    }
                    if (Math.Abs(radius - maxDistance) < dx)
                    {
                        position = 13;
                    }
                }
                // A minimum strictly inside the grid and tangent range is already enclosed, so no
                // move is made.
                if (position == 0)
                {
                    result = false;
                }
            }
            if (result)
            {
                // A zero budget stops the search; otherwise one move is consumed.
                if (AutoGridMoves == 0)
                {
                    moveGrid = false;
                }
                else
                {
                    moveGrid = true;
                    AutoGridMoves--;
                }
                if (moveGrid)
                {
                    result = true;
                    // The step is the span divided by the interval count. For example, a span of
                    // 20 with 4 intervals gives a step of 5, and the move shifts by 3 × 5 = 15.
                    double stepX = Math.Abs(FLocalSlipData.XRightCenterPoint - FLocalSlipData.XLeftCenterPoint) / FLocalSlipData.XIntervalCount;
                    double stepZ = Math.Abs(FLocalSlipData.ZTopCenterPoint - FLocalSlipData.ZBottomCenterPoint) / FLocalSlipData.ZIntervalCount;
                    switch (position)
                    {
                        case 1:
                            Movegridleft(stepX, FLocalSlipData.XIntervalCount);
                            break;
                        case 2:
                            MovegridRight(stepX, FLocalSlipData.XIntervalCount);
                            break;
                        case 3:
                            MoveGridBottom(stepZ, FLocalSlipData.ZIntervalCount);
                            break;
                        case 4:
                            MoveGridTop(stepZ, FLocalSlipData.ZIntervalCount);
                            break;
                        case 6:
                            MoveGridLeftBottom(stepX, stepZ, FLocalSlipData.XIntervalCount, FLocalSlipData.ZIntervalCount);
                            break;
                        case 7:
                            MovegridRightBottom(stepX, stepZ, FLocalSlipData.XIntervalCount, FLocalSlipData.ZIntervalCount);
                            break;
                        case 8:
                            MoveGridLeftTop(stepX, stepZ, FLocalSlipData.XIntervalCount, FLocalSlipData.ZIntervalCount);
                            break;
                        case 9:
                            MoveGridRightTop(stepX, stepZ, FLocalSlipData.XIntervalCount, FLocalSlipData.ZIntervalCount);
                            break;
                        case 12:
                            MoveTangentLineUp();
                            break;
                        case 13:
                            MoveTangentLineDown();
                            break;
                    }
                    // Positions 12 and 13 are tangent-limit cases. They pass true to
                    // FilldataFromOldCentrePoints, while every grid move passes false.
                    bool aresetCirclepoint = position > 10;
                    // The old set is kept before CreateCircles replaces FCentrePoints, so it can
                    // be handed to FilldataFromOldCentrePoints.
                    TCentrePoints tCentrePoints = FCentrePoints;
                    CreateCircles();
                    FCentrePoints.FilldataFromOldCentrePoints(tCentrePoints, aresetCirclepoint);
                    // Updates the ref indices to the old minimum's centre and radius inside the
                    // rebuilt set, so the next call in the loop tests the new grid.
                    FCentrePoints.FindMinimumCircle(xMid, zMid, radius, fStability, ref AMinCenterpoint, ref AMinCircle);
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Copies every slice of the circle into a new Tslice, together with the zone number,
        /// calculation type, factor, geometry and moments, into one TCircleResult. It then hands
        /// that result to FDumpData.
        /// </summary>
        private void AddMinimumCircle(TBishopSlipCirkel ABishopSlipCirkel, int AZonenr, double AStability)
        {
            int sliceCount = ABishopSlipCirkel.NSlices;
            TCircleResult tCircleResult = new TCircleResult();
            tCircleResult.SetSliceDimension(sliceCount);
            for (int i = 0; i < sliceCount; i++)
            {
                tCircleResult.Slices[i] = new Tslice(ABishopSlipCirkel.GetSlice(i));
            }
            tCircleResult.ZoneNr = AZonenr;
            tCircleResult.CalcMethod = FInterfaceData.ModelData.CalcType;
            tCircleResult.StabilityFactor = AStability;
            tCircleResult.XCenterPoint = ABishopSlipCirkel.XCenterPoint;
            tCircleResult.ZCenterPoint = ABishopSlipCirkel.ZCenterPoint;
            tCircleResult.Radius = ABishopSlipCirkel.Radius;
            tCircleResult.SoilMoment = ABishopSlipCirkel.SoilMoment;
            tCircleResult.Watermoment = ABishopSlipCirkel.Watermoment;
            // ResistingMom0 is stored as the uniterated resisting moment, and ResistingMom as the
            // iterated one on the next line.
            tCircleResult.ResistingMomUniterated = ABishopSlipCirkel.ResistingMom0;
            tCircleResult.ResistingMom = ABishopSlipCirkel.ResistingMom;
            tCircleResult.TextileMoment = ABishopSlipCirkel.TextileMoment;
            tCircleResult.GeotextileResults = ABishopSlipCirkel.GetGeotextileResults();
            tCircleResult.NailMoment = ABishopSlipCirkel.NailMoment;
            tCircleResult.DrivingMoment = ABishopSlipCirkel.DrivingMoment;
            tCircleResult.EndsectionMom = ABishopSlipCirkel.EndsectionMom;
            tCircleResult.LoadMoment = ABishopSlipCirkel.LoadMoment;
            tCircleResult.HorQuakeMom = ABishopSlipCirkel.HorQuakeMom;
            FDumpData.AddMinimumCircle(tCircleResult);
        }
        /// <summary>
        /// Writes three tables of nine columns to "test.txt", one row per slice numbered from 1.
        /// The tables hold geometry and cohesion, then friction, pore pressure, weight and stress,
        /// then excess pore pressure, shear, Cu, K0 and loading stresses. The StreamWriter
        /// constructor overwrites any existing file of that name.
        /// </summary>
        private void DoDumpMinimumCircel(TCircleResult AResultCircle)
        {
            int index = 0;


            int sliceCount = 0;
            sliceCount = AResultCircle.Slices.Length;
            System.IO.StreamWriter streamWriter = new System.IO.StreamWriter("test.txt");
            streamWriter.WriteLine("Slice| X-coor |  Y-bot |  Y-top |  Width | Angle  | Angle  |Arc.len.|Cohesion|");
            streamWriter.WriteLine("     |   [m]  |   [m]  |   [m]  |   [m]  | bottom |  top   |   [m]  | [kN/m2]|");
            streamWriter.WriteLine("-----|--------|--------|--------|--------|--------|--------|--------|--------|");
            index = 0;
            while (index < sliceCount)
            {
                Tslice tslice = AResultCircle.Slices[index];
                // Each slice number is right-aligned in 4 characters without decimals, and each
                // value in 7 characters with two decimals, to line up under the header columns.
                streamWriter.WriteLine("{0,4:0} |{1,7:0.00} |{2,7:0.00} |{3,7:0.00} |{4,7:0.00} |{5,7:0.00} |{6,7:0.00} |{7,7:0.00} |{8,7:0.00} |", new object[]
				{
					index + 1,
					tslice.XMid,
					tslice.ZBottomMid,
					tslice.ZTopMid,
					tslice.Width,
					tslice.BottomAngle,
					tslice.TopAngle,
					tslice.ArcLength,
					tslice.CohBottom
				});
                index++;
            }
            streamWriter.WriteLine("      ");
            streamWriter.WriteLine("      ");
            streamWriter.WriteLine("      ");
            // Second table, in the same nine-column layout.
            streamWriter.WriteLine("Slice|  Phi   | Sw surf| Fw hor.| Fw ver.| Weight | S-tot. | S-eff. |Sw-hydro|");
            streamWriter.WriteLine("     | degree | [kN/m2]|  [kN]  |  [kN]  |   [kN] | [kN/m2]| [kN/m2]| [kN/m2]|");
            streamWriter.WriteLine("-----|--------|--------|--------|--------|--------|--------|--------|--------|");
            index = 0;
            while (index < sliceCount)
            {
                Tslice tslice = AResultCircle.Slices[index];
                streamWriter.WriteLine("{0,4:0} |{1,7:0.00} |{2,7:0.00} |{3,7:0.00} |{4,7:0.00} |{5,7:0.00} |{6,7:0.00} |{7,7:0.00} |{8,7:0.00} |", new object[]
				{
					index + 1,
					tslice.PhiBottom,
					tslice.PoreOnSurface,
					tslice.HPoreOnSurface,
					tslice.VPoreOnSurface,
					tslice.Weight,
					tslice.TotalStress,
					tslice.EffectiveStress,
					tslice.HydrostaticPore
				});
                index++;
            }
            streamWriter.WriteLine("      ");
            streamWriter.WriteLine("      ");
            streamWriter.WriteLine("      ");
            // Third table, in the same nine-column layout.
            streamWriter.WriteLine("Slice| Sw-extr| Sw tot.|S shear |   Cu   |   Ko   | Sig-Vo'|Alf*SigB|Sig-Alfa|");
            streamWriter.WriteLine("     | [kN/m2]| [kN/m2]| [kN/m2]| [kN/m2]|        | [kN/m2]| [kN/m2]|        |");
            streamWriter.WriteLine("-----|--------|--------|--------|--------|--------|--------|--------|--------|");
            index = 0;
            while (index < sliceCount)
            {
                Tslice tslice = AResultCircle.Slices[index];
                streamWriter.WriteLine("{0,4:0} |{1,7:0.00} |{2,7:0.00} |{3,7:0.00} |{4,7:0.00} |{5,7:0.00} |{6,7:0.00} |{7,7:0.00} |{8,7:0.00} |", new object[]
				{
					index + 1,
					tslice.ExcessPore,
					tslice.TotalPore,
					tslice.ShearStress,
					tslice.Cu,
					tslice.K0,
					tslice.PreLoadStress,
					tslice.LoadStress,
					tslice.SigmaAlfa
				});
                index++;
            }
            streamWriter.Close();
        }
        /// <summary>
        /// Takes the radius as centre z minus the circle's tangent z, evaluates the circle, and
        /// writes the factor and the calculation note back into the circle entry.
        /// </summary>
        private void CalculateCircle(int ACenterPoint, int ARadiusNumber, int AZoneNr, ref double AStability, ref double[] ASliceData)
        {
            TCentrePoint tCentrePoint = FCentrePoints.ArrayOfCentrePoints[ACenterPoint];
            double xMid = tCentrePoint.XMid;
            double zMid = tCentrePoint.ZMid;
            double radius = zMid - FCentrePoints.ArrayOfCentrePoints[ACenterPoint].circles[ARadiusNumber].ZTangent;
            StartBishopCalculation(xMid, zMid, radius, AZoneNr, ref AStability, ref ASliceData);
            // SearchForMinimum later reads the minimum's stability from this stored FStability.
            tCentrePoint.circles[ARadiusNumber].FStability = AStability;
            tCentrePoint.circles[ARadiusNumber].CircleMessage = FBishopCalculation.CalculationNote;
        }
        /// <summary>
        /// Rebuilds the circle from the zone's stored centre and radius. It reads ReliabilityIndex
        /// and then ProbabilisticResutData, and passes the data to FDumpData.
        /// </summary>
        private void CalculateProbabilisticCircle(TMinCircleType AZoneIndication)
        {
            double aXCenterPoint = AZoneIndication.ActiveCentrePointX;
            double aZCenterPoint = AZoneIndication.ActiveCentrePointY;
            double aRadius = AZoneIndication.ActiveCentrePointRad;
            TBishopSlipCirkel tBishopSlipCirkel = new TBishopSlipCirkel();
            tBishopSlipCirkel.XCenterPoint = aXCenterPoint;
            tBishopSlipCirkel.ZCenterPoint = aZCenterPoint;
            tBishopSlipCirkel.Radius = aRadius;
            tBishopSlipCirkel.InterfaceData = FInterfaceData;
            double reliabilityIndex = tBishopSlipCirkel.ReliabilityIndex;
            TprobabilisticData probabilisticResutData = tBishopSlipCirkel.ProbabilisticResutData;
            FDumpData.AddProbabilisticData(probabilisticResutData);
        }
        /// <summary>
        /// Classifies the circle in FBishopCalculation into a zone and updates the per-zone minima.
        /// GetZoneNr fills the zone number, an extra zone number, a rotation angle and whether
        /// rotation is possible. LZoneNr is passed by ref, so CalculateCircles sees any reduced
        /// zone number.
        /// </summary>
        private void HandleZoneData(ref int[] AMinCentrePoint, ref int[] AMinCircle, ref double[] AMinStability, ref int LZoneNr, double LStability, int LCenterPointIndex, int LRadiiIndex)
        {
            int extraZoneNr = 0;
            bool zoneOption = false;
            bool canRotate = false;
            double xCenter = 0.0;
            double zCenter = 0.0;
            double radius = 0.0;
            double xSurface = 0.0;
            double zSurface = 0.0;
            double rotationAngle = 0.0;
            bool accepted = false;
            xCenter = FBishopCalculation.XCenterPoint;
            zCenter = FBishopCalculation.ZCenterPoint;
            radius = FBishopCalculation.Radius;
            // The surface point pairing depends on the stability side, and both points are passed
            // to GetZoneNr.
            if (FInterfaceData.ZoneData.StabilitySide == TStabilitySideSet.LeftSide)
            {
                xSurface = FBishopCalculation.XRightSurface;
                zSurface = FBishopCalculation.ZLeftSurface;
            }
            else
            {
                xSurface = FBishopCalculation.XLeftSurface;
                zSurface = FBishopCalculation.ZRightSurface;
            }
            FZone.GetZoneNr(zoneOption, xCenter, zCenter, radius, LStability, xSurface, ref rotationAngle, ref LZoneNr, ref extraZoneNr, zSurface, ref canRotate);
            // Zones 1 and 2, and circles with a negligible rotation angle, are accepted directly.
            // Zones 3 and 4 are accepted only above SafetyZone1a or SafetyZone1b respectively.
            accepted = (LZoneNr < 3 || Math.Abs(rotationAngle) < 1E-06);
            if (!accepted)
            {
                if (LZoneNr == 3)
                {
                    accepted = (LStability > InterfaceData.ZoneData.SafetyZone1a);
                }
                if (LZoneNr == 4)
                {
                    accepted = (LStability > InterfaceData.ZoneData.SafetyZone1b);
                }
            }
            // A rejected circle that can rotate is re-checked with RotateSafety multiplied by its
            // stability. If it still fails, it drops two zones (3 to 1, 4 to 2). For example, a
            // stability of 1.1 with RotateSafety 0.9 gives 0.99, and against a SafetyZone1a of
            // 1.05 that moves a zone 3 circle to zone 1.
            if (!accepted && canRotate && Math.Abs(rotationAngle) > 1E-06)
            {
                FBishopCalculation.Angle = rotationAngle;
                FBishopCalculation.RemoldFactor = FInterfaceData.ZoneData.RemoldingReductionFactor;
                FBishopCalculation.SchemaFactor = FInterfaceData.ZoneData.SchematizationReductionFactor;
                double rotatedSafety = FBishopCalculation.RotateSafety;
                rotatedSafety *= LStability;
                if (LZoneNr == 3)
                {
                    accepted = (rotatedSafety > InterfaceData.ZoneData.SafetyZone1a);
                }
                if (LZoneNr == 4)
                {
                    accepted = (rotatedSafety > InterfaceData.ZoneData.SafetyZone1b);
                }
                if (!accepted)
                {
                    LZoneNr -= 2;
                    accepted = true;
                }
            }
            if (accepted)
            {
                // A lower factor replaces the zone's minimum, storing the centre, the radius
                // (centre z minus tangent z) and the indices.
                if (LStability < AMinStability[LZoneNr])
                {
                    TCentrePoint tCentrePoint = FCentrePoints.ArrayOfCentrePoints[LCenterPointIndex];
                    FMinimumZoneIndication[LZoneNr].ActiveCentrePointX = tCentrePoint.XMid;
                    FMinimumZoneIndication[LZoneNr].ActiveCentrePointY = tCentrePoint.ZMid;
                    FMinimumZoneIndication[LZoneNr].ActiveCentrePointRad = tCentrePoint.ZMid - tCentrePoint.circles[LRadiiIndex].ZTangent;
                    FMinimumZoneIndication[LZoneNr].ZoneNumber = LZoneNr;
                    AMinCentrePoint[LZoneNr] = LCenterPointIndex;
                    AMinCircle[LZoneNr] = LRadiiIndex;
                    AMinStability[LZoneNr] = LStability;
                }
                // Extra zones above 4 keep their own minimum from the same circle, in the same
                // arrays.
                if (extraZoneNr > 4 && LStability < AMinStability[extraZoneNr])
                {
                    TCentrePoint tCentrePoint2 = FCentrePoints.ArrayOfCentrePoints[LCenterPointIndex];
                    FMinimumZoneIndication[extraZoneNr].ActiveCentrePointX = tCentrePoint2.XMid;
                    FMinimumZoneIndication[extraZoneNr].ActiveCentrePointY = tCentrePoint2.ZMid;
                    FMinimumZoneIndication[extraZoneNr].ActiveCentrePointRad = tCentrePoint2.ZMid - tCentrePoint2.circles[LRadiiIndex].ZTangent;
                    AMinCentrePoint[extraZoneNr] = LCenterPointIndex;
                    AMinCircle[extraZoneNr] = LRadiiIndex;
                    AMinStability[extraZoneNr] = LStability;
                }
            }
        }
        /// <summary>
        /// Evaluates every circle whose centre and circle messages are empty. Factors that are
        /// positive and below 9998.999 update the zone minima and the overall minimum in slot 0.
        /// Each centre is then marked "Calculated", so a later pass over the same set skips it.
        /// </summary>
        private void CalculateCircles(ref int[] AMinCentrePoint, ref int[] AMinCircle, ref double[] AMinStability)
        {
            double stability = 0.0;
            int centreIndex = 0;
            int circleCount = 0;
            int circleIndex = 0;
            int centreCount = 0;
            int zoneNr = 0;
            double[] sliceData = null;
            double[] values = null;
            zoneNr = 0;
            centreCount = FCentrePoints.ArrayOfCentrePoints.Count;
            centreIndex = 0;
            while (centreIndex < centreCount)
            {
                TCentrePoint tCentrePoint = FCentrePoints.ArrayOfCentrePoints[centreIndex];
                if (FCentrePoints.ArrayOfCentrePoints[centreIndex].CentrePointMessage == "")
                {
                    circleCount = tCentrePoint.circles.Count;
                    circleIndex = 0;
                    while (circleIndex < circleCount)
                    {
                        // The circle is evaluated only when its message is empty.
                        if (tCentrePoint.circles[circleIndex].CircleMessage == "")
                        {
                            CalculateCircle(centreIndex, circleIndex, zoneNr, ref stability, ref sliceData);
                        }
                        // Only factors greater than zero and below 9998.999 count as results.
                        if (stability > 0.0 && stability < 9998.999)
                        {
                            if (FInterfaceData.ModelData.HasZonePlot)
                            {
                                HandleZoneData(ref AMinCentrePoint, ref AMinCircle, ref AMinStability, ref zoneNr, stability, centreIndex, circleIndex);
                                if (zoneNr > 2)
                                {
                                    // The penalty is added after HandleZoneData has stored the
                                    // unpenalised factor, so it affects only the comparison for
                                    // slot 0.
                                    stability += this.ZonePenalty;
                                }
                            }
                            if (stability < AMinStability[0])
                            {
                                TCentrePoint tCentrePoint2 = FCentrePoints.ArrayOfCentrePoints[centreIndex];
                                FMinimumZoneIndication[0].ActiveCentrePointX = tCentrePoint2.XMid;
                                FMinimumZoneIndication[0].ActiveCentrePointY = tCentrePoint2.ZMid;
                                FMinimumZoneIndication[0].ActiveCentrePointRad = tCentrePoint2.ZMid - tCentrePoint2.circles[circleIndex].ZTangent;
                                FMinimumZoneIndication[0].ZoneNumber = zoneNr;
                                AMinCentrePoint[0] = centreIndex;
                                AMinCircle[0] = circleIndex;
                                AMinStability[0] = stability;
                                // The reported array is the slice data from the latest
                                // CalculateCircle with the factor appended as its last element.
                                values = new double[sliceData.Length + 1];
                                sliceData.CopyTo(values, 0);
                                values[values.Length - 1] = stability;
                                if (DoSetValues != null)
                                {
                                    DoSetValues("Bishop", values);
                                }
                            }
                        }
                        if (DoProgress != null)
                        {
                            // Progress is the fraction of centres reached, reported once per
                            // circle; for example, the third of 10 centres gives 0.3.
                            DoProgress(Convert.ToDouble(centreIndex + 1) / Convert.ToDouble(centreCount));
                        }
                        circleIndex++;
                    }
                }
                FCentrePoints.ArrayOfCentrePoints[centreIndex].CentrePointMessage = "Calculated";
                centreIndex++;
            }
        }
        /// <summary>
        /// Re-runs StartBishopCalculation with the zone's stored centre and radius and discards the
        /// returned factor. When FDumpMinimumCircel is set, this stores the full result under
        /// AZoneNr.
        /// </summary>
        private void RecalculateMinimalCircle(TMinCircleType AZoneIndication, int AZoneNr)
        {
            double stability = 0.0;
            double[] sliceData = new double[0];
            double activeCentrePointX = AZoneIndication.ActiveCentrePointX;
            double activeCentrePointY = AZoneIndication.ActiveCentrePointY;
            double activeCentrePointRad = AZoneIndication.ActiveCentrePointRad;
            StartBishopCalculation(activeCentrePointX, activeCentrePointY, activeCentrePointRad, AZoneNr, ref stability, ref sliceData);
        }
        /// <summary>
        /// Evaluates the circles and stores a snapshot of the centre points. If grid moving is
        /// enabled, it repeats evaluation and snapshot after each move made by SearchForMinimum.
        /// The loop ends once no move is made; a move requires a non-zero budget and decrements it.
        /// </summary>
        private void CalculateAllCircles(ref int[] LMinCentrePoint, ref int[] LMinCircle, ref double[] LMinStability, ref int LAutoGridMoves)
        {
            CalculateCircles(ref LMinCentrePoint, ref LMinCircle, ref LMinStability);
            FDumpData.AddCentrePoints(FCentrePoints.ArrayOfCentrePoints.ToArray());
            if (FInterfaceData.CalculationOptions.IsGridMoved)
            {
                while (SearchForMinimum(ref LAutoGridMoves, ref LMinCentrePoint[0], ref LMinCircle[0]))
                {
                    CalculateCircles(ref LMinCentrePoint, ref LMinCircle, ref LMinStability);
                    FDumpData.AddCentrePoints(FCentrePoints.ArrayOfCentrePoints.ToArray());
                }
            }
        }
    }
}
