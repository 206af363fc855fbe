/*
 * Computes how much resisting moment one nail adds against sliding along a circular slip surface.
 * CalculateResistingMoment intersects the nail line with the circle. CalculateNeededParameters
 * then fixes the soil, diameter, ultimate lateral resistance FPU and elastic length FL0 at that
 * point, and the Criterium methods and CalculateFNMax read these fields. Depending on the angle
 * between nail and circle there, the nail carries pull only, shear only, or a pull/shear pair
 * picked from a polyline of allowed combinations built by CalculateFdAndFn. Stresses and undrained
 * strength at a point come from a new TVertical built from soil and waternet arrays cached by
 * InitNail.
 */
using Quarovan.Mathematics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// This class serves for Calculation of shearstress parameters and resisting moment
    /// </summary>
    public class TNail
    {
        // const
        private const double CCoorAccuracy = 0.001;
        /// <summary>
        /// Degrees-to-radians factor (pi/180); FindIntersectionPoints uses it to turn the degree
        /// angle FAngle into the nail end point.
        /// </summary>
        private const double D2R = 0.017453292519943295d;


        // fields
        private double FAnchorLength;
        /// <summary>
        /// Set to CalculateFNMax's bond capacity on each circle; CalculateFdAndFn uses it as the
        /// pull limit on the fn axis.
        /// </summary>
        private double FCrit1; // x-position for criterion 1
        /// <summary>
        /// Shear cap 0.5 * FPU * FDiameter * FL0; GetLowestFd never returns more than this.
        /// </summary>
        private double FCrit2; // x-position for criterion 2

        /// <summary>
        /// The larger of FDiameterNail and FDiameterGrout, set by CalculateNeededParameters and
        /// used for bond perimeter, lateral resistance and CPT depth ratio.
        /// </summary>
        private double FDiameter; // diameter of nail/grout
        /// <summary>
        /// Shear component chosen for the current circle; reset to 0 at the start of each
        /// CalculateResistingMoment.
        /// </summary>
        private double FFDMax;
        /// <summary>
        /// Axial (pull) component chosen for the current circle; reset to 0 with FFDMax.
        /// </summary>
        private double FFNMax;

        /// <summary>
        /// Computed as (4 * FEI / Es)^0.25 and floored at 0.00001, so Criterium4 and related terms
        /// that divide by it stay finite.
        /// </summary>
        private double FL0; // length over which shearstress is working

        /// <summary>
        /// Index into FSoilData of the layer holding the intersection point; GetTauMax takes its
        /// soil through this index.
        /// </summary>
        private int FLayerIndex;
        /// <summary>
        /// Set by GetPu at the intersection point; used in FCrit2, Criterium4 and
        /// CalculateFdMaxShearOnly.
        /// </summary>
        private double FPU; // maximum soil resistance
        /// <summary>
        /// Outcome of the last CalculateResistingMoment; the copy constructor also carries it over.
        /// </summary>
        private double FResistingMoment;
        /// <summary>
        /// Soil at the intersection point; GetPu, GetEs and the friction term in
        /// CalculateResistingMoment read it, so CalculateNeededParameters must run first.
        /// </summary>
        private TStabSoilData FSoil;
        /// <summary>
        /// Nail end point, derived from start, length and angle in FindIntersectionPoints.
        /// </summary>
        private double FXEnd;
        /// <summary>
        /// Point where the nail crosses the current circle; set only when FindIntersectionPoints
        /// returns true.
        /// </summary>
        private double FXIntersection;
        private double FYEnd;
        private double FYIntersection;

        private double FAngle;
        private double FBendingStiffness;
        /// <summary>
        /// Compared with radian angles in CalculateResistingMoment, so it is held in radians,
        /// unlike FAngle.
        /// </summary>
        private double FCriticalAngle;
        private double FDiameterGrout;
        private double FDiameterNail;
        /// <summary>
        /// Bending stiffness that feeds FL0; the default 0 gives FL0 its floor value.
        /// </summary>
        private double FEI = 0.0;
        /// <summary>
        /// Stays unassigned when the waternet's phreatic line number is negative.
        /// </summary>
        private TPoints[] FFreaticLine;
        private double FGammaWater;
        private double FHorizontalSpacing;
        private TInterfaceCalls FInterfaceCalls;

        private TInterfaceData FInterfaceData; // current data of context
        /// <summary>
        /// When true, CalculateFNMax always measures the anchor from the intersection to the nail
        /// end, rather than taking the shorter side.
        /// </summary>
        private bool FIsFacingUsed;
        private TLateralStressTable FLateralStressCurves;
        private double FLength;
        private double FMaxMom;
        /// <summary>
        /// Axial capacity; caps FFNMax in the pull-only case and sets the size of the Criterium3
        /// and Criterium4 curves.
        /// </summary>
        private double FMaxPullForce;
        private string FNailName = string.Empty;
        private TPoints[][] FPLLines;
        private double FPlasticMoment;
        private TShearStressTable FShearStressTable;
        private TStabSoilData[] FSoilData;
        /// <summary>
        /// Polyline of (fn, fd) points, X axial and Y shear, filled by CalculateFdAndFn and
        /// replaced on every CalculateResistingMoment.
        /// </summary>
        private List<Point2D> FSafetyArea = new List<Point2D>();
        private TPoints[] FSurfaceLine;
        /// <summary>
        /// Picks how GetTauMax computes bond stress when the shear stress table is not used.
        /// </summary>
        private TTauMAxCalcTypeSet FTaumaxType;
        private bool FUseLateralStressTable;
        private bool FUseShearstressTable;
        private TWaterLineRecord[] FWaterLines;
        private double FXStart;
        private double FYStart;
        private double FYieldForce;

        // implementation

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aStabilityObjects">Reference to the stability data</param>
        public TNail(TInterfaceData aStabilityObjects)
        {
            // Must be stored before InitNail, which reads soil and waternet data from it.
            FInterfaceData = aStabilityObjects;
            InitNail();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aNail">A reference to another nail</param>
        public TNail(TNail aNail)
        {
            if (aNail != null)
            {
                // Taken from the source so InitNail can read soil and waternet data; InitNail then
                // resets defaults that the assignments below overwrite.
                FInterfaceData = aNail.InterfaceData;
            }
            InitNail();
            if (aNail != null)
            {
                FXStart = aNail.X;
                FYStart = aNail.Y;
                FLength = aNail.Length;
                FAngle = aNail.DirectionAngle;
                FIsFacingUsed = aNail.IsFacingUsed;
                FTaumaxType = aNail.TaumaxType;
                FCriticalAngle = aNail.CriticalAngle;

                FDiameterNail = aNail.DiameterNail;
                FDiameterGrout = aNail.DiameterGrout;

                FEI = aNail.EI;
                FHorizontalSpacing = aNail.HorizontalSpacing;
                FMaxPullForce = aNail.MaxPullForce;
                FMaxMom = aNail.MaxMom;

                // New table instances filled by Copy, so editing the copy's tables leaves the
                // source nail's tables unchanged.
                this.FLateralStressCurves = new TLateralStressTable();
                this.FShearStressTable = new TShearStressTable();
                this.FLateralStressCurves.Copy(aNail.LateralStressCurves);
                this.FShearStressTable.Copy(aNail.ShearStressTable);
                this.FUseShearstressTable = aNail.UseShearstressTable;
                this.FUseLateralStressTable = aNail.UseLateralStressTable;

                // Keeps the source's last computed moment until the copy runs its own calculation.
                this.FResistingMoment = aNail.ResistingMoment;
            }
        }

        /// <summary>
        /// Get/Set Name of the nail
        /// </summary>
        public string NailName
        {
            get { return FNailName; }
            set { FNailName = value; }
        }

        /// <summary>
        /// Get/Set X coordinate of the nail
        /// </summary>
        public double X
        {
            get { return this.FXStart; }
            set { FXStart = value; }
        }

        /// <summary>
        /// Get/Set Y coordinate of the nail
        /// </summary>
        public double Y
        {
            get { return this.FYStart; }
            set { FYStart = value; }
        }

        /// <summary>
        /// Get/Set direction angle of the nail
        /// </summary>
        public double DirectionAngle
        {
            // In degrees; FindIntersectionPoints and CalculateResistingMoment convert it to
            // radians.
            get { return this.FAngle; }
            set { FAngle = value; }
        }

        /// <summary>
        /// Get/Set CriticalAngle of the nail
        /// </summary>
        public double CriticalAngle
        {
            get { return this.FCriticalAngle; }
            set { FCriticalAngle = value; }
        }

        /// <summary>
        /// Get/Set horizontal spacing of the nail
        /// </summary>
        public double HorizontalSpacing
        {
            // When positive, CalculateResistingMoment divides the moment by it; zero or negative
            // leaves the per-nail value.
            get { return FHorizontalSpacing; }
            set { FHorizontalSpacing = value; }
        }

        /// <summary>
        /// Get/Set length of the nail
        /// </summary>
        public double Length
        {
            get { return FLength; }
            set { FLength = value; }
        }

        /// <summary>
        /// Get/Set diameter nail
        /// </summary>
        public double DiameterNail
        {
            get { return FDiameterNail; }
            set { FDiameterNail = value; }
        }

        /// <summary>
        /// Get/Set diameter grout
        /// </summary>
        public double DiameterGrout
        {
            get { return FDiameterGrout; }
            set { FDiameterGrout = value; }
        }

        /// <summary>
        /// Get/Set yield force
        /// </summary>
        public double YieldForce
        {
            get { return FYieldForce; }
            set { FYieldForce = value; }
        }

        /// <summary>
        /// Get/Set plastic moment
        /// </summary>
        public double PlasticMoment
        {
            get { return FPlasticMoment; }
            set { FPlasticMoment = value; }
        }

        /// <summary>
        /// Get/Set bending stiffness
        /// </summary>
        public double BendingStiffness
        {
            get { return FBendingStiffness; }
            set { FBendingStiffness = value; }
        }

        /// <summary>
        /// Get/Set whether facing is used
        /// </summary>
        public bool IsFacingUsed
        {
            get { return FIsFacingUsed; }
            set { FIsFacingUsed = value; }
        }

        /// <summary>
        /// Get/Set TaumaxType
        /// </summary>
        public TTauMAxCalcTypeSet TaumaxType
        {
            get { return FTaumaxType; }
            set { FTaumaxType = value; }
        }

        /// <summary>
        /// Get/Set whether shearstresstable is to be used
        /// </summary>
        public bool UseShearstressTable
        {
            get { return FUseShearstressTable; }
            set { FUseShearstressTable = value; }
        }

        /// <summary>
        /// Get/Set whether lateralstresstable is to be used
        /// </summary>
        public bool UseLateralStressTable
        {
            get { return FUseLateralStressTable; }
            set { FUseLateralStressTable = value; }
        }

        /// <summary>
        /// Get/Set Maximum pull force
        /// </summary>
        public double MaxPullForce
        {
            get { return FMaxPullForce; }
            set { FMaxPullForce = value; }
        }

        /// <summary>
        /// Get/Set Maximum Moment
        /// </summary>
        public double MaxMom
        {
            get { return FMaxMom; }
            set { FMaxMom = value; }
        }

        /// <summary>
        /// Get/Set EI
        /// </summary>
        public double EI
        {
            get { return FEI; }
            set { FEI = value; }
        }

        /// <summary>
        /// Get/Set ShearStressTable
        /// </summary>
        public TShearStressTable ShearStressTable
        {
            get { return FShearStressTable; }
            set { FShearStressTable = value; }
        }

        /// <summary>
        /// Get/Set Lateralstresscurves
        /// </summary>
        public TLateralStressTable LateralStressCurves
        {
            get { return FLateralStressCurves; }
            set { FLateralStressCurves = value; }
        }

        /// <summary>
        /// Get/Set ResistingMoment
        /// </summary>
        public double ResistingMoment
        {
            get { return FResistingMoment; }
            set { FResistingMoment = value; }
        }

        /// <summary>
        /// Gets/Sets InterfaceData
        /// </summary>
        public TInterfaceData InterfaceData
        {
            get { return FInterfaceData; }
            set { FInterfaceData = value; }
        }

        /// <summary>
        /// Calculation of circle resisting moment
        /// </summary>
        /// <param name="AXMid">circle: x-coordinate of midpoint</param>
        /// <param name="AYMid">circle: y-coordinate of midpoint</param>
        /// <param name="ARad">circle: radius</param>
        /// <param name="aInterfaceData">Interface where all data can be read and written</param>
        /// <returns>Calculated Resisting Moment</returns>
        public double CalculateResistingMoment(double AXMid, double AYMid, double ARad, TInterfaceData aInterfaceData)
        {
            // Replaces the context and its InterfaceCalls for this calculation; the soil and
            // waternet arrays cached in InitNail are not refreshed here.
            FInterfaceData = aInterfaceData;
            FInterfaceCalls = aInterfaceData.InterfaceCalls;
            // building safetyarea
            FFNMax = 0.0; FFDMax = 0.0;
            // Reset first, so a circle the nail does not cross returns 0.
            FResistingMoment = 0.0;
            // A new area per circle, so points from an earlier circle never enter the search in
            // CalculateFdAndFn.
            FSafetyArea = new List<Point2D>();

            // Sets FXIntersection and FYIntersection; without an intersection none of the steps
            // below run.
            if (this.FindIntersectionPoints(AXMid, AYMid, ARad))
            {
                // Always returns true; it sets FSoil, FDiameter, FPU and FL0, which every step
                // below reads.
                if (this.CalculateNeededParameters())
                {
                    // Also sets FAnchorLength as a side effect of CalculateFNMax.
                    FCrit1 = this.CalculateFNMax();
                    FCrit2 = 0.5 * this.FPU * this.FDiameter * this.FL0;
                    double withd;
                    // Direction from the intersection to the circle centre, i.e. of the radius
                    // there; a centre straight above the intersection gives pi/2.
                    double theta = this.DArctan2(AYMid - FYIntersection, AXMid - FXIntersection); // mind the order of the parameters
                    double areaUnderNail;
                    // Nail direction reversed, in radians; for example FAngle 180 gives 2*pi,
                    // which the next line maps to 0.
                    double internalAngle = this.FAngle * Math.PI / 180.0 + Math.PI;
                    // Snaps a full turn to 0, so a 180 degree nail matches direction 0 when
                    // compared with theta.
                    if (Math.Abs(internalAngle - (2.0 * Math.PI)) < 0.00001) internalAngle = 0.0;

                    double effectiveAngle = internalAngle - theta;
                    // 0 when the reversed nail is perpendicular to the radius (tangent to the
                    // circle), pi/2 when it lies along the radius.
                    double mustyAngle = 0.5 * Math.PI - Math.Abs(effectiveAngle);

                    // Near-tangent nail: carries pull only, limited by both bond capacity and
                    // FMaxPullForce.
                    if (Math.Abs(mustyAngle) <= this.FCriticalAngle)
                    {
                        areaUnderNail = this.CalculateFNMax();
                        this.FFNMax = Math.Min(areaUnderNail, this.FMaxPullForce);
                        this.FFDMax = 0.0;
                    }
                    else if (Math.Abs(mustyAngle) >= (0.5 * Math.PI - this.FCriticalAngle))
                    {
                        // Nail within the critical angle of the radius: carries shear only.
                        this.FFNMax = 0.0;
                        this.FFDMax = this.CalculateFdMaxShearOnly();
                    }
                    else
                    {
                        // In between: CalculateFdAndFn sets FFNMax and FFDMax from the safety
                        // area.
                        this.CalculateFdAndFn(mustyAngle);
                    }

                    // Size of the combined force; e.g. fn 30 and fd 40 give 50.
                    var res = Math.Sqrt(this.FFNMax * this.FFNMax + this.FFDMax * this.FFDMax);
                    // Angle of the force from the nail axis; DArctan gives pi/2 when fn is near 0,
                    // so a shear-only force is handled.
                    withd = this.DArctan(this.FFDMax, this.FFNMax);

                    var FndMax = res;
                    // Example: fn 30, fd 40 gives withd of about 0.927 rad; with mustyAngle also
                    // 0.927, forceAngle is 0, so resultant is 50 and pullForce is 0.
                    var forceAngle = mustyAngle - withd;
                    var resultant = FndMax * Math.Cos(forceAngle);
                    var pullForce = FndMax * Math.Sin(forceAngle);

                    // The sine component only acts through soil friction, tan(phi) of the soil at
                    // the intersection, with the radius as lever arm.
                    var sumFx = Math.Abs(pullForce) * Math.Tan(FSoil.Phi * Math.PI / 180.0) * ARad;
                    // The cosine component acts directly with the radius as lever arm.
                    var outwardMoment = Math.Abs(resultant) * ARad;
                    this.FResistingMoment = sumFx + outwardMoment;
                    if (FHorizontalSpacing > 0.0)
                    {
                        // Turns the per-nail moment into a per-unit-width moment.
                        FResistingMoment = FResistingMoment / this.FHorizontalSpacing;
                    }
                }
            }

            return this.FResistingMoment;
        }


        /// <summary>
        /// Undrained shear strength at a point according to the soil's strength type; other
        /// strength types return 0.
        /// </summary>
        private double GetCuValuesAtCoor(double aXCoor, double aYCoor)
        {
            double result = 0.0, zbottom, ztop, fac, sef, dsef, newcu;
            TStabSoilData soil;

            soil = this.DetermineSoilFromCoordinates(aXCoor, aYCoor);
            // POP is only used in the calculated-cu branch.
            var pop = soil.POP;
            // Top and bottom level of the layer holding the point.
            ztop = FInterfaceCalls.GetZTopFromLayer( aXCoor, aYCoor);
           
            zbottom = FInterfaceCalls.GetZBottomFromLayer(aXCoor, aYCoor);
            if (soil.MaterialStrength == TMatStrengthTypeSet.mstMeasuredCu)
            {
                // Linear between CuBottom at the bottom and CuTop at the top: zbottom -5, ztop 0,
                // y -2 gives fac 0.6. A zero or inverted thickness gives fac 1, i.e. CuTop.
                if (ztop > zbottom)
                  fac = (aYCoor - zbottom) / (ztop - zbottom);
                else
                    fac = 1;
                return (fac * (soil.CuTop - soil.CuBottom) + soil.CuBottom);
            }
            else if (soil.MaterialStrength == TMatStrengthTypeSet.mstGradientCu)
            {
                // Grows with depth below the layer top: CuTop 10, gradient 2, point 3 below the
                // top gives 16.
                return (soil.CuTop + (ztop - aYCoor) * soil.CuGradient);
            }
            else if (soil.MaterialStrength == TMatStrengthTypeSet.mstCalculatedCu)
            {
                // Determine effective stress
                sef = this.DetemineEffectiveStress(aXCoor, aYCoor);
                
                // calculate sef at reference line
                var zref = FInterfaceCalls.DetermineZReferencelevelCuCalculated(aXCoor);
                // Surface level at x; when the reference level equals it, the preload step is
                // skipped.
                double BelowSurface = MStabDatafunctions.ZTopAtSurface(aXCoor, FSurfaceLine);

                if (zref != BelowSurface)
                {
                    // Preload effective stress between the point and the reference level.
                    dsef = DeteminePreloadEffectiveStress(aXCoor, aYCoor, zref);
                }
                else
                {
                    dsef =sef;
                }

                //determine the maximum
                double corsef = Math.Max(dsef + pop, sef);

                // calculate new CU
                newcu = corsef * soil.RatioCuPc;

                // Cu = max(dsef + POP, sef) * RatioCuPc; e.g. sef 50, dsef 40, POP 20 gives 60 *
                // RatioCuPc.
                return newcu;
            }

            // Reached only for strength types other than the three cu types.
            return result;
        }

        /// <summary>
        /// Stepwise value by depth below surface: under 10 gives 1, under 20 gives 2, else 3;
        /// negative depths give 1.
        /// </summary>
        private double GetQcAtDepth(double aDepth)
        {
            if (aDepth < 10)
                return 1.0;
            else if (aDepth < 20)
                return 2.0;
            else
                return 3.0;
        }

        /// <summary>
        /// Arctangent of y/x in (-pi/2, pi/2], so the quadrant is not kept; x within CCoorAccuracy
        /// of 0 gives +-pi/2 by the sign of y, and y of 0 gives +pi/2.
        /// </summary>
        private double DArctan(double y, double x)
        {
            double theta;
            if (Math.Abs(x - 0.0) < CCoorAccuracy)
            {
                if (y < 0.0)
                    theta = -0.5 * Math.PI;
                else
                    theta = 0.5 * Math.PI;
            }
            else
                theta = Math.Atan((y / x));

            return theta;
        }

        /// <summary>
        /// Full-quadrant Atan2, except that x within 0.001 of zero snaps to +-pi/2 whatever the
        /// size of y.
        /// </summary>
        private double DArctan2(double y, double x)
        {
            double theta;
            if (Math.Abs(x - 0.0) < 0.001)
            {
                if (y < 0)
                    theta = -0.5 * Math.PI;
                else
                    theta = 0.5 * Math.PI;
            }
            else
                theta = Math.Atan2(y, x);

            return theta;
        }


        /// <summary>
        /// Builds a new vertical at x with the cached soil, waternet and surface data, then asks
        /// for the preload effective stress between AYBot and AYTop; nothing is cached between
        /// calls.
        /// </summary>
        private double DeteminePreloadEffectiveStress(double Ax, double AYBot, double AYTop)
        {
            TVertical aVertical = new TVertical();
            aVertical.SoilData.AddRange(FSoilData);

            aVertical.XCoordinate = Ax;
            aVertical.ZCoordinate = AYBot;

            aVertical.PLLines = FPLLines;
            aVertical.GammaWater = FGammaWater;

            aVertical.WaterLines.AddRange(FWaterLines);
            aVertical.FreaticLine = FFreaticLine;

            aVertical.SurfaceLine = FSurfaceLine;
            aVertical.FillVerticalWithWaterData();
            aVertical.DegreeOfConsolidationSoil = FInterfaceData.DegreeOfConsolidationSoil;

            aVertical.InterfaceCalls = FInterfaceCalls;

            aVertical.FillVertical();
            return aVertical.DeterminePreLoadEffectiveStress(AYBot, AYTop);
        }

        /// <summary>
        /// Same vertical build as DeteminePreloadEffectiveStress, but returns the effective stress
        /// at Ay.
        /// </summary>
        private double DetemineEffectiveStress(double Ax, double Ay)
        {
            TVertical aVertical = new TVertical();
            aVertical.SoilData.AddRange(FSoilData);

            aVertical.XCoordinate = Ax;
            aVertical.ZCoordinate = Ay;

            aVertical.PLLines = FPLLines;
            aVertical.GammaWater = FGammaWater;

            aVertical.WaterLines.AddRange(FWaterLines);
            aVertical.FreaticLine = FFreaticLine;

            aVertical.SurfaceLine = FSurfaceLine;
            aVertical.FillVerticalWithWaterData();
            aVertical.DegreeOfConsolidationSoil = FInterfaceData.DegreeOfConsolidationSoil;

            aVertical.InterfaceCalls = FInterfaceCalls;

            aVertical.FillVertical();
            return aVertical.DetermineEffectiveStress(Ay);
        }

        /// <summary>
        /// Exponent per soil type for GetEs; types not listed keep 1.0.
        /// </summary>
        private double GetAlfaFromSoilType(TStabSoilData aSoil)
        {
            double result = 1.0;
            switch (aSoil.SoilType)
            {
                case TSoilTypeSet.stSand:
                    result = 1.0 / 3.0;
                    break;
                case TSoilTypeSet.stLoam:
                    result = 1.0 / 2.0;
                    break;
                case TSoilTypeSet.stClay:
                    result = 2.0 / 3.0;
                    break;
                case TSoilTypeSet.stPeat:
                    result = 1.0;
                    break;
                case TSoilTypeSet.stGravel:
                    result = 0.0;
                    break;
            }

            return result;
        }

        private double GetEs(double AStress)
        {
            double result = 1.0;
            double alfa;

            alfa = GetAlfaFromSoilType(FSoil);
            // Es = stress * alfa / (RRatio * ((2/9) * 2.65^alfa + alfa/6)); sand (1/3), stress
            // 100, RRatio 1 gives about 100 * 0.333 / 0.363 = 91.8. Gravel (alfa 0) gives 0.
            result = AStress * alfa / (FSoil.RRatio * (((2.0 / 9.0) * Math.Pow(2.65, alfa)) + (alfa / 6.0)));
            return result;
        }

        /// <summary>
        /// Ultimate lateral soil resistance at a point, from the lateral stress table or from the
        /// soil's strength type; strength types outside both groups give 0.
        /// </summary>
        private double GetPu(double AXCoor, double AYCoor, double AStress)
        {
            double pu, sig, ka;
            double result = 0;
            double distance;

            if (this.FUseLateralStressTable)
            {
                // Table key is the distance from the nail head, not from the intersection.
                distance = Quarovan.Mathematics.Routines2D.Compute2DDistance(AXCoor, AYCoor, FXStart, FYStart);
                result = this.FLateralStressCurves.RetrieveYatX(distance);
            }
            else
            {
                var materialStrength = this.FSoil.MaterialStrength;
                if (materialStrength == TMatStrengthTypeSet.mstNone)
                    materialStrength = this.FInterfaceData.ModelData.DefaultStrength;
                if (materialStrength == TMatStrengthTypeSet.mstCphi
                    || materialStrength == TMatStrengthTypeSet.mstStressTab
                    || materialStrength == TMatStrengthTypeSet.mstPseudoStressTab)
                {
                    sig = 3.0;
                    var sinphi = Math.Sin(this.FSoil.Phi * Math.PI / 180.0);
                    // Passive coefficient (1 + sin phi) / (1 - sin phi); phi 30 gives 3, so pu = 9
                    // * stress.
                    ka = (1.0 + sinphi) / (1.0 - sinphi);
                    pu = sig * AStress * ka;
                    result = pu;
                }
                if (materialStrength == TMatStrengthTypeSet.mstMeasuredCu
                    || materialStrength == TMatStrengthTypeSet.mstCalculatedCu
                    || materialStrength == TMatStrengthTypeSet.mstGradientCu)
                {
                    // calculate passive lateral stress
                    var soilc = this.GetCuValuesAtCoor(this.FXIntersection, this.FYIntersection);
                    // Nine times cu, with cu taken at the intersection point rather than at
                    // AXCoor, AYCoor.
                    pu = 9.0 * soilc;
                    result = pu;
                }
            }

            return result;
        }

        /// <summary>
        /// Shear allowed at axial force afn: 0.5 * sqrt(P^2 - afn^2), with P = FMaxPullForce; P
        /// 100, afn 60 gives 40. At or above P it gives 0.
        /// </summary>
        private double Criterium3(double afn)
        {
            double result = 0.0;
            if (this.FMaxPullForce > afn)
                result = 0.5 * Math.Sqrt(this.FMaxPullForce * this.FMaxPullForce - afn * afn);
            return result;
        }
        
        /// <summary>
        /// Inverse of Criterium3: fd 40 with P 100 gives sqrt(10000 - 6400) = 60; 2 * AFD at or
        /// above P gives 0.
        /// </summary>
        private double Criterium3Invert(double AFD)
        {
            double result = 0.0;
            if (this.FMaxPullForce > (2.0 * AFD))
                result = Math.Sqrt(this.FMaxPullForce * this.FMaxPullForce - 4.0 * AFD * AFD);
            return result;
        }

        /// <summary>
        /// Shear allowed at afn from bending plus lateral resistance: 1.62 * FMaxMom / FL0 * (1 -
        /// (afn/P)^2) + 0.24 * FPU * FDiameter * FL0. When afn is at least P, or P is not positive,
        /// it returns P instead.
        /// </summary>
        private double Criterium4(double afn)
        {
            double result = this.FMaxPullForce;
            if (this.FMaxPullForce > 0.0)
            {
                double pnmaxres = afn / this.FMaxPullForce;
                if (this.FMaxPullForce > afn)
                    result = 1.62 * this.FMaxMom / this.FL0 * (1.0 - pnmaxres * pnmaxres) +
                          0.24 * this.FPU * this.FDiameter * this.FL0;
            }

            return result;
        }

        /// <summary>
        /// Inverse of Criterium4: fn^2 = P^2 * (t1 + t2 - AFD) / t1; shear at or above t1 + t2
        /// gives 0.
        /// </summary>
        private double Criterium4Invert(double AFD)
        {
            double result = 0.0;
            double term1 = 1.62 * FMaxMom / FL0;
            double term2 = 0.24 * FPU * FDiameter * FL0;
            if (AFD < (term1 + term2))
            {
                result = -FMaxPullForce * FMaxPullForce / term1 * (AFD - term1 - term2);
                result = Math.Sqrt(result);
            }
            return result;
        }

        /// <summary>
        /// Finds where Criterium3 and Criterium4 cross. Putting Criterium3's fn^2 = P^2 - 4 fd^2
        /// into Criterium4 gives A fd^2 - fd + t2 = 0. The tuple holds the type, then the axial
        /// value, then the shear root.
        /// </summary>
        private Tuple<TIntersectType, double, double> CalcIntersectionCrit3AndCrit4()
        {
            double fnreal = 0;
            double fdreal = 0;
            TIntersectType isType = TIntersectType.TiUnexpected;

            try
            {
                double term1 = 1.62 * FMaxMom / FL0;
                double term2 = 0.24 * FPU * FDiameter * FL0;
                double A = 4.0 * term1 / (FMaxPullForce * FMaxPullForce);
                double B = (-1.0);
                double C = term2;

                double discriminant = B * B - 4.0 * A * C;
                if (discriminant > 0)
                {//crit3 crit4
                    // Smaller root of the quadratic: the shear value at the crossing.
                    fnreal = (-B - Math.Sqrt(discriminant)) / (2.0 * A);
                    // Matching axial value, equal to Criterium3Invert of that shear.
                    fdreal = Math.Sqrt(FMaxPullForce * FMaxPullForce - 4.0 * fnreal * fnreal);
                    isType = TIntersectType.TiIntersect;
                }
                else
                {
                    //if pullforce will occur earlier use criterium3, else criterium4
                    double fdCrit3A = Criterium3Invert(0.0);
                    double fdCrit4A = Criterium4Invert(0.0);
                    double fdCrit3B = Criterium3(0.0);
                    double fdCrit4B = Criterium4(0.0);

                    if ((fdCrit3A <= fdCrit4A) &&
                        (fdCrit3B <= fdCrit4B))
                    {//crit3
                        isType = TIntersectType.TiCrit3;
                    }
                    if ((fdCrit4A <= fdCrit3A) &&
                        (fdCrit4B <= fdCrit3B))
                    {//crit4
                        isType = TIntersectType.TiCrit4;
                    }
                }

            }
            catch
            {
                // Any exception yields TiUnexpected with zeros; the caller only acts on
                // TiIntersect.
                fnreal = 0.0;
                fdreal = 0.0;
                isType = TIntersectType.TiUnexpected;
            }


            var result = new Tuple<TIntersectType, double, double>(isType, fdreal, fnreal);
            return result;
        }

        /// <summary>
        /// Smallest of three shear limits at zero pull: P/2 from Criterium3, FCrit2, and Criterium4
        /// at fn 0. P 100, FCrit2 30, crit4 45 gives 30.
        /// </summary>
        private double CalculateFdMaxShearOnly()
        {
            double crit2 = 0.5 * FPU * FDiameter * FL0;
            double crit4 = 1.62 * FMaxMom / FL0 + 0.24 * FPU * FDiameter * FL0;
            double result = Math.Min(FMaxPullForce / 2.0, crit2);
            result = Math.Min(result, crit4);
            return result;
        }

        private enum TIntersectType
        {
            TiIntersect,
            TiCrit3,
            TiCrit4,
            TiUnexpected
        };

        /// <summary>
        /// Initialize a nail
        /// </summary>
        private void InitNail()
        {
            // Defaults applied by both constructors before any copied values.
            FNailName = "NoName";
            FXStart = 0.0;
            FYStart = 0.0;
            FAngle = 0.0;
            FHorizontalSpacing = 0.0;
            FLength = 0.0;
            FDiameterNail = 0.0;
            FDiameterGrout = 0.0;
            FPlasticMoment = 0.0;
            FBendingStiffness = 0.0;
            FTaumaxType = TTauMAxCalcTypeSet.tmTabel;
            FIsFacingUsed = false;
            FUseShearstressTable = false;
            FUseLateralStressTable = false;
            FMaxPullForce = 0.0;
            FMaxMom = 0.0;
            // Replaced by the context's own InterfaceCalls in CalculateResistingMoment.
            FInterfaceCalls = new TInterfaceCalls();
            // Cached from the construction context; FInterfaceData must be set before this runs.
            this.FSoilData = this.FInterfaceData.StabSoilData;
            // The phreatic line is looked up only for a non-negative number.
            if (FInterfaceData.CurrentWaternet.PhreaticLineNumber >= 0)
                this.FFreaticLine = this.FInterfaceData.CurrentWaternet.PLLines[this.FInterfaceData.CurrentWaternet.PhreaticLineNumber];
            this.FSurfaceLine = this.FInterfaceData.SurfaceLine;
            this.FPLLines = this.FInterfaceData.CurrentWaternet.PLLines;
            this.FWaterLines = this.FInterfaceData.CurrentWaternet.Waterlines;
            this.FGammaWater = this.FInterfaceData.CurrentWaternet.GammaWater;
        }

        /// <summary>
        /// Bond (skin) strength at a point; zero when no layer is found there.
        /// </summary>
        private double GetTauMax(double Ax, double Ay)
        {
            // 'calculate tauMax in certain areum
            int result;
            double h;
            TStabSoilData soil;
            double zb, dist, fz, qc, kshear, di;
            double tauMax = 0.0;

            // Multiplier for the given-value case; fixed at 1.
            h = 1.0;
            result = this.FInterfaceCalls.DetermineLayerNumberFromPoint(Ax, Ay);

            if (result >= 0)
            {
                // Soil comes through FLayerIndex, the layer at the intersection, so
                // CalculateNeededParameters must run first.
                soil = this.FSoilData[this.FLayerIndex];
                if (this.FUseShearstressTable)
                {
                    //look up value in shearstress table
                    dist = Quarovan.Mathematics.Routines2D.Compute2DDistance(Ax, Ay, this.FXStart, this.FYStart);
                    tauMax = this.FShearStressTable.RetrieveYatX(dist);
                }
                else
                {
                    zb = MStabDatafunctions.ZTopAtSurface(Ax, this.FSurfaceLine);
                    // Depth of the point below the surface, used by the CPT branch.
                    fz = zb - Ay;
                    switch (FTaumaxType)
                    {
                        case TTauMAxCalcTypeSet.tmTabel:
                            var sef = this.DetemineEffectiveStress(Ax, Ay);
                            // Bond stress read from the soil's table at the vertical's effective
                            // stress.
                            tauMax = soil.BondStressTable.GetTauFromStress(sef);
                            break;

                        case TTauMAxCalcTypeSet.tmGiven:
                            tauMax = h * soil.CuTop;
                            break;
                        case TTauMAxCalcTypeSet.tmCPT:
                            // Default factor; sand and clay override it below.
                            kshear = 0.01;
                            qc = this.GetQcAtDepth(fz);
                            if (soil.SoilType == TSoilTypeSet.stSand)
                                kshear = 0.012;

                            if (soil.SoilType == TSoilTypeSet.stClay)
                            {
                                kshear = 0.025;
                                // Depth expressed in nail diameters.
                                di = fz / this.FDiameter;
                                if ((qc < 1) && (di < 20))
                                    kshear = 0.02;
                            }
                            // Example: clay at depth 15 gives qc 2, so tauMax = 0.025 * 2 = 0.05.
                            tauMax = kshear * qc;
                            break;
                    }
                }
            }

            return tauMax;
        }

        /// <summary>
        /// Axial pull capacity from bond: tau at the anchor midpoint times perimeter pi * D times
        /// anchor length; D 0.1, tau 50, length 4 gives about 62.8.
        /// </summary>
        private double CalculateFNMax()
        {
            double areaUnderNail = 0.0;
            double midAnchorX;
            double midAnchorY;
            //calculate anchor length
            if (FIsFacingUsed)
            {
                // With facing, the anchor always runs from the intersection to the nail end.
                FAnchorLength = Quarovan.Mathematics.Routines2D.Compute2DDistance(FXIntersection, FYIntersection, FXEnd, FYEnd);
                midAnchorX = 0.5 * (FXIntersection + FXEnd);
                midAnchorY = 0.5 * (FYIntersection + FYEnd);

                areaUnderNail = GetTauMax(midAnchorX, midAnchorY);
            }
            else
            {
                double Anchorlenend = Quarovan.Mathematics.Routines2D.Compute2DDistance(FXIntersection, FYIntersection, FXEnd, FYEnd);

                double Anchorlenstart = Quarovan.Mathematics.Routines2D.Compute2DDistance(FXIntersection, FYIntersection, FXStart, FYStart);

                // Without facing, the shorter side of the intersection anchors; equal lengths
                // choose the start side.
                if (Anchorlenend < Anchorlenstart)
                {
                    FAnchorLength = Anchorlenend;
                    midAnchorX = 0.5 * (FXIntersection + FXEnd);
                    midAnchorY = 0.5 * (FYIntersection + FYEnd);

                    areaUnderNail = GetTauMax(midAnchorX, midAnchorY);
                }
                else
                {
                    FAnchorLength = Anchorlenstart;
                    midAnchorX = 0.5 * (FXIntersection + FXStart);
                    midAnchorY = 0.5 * (FYIntersection + FYStart);

                    areaUnderNail = GetTauMax(midAnchorX, midAnchorY);
                }
            }

            //calculate plastic pull force
            return areaUnderNail * FDiameter * FAnchorLength * Math.PI;
        }


        /// <summary>
        /// Calculates Safety area under nail, and extracts the combination of (fd,fn) that provide the maximum projection on a line that makes the critical angle
        /// </summary>
        /// <param name="AInitAngle">Angle the nail makes with the tangent to the circle</param>
        private void CalculateFdAndFn(double AInitAngle)
        {
            // determine all points

            int i;

            double fnCoor;

            double crit3_fn_wtak;
            double crit4_fn_wtak;
            double crit3_fn_wtak_inv;
            var fnArr = new List<double>();
            double crit3_fd_atmaxfn = 0;

            //determine smallest
            crit3_fn_wtak_inv = this.FCrit1;
            // Axial value where each curve reaches zero shear; Criterium3Invert(0) is simply P.
            crit3_fn_wtak = this.Criterium3Invert(0);
            crit4_fn_wtak = this.Criterium4Invert(0);
            crit3_fn_wtak_inv = this.FCrit1;

            // Keeps the smallest of FCrit1 and the two zero-shear values, which closes the series
            // on the fn axis.
            if (crit3_fn_wtak < crit3_fn_wtak_inv)
            {
                crit3_fn_wtak_inv = crit3_fn_wtak;
            }

            if (crit4_fn_wtak < crit3_fn_wtak_inv)
            {
                crit3_fn_wtak_inv = crit4_fn_wtak;
            }

            //build fn series
            fnArr.Insert(0, 0.0);
            // Series starts as [0, end value]; AddXCoor only takes values between these bounds.
            fnArr.Insert(1, crit3_fn_wtak_inv);

            //add fd points
            AddXCoor(fnArr, this.FCrit1);
            // Candidate fn values: each criterion's zero-shear point and the fn where each curve
            // reaches the shear cap FCrit2.
            AddXCoor(fnArr, crit3_fn_wtak);
            AddXCoor(fnArr, crit4_fn_wtak);
            crit3_fn_wtak = this.Criterium3Invert(this.FCrit2);

            AddXCoor(fnArr, crit3_fn_wtak);
            crit4_fn_wtak = this.Criterium4Invert(this.FCrit2);
            AddXCoor(fnArr, crit4_fn_wtak);

            //determine intersection point
            var intersectResult = this.CalcIntersectionCrit3AndCrit4();
            // Item2 is the axial value of the crit3/crit4 crossing; Item3, the crossing shear, is
            // overwritten in the loop below.
            crit4_fn_wtak = intersectResult.Item2;
            crit3_fd_atmaxfn = intersectResult.Item3;
            var isType = intersectResult.Item1;

            if (isType == TIntersectType.TiIntersect)
            {
                // Added only when the curves actually cross.
                AddXCoor(fnArr, crit4_fn_wtak);
            }

            //compute initial line
            for (i = 0; i < fnArr.Count; i++)
            {
                fnCoor = fnArr[i];
                // Boundary of allowed combinations: the lowest shear among FCrit2, Criterium3 and
                // Criterium4 at each fn.
                crit3_fd_atmaxfn = this.GetLowestFd(fnCoor);
                this.FSafetyArea.Add(new Point2D(fnCoor, crit3_fd_atmaxfn));

                if (Math.Abs(this.FCrit1 - fnCoor) < CCoorAccuracy)
                {
                    // At the pull limit FCrit1 the boundary drops to zero shear, so the area
                    // closes on the fn axis.
                    this.FSafetyArea.Add(new Point2D(fnCoor, 0.0));
                }
            }


            var optFDHAngle = Math.PI / 2.0 - Math.Abs(AInitAngle);
            // Dividing by tan(pi/2 - |a|) equals multiplying by tan|a|, so the score is fn + fd *
            // tan|a|; a = pi/4 scores fn + fd.
            var initAngleTanInv = Math.Tan(optFDHAngle);
            var maxIntersectSize = 0.0;
            var indexMaxIntercsect = 0;
            for (i = 0; i < this.FSafetyArea.Count; i++)
            {
                // Scores each boundary point; the strict comparison keeps the first point with the
                // highest score and falls back to index 0 when no score exceeds 0.
                double potFdhVal = this.FSafetyArea[i].X + this.FSafetyArea[i].Y / initAngleTanInv;
                if (potFdhVal > maxIntersectSize)
                {
                    maxIntersectSize = potFdhVal;
                    indexMaxIntercsect = i;
                }
            }

            this.FFNMax = this.FSafetyArea[indexMaxIntercsect].X;
            this.FFDMax = this.FSafetyArea[indexMaxIntercsect].Y;
        }

        /// <summary>
        /// Lowest of the three shear limits at axial value ax; e.g. FCrit2 30, Criterium3 40,
        /// Criterium4 25 gives 25.
        /// </summary>
        private double GetLowestFd(double ax)
        {
            double result = this.FCrit2;
            double localResult = this.Criterium3(ax);
            if (localResult < result)
                result = localResult;

            localResult = this.Criterium4(ax);
            if (localResult < result)
                result = localResult;

            return result;
        }

        private void AddXCoor(List<double> AXarr, double AX)
        {
            int localIndex;
            int j;
            bool isAlreadyInArray = false;
            // Ignores values outside (0, last entry - CCoorAccuracy); inserts never reach the end,
            // so the last entry stays the upper bound.
            if ((AX < AXarr[AXarr.Count - 1] - CCoorAccuracy) && (AX > 0.0))
            {
                for (localIndex = 1; localIndex <= AXarr.Count; localIndex++)
                {
                    // Values within CCoorAccuracy of an existing entry are not added again.
                    if (Math.Abs(AX - AXarr[localIndex - 1]) < CCoorAccuracy)
                        isAlreadyInArray = true;
                }

                if (!isAlreadyInArray)
                {
                    localIndex = 1;
                    while ((AX < AXarr[localIndex - 1]) && (localIndex < AXarr.Count))
                    {
                        localIndex = localIndex + 1;
                    }

                    j = localIndex;
                    localIndex = AXarr.Count - 1;
                    while (localIndex > j)
                    {
                        AXarr.Insert(localIndex, AXarr[localIndex - 1]);
                        localIndex = localIndex - 1;
                    }

                    AXarr.Insert(j, AX);
                }
            }
        }

        private TStabSoilData DetermineSoilFromCoordinates(double Ax, double Ay)
        {
            // The layer index is used as is to pick the soil record.
            int result = FInterfaceCalls.DetermineLayerNumberFromPoint(Ax, Ay);
            return this.FSoilData[result];
        }

        /// <summary>
        /// @summary determine midsection and step length
        /// </summary>
        /// <returns></returns>
        private bool CalculateNeededParameters()
        {
            double EffectiveStress;
            double Es;
            bool result = false;
            // Layer at the intersection, kept in FLayerIndex for GetTauMax.
            this.FLayerIndex = this.FInterfaceCalls.DetermineLayerNumberFromPoint(this.FXIntersection, this.FYIntersection);

            this.FDiameter = Math.Max(this.FDiameterNail, this.FDiameterGrout);
            this.FSoil = this.FSoilData[this.FLayerIndex];
            EffectiveStress = this.DetemineEffectiveStress(this.FXIntersection, this.FYIntersection);
            this.FPU = this.GetPu(this.FXIntersection, this.FYIntersection, EffectiveStress);
            // Soil stiffness from the effective stress at the intersection.
            Es = this.GetEs(EffectiveStress);
            // Floor of 1 keeps FL0 finite when alfa is 0 (gravel) or the stress is 0.
            if (Es < 1)
                Es = 1;
            // Example: EI 100 and Es 25 give (400 / 25)^0.25 = 2.
            this.FL0 = Math.Pow((4.0 * this.FEI / Es), 0.25);
            if (this.FL0 <= 0.00001)
            {
                this.FL0 = 0.00001;
            }
            // No failure path; callers always go on to the force calculation.
            result = true;

            return result;
        }
        private bool FindIntersectionPoints(double AXMid, double AYMid, double ARad)
        {
            bool result = false;

            // End point from start, length and angle; angle 0 points along +x.
            this.FXEnd = this.FXStart + this.FLength * Math.Cos(this.FAngle * D2R);
            this.FYEnd = this.FYStart + this.FLength * Math.Sin(this.FAngle * D2R);
            // resulting new point (only first)
            List<Point2D> intersectionPoints = Quarovan.Mathematics.Routines2D.IntersectCircleline(AXMid, AYMid, ARad, this.FXStart, this.FXEnd, this.FYStart, this.FYEnd);
            // A single crossing is used as is; with two, the second returned point is used.
            if (intersectionPoints.Count == 1)
            {
                FXIntersection = intersectionPoints[0].X;
                FYIntersection = intersectionPoints[0].Y;
                result = true;
            }
            else
            {
                // No crossing leaves the result false and the intersection fields unchanged.
                if (intersectionPoints.Count > 1)
                {
                    FXIntersection = intersectionPoints[1].X;
                    FYIntersection = intersectionPoints[1].Y;
                    result = true;
                }
            }

            return result;
        }
    }
}
