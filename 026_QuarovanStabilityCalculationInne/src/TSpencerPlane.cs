/*
 * Computes a Spencer-type factor of safety for one slip plane. The plane is either a polyline of
 * slip points or, for csLiftSpencer, two circles joined by a horizontal tangent line. Reading
 * SafetyFactor runs GetStabilityFactor, which first validates the plane by finding its surface end
 * points and checking forbidden lines, collecting any problems as text in FErrorNote. It then
 * builds and fills the slices and mirrors the geometry when the first slice's top is lower than
 * the last. Finally it uses Newton steps to solve for the factor and for one interslice force
 * angle, FDelta, that all slices share. The slice array, FDelta and FSafety are state that each
 * step reads and rewrites, so the helpers depend on the order in which they are called.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    using System;
    using System.Collections.Generic;

    public class TSpencerPlane : TSlipPlane
    {
        /// <summary>
        /// Increment used for the finite differences on FDelta and on 1 / FSafety, for the secant
        /// step in ModifyDelta, and as the margin kept below the upper angle bound.
        /// </summary>
        private const double CDeltaShift = 0.01;
        /// <summary>
        /// Interslice force inclination in radians, one value for all slices, solved together with
        /// FSafety.
        /// </summary>
        private double FDelta;
        /// <summary>
        /// Validity checks count the plane as valid only while this is empty.
        /// </summary>
        private string FErrorNote = string.Empty;
        /// <summary>
        /// Set while ReverseData has mirrored the slices, so a second call restores them after
        /// solving.
        /// </summary>
        private bool FReverseGeometry;
        /// <summary>
        /// 9999.999 serves both as the start value and as the result when the solution fails.
        /// </summary>
        private double FSafety;
        private TPoints[] FSlipPlanePoints;
        /// <summary>
        /// Centres and tangent level for csLiftSpencer; each circle's radius is its centre Z minus
        /// FZTangent, so both circles touch the line Z = FZTangent.
        /// </summary>
        private double FXActiveCentre;
        private double FXPassiveCentre;
        private double FZActiveCentre;
        private double FZPassiveCentre;
        private double FZTangent;

        public TSpencerPlane()
        {
        }

        public double XActiveCentre
        {
            get
            {
                return this.FXActiveCentre;
            }
            set
            {
                this.FXActiveCentre = value;
            }
        }

        public double ZActiveCentre
        {
            get
            {
                return this.FZActiveCentre;
            }
            set
            {
                this.FZActiveCentre = value;
            }
        }

        public double XPassiveCentre
        {
            get
            {
                return this.FXPassiveCentre;
            }
            set
            {
                this.FXPassiveCentre = value;
            }
        }

        public double ZPassiveCentre
        {
            get
            {
                return this.FZPassiveCentre;
            }
            set
            {
                this.FZPassiveCentre = value;
            }
        }

        public double ZTangent
        {
            get
            {
                return this.FZTangent;
            }
            set
            {
                this.FZTangent = value;
            }
        }

        public TPoints[] SlipPlanePoints
        {
            get
            {
                return this.FSlipPlanePoints;
            }
            set
            {
                this.FSlipPlanePoints = value;
            }
        }

        /// <summary>
        /// Each read reruns the whole calculation, rebuilding slices and overwriting FSafety;
        /// Safety returns the last value without recalculating.
        /// </summary>
        public double SafetyFactor
        {
            get
            {
                return this.GetStabilityFactor();
            }
        }

        public double Safety
        {
            get
            {
                return this.FSafety;
            }
            set
            {
                this.FSafety = value;
            }
        }

        public void DetermineResultantMoment()
        {
            for (int i = 0; i < this.FNSlices; i++)
            {
                this.FSlices[i].DetermineResultantMoment();
            }
        }

        /// <summary>
        /// Hands the model settings, surface, layers and water data to a TSliceDivision, then wraps
        /// each resulting slice in a new Tslice, replacing FNSlices and FSlices.
        /// </summary>
        public override void CreateSlices()
        {
            TSliceDivision division = new TSliceDivision();
            division.CalculationType = this.FInterfaceData.ModelData.CalcType;
            division.LeftSideIsActive = this.FInterfaceData.ModelData.LeftSideIsActive;
            division.StriveSlice = Math.Max(1, this.FInterfaceData.CalculationOptions.StriveSlice);
            division.XLeftSurface = this.FxLeftSurface;
            division.XRightSurface = this.FXRightSurface;
            division.SurfaceLine = this.FInterfaceData.SurfaceLine;
            division.GeometryPoints = this.FInterfaceData.GeometryPoints;
            division.Layers = this.FInterfaceData.Layers;
            division.WaterLines = this.FInterfaceData.CurrentWaternet.Waterlines;
            division.PLLines = this.FInterfaceData.CurrentWaternet.PLLines;
            // A negative phreatic line number leaves the division without a phreatic line.
            if (this.FInterfaceData.CurrentWaternet.PhreaticLineNumber >= 0)
            {
                division.FreaticLine = this.FInterfaceData.CurrentWaternet.PLLines[this.FInterfaceData.CurrentWaternet.PhreaticLineNumber];
            }
            // The uplift shape goes to the division as two centres and a tangent level; every
            // other type goes as a copy of the slip point array.
            if (this.FInterfaceData.ModelData.CalcType == TCalculationTypeSet.csLiftSpencer)
            {
                division.XMidActive = this.FXActiveCentre;
                division.ZMidActive = this.FZActiveCentre;
                division.XMidpassive = this.FXPassiveCentre;
                division.ZMidpassive = this.FZPassiveCentre;
                division.ZTangent = this.FZTangent;
            }
            else
            {
                division.SlipPoints = (TPoints[]) this.FSlipPlanePoints.Clone();
            }
            division.DivideFailureSurfaceInSlices();
            this.FNSlices = division.NSlices;
            this.FSlices = new Tslice[this.FNSlices];
            for (int i = 0; i < this.FNSlices; i++)
            {
                this.FSlices[i] = new Tslice(division.Slices[i]);
            }
        }

        protected override void RemoveLocalPointers()
        {
            this.FNSlices = 0;
            this.FSlipPlanePoints = null;
        }

        /// <summary>
        /// Appends the hits of the circle with every surface segment to the caller's lists, then
        /// sorts them and removes duplicates so the callers can scan them in order.
        /// </summary>
        protected void FindUpliftSurfaceIntersectionPoints(double AXMid, double AZMid, double ARad, List<double> AXIntersect, List<double> AZIntersect)
        {
            int lowerBound = this.FInterfaceData.SurfaceLine.GetLowerBound(0);
            int upperBound = this.FInterfaceData.SurfaceLine.GetUpperBound(0);
            // Starts one past the lower bound because each segment begins at the previous point; a
            // one-point surface line gives no hits.
            for (int i = lowerBound + 1; i <= upperBound; i++)
            {
                double xStart = this.FInterfaceData.SurfaceLine[i - 1].XCoor;
                double zStart = this.FInterfaceData.SurfaceLine[i - 1].ZCoor;
                double xEnd = this.FInterfaceData.SurfaceLine[i].XCoor;
                double zEnd = this.FInterfaceData.SurfaceLine[i].ZCoor;
                MStabDatafunctions.SnijCirkelLijnstuk(AXMid, AZMid, ARad, xStart, zStart, xEnd, zEnd, AXIntersect, AZIntersect);
            }
            MStabDatafunctions.SortIntersectionPoints(AZIntersect, AXIntersect);
            MStabDatafunctions.RemoveDoubleIntersectionPoints(AXIntersect, AZIntersect);
        }

        /// <summary>
        /// Finds the left surface point on the circle whose centre has the smaller X. Example:
        /// active centre (10, 5), passive (30, 4), tangent Z -2: the active circle is used with
        /// radius 5 - (-2) = 7, and the first sorted hit with X at or left of 10 becomes the left
        /// surface point.
        /// </summary>
        protected void FindUpliftEntreepoints()
        {
            List<double> aXIntersect = new List<double>();
            List<double> aZIntersect = new List<double>();
            double xCentre;
            double zCentre;
            double radius;
            if (this.FXActiveCentre > this.FXPassiveCentre)
            {
                xCentre = this.FXPassiveCentre;
                zCentre = this.FZPassiveCentre;
                radius = this.FZPassiveCentre - this.FZTangent;
            }
            else
            {
                xCentre = this.FXActiveCentre;
                zCentre = this.FZActiveCentre;
                radius = this.FZActiveCentre - this.FZTangent;
            }
            this.FindUpliftSurfaceIntersectionPoints(xCentre, zCentre, radius, aXIntersect, aZIntersect);
            bool tooHigh = false;
            // Fewer than two hits adds an error and leaves the left surface point unchanged.
            if (aXIntersect.Count >= 2)
            {
                bool found = false;
                for (int i = 0; (i <= (aXIntersect.Count - 1)) && !found; i++)
                {
                    // The first hit in list order at or left of the centre is taken; if it lies
                    // above the centre Z the plane is flagged as too high.
                    found = aXIntersect[i] <= xCentre;
                    if (found)
                    {
                        this.FxLeftSurface = aXIntersect[i];
                        this.FZLeftSurface = aZIntersect[i];
                        tooHigh = this.FZLeftSurface > zCentre;
                    }
                }
            }
            else
            {
                this.FErrorNote = this.FErrorNote + "No exit Point found";
            }
            if (tooHigh)
            {
                this.FErrorNote = this.FErrorNote + "Exit Point too High";
            }
        }

        /// <summary>
        /// Assigns the polyline end with the smaller X to the left side, whatever order the points
        /// are stored in; needs at least one point.
        /// </summary>
        protected void FindSpencerEntreePoints()
        {
            int length = this.FSlipPlanePoints.Length;
            if (this.SlipPlanePoints[0].XCoor > this.SlipPlanePoints[length - 1].XCoor)
            {
                this.FxLeftSurface = this.SlipPlanePoints[length - 1].XCoor;
                this.FZLeftSurface = this.SlipPlanePoints[length - 1].ZCoor;
                this.FXRightSurface = this.SlipPlanePoints[0].XCoor;
                this.FZRightSurface = this.SlipPlanePoints[0].ZCoor;
            }
            else
            {
                this.FxLeftSurface = this.SlipPlanePoints[0].XCoor;
                this.FZLeftSurface = this.SlipPlanePoints[0].ZCoor;
                this.FXRightSurface = this.SlipPlanePoints[length - 1].XCoor;
                this.FZRightSurface = this.SlipPlanePoints[length - 1].ZCoor;
            }
        }

        /// <summary>
        /// Tests each segment between consecutive slip points against each forbidden line, stopping
        /// after the first line that is crossed; no forbidden lines means no message.
        /// </summary>
        protected void CheckSpencerForbiddenLine()
        {
            TForbiddenLine line;
            bool intersects = false;
            int count = this.FInterfaceData.ForbiddenLines.Length;
            if (count > 0)
            {
                for (int i = 0; (i < count) && !intersects; i++)
                {
                    line = this.FInterfaceData.ForbiddenLines[i];
                    int length = this.SlipPlanePoints.Length;
                    for (int j = 0; j < (length - 1); j++)
                    {
                        if (line.LineIntersectsForbiddenLine(this.SlipPlanePoints[j].XCoor, this.SlipPlanePoints[j].ZCoor, this.SlipPlanePoints[j + 1].XCoor, this.SlipPlanePoints[j + 1].ZCoor))
                        {
                            intersects = true;
                        }
                    }
                }
                if (intersects)
                {
                    this.FErrorNote = this.FErrorNote + "Intersects Forbidden Line";
                }
            }
        }

        /// <summary>
        /// Right-side counterpart of FindUpliftEntreepoints: it uses the circle whose centre has
        /// the larger X and takes the first hit with X at or right of that centre.
        /// </summary>
        protected void FindUpliftExitpoints()
        {
            List<double> aXIntersect = new List<double>();
            List<double> aZIntersect = new List<double>();
            bool tooHigh = false;
            double xCentre;
            double zCentre;
            double radius;
            if (this.FXActiveCentre > this.FXPassiveCentre)
            {
                xCentre = this.FXActiveCentre;
                zCentre = this.FZActiveCentre;
                radius = this.FZActiveCentre - this.FZTangent;
            }
            else
            {
                xCentre = this.FXPassiveCentre;
                zCentre = this.FZPassiveCentre;
                radius = this.FZPassiveCentre - this.FZTangent;
            }
            this.FindUpliftSurfaceIntersectionPoints(xCentre, zCentre, radius, aXIntersect, aZIntersect);
            if (aXIntersect.Count >= 2)
            {
                bool found = false;
                // The scan begins at index 1, so the first sorted hit is never chosen here.
                for (int i = 1; (i <= (aXIntersect.Count - 1)) && !found; i++)
                {
                    found = aXIntersect[i] >= xCentre;
                    if (found)
                    {
                        this.FXRightSurface = aXIntersect[i];
                        this.FZRightSurface = aZIntersect[i];
                        tooHigh = aZIntersect[i] > zCentre;
                    }
                }
            }
            else
            {
                this.FErrorNote = this.FErrorNote + "No exit Point found";
            }
            if (tooHigh)
            {
                this.FErrorNote = this.FErrorNote + "Exit Point too High";
            }
        }

        /// <summary>
        /// Tests the three pieces of the uplift plane against each forbidden line: the left arc
        /// from FxLeftSurface to the left centre X, the tangent segment at FZTangent between the
        /// centre X values, and the right arc from the right centre X to FXRightSurface. Needs the
        /// surface points set by the entry and exit searches.
        /// </summary>
        protected void CheckOnForbiddenLines()
        {
            bool intersects = false;
            double xLeftCentre;
            double zLeftCentre;
            double xRightCentre;
            double zRightCentre;
            double radius;
            // With equal X values the passive centre is treated as the left one.
            if (this.FXPassiveCentre > this.FXActiveCentre)
            {
                xLeftCentre = this.FXActiveCentre;
                zLeftCentre = this.FZActiveCentre;
                xRightCentre = this.FXPassiveCentre;
                zRightCentre = this.FZPassiveCentre;
            }
            else
            {
                xRightCentre = this.FXActiveCentre;
                zRightCentre = this.FZActiveCentre;
                xLeftCentre = this.FXPassiveCentre;
                zLeftCentre = this.FZPassiveCentre;
            }
            int length = this.FInterfaceData.ForbiddenLines.Length;
            if (length > 0)
            {
                for (int i = 0; (i < length) && !intersects; i++)
                {
                    TForbiddenLine line = this.FInterfaceData.ForbiddenLines[i];
                    radius = zLeftCentre - this.FZTangent;
                    if (!intersects)
                    {
                        intersects = line.CircleIntersectsForbiddenLine(xLeftCentre, zLeftCentre, radius, this.FxLeftSurface, xLeftCentre);
                    }
                    if (!intersects)
                    {
                        intersects = line.LineIntersectsForbiddenLine(xLeftCentre, this.FZTangent, xRightCentre, this.FZTangent);
                    }
                    radius = zRightCentre - this.FZTangent;
                    if (!intersects)
                    {
                        intersects = line.CircleIntersectsForbiddenLine(xRightCentre, zRightCentre, radius, xRightCentre, this.FXRightSurface);
                    }
                }
            }
            if (intersects)
            {
                this.FErrorNote = this.FErrorNote + "Intersects Forbidden Line";
            }
        }

        /// <summary>
        /// Entry and exit run first because the forbidden-line check needs the surface points they
        /// set; that check is skipped once any message exists.
        /// </summary>
        protected bool IsUpliftSlipPlaneValid()
        {
            bool valid;
            try
            {
                this.FindUpliftEntreepoints();
                this.FindUpliftExitpoints();
                if (this.FErrorNote == "")
                {
                    this.CheckOnForbiddenLines();
                }
                valid = this.FErrorNote == "";
            }
            catch (Exception exception1)
            {
                string message = exception1.Message;
                throw;
            }
            return valid;
        }

        protected bool IsSpencerSlipPlaneValid()
        {
            this.FindSpencerEntreePoints();
            this.CheckSpencerForbiddenLine();
            return (this.FErrorNote == "");
        }

        /// <summary>
        /// For each slice, the base normal stress is pore terms plus vertical load plus the normal
        /// parts of both interslice forces, all divided by the base arc length. Shear stress is
        /// (normal stress × tan φ + cohesion) / FSafety. A slice with zero arc length gets zero
        /// normal stress and a shear stress of cohesion / FSafety.
        /// </summary>
        private void DetermineShearForces()
        {
            for (int i = 0; i < this.FNSlices; i++)
            {
                Tslice slice = this.FSlices[i];
                if (slice.ArcLength != 0.0)
                {
                    double leftNormal = (slice.LeftForce * Math.Sin(-slice.BottomAngle - slice.LeftForceAngle)) * -1.0;
                    double rightNormal = slice.RightForce * Math.Sin(-slice.BottomAngle - slice.RightForceAngle);
                    double surfacePore = Math.Sqrt((slice.VPoreOnSurface * slice.VPoreOnSurface) + (slice.HPoreOnSurface * slice.HPoreOnSurface));
                    double totalPore = slice.TotalPore;
                    double topAngleCos = Math.Cos(slice.TopAngle - slice.BottomAngle);
                    double bottomAngleCos = Math.Cos(-slice.BottomAngle);
                    double verticalLoad = (slice.Weight + slice.ExternalLoad) + (slice.SigmaSoilQuake * slice.Width);
                    slice.NormalStress = (((((surfacePore * topAngleCos) - (totalPore * slice.ArcLength)) + (verticalLoad * bottomAngleCos)) + leftNormal) + rightNormal) / slice.ArcLength;
                }
                else
                {
                    slice.NormalStress = 0.0;
                }
                double tanPhi = Math.Tan((slice.PhiBottom * Math.PI) / 180.0);
                double normalStress = slice.NormalStress;
                double cohBottom = slice.CohBottom;
                slice.ShearStress = ((normalStress * tanPhi) + cohBottom) / this.FSafety;
            }
        }

        /// <summary>
        /// Every interslice face gets FDelta except the left face of the first slice and the right
        /// face of the last, which stay at 0.
        /// </summary>
        private void CorrectForceAngles()
        {
            for (int i = 0; i < this.FNSlices; i++)
            {
                Tslice slice = this.FSlices[i];
                slice.LeftForceAngle = this.FDelta;
                slice.RightForceAngle = this.FDelta;
            }
            this.FSlices[0].LeftForceAngle = 0.0;
            this.FSlices[this.FNSlices - 1].RightForceAngle = 0.0;
        }

        /// <summary>
        /// ModifySafety and DeleteRestMoments call this after each change of FSafety, keeping each
        /// slice's TmpSafety in step.
        /// </summary>
        private void CorrectSafetyFactor()
        {
            for (int i = 0; i < this.FNSlices; i++)
            {
                Tslice slice = this.FSlices[i];
                slice.TmpSafety = this.FSafety;
            }
        }

        /// <summary>
        /// Starts from -π/2 to π/2 and intersects it with one π-wide window per slice, beginning at
        /// -BottomAngle - (π + atan(-FSafety / tan φ)). φ is floored at 1E-12 so tan φ is never
        /// zero. Example: FSafety 1, tan φ 1, BottomAngle 0 gives the window -3π/4 to π/4,
        /// narrowing the range to -π/2 to π/4.
        /// </summary>
        private void DeltaGrens(ref double AMinDelta, ref double AMaxDelta)
        {
            AMinDelta = -1.5707963267948966;
            AMaxDelta = 1.5707963267948966;
            for (int i = 0; i < this.FNSlices; i++)
            {
                double phi;
                Tslice slice = this.FSlices[i];
                if ((slice.PhiBottom * MStabConstants.DEG) < 1E-12)
                {
                    phi = 1E-12;
                }
                else
                {
                    phi = slice.PhiBottom * MStabConstants.DEG;
                }
                double minDelta = -this.FSlices[i].BottomAngle - (Math.PI + Math.Atan(-this.FSafety / Math.Tan(phi)));
                AMinDelta = Math.Max(minDelta, AMinDelta);
                double maxDelta = minDelta + Math.PI;
                AMaxDelta = Math.Min(maxDelta, AMaxDelta);
            }
        }

        /// <summary>
        /// Chains the forces from a zero left force on the first slice through each slice's
        /// GetRightForce, passing each right force on as the next left force. The last slice's
        /// right force is returned as the remaining out-of-balance force.
        /// </summary>
        private double DetermineRestForce()
        {
            int index = 0;
            double restForce = 0.0;
            this.FSlices[0].LeftForce = 0.0;
            this.FSlices[0].RightForce = this.FSlices[0].GetRightForce();
            for (index = 1; index < this.FNSlices; index++)
            {
                Tslice slice = this.FSlices[index];
                this.FSlices[index].LeftForce = this.FSlices[index - 1].RightForce;
                this.FSlices[index].RightForce = slice.GetRightForce();
            }
            restForce = this.FSlices[this.FNSlices - 1].RightForce;
            return restForce;
        }

        /// <summary>
        /// Returns the largest of 0.1 and, per slice, -tan(-BottomAngle - LeftForceAngle) × tan φ.
        /// Example: angles 0.3 and 0.1 with φ 30 degrees give 0.423 × 0.577 ≈ 0.244.
        /// </summary>
        private double GetCriticalSafety()
        {
            double critical = 0.1;
            for (int i = 0; i < this.FNSlices; i++)
            {
                Tslice slice = this.FSlices[i];
                double candidate = -Math.Tan(-slice.BottomAngle - slice.LeftForceAngle) * Math.Tan((slice.PhiBottom * Math.PI) / 180.0);
                critical = Math.Max(candidate, critical);
            }
            return critical;
        }

        /// <summary>
        /// Secant steps on FDelta until the rest moment is below 0.001 in size, for at most 16
        /// passes. If FDelta reaches either bound, FStart rises by 0.1 and becomes FSafety, the
        /// bounds are recomputed and FDelta restarts at their midpoint.
        /// </summary>
        private void DeleteRestMoments(ref double Mindelta, ref double MaxDelta, ref double FStart)
        {
            this.DeltaGrens(ref Mindelta, ref MaxDelta);
            double restMoment;
            bool balanced;
            int iteration = 0;
            do
            {
                iteration++;
                restMoment = this.DetermineRestMoment();
                balanced = Math.Abs(restMoment) < 0.001;
                if (!balanced)
                {
                    this.ModifyDelta(restMoment);
                    if ((this.FDelta >= MaxDelta) || (this.FDelta <= Mindelta))
                    {
                        FStart += 0.1;
                        this.FSafety = FStart;
                        this.CorrectSafetyFactor();
                        this.DeltaGrens(ref Mindelta, ref MaxDelta);
                        this.FDelta = (Mindelta + MaxDelta) / 2.0;
                        this.CorrectForceAngles();
                    }
                }
            }
            while (!balanced && (iteration <= 15));
        }

        /// <summary>
        /// Secant step on FSafety, re-evaluating the rest force at FSafety + 0.001. Example: rest
        /// force 50 at 1.2 and 48 at 1.201 gives difference -2, so the new factor is 1.2 - (0.001 /
        /// -2) × 50 = 1.225.
        /// </summary>
        private void ModifySafety(double ARestforce)
        {
            double step = 0.001;
            double oldSafety = this.FSafety;
            double oldRestForce = ARestforce;
            this.FSafety = oldSafety + step;
            this.CorrectSafetyFactor();
            double maxSafety = 999.0;
            double criticalSafety = this.GetCriticalSafety();
            double restForce = this.DetermineRestForce();
            double difference = restForce - oldRestForce;
            // A near-zero difference keeps its sign but becomes ±1E-12; an exact zero counts as
            // positive.
            if (Math.Abs(difference) < 1E-12)
            {
                if (difference >= 0.0)
                {
                    difference = 1E-12;
                }
                else
                {
                    difference = -1E-12;
                }
            }
            this.FSafety = oldSafety - ((step / difference) * oldRestForce);
            // A result below the critical value is discarded: FDelta rises by CDeltaShift, the old
            // factor returns, and if it is not above the new critical value it becomes critical +
            // 0.5.
            if (this.FSafety < criticalSafety)
            {
                this.FDelta += CDeltaShift;
                this.CorrectForceAngles();
                this.FSafety = oldSafety;
                this.CorrectSafetyFactor();
                criticalSafety = this.GetCriticalSafety();
                if (this.FSafety <= criticalSafety)
                {
                    this.FSafety = criticalSafety + 0.5;
                }
            }
            // Results above 999 are capped, and FDelta is lowered by CDeltaShift.
            if (this.FSafety > maxSafety)
            {
                this.FDelta -= CDeltaShift;
                this.CorrectForceAngles();
                this.FSafety = maxSafety;
            }
            this.CorrectSafetyFactor();
        }

        private void DeleteRestforces()
        {
            double restforce;
            bool balanced;
            int iteration = 0;
            do
            {
                iteration++;
                restforce = this.DetermineRestForce();
                balanced = Math.Abs(restforce) < 0.001;
                if (!balanced)
                {
                    this.ModifySafety(restforce);
                }
            }
            while (!balanced && (iteration <= 15));
        }

        /// <summary>
        /// Chains the heights of the interslice forces from the first slice's base mid height
        /// through GetRightForceZ; only the first slice's right height is clamped between its
        /// bottom and top right Z. Returns the moment left on the last slice about its base
        /// midpoint, minus HPoreOnSurface × slice height. Uses forces from the last
        /// DetermineRestForce and needs at least two slices.
        /// </summary>
        private double DetermineRestMoment()
        {
            int index = 0;
            Tslice slice = this.FSlices[0];
            this.FSlices[0].LeftForceZ = slice.ZBottomMid;
            slice.RightforceZ = slice.GetRightForceZ();
            if (slice.RightforceZ < slice.ZBottomRight)
            {
                slice.RightforceZ = slice.ZBottomRight;
            }
            if (slice.RightforceZ > slice.ZTopRight)
            {
                slice.RightforceZ = slice.ZTopRight;
            }
            for (index = 1; index <= (this.FNSlices - 2); index++)
            {
                Tslice slice2 = this.FSlices[index];
                slice2.LeftForceZ = this.FSlices[index - 1].RightforceZ;
                slice2.RightforceZ = slice2.GetRightForceZ();
            }
            Tslice slice3 = this.FSlices[this.FNSlices - 1];
            slice3.LeftForceZ = this.FSlices[this.FNSlices - 2].RightforceZ;
            return (((slice3.LeftForce * Math.Cos(slice3.LeftForceAngle)) * ((slice3.LeftForceZ - slice3.ZBottomMid) + ((0.5 * slice3.Width) * Math.Tan(-slice3.BottomAngle)))) - ((slice3.LeftForce * Math.Sin(slice3.LeftForceAngle)) * (0.5 * slice3.Width))) - (slice3.HPoreOnSurface * (slice3.ZTopMid - slice3.ZBottomMid));
        }

        /// <summary>
        /// Re-evaluates the rest moment at FDelta + CDeltaShift and moves FDelta to where the line
        /// through both points crosses zero.
        /// </summary>
        private void ModifyDelta(double restMoment)
        {
            double shift = CDeltaShift;
            double oldDelta = this.FDelta;
            double oldRestMoment = restMoment;
            this.FDelta = oldDelta + shift;
            this.CorrectForceAngles();
            double newRestMoment = this.DetermineRestMoment();
            double difference = newRestMoment - oldRestMoment;
            this.FDelta = oldDelta - ((shift / difference) * oldRestMoment);
            this.CorrectForceAngles();
        }

        /// <summary>
        /// Mirrors the data about X = 0. X values are negated and swapped left for right, Z values
        /// and forces swap sides, and HPoreOnSurface and the force angles change sign. Slice order
        /// is then reversed so that index 0 is leftmost again, and derived slice properties are
        /// recalculated. Applying it twice restores the data.
        /// </summary>
        private void ReverseData()
        {
            int index = 0;
            double temp = this.FxLeftSurface;
            this.FxLeftSurface = -this.FXRightSurface;
            this.FXRightSurface = -temp;
            for (index = 0; index < this.FNSlices; index++)
            {
                Tslice slice = this.FSlices[index];
                temp = slice.xLeft;
                slice.xLeft = -slice.xRight;
                slice.xRight = -temp;
                temp = slice.ZBottomLeft;
                slice.ZBottomLeft = slice.ZBottomRight;
                slice.ZBottomRight = temp;
                temp = slice.ZTopLeft;
                slice.ZTopLeft = slice.ZTopRight;
                slice.ZTopRight = temp;
                temp = slice.LeftForceZ;
                slice.LeftForceZ = slice.RightforceZ;
                slice.RightforceZ = temp;
                temp = slice.LeftForce;
                slice.LeftForce = slice.RightForce;
                slice.RightForce = temp;
                slice.HPoreOnSurface *= -1.0;
                slice.LeftForceAngle *= -1.0;
                slice.RightForceAngle *= -1.0;
            }
            int half = Convert.ToInt32(this.FNSlices / 2);
            for (index = 0; index < half; index++)
            {
                int otherSlice = (this.FNSlices - 1) - index;
                this.swapslices(index, otherSlice);
            }
            for (index = 0; index < this.FNSlices; index++)
            {
                this.FSlices[index].addCalculatedProperties();
            }
        }

        private void PrepareCalculation()
        {
            this.FGamWat = this.FInterfaceData.CurrentWaternet.GammaWater;
        }

        /// <summary>
        /// Clamps FDelta between the largest per-slice -π/2 - BottomAngle plus 0.02 and the
        /// smallest π/2 - atan(tan φ × (1 / FSafety + 0.01)) - BottomAngle minus 0.01; if the
        /// bounds cross, the lower one wins. Example: FSafety 9999.999, φ 30 degrees and
        /// BottomAngle 0.2 give roughly -1.751 to 1.355, so FDelta 0 stays.
        /// </summary>
        private void ForceSolutionWithinRestraints()
        {
            int index = 0;
            double factor = (1.0 / this.FSafety) + CDeltaShift;
            double lowerDelta = double.MinValue;
            double upperDelta = double.MaxValue;
            for (index = 0; index < this.FNSlices; index++)
            {
                lowerDelta = Math.Max(lowerDelta, -1.5707963267948966 - this.FSlices[index].BottomAngle);
                upperDelta = Math.Min(upperDelta, (1.5707963267948966 - Math.Atan(Math.Tan((this.FSlices[index].PhiBottom * Math.PI) / 180.0) * factor)) - this.FSlices[index].BottomAngle);
            }
            double delta = Math.Max(lowerDelta + 0.02, Math.Min(this.FDelta, upperDelta - CDeltaShift));
            this.FDelta = delta;
        }

        /// <summary>
        /// Works from the left with the current FSafety and FDelta. The first slice starts with
        /// zero force at its bottom left corner, and each right force, height and angle is copied
        /// to the next slice. The last slice's right side is then forced to zero, so any error
        /// shows up as that slice's imbalance.
        /// </summary>
        private void DetermineInterSliceForces()
        {
            int index = 0;
            this.FSlices[0].LeftForce = 0.0;
            this.FSlices[0].LeftForceZ = this.FSlices[0].ZBottomLeft;
            this.FSlices[0].LeftForceAngle = this.FDelta;
            for (index = 0; index < this.FNSlices; index++)
            {
                Tslice slice = this.FSlices[index];
                slice.TmpSafety = this.FSafety;
                slice.ResultantAngle = this.FDelta;
                slice.DetermineResultantNorm();
                slice.DetermineResultantForce();
            }
            for (index = 0; index < (this.FNSlices - 1); index++)
            {
                Tslice slice2 = this.FSlices[index];
                slice2.DetermineInterSliceForces();
                this.FSlices[index + 1].LeftForce = slice2.RightForce;
                this.FSlices[index + 1].LeftForceZ = slice2.RightforceZ;
                this.FSlices[index + 1].LeftForceAngle = slice2.RightForceAngle;
            }
            this.FSlices[this.FNSlices - 1].RightForce = 0.0;
            this.FSlices[this.FNSlices - 1].RightforceZ = this.FSlices[this.FNSlices - 1].ZBottomRight;
            this.FSlices[this.FNSlices - 1].RightForceAngle = this.FDelta;
        }

        /// <summary>
        /// The last slice's resultant moment plus the moment of the horizontal part of its left
        /// force, with the lever arm taken from the base midpoint and corrected by tan(angle) ×
        /// half width; zero when balanced.
        /// </summary>
        private double DetermineMomentImbalance()
        {
            Tslice slice = this.FSlices[this.FNSlices - 1];
            return (slice.ResultantMoment + ((slice.LeftForce * Math.Cos(slice.LeftForceAngle)) * ((slice.LeftForceZ - slice.ZBottomMid) - (Math.Tan(slice.LeftForceAngle) * (slice.Width / 2.0)))));
        }

        /// <summary>
        /// Projects the last slice's left force and resultant onto the right force direction.
        /// </summary>
        private double DetermineForceImbalance()
        {
            Tslice slice = this.FSlices[this.FNSlices - 1];
            return (slice.LeftForce * Math.Cos(slice.LeftForceAngle - slice.RightForceAngle)) + (slice.ResultantForce * Math.Cos(slice.ResultantAngle - slice.RightForceAngle));
        }

        /// <summary>
        /// One Newton step in 1 / FSafety and FDelta on the last slice's moment and force
        /// imbalance. Derivatives come from finite differences of CDeltaShift, each change undone
        /// before the next. The 2 × 2 system is solved by Cramer's rule and the corrections are
        /// applied. Returns true when both corrections were below 0.0001.
        /// </summary>
        private bool IterateConstantResultantSlopes()
        {
            this.DetermineInterSliceForces();
            double momentImbalance = this.DetermineMomentImbalance();
            double forceImbalance = this.DetermineForceImbalance();
            this.FDelta -= CDeltaShift;
            this.DetermineInterSliceForces();
            double momentPerDelta = (momentImbalance - this.DetermineMomentImbalance()) / CDeltaShift;
            double forcePerDelta = (forceImbalance - this.DetermineForceImbalance()) / CDeltaShift;
            this.FDelta += CDeltaShift;
            // Dividing by 1 + F × 0.01 adds 0.01 to 1 / F: F 1.25 (1 / F 0.8) becomes 1.25 /
            // 1.0125 ≈ 1.2346, whose reciprocal is 0.81.
            this.FSafety /= 1.0 + (this.FSafety * CDeltaShift);
            this.DetermineInterSliceForces();
            double momentPerSafety = (this.DetermineMomentImbalance() - momentImbalance) / CDeltaShift;
            double forcePerSafety = (this.DetermineForceImbalance() - forceImbalance) / CDeltaShift;
            // Takes the 0.01 back off 1 / F, restoring the factor.
            this.FSafety /= 1.0 - (this.FSafety * CDeltaShift);
            double determinant = (forcePerSafety * momentPerDelta) - (forcePerDelta * momentPerSafety);
            double safetyCorrection = ((momentPerDelta * forceImbalance) - (forcePerDelta * momentImbalance)) / determinant;
            double deltaCorrection = ((forcePerSafety * momentImbalance) - (momentPerSafety * forceImbalance)) / determinant;
            bool converged = (Math.Abs(safetyCorrection) < 0.0001) && (Math.Abs(deltaCorrection) < 0.0001);
            // Makes 1 / F equal to 1 / F - safetyCorrection.
            this.FSafety /= 1.0 - (this.FSafety * safetyCorrection);
            this.FDelta -= deltaCorrection;
            return converged;
        }

        /// <summary>
        /// Returns 9999.999 if the plane is invalid, there are no slices, or a step gives a
        /// negative factor. The tenth step always ends with 9999.999, even when it converged.
        /// </summary>
        private double GetStabilityFactor()
        {
            int iteration = 0;
            bool valid;
            bool converged = false;
            this.FGamWat = this.FInterfaceData.CurrentWaternet.GammaWater;
            this.FSafety = 9999.999;
            if (this.FInterfaceData.ModelData.CalcType == TCalculationTypeSet.csLiftSpencer)
            {
                valid = this.IsUpliftSlipPlaneValid();
            }
            else
            {
                valid = this.IsSpencerSlipPlaneValid();
            }
            if (valid)
            {
                this.CreateSlices();
                this.FillSlices();
                valid = this.FNSlices > 0;
            }
            if (valid)
            {
                // Mirroring puts the higher end first; the second ReverseData restores the
                // caller's orientation.
                this.FReverseGeometry = this.FSlices[0].ZTopMid < this.FSlices[this.FNSlices - 1].ZTopMid;
                if (this.FReverseGeometry)
                {
                    this.ReverseData();
                }
                iteration = 0;
                this.FDelta = 0.0;
                this.FSafety = 9999.999;
                this.DetermineResultantMoment();
                this.ForceSolutionWithinRestraints();
                while (!converged && (iteration <= 10.0))
                {
                    converged = this.IterateConstantResultantSlopes();
                    this.ForceSolutionWithinRestraints();
                    iteration++;
                    if ((iteration == 10.0) || (this.FSafety < 0.0))
                    {
                        this.FSafety = 9999.999;
                        break;
                    }
                }
                // Final forces and stresses use whatever FSafety holds, including the 9999.999
                // fallback.
                this.DetermineInterSliceForces();
                this.DetermineShearForces();
                if (this.FReverseGeometry)
                {
                    this.ReverseData();
                }
            }
            return this.FSafety;
        }
    }
}
