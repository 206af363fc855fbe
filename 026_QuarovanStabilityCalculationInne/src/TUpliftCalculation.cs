/*
 * Searches for the uplift slip plane with the lowest safety factor, where a plane is defined by an
 * active centre, a passive centre and a tangent level. CalculationGrid builds a grid of candidate
 * planes from the working slip-circle data in FLocalSlipData, evaluates them with TUpliftPlane or
 * TSpencerPlane depending on the calculation type, and keeps a per-zone minimum in a seven-entry
 * result array. While the minimum lies on a grid edge the grid is moved and evaluated again, and
 * afterwards a small grid is built around each zone minimum. CalculationGA instead hands the five
 * plane parameters to a genetic algorithm, with ComputeExtremeResult as the evaluation it calls.
 * Both paths end by rebuilding the winning planes with FDumpMinimumPlane set, so their slices and
 * results reach FDumpData, optionally followed by probabilistic data.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    using Quarovan.Mathematics;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Uplift calculation
    /// </summary>
    public class TUpliftCalculation :TStabilityCalculation , IExtremeCalculation
    {
        #region Private fields

        // records with active centrepoint and list of passive centrepoints
        private TUpliftActiveCentrePoints FActiveCentrePoints;

        /// <summary>
        /// Flag to indicat dumping the minimum plane or not
        /// </summary>
        /// <remarks>Used in global and local optimization</remarks>
        private bool FDumpMinimumPlane;

        // records with data about sliding plane

        private TSlipCircleData FLocalSlipData;

        /// <summary>
        /// Number of calculations required
        /// </summary>
        /// <remarks>Used in global and local optimization</remarks>
        /// 
        private int FNumber;

        #endregion

        #region Public members

        /// <summary>
        /// Create a new TUpliftCalculation instance
        /// </summary>
        public TUpliftCalculation()
        {
            // FNumber is raised once per call of ComputeExtremeResult and is never reset elsewhere
            // in this class, so it counts evaluations over the lifetime of this instance.
            this.FNumber = 0;
        }

        /// <summary>
        /// Create a new LocalSliddata for zone 1 according to the minimum Principal
        /// </summary>
        /// <param name="AMinZoneResult">AMinZoneResull is not a pointer</param>
        public void CreateNewZone1Stramien(TMinimumResultData AMinZoneResult)
        {
            // Recentres both working grids on the given minimum while keeping the widths and
            // interval counts of the input grid in FInterfaceData.SlipCircleData. Example: an
            // input active X range of 10..20 gives deltaX 10, and with XActive 30 the working
            // range becomes 25..35 with the same XIntervalCount.
            double deltaX, deltaZ;
            double deltaXP, deltaZP;
            double xActive, zActive;
            double xPassive, zPassive;
            TSlipCircleData slipData = FInterfaceData.SlipCircleData;
            // Widths are taken from the input grid, not from FLocalSlipData, so moves and
            // refinements made during the first pass do not change the size of the new grid.
            deltaX = slipData.XRightCenterPoint - slipData.XLeftCenterPoint;
            deltaZ = slipData.ZTopCenterPoint - slipData.ZBottomCenterPoint;
            deltaXP = slipData.XRightCenterPointPassive - slipData.XLeftCenterPointPassive;
            deltaZP = slipData.ZTopCenterPointPassive - slipData.ZBottomCenterPointPassive;
            xActive = AMinZoneResult.XActive;
            zActive = AMinZoneResult.ZActive;
            xPassive = AMinZoneResult.XPassive;
            zPassive = AMinZoneResult.ZPassive;
            // Centre plus or minus half the width puts the minimum in the middle of the new grid,
            // with the same number of points on each side.
            FLocalSlipData.XRightCenterPoint = xActive + 0.5 * deltaX;
            FLocalSlipData.XLeftCenterPoint = xActive - 0.5 * deltaX;
            FLocalSlipData.ZTopCenterPoint = zActive + 0.5 * deltaZ;
            FLocalSlipData.ZBottomCenterPoint = zActive - 0.5 * deltaZ;
            // Interval counts also come from the input grid, which matters because
            // CreateRefinementLocalSlipData overwrites the working counts with 2 at the end of the
            // first pass.
            FLocalSlipData.XIntervalCount = slipData.XIntervalCount;
            FLocalSlipData.ZIntervalCount = slipData.ZIntervalCount;
            FLocalSlipData.XRightCenterPointPassive = xPassive + 0.5 * deltaXP;
            FLocalSlipData.XLeftCenterPointPassive = xPassive - 0.5 * deltaXP;
            FLocalSlipData.ZTopCenterPointPassive = zPassive + 0.5 * deltaZP;
            FLocalSlipData.ZBottomCenterPointPassive = zPassive - 0.5 * deltaZP;
            FLocalSlipData.XIntervalCountPassive = slipData.XIntervalCountPassive;
            FLocalSlipData.ZIntervalCountPassive = slipData.ZIntervalCountPassive;
            // TangentIntervalCount is copied, but TopTangentZ and BottomTangentZ are not written
            // here, so the tangent range in FLocalSlipData stays as it was.
            FLocalSlipData.TangentIntervalCount = slipData.TangentIntervalCount;
        }

        // calculate all data; build algorithm

        #region Overrides

        /// <summary>
        /// Create uplift grid with and calculates minimum slide plane
        /// </summary>
        public override void CalculationGrid()
        {
            int zoneNr, autogridMoves, maxAutogridMoves, zoneEnd;
            TMinimumResultData[] localMinResult;
            TDeltaRecord deltas = new TDeltaRecord();
            // Without a zone plot only entry 0, the overall minimum, is refined, recalculated and
            // used for probabilistic output; with a zone plot all seven entries are, so zoneEnd
            // bounds those loops.
            zoneEnd = 1;
            if (FInterfaceData.ModelData.HasZonePlot)
            {
                zoneEnd = 7;
            }

            // The array has seven entries whatever zoneEnd is, because with a zone plot the
            // calculation loops write to the zone indices returned by FZone.GetZoneNr. Its
            // elements are filled without being created, so TMinimumResultData is a value type.
            localMinResult = new TMinimumResultData[7];
            for (zoneNr = localMinResult.GetLowerBound(0); zoneNr <= localMinResult.GetUpperBound(0); zoneNr++)
            {
                // ZoneNr starts as the array index; for entry 0 the calculation loops later
                // overwrite it with the zone of the overall minimum, while entries 1 to 6 keep
                // their index.
                localMinResult[zoneNr].ZoneNr = zoneNr;
            }
            for (zoneNr = 0; zoneNr < 7; zoneNr++)
            {
                // 9999.999 marks a zone with no plane found yet; later tests compare against
                // 9998.999, and SearchForMinimum compares against the sentinel itself within 1e-9.
                localMinResult[zoneNr].FStability = 9999.999;
            }
            // Planes evaluated during the search are not stored, so dumping stays off until the
            // final recalculation.
            FDumpMinimumPlane = false;
            // autogridMoves is passed by reference to both passes below, so a second pass only
            // gets the grid moves the first one left over.
            maxAutogridMoves = FInterfaceData.CalculationOptions.NumberOfAutogridMoves;
            autogridMoves = 0;
            // The working grid starts from the input grid; moving and refining later change
            // FLocalSlipData.
            FLocalSlipData = FInterfaceData.SlipCircleData;
            // FActiveCentrePoints must be built before CalculateAllSlidePlanes, which evaluates
            // whatever grid it holds.
            this.CreateUpliftSlidePlanes();
            this.CalculateAllSlidePlanes(localMinResult, ref autogridMoves, maxAutogridMoves, deltas, zoneEnd);
            // A second pass runs only when zone plotting and grid moving are both on and the
            // overall minimum was classified in a zone numbered above 2.
            if (FInterfaceData.ModelData.HasZonePlot && FInterfaceData.CalculationOptions.IsGridMoved && (localMinResult[0].ZoneNr > 2))
            {
                // Value-type copy of the overall minimum, kept so the first pass's result can be
                // put back if the second pass ends with a higher factor.
                TMinimumResultData localMinimumResultData = localMinResult[0];
                // zonePenalty is set before the second pass and set back to 0 only when the first
                // pass's minimum is restored, so it stays 10 when the second pass's result is
                // kept.
                zonePenalty = 10.0;
                // The new grid is centred on the best plane of zone 1 (entry 1), not on the
                // overall minimum in entry 0.
                this.CreateNewZone1Stramien(localMinResult[1]);
                this.CreateUpliftSlidePlanes();
                // The same result array is passed again, so per-zone minima from the first pass
                // stay unless a plane in this pass is lower.
                this.CalculateAllSlidePlanes(localMinResult, ref autogridMoves, maxAutogridMoves, deltas, zoneEnd);
                if (localMinResult[0].FStability > localMinimumResultData.FStability)
                {
                    localMinResult[0] = localMinimumResultData;
                    zonePenalty = 0.0;
                }
            }
            // Only the recalculation below runs with dumping on; RecalculateMinimalUpliftPlanes
            // and RecalculateMinimalUpliftSpencerPlanes call AddMinimumSlipPlane only while this
            // flag is true.
            FDumpMinimumPlane = true;
            for (zoneNr = 0; zoneNr < zoneEnd; zoneNr++)
            {
                // 9998.999 is below the 9999.999 sentinel, so a zone that never received a plane
                // fails this test and is skipped.
                if (localMinResult[zoneNr].FStability < 9998.999)
                {
                    this.RecalculateMinimalSlipPlane(zoneNr, localMinResult[zoneNr]);
                }
            }
            FDumpMinimumPlane = false;
            // Probabilistic data is computed after the deterministic results are stored, for the
            // same set of zones that have a plane.
            if (FIsProbabilisticCalculation)
            {
                for (zoneNr = 0; zoneNr < zoneEnd; zoneNr++)
                {
                    if (localMinResult[zoneNr].FStability < 9998.999)
                    {
                        try
                        {
                            this.CalculateProbabilisticPlane(localMinResult[zoneNr]);
                        }
                        catch (Exception internalException)
                        {
                            // The message goes to the debug output and the exception is thrown
                            // again, so a failure in any zone stops the whole calculation.
                            Debug.WriteLine(internalException.Message);
                            throw internalException;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Create uplift grid with and calculates minimum slide plane
        /// </summary>
        /// <param name="AGeneticAlgorithm">Solving method used</param>
        public override void CalculationGA(GeneticAlgorithm AGeneticAlgorithm)
        {
            TBounds bounds;
            TUpliftPlane resultPlane;

            // Gene order: X and Z in the non-Passive grid fields, X and Z in the Passive grid
            // fields, then the tangent level; ComputeExtremeResult and the rebuild below read
            // AGenome[0] to AGenome[4] in these same positions.
            AGeneticAlgorithm.GenomeCount = 5; // active centre, passive centre and tangent
            //
            // 1. make the bounds: 5 pairs of numbers: min and incr.
            //     min is lower bound
            //     min + incr is upper bound

            // Active CenterPoints
            bounds.Min = FInterfaceData.SlipCircleData.XLeftCenterPoint;
            // Each bound is a minimum plus a width, so a gene ranges from Min to Min + Inc.
            // Example: XLeftCenterPoint 10 and XRightCenterPoint 18 give Min 10 and Inc 8, a range
            // of 10..18.
            bounds.Inc = FInterfaceData.SlipCircleData.XRightCenterPoint - FInterfaceData.SlipCircleData.XLeftCenterPoint;
            AGeneticAlgorithm.SetBounds(0, bounds);
            bounds.Min = FInterfaceData.SlipCircleData.ZBottomCenterPoint;
            bounds.Inc = FInterfaceData.SlipCircleData.ZTopCenterPoint - FInterfaceData.SlipCircleData.ZBottomCenterPoint;
            // The bounds are read from the input grid in FInterfaceData.SlipCircleData;
            // FLocalSlipData and the interval counts play no part in this path.
            AGeneticAlgorithm.SetBounds(1, bounds);

            // Passive center point
            bounds.Min = FInterfaceData.SlipCircleData.XLeftCenterPointPassive;
            bounds.Inc = FInterfaceData.SlipCircleData.XRightCenterPointPassive - FInterfaceData.SlipCircleData.XLeftCenterPointPassive;
            AGeneticAlgorithm.SetBounds(2, bounds);
            bounds.Min = FInterfaceData.SlipCircleData.ZBottomCenterPointPassive;
            bounds.Inc = FInterfaceData.SlipCircleData.ZTopCenterPointPassive - FInterfaceData.SlipCircleData.ZBottomCenterPointPassive;
            AGeneticAlgorithm.SetBounds(3, bounds);

            // Tangent
            bounds.Min = FInterfaceData.SlipCircleData.BottomTangentZ;
            // The tangent range runs from BottomTangentZ up to TopTangentZ, the same range the
            // grid search steps through.
            bounds.Inc = FInterfaceData.SlipCircleData.TopTangentZ - FInterfaceData.SlipCircleData.BottomTangentZ;
            AGeneticAlgorithm.SetBounds(4, bounds);

            // 2. make the genetic algorithm
            AGeneticAlgorithm.GeneticCalculation = this;
            AGeneticAlgorithm.Calculation();
            // Dumping is switched on only for storing the fittest plane and switched off again
            // right after.
            FDumpMinimumPlane = true;

            // 3. recalculate to generate extr results
            // make sliding plane for calculation

            resultPlane = new TUpliftPlane();
            // The fittest genome is turned back into a plane with the same gene-to-field mapping
            // used in ComputeExtremeResult.
            resultPlane.XActiveCentre = AGeneticAlgorithm.Fittest[0];
            resultPlane.ZActiveCentre = AGeneticAlgorithm.Fittest[1];
            resultPlane.XPassiveCentre = AGeneticAlgorithm.Fittest[2];
            resultPlane.ZPassiveCentre = AGeneticAlgorithm.Fittest[3];
            resultPlane.ZTangent = AGeneticAlgorithm.Fittest[4];
            resultPlane.InterfaceData = FInterfaceData;
            double resultFactor = resultPlane.SafetyFactor;
            if (FIsProbabilisticCalculation)
            {
                double resultReliabilityIndex = resultPlane.ReliabilityIndex;
            }
            // The plane is stored as zone 0, and its stability is the entry of Fittest at index
            // GenomeCount (5), the one just after the five genes.
            this.AddMinimumSlipPlane(resultPlane, 0, AGeneticAlgorithm.Fittest[AGeneticAlgorithm.GenomeCount]);
            FDumpMinimumPlane = false;

        }

        /// <summary>
        /// Levenberg-Marquardt solving is not used for uplift
        /// </summary>
        /// <param name="ALevenbergMarquardt">Solving method used</param>
        public override void CalculationLM(LevenbergMarquardtExtreme ALevenbergMarquardt)
        {
        }

        #endregion

        #region IExtremeCalculation Members

        /// <summary>
        /// Compute the FoS
        /// </summary>
        /// <param name="AGenome">X and Z location of the active and passive zone</param>
        /// <returns>Extreme FoS found so far</returns>
        public double ComputeExtremeResult(double[] AGenome)
        {
            double stabilityFactor;
            double[] extrVal = new double[1];

            // Counted on every call, whether or not the plane improves the minimum.
            FNumber++;

            // Each genome becomes its own TUpliftPlane; no grid or FLocalSlipData is involved
            // here.
            TUpliftPlane localUpliftPlane = new TUpliftPlane();
            localUpliftPlane.XActiveCentre = AGenome[0];
            localUpliftPlane.ZActiveCentre = AGenome[1];
            localUpliftPlane.XPassiveCentre = AGenome[2];
            localUpliftPlane.ZPassiveCentre = AGenome[3];
            localUpliftPlane.ZTangent = AGenome[4];
            localUpliftPlane.InterfaceData = FInterfaceData;

            stabilityFactor = localUpliftPlane.SafetyFactor;
            // Running minimum over all genomes evaluated so far. Example: if it starts above 1.4,
            // factors 1.4, 1.2 and 1.3 leave it at 1.4, 1.2 and 1.2.
            FMinStabilityFactor = Math.Min(FMinStabilityFactor, stabilityFactor);
            extrVal[0] = FMinStabilityFactor;

            // DoSetValues is optional; when set it receives the running minimum under the "Uplift"
            // key, not the factor of this genome.
            if (DoSetValues != null)
            {
                DoSetValues("Uplift", extrVal);
            }
            // The value returned to the algorithm is this genome's own factor, not the running
            // minimum.
            return stabilityFactor;
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the gridpoints of the active or the passive grid
        /// </summary>
        /// <param name="XRight"></param>
        /// <param name="XLeft"></param>
        /// <param name="ZTop"></param>
        /// <param name="ZBottom"></param>
        /// <param name="AIsActive"></param>
        /// <param name="nx"></param>
        /// <param name="nz"></param>
        private void DetermineGridPoints(ref double XRight, ref double XLeft, ref double ZTop, ref double ZBottom, bool AIsActive, ref int nx, ref int nz)
        {
            // The non-Passive fields are chosen for the active grid when the left side is active,
            // or for the passive grid when the right side is active; every other combination reads
            // the Passive fields. Example: LeftSideIsActive false and AIsActive false give the
            // non-Passive fields.
            bool useActiveGrid = AIsActive && FInterfaceData.ModelData.LeftSideIsActive;
            if (!useActiveGrid)
            {
                useActiveGrid = !AIsActive && !FInterfaceData.ModelData.LeftSideIsActive;
            }
            if (useActiveGrid)
            {
                XLeft = FLocalSlipData.XLeftCenterPoint;
                XRight = FLocalSlipData.XRightCenterPoint;
                ZTop = FLocalSlipData.ZTopCenterPoint;
                ZBottom = FLocalSlipData.ZBottomCenterPoint;
                // Interval counts are returned together with the bounds so AdjustCentre can work
                // out the grid step.
                nx = FLocalSlipData.XIntervalCount;
                nz = FLocalSlipData.ZIntervalCount;
            }
            else
            {
                XLeft = FLocalSlipData.XLeftCenterPointPassive;
                XRight = FLocalSlipData.XRightCenterPointPassive;
                ZTop = FLocalSlipData.ZTopCenterPointPassive;
                ZBottom = FLocalSlipData.ZBottomCenterPointPassive;
                nx = FLocalSlipData.XIntervalCountPassive;
                nz = FLocalSlipData.ZIntervalCountPassive;
            }
        }

        /// <summary>
        /// Stores the gridpoints of the active or the passive grid
        /// </summary>
        /// <param name="XRight"></param>
        /// <param name="XLeft"></param>
        /// <param name="ZTop"></param>
        /// <param name="ZBottom"></param>
        /// <param name="AIsActive"></param>
        private void ResetGridPoints(double XRight, double XLeft, double ZTop, double ZBottom, bool AIsActive)
        {
            // Like DetermineGridPoints, this writes the non-"Passive" fields for the active grid
            // when the left side is active and for the passive grid when the right side is active.
            if (AIsActive == FInterfaceData.ModelData.LeftSideIsActive)
            {
                FLocalSlipData.XLeftCenterPoint = XLeft;
                FLocalSlipData.XRightCenterPoint = XRight;
                FLocalSlipData.ZTopCenterPoint = ZTop;
                FLocalSlipData.ZBottomCenterPoint = ZBottom;
            }
            else
            {
                FLocalSlipData.XLeftCenterPointPassive = XLeft;
                FLocalSlipData.XRightCenterPointPassive = XRight;
                FLocalSlipData.ZTopCenterPointPassive = ZTop;
                FLocalSlipData.ZBottomCenterPointPassive = ZBottom;
            }
        }

        /// <summary>
        /// Create all sliceplanes
        /// </summary>
        /// <param name="AXActiveCount">Number of active steps in X direction</param>
        /// <param name="AXLeftActive">left X coordinate of active center point</param>
        /// <param name="ADeltaXActive">step in X direction</param>
        /// <param name="AZActiveCount">Number of active steps in Z direction</param>
        /// <param name="AZBottomActive">Bottom Z-coordinat of the active center point</param>
        /// <param name="ADeltaZActive">step in Z direction</param>
        /// <param name="AXPassiveCount">Number of passive steps in X direction</param>
        /// <param name="AXLeftPassive">left X coordinate of passive center point</param>
        /// <param name="ADeltaXPassive">Step in X direction</param>
        /// <param name="AZPassiveCount">Number of passive steps in Z direction</param>
        /// <param name="AZBottomPassive">bottom Z-coordinat of the active center point</param>
        /// <param name="ADeltaZPassive">step in Z direction</param>
        /// <param name="ATangentIntervalCount">Number of steps in tangent direction</param>
        /// <param name="ABottomTangent">tangent </param>
        /// <param name="ADeltaTangent">step in tangent direction</param>
        /// <param name="IsPassiveRight">if the Active is on the left you will have to locate the passive center points on the right</param>
        private void CreateSlidePlanes(
                              int AXActiveCount, double AXLeftActive, double ADeltaXActive,
                              int AZActiveCount, double AZBottomActive, double ADeltaZActive,
                              int AXPassiveCount, double AXLeftPassive, double ADeltaXPassive,
                              int AZPassiveCount, double AZBottomPassive, double ADeltaZPassive,
                              int ATangentIntervalCount, double ABottomTangent,
                              double ADeltaTangent,
                              bool IsPassiveRight)
        {
            int AXActiveCountLocal, AZActiveCountLocal, AXPassiveCountLocal, AZPassiveCountLocal, ATangentIntervalCountLocal;
            int xActiveIndex, zActiveIndex, xPassiveIndex, zPassiveIndex, tangentIndex;
            double xMidActive, zMidActive, xMidPassive, zMidPassive, tangent;
            TUpliftActiveCentrePoint activeCentrePoint;
            TCentrePoint passiveCentrePoint;

            // Each local count is 0 whichever of the tests below runs, so every loop runs from 0
            // up to and including its given count.
            AXActiveCountLocal = 0;
            AXPassiveCountLocal = 0;
            AZActiveCountLocal = 0;
            AZPassiveCountLocal = 0;
            ATangentIntervalCountLocal = 0;
            if (ADeltaXActive < 0.0001)
            {
                AXActiveCountLocal = 0;
            }
            if (ADeltaXPassive < 0.0001)
            {
                AXPassiveCountLocal = 0;
            }
            if (ADeltaZActive < 0.0001)
            {
                AZActiveCountLocal = 0;
            }
            if (ADeltaZPassive < 0.0001)
            {
                AZPassiveCountLocal = 0;
            }
            if (ADeltaTangent < 0.0001)
            {
                ATangentIntervalCountLocal = 0;
            }

            // The previous grid is replaced; SearchForMinimum copies the old active centre points
            // into its own list before this runs.
            FActiveCentrePoints = new TUpliftActiveCentrePoints();
            // Count intervals give count + 1 points. Example: AXActiveCount 4, AXLeftActive 10 and
            // ADeltaXActive 2 give centres at 10, 12, 14, 16 and 18; with a count of 0 the only
            // point is the left or bottom bound.
            for (xActiveIndex = 0; xActiveIndex <= AXActiveCount - AXActiveCountLocal; xActiveIndex++)
            {
                xMidActive = AXLeftActive + xActiveIndex * ADeltaXActive;
                for (zActiveIndex = 0; zActiveIndex <= AZActiveCount - AZActiveCountLocal; zActiveIndex++)
                {
                    zMidActive = AZBottomActive + zActiveIndex * ADeltaZActive;
                    // One active centre per X and Z pair, each with its own full passive grid, so
                    // the number of planes is the product of all five point counts.
                    activeCentrePoint = new TUpliftActiveCentrePoint();
                    activeCentrePoint.XMidActive = xMidActive;
                    activeCentrePoint.ZMidActive = zMidActive;
                    for (xPassiveIndex = 0; xPassiveIndex <= AXPassiveCount - AXPassiveCountLocal; xPassiveIndex++)
                    {
                        xMidPassive = AXLeftPassive + xPassiveIndex * ADeltaXPassive;
                        for (zPassiveIndex = 0; zPassiveIndex <= AZPassiveCount - AZPassiveCountLocal; zPassiveIndex++)
                        {
                            zMidPassive = AZBottomPassive + zPassiveIndex * ADeltaZPassive;
                            passiveCentrePoint = new TCentrePoint();
                            passiveCentrePoint.XMid = xMidPassive;
                            passiveCentrePoint.ZMid = zMidPassive;
                            // A passive centre is used only on the side opposite the active one:
                            // with IsPassiveRight its X must be at least the active X, otherwise
                            // at most; equal X is accepted either way.
                            bool isRightCenterPoint;
                            if (IsPassiveRight)
                            {
                                isRightCenterPoint = xMidActive <= xMidPassive;
                            }
                            else
                            {
                                isRightCenterPoint = xMidPassive <= xMidActive;
                            } // else
                            // Passive centres on the wrong side are still added below, but without
                            // circles, so the calculation loops run over zero tangents for them.
                            if (isRightCenterPoint)
                            {
                                for (tangentIndex = 0; tangentIndex <= ATangentIntervalCount - ATangentIntervalCountLocal; tangentIndex++)
                                {
                                    // A new circle carries only its tangent level; the calculation
                                    // loops fill in its stability and message.
                                    passiveCentrePoint.circles.Add(new TSingleResultData());
                                    // Example: ABottomTangent -10, ADeltaTangent 0.5 and
                                    // ATangentIntervalCount 4 give tangents -10, -9.5, -9, -8.5
                                    // and -8.
                                    tangent = ABottomTangent + tangentIndex * ADeltaTangent;
                                    passiveCentrePoint.circles[tangentIndex].ZTangent = tangent;
                                }
                            }
                            activeCentrePoint.PassiveGid.AddCentrePoint(passiveCentrePoint);
                        }
                    }
                    FActiveCentrePoints.AddActiveCenterpoint(activeCentrePoint);
                }
            }
        }

        /// <summary>
        /// Create all sliceplanes by using the grid data in FLocalSlipData
        /// </summary>
        private void CreateUpliftSlidePlanes()
        {
            double deltaXActive, deltaZActive;
            double deltaXPassive, deltaZPassive, deltaTangent;
            TStabilitySideSet sideLocal;

            // The side chosen here is the side of the passive grid: with the left side active the
            // passive centres lie on the right.
            if (FInterfaceData.ModelData.LeftSideIsActive)
            {
                sideLocal = TStabilitySideSet.RightSide;
            }
            else
            {
                sideLocal = TStabilitySideSet.LeftSide;
            }
            // A count of 0 or less gives a step of 0 instead of a division by zero, and
            // CreateSlidePlanes then makes a single point in that direction.
            if (FLocalSlipData.XIntervalCount <= 0)
            {
                deltaXActive = 0;
            }
            else
            {
                // Example: XLeftCenterPoint 10, XRightCenterPoint 18 and XIntervalCount 4 give
                // deltaXActive 2.
                deltaXActive = (FLocalSlipData.XRightCenterPoint - FLocalSlipData.XLeftCenterPoint) / FLocalSlipData.XIntervalCount;
            }

            if (FLocalSlipData.ZIntervalCount <= 0)
            {
                deltaZActive = 0;
            }
            else
            {
                deltaZActive = (FLocalSlipData.ZTopCenterPoint - FLocalSlipData.ZBottomCenterPoint) / FLocalSlipData.ZIntervalCount;
            }

            if (FLocalSlipData.XIntervalCountPassive <= 0)
            {
                deltaXPassive = 0;
            }
            else
            {
                deltaXPassive = (FLocalSlipData.XRightCenterPointPassive - FLocalSlipData.XLeftCenterPointPassive) / FLocalSlipData.XIntervalCountPassive;
            }

            if (FLocalSlipData.ZIntervalCountPassive <= 0)
            {
                deltaZPassive = 0;
            }
            else
            {
                deltaZPassive = (FLocalSlipData.ZTopCenterPointPassive - FLocalSlipData.ZBottomCenterPointPassive) / FLocalSlipData.ZIntervalCountPassive;
            }

            if (FLocalSlipData.TangentIntervalCount <= 0)
            {
                deltaTangent = 0;
            }
            else
            {
                // The tangent range is read from the working data, but moving the grid, refining
                // it and recentring it all leave TopTangentZ and BottomTangentZ unchanged.
                deltaTangent = (FLocalSlipData.TopTangentZ - FLocalSlipData.BottomTangentZ) / FLocalSlipData.TangentIntervalCount;
            }

            switch (sideLocal)
            {
                case TStabilitySideSet.LeftSide:

                    // With the right side active the Passive fields become the active grid and the
                    // non-Passive fields the passive grid, and IsPassiveRight is false so passive
                    // centres must lie at or left of the active ones.
                    this.CreateSlidePlanes(
                              FLocalSlipData.XIntervalCountPassive, FLocalSlipData.XLeftCenterPointPassive, deltaXPassive,
                              FLocalSlipData.ZIntervalCountPassive, FLocalSlipData.ZBottomCenterPointPassive, deltaZPassive,
                              FLocalSlipData.XIntervalCount, FLocalSlipData.XLeftCenterPoint, deltaXActive,
                              FLocalSlipData.ZIntervalCount, FLocalSlipData.ZBottomCenterPoint, deltaZActive,
                              FLocalSlipData.TangentIntervalCount, FLocalSlipData.BottomTangentZ,
                              deltaTangent,
                              false);
                    break;
                case TStabilitySideSet.RightSide:
                    // With the left side active the fields are passed as named and passive centres
                    // must lie at or right of the active ones.
                    this.CreateSlidePlanes(
                              FLocalSlipData.XIntervalCount, FLocalSlipData.XLeftCenterPoint, deltaXActive,
                              FLocalSlipData.ZIntervalCount, FLocalSlipData.ZBottomCenterPoint, deltaZActive,
                              FLocalSlipData.XIntervalCountPassive, FLocalSlipData.XLeftCenterPointPassive, deltaXPassive,
                              FLocalSlipData.ZIntervalCountPassive, FLocalSlipData.ZBottomCenterPointPassive, deltaZPassive,
                              FLocalSlipData.TangentIntervalCount, FLocalSlipData.BottomTangentZ,
                              deltaTangent,
                              true);
                    break;
            }
        }

        /// <summary>
        /// Corrects the gridpoint
        /// </summary>
        /// <param name="AXCentre"></param>
        /// <param name="AZCentre"></param>
        /// <param name="AIsActive"></param>
        /// <returns></returns>
        private bool AdjustCentre(double AXCentre, double AZCentre, bool AIsActive)
        {
            // Codes 1 to 4 mark a single edge and 6 to 9 a corner; no code 5 is used.
            const int xLeft_Adjust = 1;
            const int xRight_Adjust = 2;
            const int zBottom_Adjust = 3;
            const int zTop_Adjust = 4;
            const int xLeft_zBottom_Adjust = 6;
            const int xRight_zBottom_Adjust = 7;
            const int xLeft_zTop_Adjust = 8;
            const int xRight_zTop_Adjust = 9;

            bool result;
            double xLeft = 0.0, xRight = 0.0, zTop = 0.0, zBottom = 0.0;
            int adjust, nx = 0, nz = 0;
            double dx = 0.0, dz = 0.0, prec;

            // A centre within 1e-4 of a grid bound counts as lying on that edge.
            prec = 1e-4;
            adjust = 0;
            result = true;
            // Reads the bounds of the grid chosen by AIsActive and the active side, so the same
            // edge tests serve both grids.
            this.DetermineGridPoints(ref xRight, ref xLeft, ref zTop, ref zBottom, AIsActive, ref nx, ref nz);
            #region Determine if the point needs to be adjusted and from what direction

            // The X tests come first; if the grid has no width both match and the right edge wins
            // because it is tested second.
            if (Math.Abs(AXCentre - xLeft) < prec)
            {
                adjust = xLeft_Adjust;
            }
            if (Math.Abs(AXCentre - xRight) < prec)
            {
                adjust = xRight_Adjust;
            }
            // A Z match combines with an earlier X match into a corner code; any X match other
            // than the left one is the right one here. Example: right edge and bottom edge give
            // code 7.
            if (Math.Abs(AZCentre - zBottom) < prec)
            {
                if (adjust == 0)
                {
                    adjust = zBottom_Adjust;
                }
                else
                    if (adjust == xLeft_Adjust)
                {
                    adjust = xLeft_zBottom_Adjust;
                }
                else
                {
                    adjust = xRight_zBottom_Adjust;
                }
            }
            if (Math.Abs(AZCentre - zTop) < prec)
            {
                if (adjust == 0)
                {
                    adjust = zTop_Adjust;
                }
                else
                    if (adjust == xLeft_Adjust)
                {
                    adjust = xLeft_zTop_Adjust;
                }
                else
                {
                    adjust = xRight_zTop_Adjust;
                }
            }
            #endregion
            // A minimum inside the grid needs no move, so false is returned and the grid is left
            // as it is.
            if (adjust == 0)
            {
                result = false;
            }
            if (result)
            {
                // One grid step in each direction; a count of 0 would divide by zero, and
                // SearchForMinimum calls this only after checking interval counts of at least 2.
                dx = Math.Abs(xRight - xLeft) / nx;
                dz = Math.Abs(zTop - zBottom) / nz;

                // adjust left side X-Coordinaten
                if ((adjust == xLeft_Adjust) || (adjust == xLeft_zBottom_Adjust) || (adjust == xLeft_zTop_Adjust))
                {
                    // Shifting by nx - 1 steps puts the old edge point one step inside the new
                    // grid. Example: xLeft 10, xRight 18, nx 4 and dx 2 with a minimum at 10 give
                    // a new range of 4..12, in which 10 is the second point from the right.
                    xLeft = xLeft - (nx - 1) * dx;
                    xRight = xRight - (nx - 1) * dx;
                }
                if ((adjust == xRight_Adjust) || (adjust == xRight_zBottom_Adjust) || (adjust == xRight_zTop_Adjust))
                {
                    // Example: the same grid with the minimum at 18 gives 16..24, so 18 becomes
                    // the second point from the left and the old points 16 and 18 lie in the new
                    // grid.
                    xLeft = xLeft + (nx - 1) * dx;
                    xRight = xRight + (nx - 1) * dx;
                }
                if ((adjust == zBottom_Adjust) || (adjust == xLeft_zBottom_Adjust) || (adjust == xRight_zBottom_Adjust))
                {
                    // Z moves the same way: a minimum on the bottom edge lowers the grid by nz - 1
                    // steps, one on the top edge raises it.
                    zTop = zTop - (nz - 1) * dz;
                    zBottom = zBottom - (nz - 1) * dz;
                }
                if ((adjust == zTop_Adjust) || (adjust == xLeft_zTop_Adjust) || (adjust == xRight_zTop_Adjust))
                {
                    zTop = zTop + (nz - 1) * dz;
                    zBottom = zBottom + (nz - 1) * dz;
                }
                // Only the bounds are written back; the interval counts stay, so the moved grid
                // keeps its number of points and its step.
                this.ResetGridPoints(xRight, xLeft, zTop, zBottom,
                  AIsActive);
            } // if
            return result;
        }

        /// <summary>
        /// Search the minimum strength factor in the ProductStructure
        /// </summary>
        /// <param name="AAutoGridMoves">Count of gridmoves so far to find global minimum</param>
        /// <param name="AMinResult">Minimal stability factor found with location of slip plane</param>
        /// <returns>true if autogrid found new values</returns>
        private bool SearchForMinimum(ref int AAutoGridMoves, ref TMinimumResultData[] AMinResult)
        {
            bool SearchForMinimum;
            // The move counter rises on every call, even when nothing moves, and
            // CalculateAllSlidePlanes compares it with the maximum only after this returns.
            AAutoGridMoves = AAutoGridMoves + 1;
            SearchForMinimum = true;
            bool XActiveGridOK, XPassiveGridOK;
            XActiveGridOK = true;
            XPassiveGridOK = true;
            // A grid needs at least 2 intervals in both X and Z to be moved, because AdjustCentre
            // shifts by the interval count minus one steps; with 1 interval the shift would be
            // zero.
            if ((FLocalSlipData.XIntervalCount < 2) || (FLocalSlipData.ZIntervalCount < 2))
            {
                XActiveGridOK = false;
            }
            if ((FLocalSlipData.XIntervalCountPassive < 2) || (FLocalSlipData.ZIntervalCountPassive < 2))
            {
                XPassiveGridOK = false;
            }
            if (XActiveGridOK || XPassiveGridOK)
            {
                bool adjusted = false, adjustedA = false;
                bool adjustedActive;
                //
                // Check if the best factor is the extremum of surface area
                // In that case: no search is necessary
                //
                if (Math.Abs(AMinResult[0].FStability - 9999.999) < 1.0e-9)
                {
                    SearchForMinimum = false;
                }
                if (SearchForMinimum)
                {
                    if (XActiveGridOK)
                    {
                        // adjusted records whether the active grid moved and adjustedA whether the
                        // passive grid moved; both are passed to FilldataFromOldCenterpoints.
                        adjustedActive = this.AdjustCentre(AMinResult[0].XActive, AMinResult[0].ZActive, true);
                        adjusted = adjustedActive;
                        SearchForMinimum = adjustedActive;
                    }
                    if (XPassiveGridOK)
                    {
                        adjustedA = this.AdjustCentre(AMinResult[0].XPassive, AMinResult[0].ZPassive, false);
                        // The search goes on if either grid moved.
                        SearchForMinimum = SearchForMinimum || adjustedA;
                    }

                    if (SearchForMinimum)
                    {
                        // The old active centre points are copied into a separate list before
                        // CreateUpliftSlidePlanes replaces FActiveCentrePoints, so
                        // FilldataFromOldCenterpoints can still read them after the rebuild.
                        List<TUpliftActiveCentrePoint> lListActive = new List<TUpliftActiveCentrePoint>();
                        lListActive.Clear();
                        lListActive.AddRange(FActiveCentrePoints.ActiveCenterpoints);
                        this.CreateUpliftSlidePlanes();
                        FActiveCentrePoints.FilldataFromOldCenterpoints(lListActive, adjusted, adjustedA);
                    }
                } // end if	
            }
            else
            {
                // Neither grid has enough intervals to be moved, so the search ends.
                SearchForMinimum = false;
            }
            return SearchForMinimum;
        }

        /// <summary>
        /// Calculate all uplift spencer plane in the product structure
        /// </summary>
        /// <param name="AMinResult"></param>
        private void CalculateUpliftSpencerPlanes(ref TMinimumResultData[] AMinResult)
        {
            int i = 0;
            int xPassiveCenterCount = 0;
            int activeCenterCount = 0;
            int zPassiveCenterCount = 0;
            int tangentCount = 0;
            int zoneNr;

            TSpencerPlane calculationSlidePlane = null;
            TCentrePoint centrePoint;
            bool horizontalZone1B = false;
            double activeCenterPointX;
            double activeCenterPointZ;
            double activeCenterPointZLevel = 0.0;
            double passiveCenterPointX = 0.0;
            double passiveCenterPointZ = 0.0;
            double alfa = 0.0;
            double localStabilityFactor = 0.0;
            int indexZone = 0;
            int indexZone4a_4b = 0;
            bool djusted = false;
            double[] extrVal = null;

            djusted = false;
            // Walks every active centre, every passive centre under it and every tangent circle;
            // here xPassiveCenterCount indexes the passive centres and zoneNr indexes the circles.
            activeCenterCount = FActiveCentrePoints.ActiveCenterpoints.Count;
            for (i = 0; i < activeCenterCount; i++)
            {
                zPassiveCenterCount = FActiveCentrePoints.ActiveCenterpoints[i].PassiveGid.ArrayOfCentrePoints.Count;
                for (xPassiveCenterCount = 0; xPassiveCenterCount < zPassiveCenterCount; xPassiveCenterCount++)
                {
                    centrePoint = FActiveCentrePoints.ActiveCenterpoints[i].PassiveGid.ArrayOfCentrePoints[xPassiveCenterCount];
                    tangentCount = centrePoint.circles.Count;
                    for (zoneNr = 0; zoneNr < tangentCount; zoneNr++)
                    {
                        // A circle with any message is skipped, so a circle already marked as
                        // calculated is not evaluated again.
                        if (centrePoint.circles[zoneNr].CircleMessage != "")
                        {
                            continue;
                        }
                        calculationSlidePlane = new TSpencerPlane();
                        calculationSlidePlane.InterfaceData = FInterfaceData;
                        calculationSlidePlane.XActiveCentre = FActiveCentrePoints.ActiveCenterpoints[i].XMidActive;
                        calculationSlidePlane.ZActiveCentre = FActiveCentrePoints.ActiveCenterpoints[i].ZMidActive;
                        calculationSlidePlane.XPassiveCentre = centrePoint.XMid;
                        calculationSlidePlane.ZPassiveCentre = centrePoint.ZMid;
                        calculationSlidePlane.ZTangent = centrePoint.circles[zoneNr].ZTangent;
                        // The factor is stored on the circle whatever its value; only positive
                        // factors count as minima below.
                        localStabilityFactor = calculationSlidePlane.SafetyFactor;
                        centrePoint.circles[zoneNr].FStability = localStabilityFactor;
                        // The slice array followed by the factor goes to DoSetValues. Example: n
                        // slice values give an array of n + 1 with the factor in the last
                        // position.
                        double[] v = calculationSlidePlane.GetSliceArray();
                        extrVal = new double[v.Length + 1];
                        v.CopyTo(extrVal, 0);
                        extrVal[extrVal.Length - 1] = localStabilityFactor;

                        if (DoSetValues != null)
                        {
                            DoSetValues("UpliftSpencer", extrVal);
                        }

                        // Only a positive factor marks the circle as calculated; otherwise its
                        // message stays empty and the circle is not skipped if these circles are
                        // evaluated again.
                        if (localStabilityFactor > 0.0)
                        {
                            centrePoint.circles[zoneNr].CircleMessage = "Calculated" + centrePoint.circles[zoneNr].CircleMessage;
                        }
                        if (FInterfaceData.ModelData.HasZonePlot)
                        {
                            activeCenterPointX = calculationSlidePlane.XActiveCentre;
                            activeCenterPointZ = calculationSlidePlane.ZActiveCentre;
                            // The level passed to the zone lookup is the active centre minus the
                            // tangent level, the same value AddMinimumSlipPlane stores as the
                            // Spencer radius.
                            activeCenterPointZLevel = activeCenterPointZ - calculationSlidePlane.ZTangent;
                            // Which surface X and Z are passed depends on the stability side
                            // recorded in the zone data.
                            if (FInterfaceData.ZoneData.StabilitySide == TStabilitySideSet.LeftSide)
                            {
                                passiveCenterPointX = calculationSlidePlane.XRightSurface;
                                passiveCenterPointZ = calculationSlidePlane.ZLeftSurface;
                            }
                            else
                            {
                                passiveCenterPointX = calculationSlidePlane.XLeftSurface;
                                passiveCenterPointZ = calculationSlidePlane.ZRightSurface;
                            }
                            // GetZoneNr fills by reference a main zone index, a second index, an
                            // angle and a flag; only the two indices are used in this loop.
                            FZone.GetZoneNr(djusted, activeCenterPointX, activeCenterPointZ, activeCenterPointZLevel,
                              localStabilityFactor, passiveCenterPointX,
                              ref alfa, ref indexZone, ref indexZone4a_4b, passiveCenterPointZ,
                              ref horizontalZone1B);
                            // A zone minimum is replaced only by a lower positive factor; since
                            // entries start at 9999.999, the first positive factor below that
                            // fills an empty zone.
                            if ((localStabilityFactor > 0.0) && (localStabilityFactor < AMinResult[indexZone].FStability))
                            {
                                AMinResult[indexZone].XActive = calculationSlidePlane.XActiveCentre;
                                AMinResult[indexZone].ZActive = calculationSlidePlane.ZActiveCentre;
                                AMinResult[indexZone].ZTangent = calculationSlidePlane.ZTangent;
                                AMinResult[indexZone].XPassive = calculationSlidePlane.XPassiveCentre;
                                AMinResult[indexZone].ZPassive = calculationSlidePlane.ZPassiveCentre;
                                AMinResult[indexZone].XLeft = calculationSlidePlane.XLeftSurface;
                                AMinResult[indexZone].XRight = calculationSlidePlane.XRightSurface;
                                AMinResult[indexZone].FStability = localStabilityFactor;
                                double[] v1 = new double[AMinResult.Length + 1];
                                v1[AMinResult.Length - 1] = localStabilityFactor;

                                if (DoSetValues != null)
                                {
                                    DoSetValues("UpliftSpencer", v1);
                                }
                            }
                            // The second index gets its own entry and minimum, and is used only
                            // when it is above cz4Remolding.
                            if ((indexZone4a_4b > (int)TCalculatedZones.cz4Remolding) && (localStabilityFactor > 0.0) && (localStabilityFactor < AMinResult[indexZone4a_4b].FStability))
                            {
                                AMinResult[indexZone4a_4b].XActive = calculationSlidePlane.XActiveCentre;
                                AMinResult[indexZone4a_4b].ZActive = calculationSlidePlane.ZActiveCentre;
                                AMinResult[indexZone4a_4b].ZTangent = calculationSlidePlane.ZTangent;
                                AMinResult[indexZone4a_4b].XPassive = calculationSlidePlane.XPassiveCentre;
                                AMinResult[indexZone4a_4b].ZPassive = calculationSlidePlane.ZPassiveCentre;
                                AMinResult[indexZone4a_4b].XLeft = calculationSlidePlane.XLeftSurface;
                                AMinResult[indexZone4a_4b].XRight = calculationSlidePlane.XRightSurface;
                                AMinResult[indexZone4a_4b].FStability = localStabilityFactor;
                                double[] v1 = new double[AMinResult.Length + 1];
                                v1[AMinResult.Length - 1] = localStabilityFactor;

                                if (DoSetValues != null)
                                {
                                    DoSetValues("UpliftSpencer", v1);
                                }
                            }
                        }
                        // Entry 0 holds the overall minimum with or without a zone plot; its
                        // ZoneNr is this plane's zone index, which stays at its starting 0 when
                        // there is no zone plot.
                        if ((localStabilityFactor > 0.0) && (localStabilityFactor < AMinResult[0].FStability))
                        {
                            AMinResult[0].XActive = calculationSlidePlane.XActiveCentre;
                            AMinResult[0].ZActive = calculationSlidePlane.ZActiveCentre;
                            AMinResult[0].ZTangent = calculationSlidePlane.ZTangent;
                            AMinResult[0].XPassive = calculationSlidePlane.XPassiveCentre;
                            AMinResult[0].ZPassive = calculationSlidePlane.ZPassiveCentre;
                            AMinResult[0].XLeft = calculationSlidePlane.XLeftSurface;
                            AMinResult[0].XRight = calculationSlidePlane.XRightSurface;
                            AMinResult[0].FStability = localStabilityFactor;
                            AMinResult[0].ZoneNr = indexZone;
                        }
                    } // next zTangent
                } // next Passive
                // Progress is the fraction of active centres done. Example: after the third of 12
                // centres DoProgress receives 0.25.
                if (DoProgress != null)
                {
                    DoProgress(Convert.ToDouble(i + 1) / Convert.ToDouble(activeCenterCount));
                }
            } // nxt active
        }

        /// <summary>
        /// Calculate all uplift plane in the product structure
        /// </summary>
        /// <param name="AMinResult"></param>
        private void CalculateUpliftplanes(ref TMinimumResultData[] AMinResult)
        {
            double Result;
            int USubScript4 = 0;
            int AXPassiveCenterCount = 0;
            int AActiveCenterCount = 0;
            int AZPassiveCenterCount = 0;
            int ATangentCount = 0;
            int i;
            TUpliftPlane calculationUpliftPlane;
            double[] extrVal;
            TCentrePoint passiveCenterPoint;

            bool horizontalZone1B = false;
            double Alfa = 0.0;
            double activeCenterPointX;
            double activeCenterPointZ;
            double activeCenterPointZLevel = 0.0;
            double passiveCenterPointX = 0.0;
            double passiveCenterPointZ = 0.0;
            int indexZone = 0;
            int indexZone4a_4b = 0;
            bool adjust = false;

            adjust = false;
            indexZone4a_4b = 0;
            AActiveCenterCount = FActiveCentrePoints.ActiveCenterpoints.Count;
            for (USubScript4 = 0; USubScript4 < AActiveCenterCount; USubScript4++)
            {
                AZPassiveCenterCount = FActiveCentrePoints.ActiveCenterpoints[USubScript4].PassiveGid.ArrayOfCentrePoints.Count;
                for (AXPassiveCenterCount = 0; AXPassiveCenterCount < AZPassiveCenterCount; AXPassiveCenterCount++)
                {
                    passiveCenterPoint = FActiveCentrePoints.ActiveCenterpoints[USubScript4].PassiveGid.ArrayOfCentrePoints[AXPassiveCenterCount];

                    ATangentCount = passiveCenterPoint.circles.Count;
                    for (i = 0; i < ATangentCount; i++)
                    {
                        // Circles with a message were evaluated before or reported a note, and are
                        // not evaluated again.
                        if (passiveCenterPoint.circles[i].CircleMessage != "")
                        {
                            continue;
                        }
                        calculationUpliftPlane = new TUpliftPlane();
                        try
                        {
                            calculationUpliftPlane.InterfaceData = FInterfaceData;
                            calculationUpliftPlane.XActiveCentre = FActiveCentrePoints.ActiveCenterpoints[USubScript4].XMidActive;
                            calculationUpliftPlane.ZActiveCentre = FActiveCentrePoints.ActiveCenterpoints[USubScript4].ZMidActive;
                            calculationUpliftPlane.XPassiveCentre = passiveCenterPoint.XMid;
                            calculationUpliftPlane.ZPassiveCentre = passiveCenterPoint.ZMid;
                            calculationUpliftPlane.ZTangent = passiveCenterPoint.circles[i].ZTangent;
                            // Unlike the Spencer loop, the surface X values held by the circle are
                            // handed to the plane before it is evaluated.
                            calculationUpliftPlane.XLeftSurface = passiveCenterPoint.circles[i].XLeft;
                            calculationUpliftPlane.XRightSurface = passiveCenterPoint.circles[i].XRight;
                            Result = calculationUpliftPlane.SafetyFactor;
                            passiveCenterPoint.circles[i].FStability = Result;
                            // The plane's ErrorNote becomes the circle's message, so a plane that
                            // reports a note is skipped in later passes over these circles even
                            // though its factor is not counted.
                            passiveCenterPoint.circles[i].CircleMessage = calculationUpliftPlane.ErrorNote;
                        }
                        catch (Exception internalException)
                        {
                            Debug.WriteLine(internalException.Message);
                            throw internalException;
                        }
                        // Only factors between 0 and 9998.999 count and mark the circle as
                        // calculated; anything at or above the threshold is treated like the
                        // no-plane sentinel.
                        if ((Result > 0.0) && (Result < 9998.999))
                        {
                            passiveCenterPoint.circles[i].CircleMessage = "Calculated" + passiveCenterPoint.circles[i].CircleMessage;
                            if (FInterfaceData.ModelData.HasZonePlot)
                            {
                                activeCenterPointX = calculationUpliftPlane.XActiveCentre;
                                activeCenterPointZ = calculationUpliftPlane.ZActiveCentre;
                                // The active centre minus the tangent level is passed as the level
                                // for the zone lookup.
                                activeCenterPointZLevel = calculationUpliftPlane.ZActiveCentre -
                                  calculationUpliftPlane.ZTangent;
                                if (FInterfaceData.ZoneData.StabilitySide == TStabilitySideSet.LeftSide)
                                {
                                    passiveCenterPointX = calculationUpliftPlane.XRightSurface;
                                    passiveCenterPointZ = calculationUpliftPlane.ZLeftSurface;
                                }
                                else
                                {
                                    passiveCenterPointX = calculationUpliftPlane.XLeftSurface;
                                    passiveCenterPointZ = calculationUpliftPlane.ZRightSurface;
                                }
                                FZone.GetZoneNr(adjust, activeCenterPointX, activeCenterPointZ,
                                  activeCenterPointZLevel, Result, passiveCenterPointX,
                                  ref Alfa, ref indexZone, ref indexZone4a_4b, passiveCenterPointZ, ref horizontalZone1B);
                                // A change of zone is considered only for zones above
                                // cz2RemoldingUserThin when GetZoneNr sets horizontalZone1B, and
                                // then only for cz3RemoldingCritical and cz4Remolding.
                                if ((indexZone > (int)TCalculatedZones.cz2RemoldingUserThin) && (horizontalZone1B))
                                {
                                    if ((indexZone == (int)TCalculatedZones.cz3RemoldingCritical) ||
                                      (indexZone == (int)TCalculatedZones.cz4Remolding))
                                    {
                                        bool zoneIsSafe = false;
                                        // Each of the two zones has its own required factor:
                                        // SafetyZone1a for cz3RemoldingCritical and SafetyZone1b
                                        // for cz4Remolding.
                                        if (indexZone == (int)TCalculatedZones.cz3RemoldingCritical)
                                        {
                                            zoneIsSafe = Result >= InterfaceData.ZoneData.SafetyZone1a;
                                        }
                                        if (indexZone == (int)TCalculatedZones.cz4Remolding)
                                        {
                                            zoneIsSafe = Result >= InterfaceData.ZoneData.SafetyZone1b;
                                        }


                                        if (!zoneIsSafe)
                                        {
                                            // A rotated factor is computed only for a non-zero
                                            // angle; the plane receives the angle and both
                                            // reduction factors before RotateSafetyFactor is read.
                                            if (Math.Abs(Alfa) > 1e-09)
                                            {
                                                calculationUpliftPlane.Angle = Alfa;
                                                calculationUpliftPlane.RemoldFactor = FInterfaceData.ZoneData.RemoldingReductionFactor;
                                                calculationUpliftPlane.SchemaFactor = FInterfaceData.ZoneData.SchematizationReductionFactor;
                                                Double Rotate = calculationUpliftPlane.RotateSafetyFactor;
                                                // A rotated factor below the requirement moves the
                                                // plane from cz3RemoldingCritical to
                                                // cz1CriticalCylinder, or from cz4Remolding to
                                                // cz2RemoldingUserThin. Result is not replaced, so
                                                // the unrotated factor is stored in the new zone.
                                                // Example: SafetyZone1a 1.2, Result 1.1 and Rotate
                                                // 1.05 put the plane in cz1CriticalCylinder with
                                                // factor 1.1.
                                                if (indexZone == (int)TCalculatedZones.cz3RemoldingCritical &&
                                                  Rotate < InterfaceData.ZoneData.SafetyZone1a)
                                                {
                                                    indexZone = (int)TCalculatedZones.cz1CriticalCylinder;
                                                }
                                                if (indexZone == (int)TCalculatedZones.cz4Remolding &&
                                                  Rotate < InterfaceData.ZoneData.SafetyZone1b)
                                                {
                                                    indexZone = (int)TCalculatedZones.cz2RemoldingUserThin;
                                                }

                                            } // Alfa<>0
                                        }//End ZoneIsSafe
                                    } // zone 3 or 4
                                } // zone > 2 and horizontal test
                                // No positive test is needed here, because Result was already
                                // checked to lie between 0 and 9998.999.
                                if (Result < AMinResult[indexZone].FStability)
                                {
                                    AMinResult[indexZone].XActive = calculationUpliftPlane.XActiveCentre;
                                    AMinResult[indexZone].ZActive = calculationUpliftPlane.ZActiveCentre;
                                    AMinResult[indexZone].ZTangent = calculationUpliftPlane.ZTangent;
                                    AMinResult[indexZone].XPassive = calculationUpliftPlane.XPassiveCentre;
                                    AMinResult[indexZone].ZPassive = calculationUpliftPlane.ZPassiveCentre;
                                    AMinResult[indexZone].XLeft = calculationUpliftPlane.XLeftSurface;
                                    AMinResult[indexZone].XRight = calculationUpliftPlane.XRightSurface;
                                    AMinResult[indexZone].FStability = Result;
                                }
                                // The second zone index gets its own minimum, used only when it is
                                // above cz4Remolding.
                                if ((indexZone4a_4b > (int)TCalculatedZones.cz4Remolding) &&
                                  (Result < AMinResult[indexZone4a_4b].FStability))
                                {
                                    AMinResult[indexZone4a_4b].XActive = calculationUpliftPlane.XActiveCentre;
                                    AMinResult[indexZone4a_4b].ZActive = calculationUpliftPlane.ZActiveCentre;
                                    AMinResult[indexZone4a_4b].ZTangent = calculationUpliftPlane.ZTangent;
                                    AMinResult[indexZone4a_4b].XPassive = calculationUpliftPlane.XPassiveCentre;
                                    AMinResult[indexZone4a_4b].ZPassive = calculationUpliftPlane.ZPassiveCentre;
                                    AMinResult[indexZone4a_4b].XLeft = calculationUpliftPlane.XLeftSurface;
                                    AMinResult[indexZone4a_4b].XRight = calculationUpliftPlane.XRightSurface;
                                    AMinResult[indexZone4a_4b].FStability = Result;
                                }
                            }
                            // The overall minimum is checked whether or not there is a zone plot,
                            // and ZoneNr records the zone after any change made above.
                            if (Result < AMinResult[0].FStability)
                            {
                                AMinResult[0].XActive = calculationUpliftPlane.XActiveCentre;
                                AMinResult[0].ZActive = calculationUpliftPlane.ZActiveCentre;
                                AMinResult[0].ZTangent = calculationUpliftPlane.ZTangent;
                                AMinResult[0].XPassive = calculationUpliftPlane.XPassiveCentre;
                                AMinResult[0].ZPassive = calculationUpliftPlane.ZPassiveCentre;
                                AMinResult[0].XLeft = calculationUpliftPlane.XLeftSurface;
                                AMinResult[0].XRight = calculationUpliftPlane.XRightSurface;
                                AMinResult[0].FStability = Result;
                                AMinResult[0].ZoneNr = indexZone;
                                // Only a new overall minimum is sent to DoSetValues here, as the
                                // slice array followed by the factor; the Spencer loop instead
                                // sends every evaluated plane.
                                double[] v1 = calculationUpliftPlane.GetSliceArray();
                                extrVal = new double[v1.Length + 1];
                                v1.CopyTo(extrVal, 0);
                                extrVal[extrVal.Length - 1] = Result;

                                if (DoSetValues != null)
                                {
                                    DoSetValues("Uplift", extrVal);
                                }

                            }
                        }
                    } // ZTangent
                } // PassiveCenter
                if (DoProgress != null)
                {
                    // Progress is the fraction of active centres done, reported once per active
                    // centre.
                    DoProgress(Convert.ToDouble(USubScript4 + 1) / Convert.ToDouble(AActiveCenterCount));
                }
            } // ActiveCenter
        }

        /// <summary>
        /// Store the minimal sliding plane
        /// </summary>
        /// <param name="AUpliftPlane">Uplift plane with a minimal strength</param>
        /// <param name="AZonenr">number of the zone</param>
        /// <param name="AStability">stability found</param>
        private void AddMinimumSlipPlane(TUpliftPlane AUpliftPlane, int AZonenr, double AStability)
        {
            // Copies the plane's slices, radii, moments and forces into a TUpliftResult and hands
            // it to FDumpData; AStability is stored as given, not read from the plane.
            TUpliftResult lRes;
            int i;
            int sliceCount;
            sliceCount = AUpliftPlane.NSlices;
            lRes = new TUpliftResult();
            lRes.SetSliceDimension(sliceCount);
            for (i = 0; i < sliceCount; i++)
            {
                // Each slice is copied through the Tslice constructor that takes the plane's
                // slice.
                lRes.Slices[i] = new Tslice(AUpliftPlane.GetSlice(i));
            }
            // The zone number comes from the caller; CalculationGA passes 0 and the grid path
            // passes the zone index.
            lRes.ZoneNr = AZonenr;
            lRes.CalcMethod = FInterfaceData.ModelData.CalcType;
            lRes.StabilityFactor = AStability;
            lRes.XCenterPoint = AUpliftPlane.XActiveCentre;
            lRes.ZCenterPoint = AUpliftPlane.ZActiveCentre;
            lRes.Radius = AUpliftPlane.ActiveRadius;
            lRes.XPassiveCentre = AUpliftPlane.XPassiveCentre;
            lRes.ZPassiveCentre = AUpliftPlane.ZPassiveCentre;
            lRes.PassiveRadius = AUpliftPlane.PassiveRadius;
            // Both the values with suffix 0 and the final values of the resisting moment and
            // forces are kept.
            lRes.ResistingMomUniterated = AUpliftPlane.ResistingMom0;
            lRes.ResistingMom = AUpliftPlane.ResistingMom;
            lRes.TextileMoment = AUpliftPlane.TextileMoment;
            lRes.DrivingMoment = AUpliftPlane.DrivingMoment;
            lRes.ActiveDMoment = AUpliftPlane.ActiveDMoment;
            lRes.PassiveDMoment = AUpliftPlane.PassiveDMoment;
            lRes.ActiveRMoment = AUpliftPlane.ActiveRMoment;
            lRes.PassiveRMoment = AUpliftPlane.PassiveRMoment;
            lRes.ActiveForce0 = AUpliftPlane.ActiveForce0;
            lRes.PassiveForce0 = AUpliftPlane.PassiveForce0;
            lRes.HorizontalForce0 = AUpliftPlane.HorForce0;
            lRes.ActiveForce = AUpliftPlane.ActiveForce;
            lRes.PassiveForce = AUpliftPlane.PassiveForce;
            lRes.HorizontalForce = AUpliftPlane.HorForce;
            FDumpData.AddMinimumUpliftCircle(lRes);
        }

        /// <summary>
        /// Dump the result after minimal calculation for verification
        /// </summary>
        /// <param name="AResultPlane">minimal strength slipping plane</param>
        private void DoDumpMinimumCircel(TUpliftResult AResultPlane)
        {
            int i = 0;
            int numberOfSlices = 0;
            StreamWriter sw;
            Tslice slice;

            numberOfSlices = AResultPlane.Slices.Length;
            sw = new StreamWriter(@"testVan.txt");
            sw.WriteLine("Slice| X-coor |  Y-bot |  Y-top |  Width | Angle  | Angle  |Arc.len.|Cohesion|");
            sw.WriteLine("     |   [m]  |   [m]  |   [m]  |   [m]  | bottom |  top   |   [m]  | [kN/m2]|");
            sw.WriteLine("-----|--------|--------|--------|--------|--------|--------|--------|--------|");

            for (i = 0; i < numberOfSlices; i++)
            {
                slice = AResultPlane.Slices[i];
                sw.WriteLine("{0,4:0} |{1,7:0.00} |{2,7:0.00} |{3,7:0.00} |{4,7:0.00} |{5,7:0.00} |{6,7:0.00} |{7,7:0.00} |{8,7:0.00} |", i + 1, slice.XMid, slice.ZBottomMid, slice.ZTopMid, slice.Width, slice.BottomAngle, slice.TopAngle, slice.ArcLength, slice.CohBottom);
            }
            sw.WriteLine("      " +
              "");
            sw.WriteLine("      " +
              "");
            sw.WriteLine("      " +
              "");
            sw.WriteLine("Slice|  Phi   | Sw surf| Fw hor.| Fw ver.| Weight | S-tot. | S-eff. |Sw-hydro|");
            sw.WriteLine("     | degree | [kN/m2]|  [kN]  |  [kN]  |   [kN] | [kN/m2]| [kN/m2]| [kN/m2]|");
            sw.WriteLine("-----|--------|--------|--------|--------|--------|--------|--------|--------|");
            for (i = 0; i < numberOfSlices; i++)
            {
                slice = AResultPlane.Slices[i];
                sw.WriteLine("{0,4:0} |{1,7:0.00} |{2,7:0.00} |{3,7:0.00} |{4,7:0.00} |{5,7:0.00} |{6,7:0.00} |{7,7:0.00} |{8,7:0.00} |", i + 1, slice.PhiBottom, slice.PoreOnSurface, slice.HPoreOnSurface, slice.VPoreOnSurface, slice.Weight, slice.TotalStress, slice.EffectiveStress, slice.HydrostaticPore);
            }
            sw.WriteLine("      " +
              "");
            sw.WriteLine("      " +
              "");
            sw.WriteLine("      " +
              "");
            sw.WriteLine("Slice| Sw-extr| Sw tot.|S shear |   Cu   |   Ko   | Sig-Vo'|Alf*SigB|Sig-Alfa|");
            sw.WriteLine("     | [kN/m2]| [kN/m2]| [kN/m2]| [kN/m2]|        | [kN/m2]| [kN/m2]|        |");
            sw.WriteLine("-----|--------|--------|--------|--------|--------|--------|--------|--------|");
            for (i = 0; i < numberOfSlices; i++)
            {
                slice = AResultPlane.Slices[i];
                sw.WriteLine("{0,4:0} |{1,7:0.00} |{2,7:0.00} |{3,7:0.00} |{4,7:0.00} |{5,7:0.00} |{6,7:0.00} |{7,7:0.00} |{8,7:0.00} |", i + 1, slice.ExcessPore, slice.TotalPore, slice.ShearStress, slice.Cu, slice.K0, slice.PreLoadStress, slice.LoadStress, slice.SigmaAlfa);
            }

            sw.Close();

        }

        /// <summary>
        /// Store the minimal sliding plane
        /// </summary>
        /// <param name="AUpliftPlane">Spencer plane with a minimal strength</param>
        /// <param name="AZonenr">number of the zone</param>
        /// <param name="AStability">stability found</param>
        private void AddMinimumSlipPlane(TSpencerPlane AUpliftPlane, int AZonenr, double AStability)
        {
            // Stores less than the uplift overload: slices, centres and radii, with no moments or
            // forces.
            TUpliftResult lRes;
            int lSliceIndex;
            int lNumberOfSlices;
            lNumberOfSlices = AUpliftPlane.NSlices;
            lRes = new TUpliftResult();
            lRes.SetSliceDimension(lNumberOfSlices);
            for (lSliceIndex = 0; lSliceIndex < lNumberOfSlices; lSliceIndex++)
            {
                lRes.Slices[lSliceIndex] = new Tslice(AUpliftPlane.GetSlice(lSliceIndex));
            }
            lRes.ZoneNr = AZonenr;
            lRes.CalcMethod = FInterfaceData.ModelData.CalcType;
            lRes.StabilityFactor = AStability;
            lRes.XCenterPoint = AUpliftPlane.XActiveCentre;
            lRes.ZCenterPoint = AUpliftPlane.ZActiveCentre;
            // The radius is the drop from the centre to the tangent level. Example: ZActiveCentre
            // 5 and ZTangent -3 give a radius of 8; the passive radius uses the same tangent
            // level.
            lRes.Radius = AUpliftPlane.ZActiveCentre - AUpliftPlane.ZTangent;
            lRes.XPassiveCentre = AUpliftPlane.XPassiveCentre;
            lRes.ZPassiveCentre = AUpliftPlane.ZPassiveCentre;
            lRes.PassiveRadius = AUpliftPlane.ZPassiveCentre - AUpliftPlane.ZTangent;
            FDumpData.AddMinimumUpliftCircle(lRes);
        }

        /// <summary>
        /// Recalculate values in order to store results
        /// </summary>
        /// <param name="AZoneIndex">Zone nr</param>
        /// <param name="AMinResult">result plane</param>
        private void RecalculateMinimalUpliftPlanes(int AZoneIndex, TMinimumResultData AMinResult)
        {
            TUpliftPlane CalculationUpliftPlane;

            // Rebuilds the stored minimum as a plane, including its surface X values, so the same
            // plane is evaluated again before storing.
            CalculationUpliftPlane = new TUpliftPlane();
            CalculationUpliftPlane.InterfaceData = FInterfaceData;
            CalculationUpliftPlane.XActiveCentre = AMinResult.XActive;
            CalculationUpliftPlane.ZActiveCentre = AMinResult.ZActive;
            CalculationUpliftPlane.XPassiveCentre = AMinResult.XPassive;
            CalculationUpliftPlane.ZPassiveCentre = AMinResult.ZPassive;
            CalculationUpliftPlane.ZTangent = AMinResult.ZTangent;
            CalculationUpliftPlane.XLeftSurface = AMinResult.XLeft;
            CalculationUpliftPlane.XRightSurface = AMinResult.XRight;
            double Result = CalculationUpliftPlane.SafetyFactor;
            if (FDumpMinimumPlane)
            {
                // The zone index from the caller is stored, not AMinResult.ZoneNr.
                AddMinimumSlipPlane(CalculationUpliftPlane, AZoneIndex, Result);
            }
        }

        /// <summary>
        /// Calculate probabilistic
        /// </summary>
        /// <param name="AMinResult"></param>
        private void CalculateProbabilisticPlane(TMinimumResultData AMinResult)
        {
            double reliabilityIndex;
            TUpliftPlane CalculationUpliftPlane;

            // Rebuilds the minimum plane the same way as RecalculateMinimalUpliftPlanes, then
            // reads ReliabilityIndex before taking ProbabilisticResutData for FDumpData; the index
            // itself is not kept.
            CalculationUpliftPlane = new TUpliftPlane();
            CalculationUpliftPlane.InterfaceData = FInterfaceData;
            CalculationUpliftPlane.XActiveCentre = AMinResult.XActive;
            CalculationUpliftPlane.ZActiveCentre = AMinResult.ZActive;
            CalculationUpliftPlane.XPassiveCentre = AMinResult.XPassive;
            CalculationUpliftPlane.ZPassiveCentre = AMinResult.ZPassive;
            CalculationUpliftPlane.ZTangent = AMinResult.ZTangent;
            CalculationUpliftPlane.XLeftSurface = AMinResult.XLeft;
            CalculationUpliftPlane.XRightSurface = AMinResult.XRight;

            reliabilityIndex = CalculationUpliftPlane.ReliabilityIndex;
            TprobabilisticData data = CalculationUpliftPlane.ProbabilisticResutData;
            FDumpData.AddProbabilisticData(data);
        }

        /// <summary>
        /// Recalculate values in order to store results
        /// </summary>
        /// <param name="AMinResult">result plane</param>
        private void RecalculateMinimalUpliftSpencerPlanes(TMinimumResultData AMinResult)
        {
            try
            {
                TSpencerPlane CalculationUpliftPlane;

                // This takes no zone index; the stored zone is AMinResult.ZoneNr, which for entry
                // 0 is the zone of the overall minimum and for entries 1 to 6 their own index.
                CalculationUpliftPlane = new TSpencerPlane();
                CalculationUpliftPlane.InterfaceData = FInterfaceData;
                CalculationUpliftPlane.XActiveCentre = AMinResult.XActive;
                CalculationUpliftPlane.ZActiveCentre = AMinResult.ZActive;
                CalculationUpliftPlane.XPassiveCentre = AMinResult.XPassive;
                CalculationUpliftPlane.ZPassiveCentre = AMinResult.ZPassive;
                CalculationUpliftPlane.ZTangent = AMinResult.ZTangent;
                CalculationUpliftPlane.XLeftSurface = AMinResult.XLeft;
                CalculationUpliftPlane.XRightSurface = AMinResult.XRight;
                double Result = CalculationUpliftPlane.SafetyFactor;
                if (FDumpMinimumPlane)
                {
                    AddMinimumSlipPlane(CalculationUpliftPlane, AMinResult.ZoneNr, Result);
                }
            }
            catch (Exception internalException)
            {
                Debug.WriteLine(internalException.Message);
                throw internalException;
            }
        }

        /// <summary>
        /// Recalculate values in order to recalculate
        /// </summary>
        /// <param name="AZoneIndex">Zone nr</param>
        /// <param name="AMinResult">result plane</param>
        private void RecalculateMinimalSlipPlane(int AZoneIndex, TMinimumResultData AMinResult)
        {

            // The calculation type picks the plane class, matching the choice made in
            // CalculatePlanes.
            if (FInterfaceData.ModelData.CalcType == TCalculationTypeSet.csLiftSpencer)
            {
                RecalculateMinimalUpliftSpencerPlanes(AMinResult);
            }
            else
            {
                RecalculateMinimalUpliftPlanes(AZoneIndex, AMinResult);
            }
        }

        /// <summary>
        /// Switch the active and passive centrepoints
        /// </summary>
        /// <param name="AMinResult"></param>
        private void SwitchCenterPoints(ref TMinimumResultData AMinResult)
        {
            double hDouble;
            // Only the X and Z of the two centres are swapped; tangent level and surface X values
            // stay as they are.
            hDouble = AMinResult.XPassive;
            AMinResult.XPassive = AMinResult.XActive;
            AMinResult.XActive = hDouble;
            hDouble = AMinResult.ZPassive;
            AMinResult.ZPassive = AMinResult.ZActive;
            AMinResult.ZActive = hDouble;
        }

        /// <summary>
        /// Swap active and passive centerpoints to make sure the effect on the structure is underneth the whole structure.
        /// </summary>
        /// <param name="AMinResult"></param>
        private void AdjustCentrePoints(ref TMinimumResultData[] AMinResult)
        {
            // Runs over all seven entries. Afterwards, with the left side active XActive is at
            // most XPassive, otherwise at least. Example: left side active with XActive 30 and
            // XPassive 12 becomes XActive 12 and XPassive 30.
            for (int i = AMinResult.GetLowerBound(0); i <= AMinResult.GetUpperBound(0); i++)
            {
                if (FInterfaceData.ModelData.LeftSideIsActive)
                {
                    if (AMinResult[i].XActive > AMinResult[i].XPassive)
                    {
                        SwitchCenterPoints(ref AMinResult[i]);
                    }
                }
                else
                    if (AMinResult[i].XActive < AMinResult[i].XPassive)
                {
                    SwitchCenterPoints(ref AMinResult[i]);
                }
            }
        }

        /// <summary>
        /// Calculate all plane in the product structure
        /// </summary>
        /// <param name="AMinResult"></param>
        private void CalculatePlanes(ref TMinimumResultData[] AMinResult)
        {
            // Every evaluation pass goes through here, so the centre ordering from
            // AdjustCentrePoints holds after each pass, including those in the grid-moving loop
            // and the refinement.
            if (FInterfaceData.ModelData.CalcType == TCalculationTypeSet.csLiftSpencer)
            {
                this.CalculateUpliftSpencerPlanes(ref AMinResult);
            }
            else
            {
                this.CalculateUpliftplanes(ref AMinResult);
            }
            AdjustCentrePoints(ref AMinResult);
        }

        /// <summary>
        /// determines if a refinement is allowed
        /// </summary>
        /// <returns></returns>
        private bool IsRefinementAllowed()
        {
            // Reads the input grid in FInterfaceData.SlipCircleData, not the working copy:
            // refinement is allowed when either grid was given positive X and Z interval counts.
            return ((FInterfaceData.SlipCircleData.XIntervalCount > 0) && (FInterfaceData.SlipCircleData.ZIntervalCount
              > 0)) || ((FInterfaceData.SlipCircleData.XIntervalCountPassive > 0) &&
              (FInterfaceData.SlipCircleData.ZIntervalCountPassive > 0));
        }

        /// <summary>
        /// Half a grid step in each direction of both working grids, or 0 for a direction with no
        /// intervals. Example: XLeftCenterPoint 10, XRightCenterPoint 18 and XIntervalCount 4 give
        /// a step of 2 and DeltaX 1.
        /// </summary>
        private void DetermineDeltas(ref TDeltaRecord deltas)
        {
            // Math.Abs makes the half step independent of which bound is larger.
            deltas.DeltaX = (FLocalSlipData.XIntervalCount <= 0) ? 0 : 0.5 * Math.Abs(FLocalSlipData.XLeftCenterPoint - FLocalSlipData.XRightCenterPoint) / FLocalSlipData.XIntervalCount;
            deltas.DeltaZ = (FLocalSlipData.ZIntervalCount <= 0) ? 0 : 0.5 * Math.Abs(FLocalSlipData.ZTopCenterPoint - FLocalSlipData.ZBottomCenterPoint) / FLocalSlipData.ZIntervalCount;
            deltas.DeltaXpassive = (FLocalSlipData.XIntervalCountPassive <= 0) ? 0 : 0.5 * Math.Abs(FLocalSlipData.XLeftCenterPointPassive - FLocalSlipData.XRightCenterPointPassive) / FLocalSlipData.XIntervalCountPassive;
            deltas.DeltaZpassive = (FLocalSlipData.ZIntervalCountPassive <= 0) ? 0 : 0.5 * Math.Abs(FLocalSlipData.ZTopCenterPointPassive - FLocalSlipData.ZBottomCenterPointPassive) / FLocalSlipData.ZIntervalCountPassive;
        }

        /// <summary>
        /// Replaces both working grids with small grids centred on one zone's minimum: two
        /// intervals each way, so three points at the centre and half a step either side. Example:
        /// XActive 14 and DeltaX 1 give 13, 14 and 15.
        /// </summary>
        private void CreateRefinementLocalSlipData(TMinimumResultData AMinZoneResult, TDeltaRecord Adeltas)
        {
            double xActive, zActive, xPassive, zPassive;

            xActive = AMinZoneResult.XActive;
            zActive = AMinZoneResult.ZActive;
            xPassive = AMinZoneResult.XPassive;
            zPassive = AMinZoneResult.ZPassive;
            FLocalSlipData.XLeftCenterPoint = xActive - Adeltas.DeltaX;
            FLocalSlipData.XRightCenterPoint = xActive + Adeltas.DeltaX;
            // Setting the counts to 2 stays in the working data after refinement;
            // CreateNewZone1Stramien copies the input counts back before a second pass.
            FLocalSlipData.XIntervalCount = 2;
            FLocalSlipData.ZBottomCenterPoint = zActive - Adeltas.DeltaZ;
            FLocalSlipData.ZTopCenterPoint = zActive + Adeltas.DeltaZ;
            FLocalSlipData.ZIntervalCount = 2;
            FLocalSlipData.XLeftCenterPointPassive = xPassive - Adeltas.DeltaXpassive;
            FLocalSlipData.XRightCenterPointPassive = xPassive + Adeltas.DeltaXpassive;
            FLocalSlipData.XIntervalCountPassive = 2;
            FLocalSlipData.ZBottomCenterPointPassive = zPassive - Adeltas.DeltaZpassive;
            FLocalSlipData.ZTopCenterPointPassive = zPassive + Adeltas.DeltaZpassive;
            FLocalSlipData.ZIntervalCountPassive = 2;
        }

        /// <summary>
        /// Calculate minimum strength and move gridpoint if a new minimum if found in the edge.
        /// If a refinement is possible calculate the refinement around all zones marked.
        /// </summary>
        /// <param name="LMinResult"></param>
        /// <param name="LAutoGridMoves"></param>
        /// <param name="LMaxAutoGridMoves"></param>
        /// <param name="Ldeltas"></param>
        /// <param name="LZoneEnd"></param>
        private void CalculateAllSlidePlanes(TMinimumResultData[] LMinResult, ref int LAutoGridMoves, int LMaxAutoGridMoves, TDeltaRecord Ldeltas, int LZoneEnd)
        {
            int zoneNr;
            try
            {
                // First evaluation of the grid currently in FActiveCentrePoints, which the caller
                // must have built.
                this.CalculatePlanes(ref LMinResult);
            }
            catch (Exception internalException)
            {
                Debug.WriteLine(internalException.Message);
                throw internalException;
            }
            // Grid moving runs only when the option is on; otherwise the first pass goes straight
            // to refinement.
            if (FInterfaceData.CalculationOptions.IsGridMoved)
            {
                // SearchForMinimum runs before the limit check, so it raises the counter and may
                // rebuild the grid even on the call where the limit is then reached, and that grid
                // is not evaluated. Example: with a maximum of 3, passes follow the first and
                // second moves, and the third move ends the loop.
                while (this.SearchForMinimum(ref LAutoGridMoves, ref LMinResult) &&
                  (LMaxAutoGridMoves > LAutoGridMoves))
                {
                    this.CalculatePlanes(ref LMinResult);
                }
            }
            // Refinement is skipped when neither input grid has intervals in both directions.
            if (this.IsRefinementAllowed())
            {
                // The half steps are taken once from the working grid as it stands after moving,
                // before the loop overwrites its interval counts, so every zone is refined with
                // the same half steps.
                this.DetermineDeltas(ref Ldeltas);
                for (zoneNr = 0; zoneNr < LZoneEnd; zoneNr++)
                {
                    // Zones still at the sentinel have no plane to refine around.
                    if (LMinResult[zoneNr].FStability >= 9998.999)
                    {
                        continue;
                    }
                    // Each zone's refinement replaces the working grid, and CalculatePlanes
                    // updates the whole array, so a refined plane can also lower other zones'
                    // minima and entry 0; the array is shared with the caller, so these updates
                    // reach it.
                    this.CreateRefinementLocalSlipData(LMinResult[zoneNr], Ldeltas);
                    this.CreateUpliftSlidePlanes();
                    this.CalculatePlanes(ref LMinResult);
                }
            }
        }

        #endregion
    }
}
