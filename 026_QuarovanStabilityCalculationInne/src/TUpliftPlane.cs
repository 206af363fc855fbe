/*
 * Computes the safety factor of an uplift slip plane made of two circular arcs, one around the
 * active and one around the passive centre, joined by a straight horizontal segment at ZTangent. A
 * run first sorts the two centres into left and right. It then validates the plane against the
 * surface line, forbidden lines and centre positions, divides it into slices and finds the slices
 * where each arc meets the straight part. Soil, water and load moments about each centre are
 * combined with the horizontal resistance of the straight part in an iteration on the safety
 * factor. The rotated factor and the probabilistic limit-state function reuse the slices, moments
 * and shear stresses left in the fields by the most recent run, while FErrorNote collects the text
 * of each reason a plane is rejected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// Derives from TSlipPlane, reads geometry, water net, loads and options from the inherited
    /// FInterfaceData, fills the inherited slice array FSlices and reports its results through the
    /// properties below.
    /// </summary>
    public class TUpliftPlane : TSlipPlane
    {
        /// <summary>
        /// Active and passive driving and resisting moments from the last LiftMethode iteration;
        /// which side counts as active follows FReverseGeom.
        /// </summary>
        private double FActiveDMoment = 0;
        private double FActiveForce = 0;
        /// <summary>
        /// FActiveForce0, FPassiveForce0 and FHorForce0 keep the forces of the first LiftMethode
        /// iteration, next to the last-iteration values in the fields without the 0.
        /// </summary>
        private double FActiveForce0 = 0;
        private double FActiveRMoment = 0;
        /// <summary>
        /// Rotation used by GetRotatedXMiddle, where it is multiplied by a radius to give the
        /// distance each slice mid is moved along the slip surface.
        /// </summary>
        private double FAngle = 0;
        private double FDrivingMoment = 0;
        private double FHorForce = 0;
        private double FHorForce0 = 0;
        private double FLoadMomentLeft = 0;
        private double FLoadMomentRight = 0;
        private bool FPC_Ring = false;
        private double FPassiveDMoment = 0;
        private double FPassiveForce = 0;
        private double FPassiveForce0 = 0;
        private double FPassiveRMoment = 0;
        private int FPlotNumber = 0;
        /// <summary>
        /// Signed radii, centre Z minus ZTangent, set by PrepareCalculation; unlike ActiveRadius
        /// and PassiveRadius they are not made absolute.
        /// </summary>
        private double FRadLeft = 0;
        private double FRadRight = 0;
        private double FRemoldFactor = 0;
        private double FResistingMom = 0;
        private double FResistingMom0 = 0;
        /// <summary>
        /// Set by DetermineDrivingMoments when the right total driving moment is larger in
        /// magnitude than the left one; it decides which side LiftMethode reports as active and
        /// which radius GetRotatedXMiddle uses.
        /// </summary>
        private bool FReverseGeom = false;
        private double FSchemaFactor = 0;
        private double FSoilMomentLeft = 0;
        private double FSoilMomentRight = 0;
        private double FTextileMoment = 0;
        /// <summary>
        /// Sums of soil, water and load driving moments about the left and right centre, filled by
        /// DetermineDrivingMoments and read by LiftMethode.
        /// </summary>
        private double FTotDrivingLeft = 0;
        private double FTotDrivingRight = 0;
        private int FWaterlevelNumber = 0;
        private double FWatermomentLeft = 0;
        private double FWatermomentRight = 0;
        private double FXActiveCentre = 0;
        /// <summary>
        /// Centre coordinates ordered by X in PrepareCalculation: the left pair belongs to
        /// whichever of the active and passive centre has the smaller X, the passive one when both
        /// X values are equal.
        /// </summary>
        private double FXMidLeft = 0;
        private double FXMidRight = 0;
        private double FXPassiveCentre = 0;
        private double FZActiveCentre = 0;
        private double FZMidLeft = 0;
        private double FZMidRight = 0;
        private double FZPassiveCentre = 0;
        private double FZTangent = 0;
        /// <summary>
        /// Texts are appended rather than replaced, and an empty note is the test IsSlipPlaneValid
        /// uses for a valid plane; GetStabilityFactor clears it before each run.
        /// </summary>
        private string FErrorNote = string.Empty;

        public double XActiveCentre
        {
            get => FXActiveCentre;
            set => FXActiveCentre = value;
        }

        public double ZActiveCentre
        {
            get => FZActiveCentre;
            set => FZActiveCentre = value;
        }

        public double XPassiveCentre
        {
            get => FXPassiveCentre;
            set => FXPassiveCentre = value;
        }

        public double ZPassiveCentre
        {
            get => FZPassiveCentre;
            set => FZPassiveCentre = value;
        }

        /// <summary>
        /// Derived from ZActiveCentre and ZTangent on each read, so it follows any later change to
        /// either.
        /// </summary>
        public double ActiveRadius => GetActiveRadius();

        public double PassiveRadius => GetPassiveRadius();

        public double ZTangent
        {
            get => FZTangent;
            set => FZTangent = value;
        }

        /// <summary>
        /// Each read runs the full calculation of GetStabilityFactor, including validation, slicing
        /// and iteration, and overwrites the slices, moments, forces and ErrorNote held by this
        /// object.
        /// </summary>
        public double SafetyFactor => GetStabilityFactor();
        
        /// <summary>
        /// Each read runs GetReliabilityIndex, which rebuilds the slices and the probabilistic
        /// arrays.
        /// </summary>
        public double ReliabilityIndex => GetReliabilityIndex();
        
        public double TextileMoment
        {
            get => FTextileMoment;
            set => FTextileMoment = value;
        }

        public double ActiveDMoment
        {
            get => FActiveDMoment;
            set => FActiveDMoment = value;
        }

        public double PassiveDMoment
        {
            get => FPassiveDMoment;
            set => FPassiveDMoment = value;
        }

        public double ActiveRMoment
        {
            get => FActiveRMoment;
            set => FActiveRMoment = value;
        }

        public double PassiveRMoment
        {
            get => FPassiveRMoment;
            set => FPassiveRMoment = value;
        }

        public double ResistingMom0
        {
            get => FResistingMom0;
            set => FResistingMom0 = value;
        }

        public double ResistingMom
        {
            get => FResistingMom;
            set => FResistingMom = value;
        }

        public double DrivingMoment
        {
            get => FDrivingMoment;
            set => FDrivingMoment = value;
        }

        /// <summary>
        /// Read-only results of LiftMethode: the forces of its last iteration, with the 0 variants
        /// holding the first iteration.
        /// </summary>
        public double ActiveForce => FActiveForce;

        public double PassiveForce => FPassiveForce;

        public double HorForce => FHorForce;

        public double ActiveForce0 => FActiveForce0;

        public double PassiveForce0 => FPassiveForce0;

        public double HorForce0 => FHorForce0;

        public double WatermomentLeft
        {
            get => FWatermomentLeft;
            set => FWatermomentLeft = value;
        }

        public double WatermomentRight
        {
            get => FWatermomentRight;
            set => FWatermomentRight = value;
        }

        public double LoadMomentRight
        {
            get => FLoadMomentRight;
            set => FLoadMomentRight = value;
        }

        public double LoadMomentLeft
        {
            get => FLoadMomentLeft;
            set => FLoadMomentLeft = value;
        }

        public double Angle
        {
            get => FAngle;
            set => FAngle = value;
        }

        public double RemoldFactor
        {
            get => FRemoldFactor;
            set => FRemoldFactor = value;
        }

        public double SchemaFactor
        {
            get => FSchemaFactor;
            set => FSchemaFactor = value;
        }

        /// <summary>
        /// Reads the slices, shear stresses and water and load moments left by the last safety
        /// factor run, so SafetyFactor has to be computed first.
        /// </summary>
        public double RotateSafetyFactor => GetRotatedStabilityFactor();
        
        public bool PC_Ring
        {
            get => FPC_Ring;
            set => FPC_Ring = value;
        }
        
        public int WaterlevelNumber
        {
            get => FWaterlevelNumber;
            set => FWaterlevelNumber = value;
        }
        
        public int PlotNumber
        {
            get => FPlotNumber;
            set => FPlotNumber = value;
        }

        public string ErrorNote
        {
            get => FErrorNote;
            set => FErrorNote = value;
        }
        
        public TUpliftPlane()
            : base()
        {
        }

        /// <summary>
        /// Rejects planes that cut the surface anywhere other than at the entry and exit points.
        /// Its checks cover the active circle between the entry point and its centre, the lowest
        /// points of both circles, the straight tangent segment, and the passive circle between its
        /// centre and the exit point; each check after the first runs only while FErrorNote is
        /// still empty.
        /// </summary>
        public void CheckOnIntersectionWithSurface()
        {
            List<double> xValues = new List<double>();
            List<double> zValues = new List<double>();

            FindSurfaceIntersectionPoints(XActiveCentre, ZActiveCentre, ActiveRadius, xValues, zValues);
            // With one crossing or none there is nothing besides the entry point; with more, each
            // point strictly right of the entry x and up to the centre x appends the message, so
            // the same text can repeat.
            if (xValues.Count > 1)
            {
                for (int i = 0; i < xValues.Count; i++)
                {
                    if ((xValues[i] > FxLeftSurface) && (xValues[i] <= (XActiveCentre)))
                    {
                        FErrorNote += "Slide plane intersects surface";
                    }
                }
            }

            if (FErrorNote == "")
            {
                // The lowest point of the active circle, centre Z minus radius, lying above the
                // surface at the centre X means that part of the arc is out of the ground.
                double zCoor = MStabDatafunctions.GetZCoordinateSurfaceAtX(FInterfaceData.SurfaceLine, XActiveCentre);

                if (ZActiveCentre - ActiveRadius > zCoor)
                {
                    FErrorNote += "Slide plane intersects surface";
                }
            }

            if (FErrorNote == "")
            {
                double zCoor = MStabDatafunctions.GetZCoordinateSurfaceAtX(FInterfaceData.SurfaceLine, XPassiveCentre);

                if (ZPassiveCentre - PassiveRadius > zCoor)
                {
                    FErrorNote += "Slide plane intersects surface";
                }
            }
            if (FErrorNote == "")
            {
                // Tests the straight segment between the lowest points of the two circles; this
                // overload appends the message itself for each surface segment it crosses.
                FindSurfaceIntersectionPoints(XActiveCentre, ZActiveCentre - ActiveRadius, XPassiveCentre, ZPassiveCentre - PassiveRadius, xValues, zValues);
            }
            if (FErrorNote == "")
            {
                // The lists still hold the active-circle points, so they are cleared before
                // collecting the passive-circle crossings.
                xValues.Clear();
                zValues.Clear();
                FindSurfaceIntersectionPoints(XPassiveCentre, ZPassiveCentre, PassiveRadius, xValues, zValues);
                if (xValues.Count > 1)
                {
                    for (int i = 0; i < xValues.Count; i++)
                    {
                        // Mirror of the active check: points at or right of the passive centre and
                        // strictly left of the exit x.
                        if ((xValues[i] < FXRightSurface) && (xValues[i] >= (XPassiveCentre)))
                        {
                            FErrorNote += "Slide plane intersects surface";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hands the surface, geometry, layers and water net, plus the two ordered centres and
        /// ZTangent, to TSliceDivision and copies each resulting slice into FSlices. It relies on
        /// PrepareCalculation and the entry and exit search having set FXMidLeft, FXMidRight,
        /// FxLeftSurface and FXRightSurface.
        /// </summary>
        public override void CreateSlices()
        {
            TSliceDivision sliceDivision = new TSliceDivision();
            sliceDivision.CalculationType = FInterfaceData.ModelData.CalcType;
            sliceDivision.LeftSideIsActive = FInterfaceData.ModelData.LeftSideIsActive;
            // A StriveSlice option of zero or below is raised to one.
            sliceDivision.StriveSlice = Math.Max(1, FInterfaceData.CalculationOptions.StriveSlice);
            sliceDivision.XLeftSurface = FxLeftSurface;
            sliceDivision.XRightSurface = FXRightSurface;
            sliceDivision.SurfaceLine = FInterfaceData.SurfaceLine;
            sliceDivision.GeometryPoints = FInterfaceData.GeometryPoints;
            sliceDivision.Layers = FInterfaceData.Layers;
            sliceDivision.WaterLines = FInterfaceData.CurrentWaternet.Waterlines;
            sliceDivision.PLLines = FInterfaceData.CurrentWaternet.PLLines;
	        // A negative phreatic line number leaves FreaticLine unset on the division.
	        if (FInterfaceData.CurrentWaternet.PhreaticLineNumber >= 0)
	        {
	            sliceDivision.FreaticLine = FInterfaceData.CurrentWaternet.PLLines[FInterfaceData.CurrentWaternet.PhreaticLineNumber];
	        }
            sliceDivision.XMidActive = FXMidLeft;
            sliceDivision.ZMidActive = FZMidLeft;
            sliceDivision.XMidpassive = FXMidRight;
            sliceDivision.ZMidpassive = FZMidRight;
            sliceDivision.ZTangent = FZTangent;
            sliceDivision.DivideFailureSurfaceInSlices();
            FNSlices = sliceDivision.NSlices;
            // A new array sized to the division's count replaces the previous slices, so results
            // stored on earlier slices are discarded on each call.
            FSlices = new Tslice[FNSlices];
            for (int hlpInt = 0; hlpInt < FNSlices; hlpInt++)
            {
                FSlices[hlpInt] = new Tslice(sliceDivision.Slices[hlpInt]);
            }
        }

        /// <summary>
        /// Repeats the preparation sequence of GetStabilityFactor, then hands the slices to
        /// TMStabProbabilisticData to build the stochastic arrays, copies them into inherited
        /// fields and configures a TProbCalculation whose limit-state function is ZFunction.
        /// </summary>
        public override double GetReliabilityIndex()
        {
            base.GetReliabilityIndex();

            double hlpBetaMin = 9999.999;
            bool IsTestDump = false;
            PrepareCalculation();
            if (IsSlipPlaneValid())
            {
                CreateSlices();
                FindStraightLineSliceNumbers();
                FillSlices();
                DetermineDrivingMoments();
                FStabProbabilisticData = new TMStabProbabilisticData();
                try
                {
                    FStabProbabilisticData.InterfaceData = FInterfaceData;
                    FStabProbabilisticData.Slices = FSlices;
                    FStabProbabilisticData.CreateandFillProbArrays();
                    FNStochastic = FStabProbabilisticData.NStochastic;
                    FWithCorrelation = FStabProbabilisticData.WithCorrelation;
                    FVerdeling = FStabProbabilisticData.Verdeling;
                    FEx = FStabProbabilisticData.Ex;
                    FSx = FStabProbabilisticData.Sx;
                    FVp = FStabProbabilisticData.Vp;
                    FParamName = FStabProbabilisticData.AParamName;
                    FCovariantie = FStabProbabilisticData.Covariantie;
                    FEivec = FStabProbabilisticData.Eivec;
                    Fx = FStabProbabilisticData.X;
                    FU = FStabProbabilisticData.U;
                    FVarArr = FStabProbabilisticData.VarArr;
                    FAanpasArr = FStabProbabilisticData.AanpasArr;
                    // With correlation, the correlation and eigenvector dimensions equal the
                    // number of stochastic variables; without it both are one.
                    if (FWithCorrelation)
                    {
                        FNumCor = FNStochastic;
                        FNumEivec = FNStochastic;
                    }
                    else
                    {
                        FNumCor = 1;
                        FNumEivec = 1;
                    }
                    FProbCalculation = new TProbCalculation()
                    {
                        IsTestDump = IsTestDump,
                        TestFileName = FTestFileName,
                        ZFunction = new TZfunctiePointerType(ZFunction),
                        IsMonteCarlo = FIsMonteCarlo,
                        IsForm = FIsForm,
                        IsDars = FIsDars
                    };
                }
                finally
                {
                    // The finally block runs whether or not the setup threw, so afterwards these
                    // fields no longer refer to the probabilistic arrays.
                    FVarArr = null;
                    FAanpasArr = null;
                    FVerdeling = null;
                    FEx = null;
                    FSx = null;
                    FVp = null;
                    FCovariantie = null;
                    FEivec = null;
                    Fx = null;
                    FU = null;
                    FParamName = null;
                }
            }
            return hlpBetaMin;
        }
        /// <summary>
        /// Walks each segment between consecutive surface points and appends the intersection
        /// message for every segment that IntersectLines reports the given line crossing.
        /// </summary>
        protected void FindSurfaceIntersectionPoints(double AX1, double AZ1, double AX2, double AZ2, List<double> AXIntersect, List<double> AZIntersect)
        {
            // Starting one above the lower bound pairs each i with i - 1, so a surface of n points
            // yields n - 1 segments.
            for (int i = FInterfaceData.SurfaceLine.GetLowerBound(0) + 1; i <= FInterfaceData.SurfaceLine.GetUpperBound(0); i++)
            {
                double AXCross = 0;
                double AZCross = 0;
                double hlpX1 = FInterfaceData.SurfaceLine[i - 1].XCoor;
                double hlpZ1 = FInterfaceData.SurfaceLine[i - 1].ZCoor;
                double hlpX2 = FInterfaceData.SurfaceLine[i].XCoor;
                double hlpZ2 = FInterfaceData.SurfaceLine[i].ZCoor;
                if (MStabDatafunctions.IntersectLines(AX1, AZ1, AX2, AZ2, hlpX1, hlpZ1, hlpX2, hlpZ2, ref AXCross, ref AZCross))
                {
                    FErrorNote += "Slide plane intersects surface";
                }
            }
        }

        /// <summary>
        /// Collects the crossings of a circle with every surface segment into the two lists, then
        /// sorts them and removes duplicates; a crossing at a vertex shared by two segments can be
        /// found twice. The lists are appended to, so callers pass empty lists when they want only
        /// this circle's points.
        /// </summary>
        protected void FindSurfaceIntersectionPoints(double AXMid, double AZMid, double ARad, List<double> AXIntersect, List<double> AZIntersect)
        {
            for (int i = FInterfaceData.SurfaceLine.GetLowerBound(0) + 1; i <= FInterfaceData.SurfaceLine.GetUpperBound(0); i++)
            {
                double hlpX1 = FInterfaceData.SurfaceLine[i - 1].XCoor;
                double hlpZ1 = FInterfaceData.SurfaceLine[i - 1].ZCoor;
                double hlpX2 = FInterfaceData.SurfaceLine[i].XCoor;
                double hlpZ2 = FInterfaceData.SurfaceLine[i].ZCoor;
                MStabDatafunctions.SnijCirkelLijnstuk(AXMid, AZMid, ARad, hlpX1, hlpZ1, hlpX2, hlpZ2, AXIntersect, AZIntersect);
            }
            // The entry and exit searches pick points by index and so depend on the order this
            // sort leaves them in.
            MStabDatafunctions.SortIntersectionPoints(AZIntersect, AXIntersect);
            MStabDatafunctions.RemoveDoubleIntersectionPoints(AXIntersect, AZIntersect);
        }
        /// <summary>
        /// Finds where the left circle meets the ground at or left of its centre and stores it in
        /// FxLeftSurface and FZLeftSurface, which stay NaN when no point qualifies so that
        /// IsSlipPlaneValid can reject the plane.
        /// </summary>
        protected void FindEntreepoints()
        {
            List<double> xValues = new List<double>();
            List<double> zValues = new List<double>();
            bool HoogtePuntBoven = false;
            bool lEntreepuntGevonden = false;
            FxLeftSurface = double.NaN;
            FZLeftSurface = double.NaN;
            FindSurfaceIntersectionPoints(FXMidLeft, FZMidLeft, FRadLeft, xValues, zValues);
            // A single crossing counts only at or left of the centre; a single crossing right of
            // the centre falls to the final branch and is reported as missing.
            if ((xValues.Count == 1) && (xValues[0] <= FXMidLeft))
            {
                FxLeftSurface = xValues[0];
                FZLeftSurface = zValues[0];
                // A crossing above the centre's height lies on the upper half of the circle and is
                // rejected below as too high.
                HoogtePuntBoven = (FZLeftSurface > FZMidLeft);
            }
            else if (xValues.Count >= 2)
            {
                // All points but the last are scanned and the last qualifying one wins: with
                // crossings at x 2, 5 and 12 and a centre at x 10, the entry becomes x 5.
                for (int i = 0; i <= xValues.Count - 2; i++)
                {
                    if (xValues[i] <= FXMidLeft)
                    {
                        lEntreepuntGevonden = true;
                        FxLeftSurface = xValues[i];
                        FZLeftSurface = zValues[i];
                        HoogtePuntBoven = (FZLeftSurface > FZMidLeft);
                    }
                }
            }
            else
            {
                FErrorNote += "No entree Point found";
            }
            if (HoogtePuntBoven)
            {
                FErrorNote += "Entry Point too High";
            }
            if (!lEntreepuntGevonden)
            {
                FErrorNote += "No entree Point found";
            }
        }
        /// <summary>
        /// Mirror of the entry search for the right circle, storing the exit in FXRightSurface and
        /// FZRightSurface or leaving them NaN.
        /// </summary>
        protected void FindExitpoints()
        {
            List<double> xValues = new List<double>();
            List<double> zValues = new List<double>();
            bool HoogtePuntBoven = false;
            bool lUittreepuntGevonden = false;
            FindSurfaceIntersectionPoints(FXMidRight, FZMidRight, FRadRight, xValues, zValues);
            FXRightSurface = double.NaN;
            FZRightSurface = double.NaN;
            if ((xValues.Count == 1) && (xValues[0] >= FXMidRight))
            {
                FXRightSurface = xValues[0];
                FZRightSurface = zValues[0];
                HoogtePuntBoven = (zValues[0] > FZMidRight);
            }
            else if (xValues.Count >= 2)
            {
                bool blnExitIntersectPointFound = false;
                // The scan starts at index 1 and stops at the first point at or right of the
                // centre: with crossings at x 3, 14 and 20 and a centre at x 10, the exit is x 14.
                for (int i = 1; (i <= (xValues.Count - 1)) && (!blnExitIntersectPointFound); i++)
                {
                    blnExitIntersectPointFound = (xValues[i] >= FXMidRight);
                    if (blnExitIntersectPointFound)
                    {
                        lUittreepuntGevonden = true;
                        FXRightSurface = xValues[i];
                        FZRightSurface = zValues[i];
                        HoogtePuntBoven = (zValues[i] > FZMidRight);
                    }
                }
            }
            else
            {
                FErrorNote += "No exit Point found";
            }
            if (HoogtePuntBoven)
            {
                FErrorNote += "Exit Point too High";
            }
            if (!lUittreepuntGevonden)
            {
                FErrorNote += "No exit Point found";
            }
        }
        /// <summary>
        /// Tests each forbidden line against the three pieces of the plane in turn, the left arc
        /// between entry and left centre, the straight part at ZTangent between the centres, and
        /// the right arc between right centre and exit, and stops at the first hit. One message is
        /// appended however many lines are crossed.
        /// </summary>
        protected void CheckOnForbiddenLines()
        {
            int i;
            double hlpRadius;
            bool blnMbLerror = false;
            int count = FInterfaceData.ForbiddenLines.Length;
            if (count > 0)
            {
                for (i = 0; (i < count) && (!blnMbLerror); i++)
                {
                    TForbiddenLine lForbiddenLine = FInterfaceData.ForbiddenLines[i];
                    // The radius is recomputed from ZTangent, the same value PrepareCalculation
                    // stores in FRadLeft.
                    hlpRadius = FZMidLeft - FZTangent;
                    if (!blnMbLerror)
                    {
                        blnMbLerror = lForbiddenLine.CircleIntersectsForbiddenLine(FXMidLeft, FZMidLeft, hlpRadius,
                            FxLeftSurface, FXMidLeft);
                    }

                    if (!blnMbLerror)
                    {
                        blnMbLerror = lForbiddenLine.LineIntersectsForbiddenLine(FXMidLeft, FZTangent, FXMidRight, FZTangent);
                    }

                    hlpRadius = FZMidRight - FZTangent;
                    if (!blnMbLerror)
                    {
                        blnMbLerror = lForbiddenLine.CircleIntersectsForbiddenLine(FXMidRight, FZMidRight, hlpRadius,
                            FXMidRight, FXRightSurface);
                    }
                }
            }
            if (blnMbLerror)
            {
                FErrorNote += "Intersects Forbidden Line";
            }
        }
        /// <summary>
        /// Entry and exit must be found first because the surface and forbidden-line checks use
        /// their x values. A missing point returns false straight away, and each later check runs
        /// only while FErrorNote is empty, so checks after the first failure are skipped.
        /// </summary>
        protected bool IsSlipPlaneValid()
        {
            try
            {
                FindEntreepoints();
                FindExitpoints();
                if ((double.IsNaN(FxLeftSurface)) || (double.IsNaN(FZLeftSurface)) || (double.IsNaN(FXRightSurface)) ||
                    (double.IsNaN(FZRightSurface)))
                {
                    return false;
                }
                if (FErrorNote == "")
                {
                    CheckOnIntersectionWithSurface();
                }
                if (FErrorNote == "")
                {
                    CheckOnForbiddenLines();
                }
                if (FErrorNote == "")
                {
                    // The result replaces the note, which is empty whenever this line runs.
                    FErrorNote = TestCenterpointInGeometry(FXPassiveCentre, FZPassiveCentre);
                }
                if (FErrorNote == "")
                {
                    FErrorNote = TestCenterpointInGeometry(FXActiveCentre, FZActiveCentre);
                }
                return (FErrorNote == "");
            }
            catch (Exception e)
            {
                // The catch only reads the message and rethrows, so any exception reaches the
                // caller unchanged.
                string s = e.Message;
                throw;
            }
        }
        /// <summary>
        /// Orders the two centres by X into the left and right fields and sets signed radii down to
        /// ZTangent. For example active (10, 8) and passive (25, 6) with ZTangent 2 make the active
        /// centre left with radius 6 and the passive centre right with radius 4.
        /// </summary>
        private void PrepareCalculation()
        {
            FGamWat = FInterfaceData.CurrentWaternet.GammaWater;
            if (FXActiveCentre < FXPassiveCentre)
            {
                FXMidLeft = FXActiveCentre;
                FZMidLeft = FZActiveCentre;
                FRadLeft = FZActiveCentre - FZTangent;
                FXMidRight = FXPassiveCentre;
                FZMidRight = FZPassiveCentre;
                FRadRight = FZPassiveCentre - FZTangent;
            }
            else
            {
                FXMidLeft = FXPassiveCentre;
                FZMidLeft = FZPassiveCentre;
                FRadLeft = FZPassiveCentre - FZTangent;
                FXMidRight = FXActiveCentre;
                FZMidRight = FZActiveCentre;
                FRadRight = FZActiveCentre - FZTangent;
            }
        }
        /// <summary>
        /// Sums slice weight times horizontal arm about the left centre over slices 0 to
        /// FLeftNumber, the slices under the left arc, so FindStraightLineSliceNumbers must run
        /// first. A slice left of the centre adds positively: centre x 10, slice mid x 7 and weight
        /// 20 give 60.
        /// </summary>
        private double DrivingSoilMomentLeft()
        {
            double hlpHorDistance;
            double result = 0;
            for (int i = 0; i <= FLeftNumber; i++)
            {
                Tslice lSlice = FSlices[i];

                hlpHorDistance = FXMidLeft - lSlice.XMid;
                result += (hlpHorDistance) * lSlice.Weight;
            }
            return result;
        }
        /// <summary>
        /// Same sum about the right centre for slices from FRightNumber to the last one; slices
        /// right of the centre give negative terms.
        /// </summary>
        private double DrivingSoilMomentRight()
        {
            double hlpHorDistance;
            double result = 0;
            for (int i = FRightNumber; i < FNSlices; i++)
            {
                Tslice lSlice = FSlices[i];

                hlpHorDistance = FXMidRight - lSlice.XMid;
                result += (hlpHorDistance) * lSlice.Weight;
            }
            return result;
        }
        /// <summary>
        /// Adds the moment of water pressure on one vertical step in the surface line when
        /// FindVertical reports one inside the given x range, widened by 0.001 on each side. hlpX1
        /// and hlpX2 receive the two surface levels of the step, and only the part of the step
        /// inside the circle is loaded.
        /// </summary>
        private double WaterMomentOnVerticals(double AXleftside, double AXRightside, double AXCentre, double AZCentre,
            double ARadius)
        {
            double result = 0;
            double hlpXcoor = 0;
            double hlpT0 = 0;
            double hlpT1 = 0;
            double hlpZ0 = 0;
            double hlpZ1 = 0;
            double hlpZmin = 0;
            double hlpMoment = 0;
            bool lIstoprightDown = false;
            double zTopAtSurface = 0;
            double zBottomAtSurface = 0;
            int hlpInt = 0;
            double hlpX1 = 0;
            double hlpX2 = 0;
            double hlpZ2 = 0;
            double hlpL = 0;
            bool hlpDef = false;
            double hlpLocX = 0;

            // Without a phreatic line there is no water load on the step and the moment is zero.
            if (FInterfaceData.CurrentWaternet.PhreaticLineNumber == -1) return 0; //einde routine

            TPoints[] lVertLine = FInterfaceData.CurrentWaternet.PLLines[FInterfaceData.CurrentWaternet.PhreaticLineNumber];

            hlpMoment = 0;
            MStabDatafunctions.FindVertical(FInterfaceData.SurfaceLine, ref hlpDef, ref hlpLocX, ref hlpX1, ref hlpX2);
            // Equal levels mean the step has no height, so nothing is added.
            if (hlpDef && (hlpLocX >= AXleftside - 0.001) && (hlpLocX <= AXRightside + 0.001) && (hlpX1 != hlpX2))
            {
                lIstoprightDown = hlpX1 > hlpX2; // verval naar rechts
                zTopAtSurface = MStabDatafunctions.ZTopAtSurface(hlpLocX, lVertLine);
                zBottomAtSurface = MStabDatafunctions.ZBottomAtSurface(hlpLocX, lVertLine);
                // Where the phreatic line is continuous at the step its level is used directly;
                // otherwise it is sampled 0.001 to the side where the ground is lower.
                if (Math.Abs(zTopAtSurface - zBottomAtSurface) < 0.001)
                {
                    hlpZ2 = zTopAtSurface;
                }
                else if (lIstoprightDown)
                {
                    hlpZ2 = MStabDatafunctions.ZTopAtSurface(hlpLocX + 0.001, lVertLine);
                }
                else
                {
                    hlpZ2 = MStabDatafunctions.ZTopAtSurface(hlpLocX - 0.001, lVertLine);
                }
                // hlpZmin ends up as the upper and hlpZ1 as the lower level of the step.
                hlpZmin = Math.Max(hlpX2, hlpX1);
                hlpZ1 = Math.Min(hlpX2, hlpX1);
                hlpMoment = 0;
				// The step is loaded only when at least one of its ends lies inside the circle.
				if ((MStabDatafunctions.Distance2D(hlpLocX, hlpZ1, AXCentre, AZCentre) < ARadius) || (MStabDatafunctions.Distance2D(hlpLocX, hlpZmin, AXCentre, AZCentre) < ARadius))
                 {
                    // When only the upper end is inside, the lower end is raised to where the
                    // circle crosses the vertical, so only the part inside the circle is loaded.
                    if (MStabDatafunctions.Distance2D(hlpLocX, hlpZ1, AXCentre, AZCentre) > ARadius)
                    {
                        MStabDatafunctions.Intersect_Circle_line(AXCentre, AZCentre, ARadius, hlpLocX, hlpLocX, hlpZ1,
                            hlpZmin, ref hlpInt, ref hlpT0, ref hlpT1, ref hlpX1, ref hlpX2);
                        if (hlpInt == 1)
                        {
                            if ((hlpT1 >= hlpZ1) && (hlpT1 <= hlpZmin))
                            {
                                hlpZ1 = hlpT1;
                            }
                        }
                        else if (hlpInt == 2)
                        {
                            if ((hlpT1 >= hlpZ1) && (hlpT1 <= hlpZmin))
                            {
                                hlpZ1 = hlpT1;
                            }
                            else
                            {
                                hlpZ1 = hlpX2;
                            }
                        }
                    }
                    // Water above the top of the step gives a rectangle of the top pressure plus a
                    // triangle of the extra pressure towards the lower end. With levels 0 and 2,
                    // water at 3, unit weight 10 and centre Z 10 this is 20 × 9 plus 20 × 9.33,
                    // about 366.7.
                    hlpL = hlpZmin - hlpZ1;
                    if (hlpZ2 > hlpZmin)
                    {
                        hlpZ0 = (hlpZ2 - hlpZmin) * FGamWat;
                        hlpXcoor = (hlpZ2 - hlpZ1) * FGamWat;
                        hlpT0 = (hlpZmin - hlpZ1) * hlpZ0;
                        hlpMoment = hlpT0 * (AZCentre - (hlpZ1 + hlpL / 2));
                        hlpT0 = 0.5 * hlpL * (hlpXcoor - hlpZ0);
                        hlpMoment += hlpT0 * (AZCentre - (hlpZ1 + hlpL / 3));
                    }
                    else if (hlpZ2 > hlpZ1)
                    {
                        hlpXcoor = (hlpZ2 - hlpZ1) * FGamWat;
                        hlpT0 = 0.5 * (hlpZ2 - hlpZ1) * hlpXcoor;
                        hlpMoment = hlpT0 * (AZCentre - (hlpZ1 + (hlpZ2 - hlpZ1) / 3));
                    }
                    else
                    {
                        hlpMoment = 0;
                    }
                    // The sign of the moment depends on which side of the step is higher.
                    if (lIstoprightDown)
                    {
                        hlpMoment = -hlpMoment; //Dan gaan verticalen NAAR rechts naar beneden
                    }
                }
                result += hlpMoment;
            }
            return result;
        }
        /// <summary>
        /// Builds a TVertical at the given x reaching down to the tangent level and sums, about the
        /// centre Z, the moments of the water pressures on it, walking from that bottom level
        /// through each water line the vertical reports.
        /// </summary>
        private double WaterMomentOnCircleEnd(double AXCoor, double AXCentre, double AZCentre, double ARadius, bool AIsLeft)
        {
            double result;
            double hlpZcoor;
            double hlpFreaticLev;
            double hlpInslag;
            double hlpMoment;
            double hlpT0;
            double hlpDriveMoment;
            double hlpXlocal;
            double hlpZwat;
            double hlpZ1;
            double hlpSoilLev;
            double hlpWaternetstress;
            double hlpZ = 0;
            double hlpZ2 = 0;
            hlpZcoor = AZCentre - ARadius;
            hlpXlocal = AXCoor;
            hlpDriveMoment = 0;
            TVertical hlpVertical = new TVertical();
            hlpVertical.XCoordinate = hlpXlocal;
            hlpVertical.ZCoordinate = hlpZcoor;
            hlpVertical.SoilData.AddRange(FSoilData);
            hlpVertical.GammaWater = FInterfaceData.CurrentWaternet.GammaWater;
            if (FInterfaceData.CurrentWaternet.PhreaticLineNumber != -1)
            {
                hlpVertical.FreaticLine =
                    FInterfaceData.CurrentWaternet.PLLines[FInterfaceData.CurrentWaternet.PhreaticLineNumber];
            }
            hlpVertical.WaterLines.AddRange(FInterfaceData.CurrentWaternet.Waterlines);
            hlpVertical.PLLines = FInterfaceData.CurrentWaternet.PLLines;
            hlpVertical.FillVerticalWithWaterData();
            hlpVertical.SurfaceLine = FInterfaceData.SurfaceLine;
            hlpVertical.InterfaceCalls = FInterfaceData.InterfaceCalls;
            hlpVertical.FillVertical();

            hlpSoilLev = hlpVertical.SoilLevel;
            hlpFreaticLev = hlpVertical.Freaticlevel;
            hlpWaternetstress = hlpVertical.DetermineWaternetStress(hlpZcoor);
            hlpZ1 = hlpZcoor;
            // Each step covers hlpZ1 to hlpZ: a rectangle of the smaller end pressure with its arm
            // at mid height, plus a triangle of the pressure difference whose centroid lies a
            // third of the height from the end with the larger pressure.
            while (hlpVertical.NextWaterLineIsFound(hlpZ1, ref hlpZ, ref hlpZ2))
            {
                hlpZwat = (hlpZ2 - hlpZ) * FGamWat;
                hlpInslag = Math.Min(hlpZwat, hlpWaternetstress);
                hlpT0 = hlpZ - hlpZ1;
                hlpMoment = hlpInslag * hlpT0;
                hlpDriveMoment = hlpDriveMoment + (hlpMoment * (AZCentre - (hlpZ1 + hlpT0 / 2)));
                hlpMoment = 0.5 * hlpT0 * Math.Abs(hlpZwat - hlpWaternetstress);
                if (hlpZwat < hlpWaternetstress)
                {
                    hlpT0 = hlpZ1 + hlpT0 / 3;
                }
                else
                {
                    hlpT0 = hlpZ - hlpT0 / 3;
                }
                hlpDriveMoment = hlpDriveMoment + (hlpMoment * (AZCentre - hlpT0));
                hlpZ1 = hlpZ;
                // The pressure at the top of this step becomes the bottom pressure of the next
                // one.
                hlpWaternetstress = hlpZwat;
            }
            // Free water standing above the soil is taken off as 0.5 × h² × unit weight with its
            // arm a third of h above the soil level; h 2 with unit weight 10 gives 20.
            if (hlpFreaticLev > hlpSoilLev)
            {
                hlpT0 = hlpFreaticLev - hlpSoilLev;
                hlpMoment = 0.5 * hlpT0 * hlpT0 * FInterfaceData.CurrentWaternet.GammaWater;
                hlpDriveMoment = hlpDriveMoment - (hlpMoment * (AZCentre - (hlpSoilLev + hlpT0 / 3)));
            }

            if (AIsLeft)
            {
                result = -hlpDriveMoment;
            }
            else
            {
                result = hlpDriveMoment;
            }
            return result;
        }
        /// <summary>
        /// Water driving moment about the left centre: the vertical and horizontal pore pressure
        /// resultants on the surface of each slice under the left arc, plus any surface step
        /// between the entry point and the centre and the water on the vertical below the centre.
        /// The horizontal arm here is slice x minus centre x, the reverse of the soil moment.
        /// </summary>
        private double DrivingWaterMomentLeft()
        {
            double hlpHorArm;
            double hlpVerArm;
            bool lBoundAboveFaaloppervlak = false;
            double result = 0;
            for (int i = 0; i <= FLeftNumber; i++)
            {
                Tslice lSlice = FSlices[i];

                hlpHorArm = lSlice.XMid - FXMidLeft;
                hlpVerArm = FZMidLeft - lSlice.ZTopMid;
                result = result + (hlpHorArm * FSlices[i].VPoreOnSurface) + (hlpVerArm * FSlices[i].HPoreOnSurface);
            }
            result += WaterMomentOnVerticals(FxLeftSurface, FXMidLeft, FXMidLeft, FZMidLeft, FZMidLeft - FZTangent);
            // True marks the left end, for which WaterMomentOnCircleEnd negates its result.
            lBoundAboveFaaloppervlak = true;
            double hlpMoment = WaterMomentOnCircleEnd(FXMidLeft, FXMidLeft, FZMidLeft, FZMidLeft - FZTangent, lBoundAboveFaaloppervlak);
            result = result + hlpMoment;
            return result;
        }
        /// <summary>
        /// Same three parts for the right arc, with steps searched from the right centre to the
        /// exit point and the end vertical's result taken without negation.
        /// </summary>
        private double DrivingWaterMomentRight()
        {   double hlpHorArm;
            double hlpVerArm;
            double result = 0;
            for (int i = FRightNumber; i < FNSlices; i++)
            {
                Tslice lSlice = FSlices[i];

                hlpHorArm = lSlice.XMid - FXMidRight;
                hlpVerArm = FZMidRight - lSlice.ZTopMid;
                result = result + (hlpHorArm * lSlice.VPoreOnSurface) + (hlpVerArm * lSlice.HPoreOnSurface);
            }
            result += WaterMomentOnVerticals(FXMidRight, FXRightSurface, FXMidRight, FZMidRight, FZMidRight - FZTangent);
            bool lBoundAboveFaaloppervlak = false;
            result += WaterMomentOnCircleEnd(FXMidRight, FXMidRight, FZMidRight, FZMidRight - FZTangent, lBoundAboveFaaloppervlak);
            return result;
        }
        /// <summary>
        /// Sums, over every uniform load, the moment GetMomentRoundX returns for the given centre x
        /// and x range.
        /// </summary>
        private double UniformLoadMoment(double AXCentre, double AXLeft, double AXRight)
        {
            double result = 0;
            for (int i = FInterfaceData.UniformLoad.GetLowerBound(0);
                i <= FInterfaceData.UniformLoad.GetUpperBound(0);
                i++)
            {
                TUniformLoad lLoad = FInterfaceData.UniformLoad[i];

                result += lLoad.GetMomentRoundX(AXCentre, AXLeft, AXRight);
            }
            return result;
        }
        /// <summary>
        /// Sums, over every line load, the moment GetMoment returns for the given circle and x
        /// range.
        /// </summary>
        private double LineLoadMoment(double AXCentre, double AZCentre, double ARadius, double AXLeft, double AXRight)
        {
            double result = 0;
            for (int i = FInterfaceData.LineLoad.GetLowerBound(0);
                i <= FInterfaceData.LineLoad.GetUpperBound(0);
                ++i)
            {
                TLineLoad lLoad = FInterfaceData.LineLoad[i];

                result += lLoad.GetMoment(AXCentre, AZCentre, ARadius, AXLeft, AXRight);
            }
            return result;
        }
        /// <summary>
        /// Needs filled slices and the arc boundaries from FindStraightLineSliceNumbers. Loads on
        /// the left are passed the range from the entry point to the left centre, those on the
        /// right the range from the right centre to the exit point. FReverseGeom marks the right
        /// side as larger; a tie keeps it false.
        /// </summary>
        private void DetermineDrivingMoments()
        {
            FTotDrivingLeft = 0;
            FTotDrivingRight = 0;
            FSoilMomentLeft = DrivingSoilMomentLeft();
            FSoilMomentRight = DrivingSoilMomentRight();
            FWatermomentLeft = DrivingWaterMomentLeft();
            FWatermomentRight = DrivingWaterMomentRight();
            FLoadMomentLeft = UniformLoadMoment(FXMidLeft, FxLeftSurface, FXMidLeft) +
                              LineLoadMoment(FXMidLeft, FZMidLeft, FRadLeft, FxLeftSurface, FXMidLeft);
            FLoadMomentRight = UniformLoadMoment(FXMidRight, FXMidRight, FXRightSurface) +
                               LineLoadMoment(FXMidRight, FZMidRight, FRadRight, FXMidRight, FXRightSurface);
            FTotDrivingLeft = FSoilMomentLeft + FWatermomentLeft + FLoadMomentLeft;
            FTotDrivingRight = FSoilMomentRight + FWatermomentRight + FLoadMomentRight;
            FReverseGeom = Math.Abs(FTotDrivingRight) > Math.Abs(FTotDrivingLeft);
        }
        /// <summary>
        /// Shear resistance of the straight part, arc length times strength over the given slices;
        /// the range is empty and gives 0 when the arcs meet without a straight part. Strength is
        /// c·S + σ'·C with C = cos ψ sin φ / (1 − sin ψ sin φ) and S = cos ψ cos φ / (1 − sin ψ sin
        /// φ); φ 30°, ψ 0, c 5 and σ' 100 give 5 × 0.866 + 100 × 0.5, about 54.3.
        /// </summary>
        private double GetHorResistingForce(int StartLam, int EndLam, double Fo)
        {
            double result = 0;
            int hlpInt = 0;
            double hlpT0 = 0;
            double hlpT1 = 0;
            double hlpX0 = 0;
            double hlpCosPhi = 0;
            double hlpSinPhi = 0;
            double hlpSinOmega = 0;
            double hlpCosOmega = 0;
            double hlpSrotM = 0;
            double hlpCrotM = 0;
            double hlpTauRotMN = 0;
            result = 0;
            for (int Lamv = StartLam; Lamv <= EndLam; Lamv++)
            {
                Tslice Slice = FSlices[Lamv];

                hlpX0 = Slice.CohBottom;
                hlpSinPhi = Math.Sin(GetSlice(Lamv).PhiBottom * MStabConstants.DEG);
                hlpCosPhi = Math.Cos(Slice.PhiBottom * MStabConstants.DEG);
                hlpCosOmega = Math.Cos(Slice.Dilatancy * MStabConstants.DEG);
                hlpSinOmega = Math.Sin(Slice.Dilatancy * MStabConstants.DEG);
                hlpCrotM = (hlpCosOmega * hlpSinPhi) / (1 - (hlpSinOmega * hlpSinPhi));
                hlpSrotM = (hlpCosOmega * hlpCosPhi) / (1 - (hlpSinOmega * hlpSinPhi));
                TMatStrengthTypeSet[] lSet = { TMatStrengthTypeSet.mstStressTab, TMatStrengthTypeSet.mstPseudoStressTab };
                // Stress-table materials take c and φ from the table at the slice's effective
                // stress and use c + σ' tan φ; the new values are written back to the slice, so
                // later iterations start from them.
                if (new ArrayList(lSet).Contains(FSlices[Lamv].StrengthType)) // stress-tab
                {
                    TStressTable stressTable = this.InterfaceData.Stresstable[Slice.SpanTabel];
                    stressTable.GetCohPhi(Slice.EffectiveStress, Slice.PseudoFactor, ref hlpX0, ref hlpT1, ref hlpInt);
                    Slice.PhiBottom = hlpT1;
                    Slice.CohBottom = hlpX0;
                    hlpT0 = Math.Tan(Slice.PhiBottom * MStabConstants.DEG);
                    hlpSrotM = 1;
                    hlpCrotM = hlpT0;
                }
                hlpTauRotMN = (hlpX0 * hlpSrotM) + (FSlices[Lamv].EffectiveStress * hlpCrotM);
                result = result + (Slice.ArcLength * hlpTauRotMN);
                // The stored shear stress is the strength divided by the current factor Fo, which
                // GetRotatedStabilityFactor later reads.
                Slice.NormalStress = Slice.EffectiveStress;
                FSlices[Lamv].ShearStress = hlpTauRotMN / Fo;
            }
            return result;
        }
        /// <summary>
        /// Resisting moment of one arc for a trial factor fo: each slice adds arc length times
        /// strength divided by 1 + tan α · C / fo, and the sum is multiplied by the radius. The
        /// slice normal stress is solved from the same equilibrium and stored with the mobilised
        /// shear stress.
        /// </summary>
        private double GetResistingMoment(int Startlam, int Endlam, double Radius, double fo)
        {
            double result = 0;
            int hlpInt = 0;
            double hlpX0 = 0;
            double hlpX1 = 0;
            double hlpX2 = 0;
            double hlpT0 = 0;
            double hlpT1 = 0;
            double hlpCosPhi = 0;
            double hlpSinPhi = 0;
            double hlpSinOmega = 0;
            double hlpCosOmega = 0;
            double hlpSrotM = 0;
            double hlpCrotM = 0;
            double hlpSIGrotMN = 0;
            double hlpTauRotMN = 0;
            result = 0;

            for (int Lamv = Startlam; Lamv <= Endlam; Lamv++)
            {
                hlpX0 = FSlices[Lamv].CohBottom;
                hlpSinPhi = Math.Sin(FSlices[Lamv].PhiBottom * MStabConstants.DEG);
                hlpCosPhi = Math.Cos(FSlices[Lamv].PhiBottom * MStabConstants.DEG);
                hlpCosOmega = Math.Cos(FSlices[Lamv].Dilatancy * MStabConstants.DEG);
                hlpSinOmega = Math.Sin(FSlices[Lamv].Dilatancy * MStabConstants.DEG);
                hlpT1 = Math.Tan(FSlices[Lamv].PhiBottom * MStabConstants.DEG);
                hlpCrotM = (hlpCosOmega * hlpSinPhi) / (1 - (hlpSinOmega * hlpSinPhi));
                hlpSrotM = (hlpCosOmega * hlpCosPhi) / (1 - (hlpSinOmega * hlpSinPhi));
                // The base angle's sign is flipped when FDrivingMoment, set by LiftMethode before
                // this call, is positive.
                hlpT0 = FSlices[Lamv].BottomAngle;
                if (FDrivingMoment > 0)
                {
                    hlpT0 = -hlpT0;
                }
                // The angle is kept at or above 0.5·atan(tan φ / fo) − 45°; with φ 30° and fo 1
                // the limit is −30°, so a steeper negative angle is raised to −30°.
                hlpT1 = (0.5 * Math.Atan(hlpT1 / fo)) - (Math.PI / 4);
                if (hlpT0 <= hlpT1)
                {
                    // Bepalen hoek tangens
                    hlpT0 = hlpT1;
                }
                hlpX2 = Math.Tan(hlpT0);
                hlpSIGrotMN = (FSlices[Lamv].EffectiveStress * fo - (hlpX0 * hlpSrotM) * hlpX2) / (fo + hlpCrotM * hlpX2);
                hlpTauRotMN = (hlpX0 * hlpSrotM) + (FSlices[Lamv].EffectiveStress * hlpCrotM);
                result += FSlices[Lamv].ArcLength * hlpTauRotMN / (1 + hlpX2 * hlpCrotM / fo);
                FSlices[Lamv].NormalStress = hlpSIGrotMN;
                FSlices[Lamv].ShearStress = (hlpX0 * hlpSrotM + hlpSIGrotMN * hlpCrotM) / fo;
                TMatStrengthTypeSet[] lSet = { TMatStrengthTypeSet.mstStressTab, TMatStrengthTypeSet.mstPseudoStressTab };
                if (new ArrayList(lSet).Contains(FSlices[Lamv].StrengthType)) // stress-tab
                {
                    // Controleren op negatieve sigma t.o.v. stress-tab
                    if (hlpSIGrotMN < 0)
                    {
                        // A negative normal stress is clipped to zero before the table lookup, and
                        // the IndexOf test adds the note only once however many slices or
                        // iterations reach it.
                        hlpSIGrotMN = 0;
                        if (ErrorNote.IndexOf("Negative effective stress.") == -1)
                        {
                            ErrorNote += "Negative effective stress.@";
                        }
                    }
                    FSlices[Lamv].SigmaAlfa = hlpSIGrotMN;
                    // Nieuw cohesie + phi bepalen
                    FInterfaceData.StabSoilData[FSlices[Lamv].SoilNumber].GetCohAndPhiFromTable(
                        FSlices[Lamv].SigmaAlfa, FSlices[Lamv].PseudoFactor, ref hlpX0, ref hlpX1, ref hlpInt);
                    // The table values replace φ, dilatancy and cohesion on the slice, with
                    // dilatancy set equal to φ, so the next iteration's strength factors start
                    // from them.
                    FSlices[Lamv].PhiBottom = hlpX1;
                    FSlices[Lamv].Dilatancy = hlpX1;
                    FSlices[Lamv].CohBottom = hlpX0;
                    hlpX2 = Math.Tan(FSlices[Lamv].PhiBottom * MStabConstants.DEG);
                    FSlices[Lamv].NormalStress = hlpSIGrotMN;
                    FSlices[Lamv].ShearStress = (FSlices[Lamv].CohBottom + (hlpSIGrotMN * hlpX2)) / fo;
                }
            }
            // Multiplying by the radius turns the summed shear forces into a moment about the
            // centre.
            result = result * Radius;
            return result;
        }
        /// <summary>
        /// Finds the slice whose right edge lies within 0.001 of the left centre x and the slice
        /// whose left edge lies within 0.001 of the right centre x, bounding the straight part.
        /// Without a match the defaults 0 and the last index stay; with several matches the last
        /// one found wins.
        /// </summary>
        private void FindStraightLineSliceNumbers()
        {
            FLeftNumber = 0;
            FRightNumber = FNSlices - 1;
	
            double leftX =Math.Min(FXActiveCentre, FXPassiveCentre);
            double rightX =Math.Max(FXActiveCentre, FXPassiveCentre);
            for (int i = 0; i < FNSlices; i++) 
            {
                if (Math.Abs(leftX - FSlices[i].xRight) < 0.001) 
                    FLeftNumber = i;
                if (Math.Abs(rightX - FSlices[i].xLeft) < 0.001) 
                    FRightNumber = i;
            }
        }
        /// <summary>
        /// Iterates the safety factor from StartValueSafetyFactor. Each pass computes arc
        /// resistances at the current factor, turns arc moments into horizontal forces by dividing
        /// by a lever arm, adds the straight-part resistance and geotextile moment and divides by
        /// the absolute driving value. It stops on a change below 0.001, after the sixteenth pass,
        /// or when resistance or factor drops below 0.001.
        /// </summary>
        private double LiftMethode(ref int AIter)
        {
            double result = FInterfaceData.CalculationOptions.StartValueSafetyFactor;
            double hlpFo;
            double hlpT0;
            double hlpT1;
            double hlpHor;
            double hlpHorForce;
            bool lGeenMoment = false;
            bool lKlaar = false;
            FResistingMom = 0;
            AIter = 0;
            Tslice lSliceLeft = FSlices[FLeftNumber];
            // Lever arm for the left arc: its radius less a third of the soil height at the right
            // edge of the left boundary slice; radius 6 with top 4 and bottom 1 gives 6 − 1 = 5.
            hlpT0 = FRadLeft - ((1.0 / 3) * (lSliceLeft.ZTopRight - lSliceLeft.ZBottomRight));
            Tslice lSliceRight = FSlices[FRightNumber];
            hlpT1 = FRadRight - ((1.0 / 3) * (lSliceRight.ZTopLeft - lSliceRight.ZBottomLeft));
            // Driving moments divided by these arms become horizontal forces, and the net
            // horizontal water force on the two end verticals is added; FDrivingMoment then holds
            // this combined value.
            FDrivingMoment = +FTotDrivingLeft / hlpT0 + FTotDrivingRight / hlpT1;
            hlpHorForce = DetermineHoriZontalWaterforce();
            FDrivingMoment += hlpHorForce;
            FTextileMoment = GeotextileMoment(FDrivingMoment);
            // A near-zero driving value skips the iteration and leads to the 1001 result below.
            if (Math.Abs(FDrivingMoment) < 0.001)
            {
                lGeenMoment = true;
            }

            if (!lGeenMoment)
            {
                do
                {
                    AIter = AIter + 1;
                    hlpFo = result;

                    FResistingMom = 0;
                    double lResLeft = GetResistingMoment(0, FLeftNumber, FRadLeft, hlpFo);
                    double lResRight = GetResistingMoment(FRightNumber, FNSlices - 1, FRadRight, hlpFo);
                    hlpHor = GetHorResistingForce(FLeftNumber + 1, FRightNumber - 1, hlpFo);
                    // Each part enters as an absolute value, so opposite signs from the left and
                    // right arcs cannot cancel.
                    FResistingMom = (Math.Abs(lResLeft) / hlpT0) + (Math.Abs(lResRight) / hlpT1) + Math.Abs(hlpHor);
                    // FReverseGeom decides which side is reported as active: the active force is
                    // driving minus resistance at the factor, the passive force driving plus
                    // resistance.
                    if (FReverseGeom)
                    {
                        FPassiveForce = (Math.Abs(FTotDrivingLeft) + Math.Abs((lResLeft / hlpFo))) / hlpT0;
                        FActiveForce = (Math.Abs(FTotDrivingRight) - Math.Abs((lResRight / hlpFo))) / hlpT1;
                        FActiveDMoment = FTotDrivingRight;
                        FActiveRMoment = lResRight;
                        FPassiveDMoment = FTotDrivingLeft;
                        FPassiveRMoment = lResLeft;
                    }
                    else
                    {
                        FActiveForce = (Math.Abs(FTotDrivingLeft) - Math.Abs(lResLeft) / hlpFo) / hlpT0;
                        FPassiveForce = (Math.Abs(FTotDrivingRight) + Math.Abs((lResRight / hlpFo))) / hlpT1;
                        FActiveDMoment = FTotDrivingLeft;
                        FActiveRMoment = lResLeft;
                        FPassiveDMoment = FTotDrivingRight;
                        FPassiveRMoment = lResRight;
                    }
                    // The straight-part resistance mobilised at the current factor.
                    FHorForce = hlpHor / hlpFo;

                    if (AIter == 1)
                    {
                        FActiveForce0 = FActiveForce;
                        FPassiveForce0 = FPassiveForce;
                        FHorForce0 = FHorForce;
                    }
                    FResistingMom += FTextileMoment;
                    // For example a resistance of 300 with no geotextile and a driving value of
                    // 250 gives 1.2; if the previous factor was 1.0, another pass follows with fo
                    // 1.2.
                    result = FResistingMom / Math.Abs(FDrivingMoment);
                    if (AIter == 1)
                    {
                        FResistingMom0 = FResistingMom; // De eerste berekening wordt opgeslagen.
                    }
                    if (Math.Abs(result - hlpFo) < 0.001)
                    {
                        lKlaar = true;
                    }
                    if (AIter > 15)
                    {
                        lKlaar = true;
                    }
                    if ((Math.Abs(FResistingMom) < 0.001) || (result < 0.001))
                    {
                        lKlaar = true;
                    }
                } while (lKlaar == false);
            }
            // Wanneer resulterend moment nul is dan wordt resultaat op 1001 gezet.
            if (Math.Abs(FDrivingMoment) < 0.001)
            {
                result = 1001;
                LogManager.Add(new LogMessage(LogMessageType.Error, null, LocalizationManager.GetTranslatedText(GetType(),"DrivingMomentTooSmall")));
                ErrorNote += "Driving moment too small.@";
            }
            else if (AIter >= 15)
            {
                // An iteration count of 15 or more replaces the result by 1001 and logs the count.
                result = 1001;
                LogManager.Add(new LogMessage(LogMessageType.Error, null, String.Format( LocalizationManager.GetTranslatedText(GetType(),"TooManyIterations"), 15)));
                FErrorNote += "More than " + Convert.ToString(15) + " iterations.@";
            }
            else if ((Math.Abs(FResistingMom) < 0.001) || (result < 0.001))
            {
                result = 1001;
                LogManager.Add(new LogMessage(LogMessageType.Error, null, LocalizationManager.GetTranslatedText(GetType(), "ResistingMomentTooSmall")));
                FErrorNote += "Resisting moment too small.@";

            }
            return result;
        }
        /// <summary>
        /// Horizontal force of free water above the surface at x: 0.5 × unit weight × h², h being
        /// how far the phreatic line lies above the surface; h 2 with unit weight 10 gives 20. It
        /// is zero without a phreatic line or when the water is at or below the surface.
        /// </summary>
        private double determinePoreOnSurface(double aXCoor)
        {
            double result = 0;
            double hlpZcoor1 = 0;
            double hlpZcoor2 = 0;
            TPoints[] lCurrentSurface = null;

            if (FInterfaceData.CurrentWaternet.PhreaticLineNumber != -1)
            {
                TPoints[] lArray = FInterfaceData.CurrentWaternet.PLLines[FInterfaceData.CurrentWaternet.PhreaticLineNumber];
                hlpZcoor1 = MStabDatafunctions.ZTopAtSurface(aXCoor, lArray);
                lCurrentSurface = FInterfaceData.SurfaceLine;
                hlpZcoor2 = MStabDatafunctions.ZTopAtSurface(aXCoor, lCurrentSurface);

                if (hlpZcoor1 > hlpZcoor2)
                {
                    result = (hlpZcoor1 - hlpZcoor2) * FInterfaceData.CurrentWaternet.GammaWater;
                    result = result * 0.5 * (hlpZcoor1 - hlpZcoor2);
                }
            }
            return result;
        }
        /// <summary>
        /// Net horizontal water force on the straight part: the force on the vertical below the
        /// left centre minus the one below the right centre, plus the difference in free surface
        /// water at the two centres.
        /// </summary>
        private double DetermineHoriZontalWaterforce()
        {
            double hlpLeftWatForce;
            double hlpRightWatForce;

            double hlpRadius = FZMidLeft - FZTangent;
            hlpLeftWatForce = WaterForceAtStaaf(FXMidLeft, FZMidLeft, hlpRadius);
            hlpRadius = FZMidRight - FZTangent;
            hlpRightWatForce = WaterForceAtStaaf(FXMidRight, FZMidRight, hlpRadius);
            double result = hlpLeftWatForce - hlpRightWatForce;
            double hlpPoreOnSurfLeft;
            double hlpPoreOnSurfRight;

            hlpPoreOnSurfLeft = determinePoreOnSurface(FXMidLeft);
            hlpPoreOnSurfRight = determinePoreOnSurface(FXMidRight);
            return result + (hlpPoreOnSurfLeft - hlpPoreOnSurfRight);
        }
        /// <summary>
        /// Same layered walk as WaterMomentOnCircleEnd on a vertical from the tangent level,
        /// summing forces instead of moments: a step of height 2 with end pressures 10 and 30 adds
        /// 10 × 2 + 0.5 × 2 × 20 = 40. Free water above the soil is subtracted as 0.5 × h² × unit
        /// weight.
        /// </summary>
        private double WaterForceAtStaaf(double AX, double AY, double ARadius)
        {
            double result = 0;
            double hlpX;
            double hlpT1;
            double hlpT2;
            double hlpZwat;
            double hlpInslag;

            hlpT1 = AY - ARadius;
            hlpX = AX;
            TVertical lVertical = new TVertical();
            lVertical.XCoordinate = hlpX;
            lVertical.ZCoordinate = hlpT1;
            lVertical.SoilData.AddRange(FSoilData);
            lVertical.GammaWater = FInterfaceData.CurrentWaternet.GammaWater;
            if (FInterfaceData.CurrentWaternet.PhreaticLineNumber != -1)
            {
                lVertical.FreaticLine =
                    FInterfaceData.CurrentWaternet.PLLines[FInterfaceData.CurrentWaternet.PhreaticLineNumber];
            }
            lVertical.WaterLines.AddRange(FInterfaceData.CurrentWaternet.Waterlines);
            lVertical.PLLines = FInterfaceData.CurrentWaternet.PLLines;
            lVertical.FillVerticalWithWaterData();
            lVertical.SurfaceLine = FInterfaceData.SurfaceLine;
            lVertical.InterfaceCalls = FInterfaceData.InterfaceCalls;
            lVertical.FillVertical();

            double hlpSoilLev = lVertical.SoilLevel;
            double hlpFreaticLev = lVertical.Freaticlevel;
            hlpInslag = lVertical.DetermineWaternetStress(hlpT1);
            double hlpZ0 = hlpT1;
            double hlpZ = 0;
            double hlpZ1 = 0;
            while (lVertical.NextWaterLineIsFound(hlpZ0, ref hlpZ1, ref hlpZ))
            {
                hlpZwat = (hlpZ - hlpZ1) * FGamWat;
                double hlpMinZWat = Math.Min(hlpZwat, hlpInslag);
                hlpT2 = hlpZ1 - hlpZ0;
                result += hlpMinZWat * hlpT2;
                result += 0.5 * hlpT2 * Math.Abs(hlpZwat - hlpInslag);
                hlpZ0 = hlpZ1;
                hlpInslag = hlpZwat;
            }
            if (hlpFreaticLev > hlpSoilLev)
            {
                hlpT2 = hlpFreaticLev - hlpSoilLev;
                result -= 0.5 * hlpT2 * hlpT2 * FInterfaceData.CurrentWaternet.GammaWater;
            }
            return result;
        }
        /// <summary>
        /// Moves each slice mid along the slip surface by |Angle × radius| and stores the x in
        /// XMidRotated, using the right radius when FReverseGeom is set and the left one otherwise.
        /// Slices for which the remaining slices cannot cover that distance are marked inactive.
        /// </summary>
        private void GetRotatedXMiddle()
        {
            double hlpDelta;
            int i;
            int j;
            double hlpDistance;
            bool hlpDone;

            if (FReverseGeom)
            {
                hlpDelta = Math.Abs(FAngle * FRadRight);
                // In reverse geometry each walk runs from slice i towards lower indexes.
                for (i = NSlices - 1; i >= 0; i--)
                {
                    GetSlice(i).IsActive = true;
                    hlpDistance = 0;
                    j = i; // end-loop AND begin on left side
                    do
                    {
                        hlpDistance += GetSlice(j).ArcLength;
                        hlpDone = hlpDistance >= hlpDelta;
                        if (hlpDone)
                        {
                            // The rotated x is taken back from the left edge of slice j by the
                            // overshoot times the slice's x extent.
                            GetSlice(i).XMidRotated = GetSlice(j).xLeft -
                                                      ((hlpDistance - hlpDelta) *
                                                       (GetSlice(j).xLeft - GetSlice(j).xRight));
                        }
                        j--;
                    } while (!(hlpDone || (j == (-1))));
                    if (!hlpDone)
                    {
                        GetSlice(i).IsActive = false;
                    }
                }
            }
            else
            {
                hlpDelta = Math.Abs(FAngle * FRadLeft);
                for (i = 0; i < NSlices; i++)
                {
                    GetSlice(i).IsActive = true;
                    hlpDistance = 0;
                    j = i; // end-loop AND begin on left side
                    do
                    {
                        // Arc lengths are added from slice i on until they reach hlpDelta: with
                        // hlpDelta 3 and lengths 1, 1.5 and 2 the sum reaches 4.5 at the third
                        // slice, leaving an overshoot of 1.5.
                        hlpDistance += GetSlice(j).ArcLength;
                        hlpDone = hlpDistance >= hlpDelta;
                        if (hlpDone)
                        {
                            GetSlice(i).XMidRotated = GetSlice(j).xRight -
                                                      ((hlpDistance - hlpDelta) *
                                                       (GetSlice(j).xRight - GetSlice(j).xLeft));
                        }
                        j++;
                    } while (!(hlpDone || (j == NSlices)));
                    if (!hlpDone)
                    {
                        GetSlice(i).IsActive = false;
                    }
                }
            }
        }
        /// <summary>
        /// Soil moments after rotation. The left sum stops at the first slice whose rotated mid
        /// reaches the left centre. The right sum walks from the last slice down and stops at the
        /// first slice whose rotated mid reaches the right centre.
        /// </summary>
        private void GetRotatedDrivingMoments(ref double RDriveMoment, ref double LDriveMom)
        {
            LDriveMom = 0;
            bool hlpDone = false;
            int i = 0;
            while ((!hlpDone) && (i < NSlices))
            {
                hlpDone = GetSlice(i).XMidRotated >= FXMidLeft;
                if (!hlpDone && GetSlice(i).IsActive)
                {
                    // Same arm as DrivingSoilMomentLeft, centre x minus mid, but with the rotated
                    // mid; inactive slices add nothing but can still end the walk.
                    LDriveMom += GetSlice(i).Weight * (FXMidLeft - GetSlice(i).XMidRotated);
                }
                i++;
            }
            RDriveMoment = 0;
            hlpDone = false;
            i = NSlices - 1;
            while ((!hlpDone) && (i >= 0))
            {
                hlpDone = GetSlice(i).XMidRotated <= FXMidRight;
                if (!hlpDone && GetSlice(i).IsActive)
                {
                    RDriveMoment += GetSlice(i).Weight * (FXMidRight - GetSlice(i).XMidRotated);
                }
                i--;
            }
        }
        /// <summary>
        /// Soil moments use rotated mids, while water and load moments are the unrotated ones from
        /// the last DetermineDrivingMoments. Resistance comes from the ShearStress left on each
        /// active slice by the last LiftMethode run, split by where the rotated mid lies: left of
        /// the left centre, right of the right centre, or between them.
        /// </summary>
        private double GetRotatedStabilityFactor()
        {
            double result = 0;
            int i = 0;
            double hlpT0 = 0;
            double hlpT1 = 0;
            double hlpWatL = 0;
            double hlpWatR = 0;
            double hlpEffL;
            double hlpEffR;
            double hlpEnergy;
            double hlpArmL;
            double hlpArmR;
            GetRotatedXMiddle();
            // The right moment is the first ref argument, so hlpWatR receives the right and
            // hlpWatL the left soil moment.
            GetRotatedDrivingMoments(ref hlpWatR, ref hlpWatL);
            hlpWatL = hlpWatL + FWatermomentLeft + FLoadMomentLeft;
            hlpWatR = hlpWatR + FWatermomentRight + FLoadMomentRight;

            hlpEffL = 0;
            hlpEffR = 0;
            hlpEnergy = 0;
            for (i = 0; i < FNSlices; i++)
            {
                if (GetSlice(i).IsActive)
                {
                    if (GetSlice(i).XMidRotated < FXMidLeft)
                    {
                        hlpEffL += GetSlice(i).ArcLength * GetSlice(i).ShearStress;
                    }
                    else if (GetSlice(i).XMidRotated > FXMidRight)
                    {
                        hlpEffR += GetSlice(i).ArcLength * GetSlice(i).ShearStress;
                    }
                    else
                    {
                        hlpEnergy += GetSlice(i).ArcLength * GetSlice(i).ShearStress;
                    }
                }
            }
            Tslice lLeftSlice = FSlices[FLeftNumber];
            // With the height term multiplied by zero both arms equal the radii, so a left term of
            // |hlpEffL × FRadLeft| / FRadLeft reduces to |hlpEffL| for a positive radius.
            hlpArmL = FRadLeft - 0 * (lLeftSlice.ZTopRight - lLeftSlice.ZBottomRight);
            Tslice lRightSlice = FSlices[FRightNumber];
            hlpArmR = FRadRight - 0 * (lRightSlice.ZTopLeft - lRightSlice.ZBottomLeft);
            hlpT0 = Math.Abs(hlpEffL * FRadLeft) / hlpArmL + Math.Abs(hlpEffR * FRadRight) / hlpArmR + Math.Abs(hlpEnergy);
            hlpT1 = hlpWatL / hlpArmL + hlpWatR / hlpArmR;
            FTextileMoment = GeotextileMoment(hlpT1);
            hlpT0 += FTextileMoment;
            // Only a driving value above 0.001 gives a factor; zero or negative driving returns
            // 1001.
            if (hlpT1 > 0.001)
            {
                result = hlpT0 / Math.Abs(hlpT1);
            }
            else
            {
                result = 1001;
            }
            return result;

        }
        /// <summary>
        /// Limit-state function for the probabilistic calculation: puts the sampled values X into
        /// the materials, adjusts the slice data, reruns the driving moments and LiftMethode, and
        /// sets Z to the factor minus LimitvalueModel. IError is cleared only for Z below 900;
        /// otherwise it keeps the value the caller passed.
        /// </summary>
        private void ZFunction(int NTot, double[] X, double theta, ref int IError, ref double Z)
        {
            double hlpFactor;
            int hlpIerr = 0;

            try
            {
                FStabProbabilisticData.PutAdjustedParametersInMaterial(X);
            }
            catch (Exception e)
            {
                string s = e.Message;
                throw;
            }
            try
            {
                FStabProbabilisticData.AdjustSliceData(FNSlices, ref FSlices);
            }
            catch (Exception e)
            {
                string s = e.Message;
                throw;
            }
            DetermineDrivingMoments();
            hlpFactor = LiftMethode(ref hlpIerr);
            Z = hlpFactor - FStabProbabilisticData.LimitvalueModel;
            if (Z < 900)
            {
                IError = 0;
            }
        }

        /// <summary>
        /// Absolute distance from the centre down to the tangent level: centre Z 5 with ZTangent −3
        /// gives 8.
        /// </summary>
        private double GetActiveRadius()
        {
            double temp_v = Math.Abs(FZActiveCentre - FZTangent);
            return temp_v;
        }
        private double GetPassiveRadius()
        {
            double temp_v = Math.Abs(FZPassiveCentre - FZTangent);
            return temp_v;
        }
        /// <summary>
        /// Sums the moment each geotextile contributes for the given driving value, always about
        /// the active centre with the active radius, whichever side that centre is on.
        /// </summary>
        private double GeotextileMoment(double DrivingMom)
        {

            double result = 0;
            for (int i = FInterfaceData.Geotextiles.GetLowerBound(0);
                i <= FInterfaceData.Geotextiles.GetUpperBound(0);
                i++)
            {
                TGeotextiles lGeotextile = FInterfaceData.Geotextiles[i];

                result += lGeotextile.GetGeotextilesMoment(FXActiveCentre, FZActiveCentre, ActiveRadius, DrivingMom);
            }
            return result;
        }

        /// <summary>
        /// Returns a message when the surface at the centre's x is at or above the centre, so the
        /// centre lies inside the soil, and an empty string otherwise.
        /// </summary>
        private string TestCenterpointInGeometry(double AXMid, double AZMid)
        {
            double zSurface = MStabDatafunctions.ZBottomAtSurface(AXMid, FInterfaceData.SurfaceLine);
            string result = "";
            if (zSurface >= AZMid)
            {
                result = "Center point in geometry";
            }
            return result;

        }
        /// <summary>
        /// Full deterministic run in the required order: clear the note, order the centres,
        /// validate, slice, bound the straight part, fill slices, compute driving moments and
        /// iterate. An invalid plane returns 9999.999, with the reasons left in ErrorNote.
        /// </summary>
        private double GetStabilityFactor()
        {
            try
            {
                int hlpI = 0;
                double hlpBetaMin = 9999.999;
                FErrorNote = "";
                PrepareCalculation();
                if (IsSlipPlaneValid())
                {
                    CreateSlices();
                    FindStraightLineSliceNumbers();
                    FillSlices();
                    DetermineDrivingMoments();
                    double hlpFactor = LiftMethode(ref hlpI);
                    return hlpFactor;
                }
                else
                {
                    return hlpBetaMin;
                }
            }
            catch (Exception exception)
            {
                // The catch only reads the message and rethrows, so any exception reaches the
                // caller unchanged.
                string s = exception.Message;
                throw;
            }
        }
    }
}
