/*
 * Computes a factor of safety for one circular slip surface, either by an iterated Bishop balance
 * of moments about the circle centre or by a single Fellenius pass, and can also compute a
 * reliability index and a factor of safety for the circle turned by Angle. Every calculation first
 * runs IsCircelValid, which finds where the circle meets the surface line and stores the left and
 * right surface points in the inherited fields that the moment sums then use. After the base class
 * builds and fills the slices, soil, water, load and horizontal quake moments are summed into
 * fields, and BishopMethode iterates on them. GetReliabilityIndex gives TProbCalculation the
 * ZFunction callback; for each sample vector this writes the values into materials and slices,
 * then reruns the moment sums and BishopMethode. RotateSafety reuses the slices and the shear
 * stresses left by an earlier calculation, so StabilityFactor or ReliabilityIndex must run first.
 */
using Quarovan.Mathematics;

namespace Quarovan.Stability.Calculation.Inner
{
    using Quarovan.Standard.Language;
    using Quarovan.Standard.Logging;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary> Class for Bishop calculation of circular slip.</summary>
    public class TBishopSlipCirkel : TCirculairSlipPlane
    {
        #region Fields
        /// <summary>
        /// Rotation added to or taken from each slice's polar angle in GetRotatedXMiddle. It is
        /// summed with a Math.Atan2 result that goes into Math.Cos, so it is in radians.
        /// </summary>
        private double FAngle;
        /// <summary>
        /// Signed total driving moment. Its sign decides whether slice base angles are negated in
        /// the iteration, and only its absolute value is used as the divisor of the factor of
        /// safety.
        /// </summary>
        private double FDrivingMoment;
        /// <summary>
        /// End section moment. While end bearing is enabled, the iteration gives it the sign of the
        /// resisting moment and divides it by the current factor.
        /// </summary>
        private double FEndsectionMom;
        /// <summary>
        /// Horizontal quake moment. Only its absolute value is used, added in the direction of the
        /// driving moment's sign, so it always makes the driving moment larger in magnitude.
        /// </summary>
        private double FHorQuakeMom;
        private double FLoadMoment;
        private double FNailMoment;
        private bool FPC_Ring;
        private int FPlotNumber;
        /// <summary>
        /// Together with FSchemaFactor, this scales only the rotated resisting moment in
        /// BishopRotationMethode; neither of them is read in BishopMethode.
        /// </summary>
        private double FRemoldFactor;
        private double FResistingMom;
        /// <summary>
        /// Resisting moment after the first pass of the iteration, kept so it can be compared with
        /// the converged FResistingMom.
        /// </summary>
        private double FResistingMom0;
        /// <summary>
        /// Picks the direction of rotation in GetRotatedXMiddle and the slice edge that
        /// FindNonActiveSlices uses as its limit.
        /// </summary>
        private bool FReverseGeom;
        private double FRotatedDrivingMoment;
        private double FRotatedResistingMom;
        /// <summary>
        /// Soil moment over the slices that stay active after rotation. It replaces FSoilMoment
        /// only in the rotated calculation.
        /// </summary>
        private double FRotatedSoilMoment;
        private double FSchemaFactor;
        private double FSoilMoment;
        private double FTextileMoment;
        private int FWaterlevelNumber;
        private double FWatermoment;

        /// <summary>
        /// Filled by GeotextileMoment, which appends every geotextile each time it runs and never
        /// clears the list, so the entries build up over repeated calculations.
        /// </summary>
        private List<TGeotextiles> geotextileResults = new List<TGeotextiles>();
        #endregion Fields

        #region Constructors
        /// <summary>
        /// An empty note lets GetStabilityfactor find out whether any messages were added. Messages
        /// are appended with '@' separators.
        /// </summary>
        public TBishopSlipCirkel()
        {
            FCalculationNote = "";
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Each read runs the whole calculation again, from validation and slicing through the
        /// iteration, and also appends to the calculation note and the geotextile list.
        /// </summary>
        public double StabilityFactor
        {
            get
            {
                return this.GetStabilityfactor();
            }
        }

        /// <summary>
        /// Each read starts a new probabilistic run. It gives -1 when the circle fails validation.
        /// </summary>
        public double ReliabilityIndex
        {
            get
            {
                return this.GetReliabilityIndex();
            }
        }

        public double TextileMoment { get { return FTextileMoment; } set { FTextileMoment = value; } }


        public double NailMoment { get { return FNailMoment; } set { FNailMoment = value; } }

        public double DrivingMoment { get { return FDrivingMoment; } set { FDrivingMoment = value; } }

        public double ResistingMom0 { get { return FResistingMom0; } set { FResistingMom0 = value; } }

        public double ResistingMom { get { return FResistingMom; } set { FResistingMom = value; } }

        public double EndsectionMom { get { return FEndsectionMom; } set { FEndsectionMom = value; } }

        public double SoilMoment { get { return FSoilMoment; } set { FSoilMoment = value; } }

        public double Watermoment { get { return FWatermoment; } set { FWatermoment = value; } }

        public double LoadMoment { get { return FLoadMoment; } set { FLoadMoment = value; } }

        public double HorQuakeMom { get { return FHorQuakeMom; } set { FHorQuakeMom = value; } }

        public double Angle { get { return FAngle; } set { FAngle = value; } }

        public double RemoldFactor { get { return FRemoldFactor; } set { FRemoldFactor = value; } }

        public double SchemaFactor { get { return FSchemaFactor; } set { FSchemaFactor = value; } }

        /// <summary>
        /// Uses the slices, stresses and FSoilMoment-independent data left by an earlier
        /// calculation; no slices are created here.
        /// </summary>
        public double RotateSafety
        {
            get { return this.GetRotatedSafetyFactor(); }
        }

        public bool PC_Ring { get { return FPC_Ring; } set { FPC_Ring = value; } }

        public int WaterlevelNumber { get { return FWaterlevelNumber; } set { FWaterlevelNumber = value; } }

        public int PlotNumber { get { return FPlotNumber; } set { FPlotNumber = value; } }
        #endregion Properties

        /// <summary>
        /// Returns the list field itself, so the caller sees later appends and any change the
        /// caller makes is seen by this class.
        /// </summary>
        public List<TGeotextiles> GetGeotextileResults()
        {
            return this.geotextileResults;
        }

        /// <summary>
        /// Validates the circle, builds and fills the slices, and copies the stochastic arrays out
        /// of a new TMStabProbabilisticData into the fields that StartCalculation takes by
        /// reference. The run then calls ZFunction repeatedly and writes the index into FBeta.
        /// </summary>
        public override double GetReliabilityIndex()
        {
            double att = 0.0;
            // Set before the validity check so that a rejected circle returns -1, since
            // StartCalculation never runs in that case.
            this.FBeta = -1.0;
            base.GetReliabilityIndex();

            if (this.IsCircelValid())
            {
                // The slices have to exist before the probabilistic data object gets them, because
                // the stochastic arrays are built from slice and interface data.
                this.CreateSlices();
                this.FillSlices();
                this.FStabProbabilisticData = new TMStabProbabilisticData();
                this.FStabProbabilisticData.InterfaceData = this.FInterfaceData;
                this.FStabProbabilisticData.Slices = this.FSlices;
                
                try
                {
                    // Builds the distribution, mean, deviation, covariance and eigenvector arrays.
                    // The lines after this copy each one into the matching field used by
                    // StartCalculation.
                    this.FStabProbabilisticData.CreateandFillProbArrays();
                    this.FNStochastic = this.FStabProbabilisticData.NStochastic;
                    this.FWithCorrelation = this.FStabProbabilisticData.WithCorrelation;
                    this.FVerdeling = this.FStabProbabilisticData.Verdeling;
                    this.FEx = this.FStabProbabilisticData.Ex;
                    this.FSx = this.FStabProbabilisticData.Sx;
                    this.FVp = this.FStabProbabilisticData.Vp;
                    this.FParamName = this.FStabProbabilisticData.AParamName;
                    this.FCovariantie = this.FStabProbabilisticData.Covariantie;
                    this.FEivec = this.FStabProbabilisticData.Eivec;
                    this.Fx = this.FStabProbabilisticData.X;
                    this.FU = this.FStabProbabilisticData.U;
                    this.FVarArr = this.FStabProbabilisticData.VarArr;
                    this.FAanpasArr = this.FStabProbabilisticData.AanpasArr;
                }
                catch (Exception ex)
                {
                    string message = ex.Message;
                    throw ex;
                }

                // With correlation, the covariance and eigenvector sizes equal the number of
                // stochastic variables; without it, both are 1.
                if (this.FWithCorrelation)
                {
                    this.FNumCor = this.FNStochastic;
                    this.FNumEivec = this.FNStochastic;
                }
                else
                {
                    this.FNumCor = 1;
                    this.FNumEivec = 1;
                }

                this.FProbCalculation = new TProbCalculation();
                this.FProbCalculation.IsTestDump = false;
                this.FProbCalculation.TestFileName = "Test.out";
                // The probabilistic engine calls ZFunction once for each parameter vector it
                // evaluates.
                this.FProbCalculation.ZFunction = new TZfunctiePointerType(this.ZFunction);
                this.FProbCalculation.IsMonteCarlo = this.FIsMonteCarlo;
                this.FProbCalculation.IsForm = this.FIsForm;
                this.FProbCalculation.IsDars = this.FIsDars;

                // FVp, FCovariantie, FStuurpar, FBeta, Fx, FU, FZes, FIerr and FIter are passed by
                // reference, and the engine may update them; FBeta carries the index that is
                // returned.
                this.FProbCalculation.StartCalculation(this.FNStochastic,
                    this.FVerdeling,
                    this.FEx,
                    this.FSx,
                    ref this.FVp,
                    ref this.FCovariantie,
                    this.FNumCor,
                    this.FEivec,
                    this.FNumEivec,
                    ref this.FStuurpar,
                    ref this.FBeta,
                    ref this.Fx,
                    ref this.FU,
                    ref this.FZes,
                    ref this.FIerr,
                    ref this.FIter);
            }

            att = this.FBeta;
            return att;
        }

        /// <summary>
        /// Rebuilds the factor of safety for one parameter vector X. It always uses BishopMethode,
        /// even when the alternative strength option would have chosen BishopMethodeStudy in
        /// GetStabilityfactor.
        /// </summary>
        private double AdaptedStability(double[] X)
        {
            int iter = 0;
            double retValue;

            try
            {
                // Writes the sampled values into the material data first; the slice adjustment
                // then runs on the updated materials.
                this.FStabProbabilisticData.PutAdjustedParametersInMaterial(X);
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw ex;
            }

            try
            {
                this.FStabProbabilisticData.AdjustSliceData(this.FNSlices, ref this.FSlices);
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                throw ex;
            }

            // The moments are recalculated from the adjusted slices rather than reused, because
            // slice weights and pore pressures are read again here.
            this.FSoilMoment = this.DrivingSoilMoment();
            this.FWatermoment = this.DrivingWaterMoment();
            this.FLoadMoment = this.UniformLoadMoment() + this.LineLoadMoment();
            this.FHorQuakeMom = this.HorBeefMoment();
            retValue = this.BishopMethode(ref iter);

            return retValue;
        }

        /// <summary>
        /// The limit state value is the factor minus LimitvalueModel. For example, a factor of 1.25
        /// with a limit of 1.0 gives Z = 0.25. IError is set to 0 only when Z is under 900; if the
        /// factor is 1001 and the limit is 1, Z is 1000 and IError keeps the value the caller
        /// passed.
        /// </summary>
        private void ZFunction(int NTot, double[] X, double theta, ref int IError, ref double Z)
        {
            double stabfactor = this.AdaptedStability(X);
            Z = stabfactor - this.FStabProbabilisticData.LimitvalueModel;

            if (Z < 900)
            {
                IError = 0;
            }
        }

        /// <summary>
        /// For each slice, finds the polar angle of the base midpoint about the centre, turns it by
        /// Angle and projects the result back onto the circle; only x is stored. Example: centre
        /// (0,0), radius 10, midpoint (0,-10), Angle 0.1, not reversed: Alfa0 = -1.5708, Alfa12 =
        /// -1.6708, XMidRotated = 10·cos(-1.6708) ≈ -1.0.
        /// </summary>
        private void GetRotatedXMiddle()
        {
            int i;
            double LXMid0;
            double LZMid0;
            double Alfa0;
            double Alfa12;

            for (i = 0; i < this.FNSlices; i++)
            {
                LZMid0 = this.FSlices[i].ZBottomMid - this.FZCenterPoint;
                LXMid0 = this.FSlices[i].XMid - this.FXCenterPoint;

                Alfa0 = Math.Atan2(LZMid0, LXMid0);

                if (this.FReverseGeom)
                {
                    Alfa12 = Alfa0 + this.Angle;
                }
                else
                {
                    Alfa12 = Alfa0 - this.Angle;
                }

                this.GetSlice(i).XMidRotated = this.FXCenterPoint + this.Radius * Math.Cos(Alfa12);
            }
        }

        /// <summary>
        /// Sets IsActive on every slice. A slice counts only while its rotated midpoint is still
        /// inside the original span: left of the last slice's right edge normally, or right of the
        /// first slice's left edge when reversed.
        /// </summary>
        private void FindNonActiveSlices()
        {
            var i = 0;
            double xlimit;

            if (this.FReverseGeom)
            {
                // Slices are read from index 0 and FNSlices-1, so at least one slice must exist.
                xlimit = this.FSlices[0].xLeft;
            }
            else
            {
                xlimit = this.FSlices[this.FNSlices - 1].xRight;
            }

            while (i < this.FNSlices)
            {
                if (this.FReverseGeom)
                {
                    this.FSlices[i].IsActive = this.FSlices[i].XMidRotated > xlimit;
                }
                else
                {
                    this.FSlices[i].IsActive = this.FSlices[i].XMidRotated < xlimit;
                }

                i++;
            }
        }

        /// <summary>
        /// Like DrivingSoilMoment, but it uses the rotated x, skips inactive slices and leaves out
        /// the SigmaSoilQuake term. A slice right of the centre adds a negative value: weight 50 at
        /// arm 3 gives -150.
        /// </summary>
        private double RotatedDrivingSoilMoment()
        {
            double arm2, arm;
            Tslice currentSlice;
            double Result = 0.0;

            for (var Index = 0; Index < this.FNSlices; Index++)
            {
                currentSlice = this.FSlices[Index];

                if (currentSlice.IsActive)
                {
                    arm = currentSlice.XMidRotated - this.FXCenterPoint;
                    Result = Result - (arm * currentSlice.Weight);
                }
            }

            arm2 = Result;

            return arm2;
        }

        /// <summary>
        /// A single pass with no iteration. The ShearStress values left on the slices by the last
        /// BishopMethode run are summed over the active slices, multiplied by radius, remold and
        /// schema factors, and then textile and nail moments are added. The result is divided by
        /// the absolute rotated driving moment. It gives 1001 when that driving moment is 0.001 or
        /// less in magnitude.
        /// </summary>
        private double BishopRotationMethode()
        {
            double LRotatedSafetyFactor = 1001.0;
            this.FRotatedResistingMom = 0.0;
            // Only the part (1 - FreeWaterFactor) of the water moment is counted; a
            // FreeWaterFactor of 0.2 keeps 80%.
            this.FRotatedDrivingMoment = (this.FWatermoment * (1.0 - this.FInterfaceData.Earthquake.FreeWaterFactor)) + this.FRotatedSoilMoment + this.FLoadMoment;
            // The quake magnitude is added with the same sign as the sum: a sum of -200 with a
            // quake moment of ±30 becomes -230, and +200 becomes +230.
            if (this.FRotatedDrivingMoment < 0.0)
            {
                this.FRotatedDrivingMoment = this.FRotatedDrivingMoment - Math.Abs(this.FHorQuakeMom);
            }
            else
            {
                this.FRotatedDrivingMoment = this.FRotatedDrivingMoment + Math.Abs(this.FHorQuakeMom);
            }
            // Geotextile moments depend on the driving moment, so they are worked out only after
            // it is final; this call also appends to geotextileResults.
            this.FTextileMoment = this.GeotextileMoment(this.FRotatedDrivingMoment);
            this.FNailMoment = this.SoilNailMoment();

            if (Math.Abs(this.FRotatedDrivingMoment) > 0.001)
            {
                this.FRotatedResistingMom = 0.0;

                for (var CurrentSlice = 0; CurrentSlice < this.FNSlices; CurrentSlice++)
                {
                    Tslice localTslice = this.GetSlice(CurrentSlice);
                    if (localTslice.IsActive)
                    {
                        this.FRotatedResistingMom += (localTslice.ArcLength * localTslice.ShearStress);
                    }
                }

                this.FRotatedResistingMom = (this.FRotatedResistingMom * this.Radius * this.FRemoldFactor * this.FSchemaFactor) + this.FTextileMoment + this.FNailMoment;
                LRotatedSafetyFactor = this.FRotatedResistingMom / Math.Abs(this.FRotatedDrivingMoment);
            }

            return LRotatedSafetyFactor;
        }

        /// <summary>
        /// The order matters: rotated midpoints first, then the active flags that depend on them,
        /// then the soil moment over the active slices. The water, load and quake moments are
        /// recalculated unrotated and overwrite the fields that BishopMethode also uses.
        /// </summary>
        private double GetRotatedSafetyFactor()
        {
            double result = 1001.0;
            this.GetRotatedXMiddle();
            this.FindNonActiveSlices();
            this.FRotatedSoilMoment = this.RotatedDrivingSoilMoment();
            this.FWatermoment = this.DrivingWaterMoment();
            this.FLoadMoment = this.UniformLoadMoment() + this.LineLoadMoment();
            this.FHorQuakeMom = this.HorBeefMoment();

            // Only the csBishop and csFellenius calculation types get a rotated factor; every
            // other type leaves 1001.
            if (new ArrayList(new TCalculationTypeSet[2] { TCalculationTypeSet.csBishop, TCalculationTypeSet.csFellenius }).Contains(this.FInterfaceData.ModelData.CalcType))
            {
                result = this.BishopRotationMethode();
            }

            return result;
        }

        /// <summary>
        /// The horizontal arm from the centre times the slice weight plus SigmaSoilQuake·Width,
        /// with the sign reversed. Weight 40, SigmaSoilQuake 2, width 5 at arm -4 gives -(-4·50) =
        /// +200.
        /// </summary>
        private double DrivingSoilMoment()
        {
            double arm3, arm2;
            double Result = 0.0;

            for (var Index = 0; Index < this.FNSlices; Index++)
            {
                arm2 = this.FSlices[Index].XMid - this.FXCenterPoint;
                Result = Result - (arm2 * (this.FSlices[Index].Weight + this.FSlices[Index].SigmaSoilQuake * this.FSlices[Index].Width));
            }

            arm3 = Result;
            return arm3;
        }

        /// <summary>
        /// The vertical arm from the centre down to the slice's Zwaartepunt times
        /// HorizontalQuakeFactor·Weight, with the sign reversed. Centre z 10, Zwaartepunt 4, factor
        /// 0.1, weight 50 gives -(6·0.1·50) = -30. The caller uses only the magnitude.
        /// </summary>
        private double HorBeefMoment()
        {
            double arm3, arm2;
            Tslice LBaseSlice;
            double Result = 0.0;

            for (var Index = 0; Index < this.FNSlices; Index++)
            {
                LBaseSlice = this.FSlices[Index];
                arm2 = this.FZCenterPoint - LBaseSlice.Zwaartepunt;
                Result = Result - (arm2 * this.FInterfaceData.Earthquake.HorizontalQuakeFactor * LBaseSlice.Weight);
            }

            arm3 = Result;
            return arm3;
        }

        /// <summary>
        /// Adds up the moments of the surface water pressures on each slice top: the vertical
        /// pressure times the horizontal arm, plus the horizontal pressure times the vertical arm
        /// to ZTopMid. Unlike the soil moment, these terms are added without reversing the sign.
        /// </summary>
        private double DrivingWaterMoment()
        {
            double result;
            double arm, hArm;
            double Result = 0.0;

            for (int Index = 0; Index < this.FNSlices; Index++)
            {
                arm = this.FSlices[Index].XMid - this.FXCenterPoint;
                hArm = this.FZCenterPoint - this.FSlices[Index].ZTopMid;
                Result = (Result + (arm * this.FSlices[Index].VPoreOnSurface)) + (hArm * this.FSlices[Index].HPoreOnSurface);
            }

            // The pressure on a vertical step in the surface is added only when a phreatic line is
            // chosen (index 0 or higher) and it has at least two points to read levels from.
            if ((this.FInterfaceData.CurrentWaternet.PhreaticLineNumber >= 0)
                && (this.FInterfaceData.CurrentWaternet.PLLines[this.FInterfaceData.CurrentWaternet.PhreaticLineNumber].Length > 1))
            {
                Result = Result + this.WaterMomentOnVerticals();
            }

            arm = Result;
            result = arm;
            return result;
        }


        /// <summary>
        /// Finds a vertical step in the surface line inside the circle's surface span and adds the
        /// moment of hydrostatic water pressure on it. XXOfVert1 is the step's x, and XXOfVerti and
        /// diff are the z levels at its two ends. The sign is reversed when XXOfVerti is the higher
        /// of the two.
        /// </summary>
        private double WaterMomentOnVerticals()
        {
            double result;
            double Result = 0.0;
            double diff = 0.0;
            double MaxSurfaceZ = 0.0;
            double MinSurfaceZ = 0.0;
            double PhreaticLevelSmall;
            double PhreaticLevelLarge;
            double z1;
            double omr1;
            double hOmwVert;
            double VerticalHeight;
            double vForce;
            double vTotaalVert;
            bool IsLarger;
            int NumberOfIntersections = 0;
            double XX1ofLin = 0.0, XX2ofLin = 0.0, ZZ1ofLin = 0.0, ZZ2ofLin = 0.0;
            double XXOfVert1 = 0.0;
            double XXOfVerti = 0.0;
            bool VerticalFound = false;

            TPoints[] PhreaticLine;

            PhreaticLine = this.FInterfaceData.CurrentWaternet.PLLines[this.FInterfaceData.CurrentWaternet.PhreaticLineNumber];
            MStabDatafunctions.FindVertical(this.FInterfaceData.SurfaceLine, ref VerticalFound, ref XXOfVert1, ref XXOfVerti, ref diff);

            // A step with equal end levels has no height and is skipped, as is a step outside the
            // span between the surface intersections found in validation.
            if ((VerticalFound)
                && (XXOfVert1 >= this.FxLeftSurface) 
                && (XXOfVert1 <= this.FXRightSurface)
                && (XXOfVerti != diff))
            {
                if (XXOfVerti > diff)
                {
                    IsLarger = true;
                }
                else
                {
                    IsLarger = false;
                }
                PhreaticLevelLarge = MStabDatafunctions.ZTopAtSurface(XXOfVert1, PhreaticLine);
                PhreaticLevelSmall = MStabDatafunctions.ZBottomAtSurface(XXOfVert1, PhreaticLine);
                // When the phreatic line itself jumps at this x, the level is read 0.001 to the
                // side of the step chosen by IsLarger, so that a single level is used.
                if (Math.Abs(PhreaticLevelLarge - PhreaticLevelSmall) < 0.001)
                {
                    z1 = PhreaticLevelLarge;
                }
                else
                {
                    if (IsLarger)
                    {
                        z1 = MStabDatafunctions.ZTopAtSurface(XXOfVert1 + 0.001, PhreaticLine);
                    }
                    else
                    {
                        z1 = MStabDatafunctions.ZTopAtSurface(XXOfVert1 - 0.001, PhreaticLine);
                    }
                }
                MaxSurfaceZ = Math.Max(XXOfVerti, diff);
                MinSurfaceZ = Math.Min(XXOfVerti, diff);
                vTotaalVert = 0.0;
                // The step counts only when at least one of its ends lies on or inside the circle.
                if ((MStabDatafunctions.Distance2D(XXOfVert1, MinSurfaceZ, this.XCenterPoint, this.ZCenterPoint) <= this.Radius) 
                    || (MStabDatafunctions.Distance2D(XXOfVert1, MaxSurfaceZ, this.XCenterPoint, this.ZCenterPoint) <= this.Radius))
                {
                    // When the lower end is outside the circle, it is moved up to where the
                    // vertical meets the circle, using the intersection that lies within the
                    // step's height.
                    if (MStabDatafunctions.Distance2D(XXOfVert1, MinSurfaceZ, 
                        this.XCenterPoint, this.ZCenterPoint) > this.Radius)
                    {
                        MStabDatafunctions.Intersect_Circle_line(this.XCenterPoint, this.ZCenterPoint, this.Radius, 
                            XXOfVert1, XXOfVert1, MinSurfaceZ, MaxSurfaceZ, 
                            ref NumberOfIntersections, 
                            ref XX1ofLin, ref ZZ1ofLin, ref XX2ofLin, ref ZZ2ofLin);
                        if (NumberOfIntersections == 2)
                        {
                            if ((ZZ1ofLin >= MinSurfaceZ) && (ZZ1ofLin <= MaxSurfaceZ))
                            {
                                MinSurfaceZ = ZZ1ofLin;
                            }
                            else
                            {
                                MinSurfaceZ = ZZ2ofLin;
                            }
                        }
                    }
                    VerticalHeight = MaxSurfaceZ - MinSurfaceZ;
                    // If water stands above the top of the step, the pressure is a rectangle plus
                    // a triangle. Example: γw 10, z1 5, bottom 0, top 3, centre z 10: rectangle
                    // 20·3 = 60 at arm 8.5 gives 510; triangle 0.5·3·30 = 45 at arm 9 gives 405;
                    // 915 in total.
                    if (z1 > MaxSurfaceZ)
                    {
                        omr1 = (z1 - MaxSurfaceZ) * this.FGamWat;
                        hOmwVert = (z1 - MinSurfaceZ) * this.FGamWat;
                        vForce = omr1 * (MaxSurfaceZ - MinSurfaceZ);
                        vTotaalVert = vForce * (this.ZCenterPoint - (MinSurfaceZ + VerticalHeight / 2.0));
                        vForce = 0.5 * VerticalHeight * (hOmwVert - omr1);
                        vTotaalVert = vTotaalVert + vForce * (this.ZCenterPoint - (MinSurfaceZ + VerticalHeight / 3.0));
                    }
                    else
                    {
                        // If the water level is between the ends, only the triangle below z1 is
                        // loaded, with its force acting one third of the wet height above the
                        // bottom. If the level is below the step, vTotaalVert stays 0.
                        if (z1 > MinSurfaceZ)
                        {
                            hOmwVert = (z1 - MinSurfaceZ) * this.FGamWat;
                            vForce = 0.5 * (z1 - MinSurfaceZ) * hOmwVert;
                            vTotaalVert = vForce * (this.ZCenterPoint - (MinSurfaceZ + (z1 - MinSurfaceZ) / 3.0));
                        }
                    }
                    if (IsLarger)
                    {
                        vTotaalVert = -vTotaalVert;
                    }
                }
                Result = Result + vTotaalVert;
            }
            result = Result;
            return result;
        }

        /// <summary>
        /// Adds each uniform load's moment about the centre x, limited to the surface span between
        /// the intersections. An empty array gives 0.
        /// </summary>
        private double UniformLoadMoment()
        {
            double arm;
            double Result = 0.0;

            for (int Index = this.FInterfaceData.UniformLoad.GetLowerBound(0);
                 Index <= this.FInterfaceData.UniformLoad.GetUpperBound(0);
                 Index++)
            {
                TUniformLoad LLoad = this.FInterfaceData.UniformLoad[Index];
                Result = Result + LLoad.GetMomentRoundX(this.FXCenterPoint, this.FxLeftSurface, this.FXRightSurface);
            }

            arm = Result;
            return arm;
        }

        /// <summary>
        /// Same as the uniform loads, but each line load also gets the centre z and radius to find
        /// its arm.
        /// </summary>
        private double LineLoadMoment()
        {
            double arm;
            double Result = 0.0;

            for (int Index = this.FInterfaceData.LineLoad.GetLowerBound(0);
                 Index <= this.FInterfaceData.LineLoad.GetUpperBound(0);
                 Index++)
            {
                TLineLoad LLoad = this.FInterfaceData.LineLoad[Index];
                Result = Result + LLoad.GetMoment(this.FXCenterPoint, this.FZCenterPoint, this.FRadius, this.FxLeftSurface, this.FXRightSurface);
            }

            arm = Result;
            return arm;
        }

        /// <summary>
        /// Each geotextile works out its own moment from the circle and the current driving moment;
        /// the sum is returned and every geotextile is also appended to geotextileResults.
        /// </summary>
        private double GeotextileMoment(double ADrivingMom)
        {
            double Result = 0.0;
            for (int Index = 0; Index < this.FInterfaceData.Geotextiles.Length; Index++)
            {
                TGeotextiles LGeotextile = this.FInterfaceData.Geotextiles[Index];
                Result = Result + LGeotextile.GetGeotextilesMoment(this.XCenterPoint,
                    this.ZCenterPoint,                    
                    this.Radius,
                    ADrivingMom);

                geotextileResults.Add(LGeotextile);
            }

            return Result;
        }  // END>> GeotextileMoment

        /// <summary>method to calculate soil nail moments </summary>
        /// <returns>
        /// <para>
        /// Soil nail moment
        /// </para>
        /// </returns>
        private double SoilNailMoment()
        {
            double Result = 0.0;

            // Nail moments depend only on the circle and the interface data, not on the factor of
            // safety, so they are computed once before the iteration.
            foreach (var nail in this.FInterfaceData.Nail)
            {
                Result = Result + nail.CalculateResistingMoment(this.XCenterPoint, this.ZCenterPoint, this.Radius,
                    this.FInterfaceData);
            }

            return Result;
        }

        /// <summary>
        /// Starts from StartValueSafetyFactor and repeats passes over the slices. Each pass uses
        /// the previous factor F to sum the resisting moment, then takes the new factor as
        /// resisting over the absolute driving moment. It stops when two factors differ by less
        /// than 0.001, after one pass for Fellenius, after pass 16, or when the resisting moment or
        /// the factor falls near zero. Slice NormalStress, ShearStress and, for table strengths,
        /// PhiBottom and CohBottom are overwritten on the way.
        /// </summary>
        private double BishopMethode(ref int iter)
        {
            double stabilityFactor, retValue;
            int IErr = 0;
            double LOldSF = 0.0;
            double LNewSF = 0.0;
            bool IsReady = false;
            double SigmaAlfa = 0.0;
            double LTan_Phi_M = 0.0;
            double coh = 0.0;
            double phi = 0.0;
            double totalRatio = 0.0;
            double TanBReal, innerResult, endSec;
            double SignedBottomAngle;
            endSec = 0.0;

            this.FResistingMom = 0;

            LOldSF = this.FInterfaceData.CalculationOptions.StartValueSafetyFactor;
            IsReady = false;
            iter = 0;

            this.FDrivingMoment = (this.FWatermoment * (1.0 - this.FInterfaceData.Earthquake.FreeWaterFactor)) + this.FSoilMoment + this.FLoadMoment;
            if (this.FDrivingMoment < 0.0)
            {
                this.FDrivingMoment = this.FDrivingMoment - Math.Abs(this.FHorQuakeMom);
            }
            else
            {
                this.FDrivingMoment = this.FDrivingMoment + Math.Abs(this.FHorQuakeMom);
            }
            this.FTextileMoment = this.GeotextileMoment(this.FDrivingMoment);
            geotextileResults = GetGeotextileResults();
            this.FNailMoment = this.SoilNailMoment();

            // With a driving moment this small nothing is iterated; the checks after the loop
            // return 1001.
            if (Math.Abs(this.FDrivingMoment) < 0.001)
            {
                IsReady = true;
            }

            if (!IsReady)
            {
                do
                {
                    iter = iter + 1;
                    LNewSF = LOldSF;
                    this.FResistingMom = 0;
                    var slNum = 0;
                    for (; slNum < this.FNSlices; slNum++)
                    {
                        Tslice LBaseSlice = this.GetSlice(slNum);
                        // PhiBottom is given in degrees and is converted to radians before taking
                        // the tangent.
                        LTan_Phi_M = Math.Tan((this.GetSlice(slNum).PhiBottom*Math.PI)/180);
                        coh = this.GetSlice(slNum).CohBottom;
                        SignedBottomAngle = LBaseSlice.BottomAngle;
                        // The base angle is negated for a positive driving moment, so the same
                        // formulas work for both directions of sliding.
                        if (this.FDrivingMoment > 0.0)
                        {
                            SignedBottomAngle = -SignedBottomAngle;
                        }

                        // This is the lowest base angle allowed. With tanφ = 0.577 and F = 1.0:
                        // 0.5·0.5236 - 0.7854 = -0.5236 rad, so angles steeper than -30° are
                        // clamped. At this bound, 1 + tanα·tanφ/F works out to (1+u²)/(1+u)² with
                        // u = tan of half the mobilised angle, which is always positive, so the
                        // Bishop denominator cannot reach zero.
                        totalRatio = 0.5 * Math.Atan(LTan_Phi_M / LNewSF) - Math.PI / 4;
                        if (SignedBottomAngle <= totalRatio)
                        {
                            SignedBottomAngle = totalRatio;
                        }

                        // innerResult holds tan of the clamped angle and TanBReal holds its
                        // cosine.
                        innerResult = Math.Tan(SignedBottomAngle);
                        TanBReal = Math.Cos(SignedBottomAngle);

                        // Fellenius uses c + (σ·cos²α - u)·tanφ with no dependence on F, so its
                        // one pass is final; Bishop divides by 1 + tanα·tanφ/F.
                        if (this.FInterfaceData.ModelData.CalcType == TCalculationTypeSet.csFellenius)
                        {
                            this.FResistingMom += LBaseSlice.ArcLength*(coh + (LBaseSlice.TotalStress*TanBReal*TanBReal - LBaseSlice.TotalPore)*LTan_Phi_M);
                        }
                        else
                        {
                            this.FResistingMom += LBaseSlice.ArcLength*(coh + LBaseSlice.EffectiveStress*LTan_Phi_M)/(1 + innerResult*LTan_Phi_M/LNewSF);
                        }

                        // The base normal stress that balances the current factor. It is needed
                        // below for the stress table lookup and is stored on the slice.
                        SigmaAlfa = (LNewSF*LBaseSlice.EffectiveStress - coh*innerResult)/(LNewSF + LTan_Phi_M*innerResult);

                        if (new ArrayList(new TCalculationTypeSet[2] { TCalculationTypeSet.csBishop, TCalculationTypeSet.csFellenius }).Contains(this.FInterfaceData.ModelData.CalcType))
                        {
                            // For stress-table strengths, the normal stress is floored at 0, with
                            // the note added only once, and cohesion and friction are looked up
                            // from the soil's table at that stress. The resisting term above has
                            // already used the old values; the new ones apply to the shear stress
                            // below and to the next pass.
                            if (new ArrayList(new TMatStrengthTypeSet[2] { TMatStrengthTypeSet.mstStressTab, TMatStrengthTypeSet.mstPseudoStressTab }).Contains(this.GetSlice(slNum).StrengthType))
                            {
                                if (SigmaAlfa < 0.0)
                                {
                                    SigmaAlfa = 0.0;
                                    if (this.FCalculationNote.IndexOf("Negative effective stress.") < 0)
                                    {
                                        this.FCalculationNote = this.FCalculationNote + "Negative effective stress.@";
                                    }
                                }
                                LBaseSlice.SigmaAlfa = SigmaAlfa;
                                this.FInterfaceData.StabSoilData[LBaseSlice.SoilNumber].GetCohAndPhiFromTable(LBaseSlice.SigmaAlfa, LBaseSlice.PseudoFactor, ref coh, ref phi, ref IErr);
                                LBaseSlice.PhiBottom = phi;
                                LBaseSlice.CohBottom = coh;
                                LTan_Phi_M = Math.Tan((LBaseSlice.PhiBottom*Math.PI)/180);
                            }
                        }

                        LBaseSlice.NormalStress = SigmaAlfa;

                        if (this.FInterfaceData.ModelData.CalcType == TCalculationTypeSet.csFellenius)
                        {
                            LBaseSlice.ShearStress = coh + (LBaseSlice.TotalStress*TanBReal*TanBReal - LBaseSlice.TotalPore)*LTan_Phi_M;
                        }
                        else
                        {
                            // Bishop shear stress is the mobilised strength, divided by F.
                            // BishopRotationMethode later sums these values.
                            LBaseSlice.ShearStress = (LBaseSlice.CohBottom + SigmaAlfa*LTan_Phi_M)/LNewSF;
                        }
                    }

                    // The end section moment is given the sign of the resisting sum and divided by
                    // F, so it changes with the factor like the soil strength does.
                    if (this.FInterfaceData.CalculationOptions.UseEndBearing)
                    {
                        if (this.FResistingMom > 0.0)
                        {
                            this.FEndsectionMom = Math.Abs(this.FEndsectionMom);
                        }
                        else
                        {
                            this.FEndsectionMom = -Math.Abs(this.FEndsectionMom);
                        }
                        endSec = this.FEndsectionMom / LNewSF;
                    }

                    // Example: slice sum 30 at radius 10 gives 300, plus 20 from textiles gives
                    // 320; with a driving moment of -250 the new factor is 320/250 = 1.28.
                    this.FResistingMom = this.FResistingMom*this.FRadius + this.FTextileMoment + endSec + this.FNailMoment;
                    LOldSF = this.FResistingMom/Math.Abs(this.FDrivingMoment);

                    if (iter == 1)
                    {
                        this.FResistingMom0 = this.FResistingMom;
                    }

                    if (Math.Abs(LOldSF - LNewSF) < 0.001)
                    {
                        IsReady = true;
                    }

                    if (this.FInterfaceData.ModelData.CalcType == TCalculationTypeSet.csFellenius)
                    {
                        IsReady = true;
                    }

                    // The pass counter is checked after it is incremented, so at most 16 passes
                    // run.
                    if (iter > 15)
                    {
                        IsReady = true;
                    }

                    if ((Math.Abs(this.FResistingMom) < 0.001) || (LOldSF < 0.001))
                    {
                        IsReady = true;
                    }
                }
                while (!IsReady);
            }

            // The checks run in order and only the first one that matches applies: each logs a
            // translated error, appends a note and returns 1001. Any run with 15 or more passes
            // gets the iteration error, whether or not it converged.
            stabilityFactor = LOldSF;
            if (Math.Abs(this.FDrivingMoment) < 0.001)
            {
                stabilityFactor = 1001;
                Quarovan.Standard.Logging.LogMessage LError = new Quarovan.Standard.Logging.LogMessage(LogMessageType.Error, null,
                    Quarovan.Standard.Language.LocalizationManager.GetTranslatedText(this.GetType(), "DrivingMomentTooSmall"));
                LogManager.Add(LError);
                this.FCalculationNote = this.FCalculationNote + "Driving moment too small.@";
            }
            else if (iter >= 15)
            {
                stabilityFactor = 1001;
                Quarovan.Standard.Logging.LogMessage LError = new Quarovan.Standard.Logging.LogMessage(LogMessageType.Error, null,
                    string.Format(Quarovan.Standard.Language.LocalizationManager.GetTranslatedText(this.GetType(), "TooManyIterations"), 15));
                LogManager.Add(LError);
                this.FCalculationNote = this.FCalculationNote + "More than maximum " + 15.ToString() + " iterations.@";

            }
            else if ((Math.Abs(this.FResistingMom) < 0.001) || (LOldSF < 0.001))
            {
                stabilityFactor = 1001;
                Quarovan.Standard.Logging.LogMessage LError = new Quarovan.Standard.Logging.LogMessage(LogMessageType.Error, null,
                    Quarovan.Standard.Language.LocalizationManager.GetTranslatedText(this.GetType(), "ResistingMomentTooSmall"));
                LogManager.Add(LError);
                this.FCalculationNote = this.FCalculationNote + "Resisting moment too small.@";

            }
            retValue = stabilityFactor;

            return retValue;
        }

        /// <summary>
        /// Same iteration as BishopMethode, but the strength comes from friction and dilatancy: P =
        /// cosψ·sinφ/(1 - sinψ·sinφ) and L = cosψ·cosφ/(1 - sinψ·sinφ). With ψ = 0 and φ = 30°, P =
        /// 0.5 and L = 0.866. There is no stress-table lookup and no flooring of negative normal
        /// stress, and a Fellenius type still stops after one pass.
        /// </summary>
        private double BishopMethodeStudy(ref int iter)
        {
            double stabilityFactor, retValue;
            double LOldSF = 0.0;
            double LNewSF = 0.0;
            bool IsReady = false;
            double SigmaAlfa;
            double LTan_Phi_M = 0.0;
            double P, endSec, Bd, cf, totalRatio, cos4, sin4, coh, L, LBaseAngle;
            double DriftA;

            this.FResistingMom = 0;

            LOldSF = this.FInterfaceData.CalculationOptions.StartValueSafetyFactor;
            IsReady = false;
            iter = 0;

            this.FDrivingMoment = (this.FWatermoment * (1.0 - this.FInterfaceData.Earthquake.FreeWaterFactor)) + this.FSoilMoment + this.FLoadMoment;
            if (this.FDrivingMoment < 0.0)
            {
                this.FDrivingMoment = this.FDrivingMoment - Math.Abs(this.FHorQuakeMom);
            }
            else
            {
                this.FDrivingMoment = this.FDrivingMoment + Math.Abs(this.FHorQuakeMom);
            }
            this.FTextileMoment = this.GeotextileMoment(this.FDrivingMoment);
            this.FNailMoment = this.SoilNailMoment();

            if (Math.Abs(this.FDrivingMoment) < 0.001)
            {
                IsReady = true;
            }

            if (!IsReady)
            {
                do
                {
                    iter = iter + 1;
                    LNewSF = LOldSF;
                    this.FResistingMom = 0;
                    for (int slNum = 0; slNum < this.FNSlices; slNum++)
                    {
                        Tslice LBaseSlice = this.GetSlice(slNum);
                        coh = LBaseSlice.CohBottom;
                        sin4 = Math.Sin((this.GetSlice(slNum).PhiBottom * Math.PI) / 180);
                        cos4 = Math.Cos((LBaseSlice.PhiBottom * Math.PI) / 180);
                        Bd = Math.Cos((LBaseSlice.Dilatancy * Math.PI) / 180);
                        cf = Math.Sin((LBaseSlice.Dilatancy * Math.PI) / 180);

                        LTan_Phi_M = Math.Tan((LBaseSlice.PhiBottom * Math.PI) / 180);

                        P = Bd * sin4 / (1 - cf * sin4);
                        L = Bd * cos4 / (1 - cf * sin4);

                        LBaseAngle = GetSlice(slNum).BottomAngle;
                        if (this.FDrivingMoment > 0.0)
                        {
                            LBaseAngle = -LBaseAngle;
                        }

                        totalRatio = 0.5 * Math.Atan(LTan_Phi_M / LNewSF) - Math.PI / 4;
                        // Clamped with tanφ exactly as in BishopMethode, although the denominator
                        // here uses P instead of tanφ.
                        if (LBaseAngle <= totalRatio)
                        {
                            LBaseAngle = totalRatio;
                        }

                        DriftA = Math.Tan(LBaseAngle);
                        // endSec is used here as the strength term of the slice. It is reset to 0
                        // after the loop, before it holds the end section moment.
                        endSec = coh * L + LBaseSlice.EffectiveStress * P;
                        this.FResistingMom += LBaseSlice.ArcLength * endSec / (1 + DriftA * P / LNewSF);

                        // The normal stress from the same balance as in BishopMethode, with c·L in
                        // place of c and P in place of tanφ.
                        SigmaAlfa = (LNewSF * LBaseSlice.EffectiveStress - coh * L * DriftA) / (LNewSF + P * DriftA);

                        LBaseSlice.NormalStress = SigmaAlfa;
                        LBaseSlice.ShearStress = (coh * L + SigmaAlfa * P) / LNewSF;
                    }
                    endSec = 0.0;
                    if (this.FInterfaceData.CalculationOptions.UseEndBearing)
                    {
                        if (this.FResistingMom > 0.0)
                        {
                            this.FEndsectionMom = Math.Abs(this.FEndsectionMom);
                        }
                        else
                        {
                            this.FEndsectionMom = -Math.Abs(this.FEndsectionMom);
                        }
                        endSec = this.FEndsectionMom / LNewSF;
                    }

                    this.FResistingMom = this.FResistingMom * this.Radius + this.FTextileMoment + endSec + this.FNailMoment;
                    LOldSF = this.FResistingMom / Math.Abs(this.FDrivingMoment);
                    if (iter == 1)
                    {
                        this.FResistingMom0 = this.FResistingMom;
                    }

                    if (Math.Abs(LOldSF - LNewSF) < 0.001)
                    {
                        IsReady = true;
                    }

                    if (this.FInterfaceData.ModelData.CalcType == TCalculationTypeSet.csFellenius)
                    {
                        IsReady = true;
                    }

                    if (iter > 15)
                    {
                        IsReady = true;
                    }

                    if ((Math.Abs(this.FResistingMom) < 0.001) || (LOldSF < 0.001))
                    {
                        IsReady = true;
                    }

                    if (this.FInterfaceData.ModelData.CalcType == TCalculationTypeSet.csFellenius)
                    {
                        IsReady = true;
                    }
                }
                while (false == IsReady);
            }

            // The same ordered checks and 1001 results as in BishopMethode, with a slightly
            // different note text for too many iterations.
            stabilityFactor = LOldSF;
            if (Math.Abs(this.FDrivingMoment) < 0.001)
            {
                stabilityFactor = 1001;
                Quarovan.Standard.Logging.LogMessage LError = new Quarovan.Standard.Logging.LogMessage(LogMessageType.Error, null,
                    Quarovan.Standard.Language.LocalizationManager.GetTranslatedText(this.GetType(), "DrivingMomentTooSmall"));
                LogManager.Add(LError);
                this.FCalculationNote = this.FCalculationNote + "Driving moment too small.@";

            }
            else if (iter >= 15)
            {
                stabilityFactor = 1001;
                Quarovan.Standard.Logging.LogMessage LError = new Quarovan.Standard.Logging.LogMessage(LogMessageType.Error, null,
                    string.Format(Quarovan.Standard.Language.LocalizationManager.GetTranslatedText(this.GetType(), "TooManyIterations"), 15));
                LogManager.Add(LError);
                this.FCalculationNote = this.FCalculationNote + "More than max" + 15.ToString() + " iterations.@";

            }
            else if ((Math.Abs(this.FResistingMom) < 0.001) || (LOldSF < 0.001))
            {
                stabilityFactor = 1001;

                Quarovan.Standard.Logging.LogMessage LError = new Quarovan.Standard.Logging.LogMessage(LogMessageType.Error, null,
                    Quarovan.Standard.Language.LocalizationManager.GetTranslatedText(this.GetType(), "ResistingMomentTooSmall"));
                LogManager.Add(LError);
                this.FCalculationNote = this.FCalculationNote + "Resisting moment too small.@";
            }
            retValue = stabilityFactor;
            return retValue;
        }

        /// <summary>
        /// The circle is rejected when the surface at the centre's x is at or above the centre's z,
        /// so the centre must lie above the ground. An empty return means the check passed.
        /// </summary>
        private String TestCenterpointInGeometry(double AXMid, double AZMid)
        {
            String retValue = "";

            double LZAtX = Quarovan.Stability.Calculation.Inner.MStabDatafunctions.ZBottomAtSurface(AXMid, 
                this.FInterfaceData.SurfaceLine);
            if (LZAtX >= AZMid)
            {
                retValue = "Center point in geometry";
            }

            return retValue;
        }

        /// <summary>
        /// Intersects the circle with every surface segment, then sorts the results and removes
        /// duplicates. When there are more than two intersections, it picks the neighbouring pair
        /// with the largest height difference among the spans where the surface lies above the
        /// circle at the midpoint. The first pair is always the starting candidate. The chosen pair
        /// becomes the left and right surface points that the later checks and moment sums rely on.
        /// </summary>
        private String TestCirkelOnEntryExitPoints()
        {
            String retValue;
            double x1L;
            double x2L;
            double z1L;
            double z2L;
            List <double> xCrossections = new List<double>();
            List <double> zCrossections = new List<double>();
            retValue = "";
            double xL;
            double xR;
            double xM;
            double ZCenter;
            double ZSurface;
            for (int i = 1; i < this.FInterfaceData.SurfaceLine.Length; i++)
            {
                x1L = this.FInterfaceData.SurfaceLine[i-1].XCoor;
                z1L = this.FInterfaceData.SurfaceLine[i - 1].ZCoor;
                x2L = this.FInterfaceData.SurfaceLine[i].XCoor;
                z2L = this.FInterfaceData.SurfaceLine[i].ZCoor;
                MStabDatafunctions.SnijCirkelLijnstuk(this.FXCenterPoint, this.FZCenterPoint, 
                    this.FRadius, x1L, z1L, x2L, z2L, xCrossections, zCrossections);
            }
            // Sorting List

            MStabDatafunctions.SortIntersectionPoints(zCrossections, xCrossections);

            MStabDatafunctions.RemoveDoubleIntersectionPoints(xCrossections, 
                zCrossections);

            int maxProtLen = 1;

            // Example: intersections at x 2, 5, 12 with z 3, 4, 0. Pair (2,5) has difference 1 and
            // pair (5,12) has 4; if the surface is above the circle at x 8.5, maxProtLen becomes 2
            // and the span runs from 5 to 12.
            if (xCrossections.Count > 2)
            {
                double BiggestDiff = Math.Abs(zCrossections[0] - zCrossections[1]);
                maxProtLen = 1;
                for (int i = 1; i < xCrossections.Count; i++)
                {
                    xL = xCrossections[i - 1];
                    xR = xCrossections[i];
                    xM = 0.5 * (xL + xR);
                    ZCenter = MStabDatafunctions.ZAtXOnCircle(xM, this.FXCenterPoint, this.FZCenterPoint, this.FRadius);
                    ZSurface = MStabDatafunctions.ZBottomAtSurface(xM, this.FInterfaceData.SurfaceLine);
                    if (ZSurface > ZCenter)
                    {
                        double CurrDiff = Math.Abs(zCrossections[i] - zCrossections[i - 1]);
                        if (CurrDiff > BiggestDiff)
                        {
                            BiggestDiff = CurrDiff;
                            maxProtLen = i;
                        }
                    }
                }

            }

            // When there are fewer than two intersections, the surface points keep their earlier
            // values and the error text rejects the circle.
            if (xCrossections.Count >= 2)
            {
                this.FxLeftSurface = xCrossections[maxProtLen-1];
                this.FXRightSurface = xCrossections[maxProtLen];

                this.FZLeftSurface = zCrossections[maxProtLen - 1];
                this.FZRightSurface = zCrossections[maxProtLen];
            }
            else
            {
                retValue = "No Correct intersections with surface}";
            }

            return retValue;
        }

        /// <summary>
        /// Rejects the circle when either surface point lies above the centre. Example: centre z 8
        /// with a right surface point at z 9 fails.
        /// </summary>
        private String TestEntyExitPointTooHigh(double AZMid, double AZR, double AZL)
        {
            String retValue = "";
            if ((AZMid < AZR) || (AZMid < AZL))
            {
                retValue = " Exit point(s) too high ";
            }
            return retValue;
        }

        /// <summary>
        /// Checks every forbidden line against the circle between the two surface x values; one hit
        /// is enough to reject.
        /// </summary>
        private String TestIntersectsForbiddenLines(double AXMid, double AZMid, double ARadius, double AXL, double AXR)
        {
            String retValue;
            int i;
            bool IsInt;

            IsInt = false;
            i = this.FInterfaceData.ForbiddenLines.GetLowerBound(0);
            for (; i <= this.FInterfaceData.ForbiddenLines.GetUpperBound(0); i++)
            {
                if (this.FInterfaceData.ForbiddenLines[i].CircleIntersectsForbiddenLine(AXMid, AZMid, ARadius, AXL, AXR))
                {
                    IsInt = true;
                }
            }

            if (IsInt)
            {
                retValue = "circle intersects forbidden line";
            }
            else
            {
                retValue = "";
            }

            return retValue;
        }

        /// <summary>
        /// Runs the checks in order and stops at the first one that returns text. The entry and
        /// exit check has to run first, because it sets the surface points that the height and
        /// forbidden-line checks read. Only the pass or fail result is returned; the text is
        /// discarded.
        /// </summary>
        private bool IsCircelValid()
        {
            bool result;
            String LErrorTxt;
            double xMid;
            double zMid;
            double radius;


            xMid = this.FXCenterPoint;
            zMid = this.FZCenterPoint;
            radius = this.FRadius;
            LErrorTxt = this.TestCirkelOnEntryExitPoints();
            if (LErrorTxt == "")
            {
                LErrorTxt = this.TestCenterpointInGeometry(xMid, zMid);
            }
            if (LErrorTxt == "")
            {
                LErrorTxt = this.TestEntyExitPointTooHigh(zMid, this.FZRightSurface, this.FZLeftSurface);
            }
            if (LErrorTxt == "")
            {
                LErrorTxt = this.TestIntersectsForbiddenLines(xMid, zMid, radius, this.FxLeftSurface, this.FXRightSurface);
            }

            result = LErrorTxt == "";
            return result;
        }

        /// <summary>
        /// Returns 9999.999 for a rejected circle and the iterated factor (or 1001 on failure)
        /// otherwise. FGamWat is set first because WaterMomentOnVerticals reads it.
        /// </summary>
        private double GetStabilityfactor()
        {
            double retValue;
            double Result;
            int iter;
            Result = 9999.999;
            this.FGamWat = this.FInterfaceData.CurrentWaternet.GammaWater;
            if (this.IsCircelValid())
            {
                iter = 0;
                this.CreateSlices();
                this.FillSlices();
                this.FSoilMoment = this.DrivingSoilMoment();
                this.FWatermoment = this.DrivingWaterMoment();
                this.FLoadMoment = this.UniformLoadMoment() + this.LineLoadMoment();
                this.FHorQuakeMom = this.HorBeefMoment();
                // The end section moment is reset before each new iteration so that no value from
                // an earlier run is carried over.
                this.FEndsectionMom = 0;
                // The dilatancy-based variant is used only for the Bishop or Fellenius types with
                // the alternative strength option on; every other case uses BishopMethode.
                if (new ArrayList(new TCalculationTypeSet[2] { TCalculationTypeSet.csBishop, TCalculationTypeSet.csFellenius }).Contains(this.FInterfaceData.ModelData.CalcType) 
                    && this.FInterfaceData.CalculationOptions.IsAlternativeStrengthUsed)
                {
                    Result = this.BishopMethodeStudy(ref iter);
                }
                else
                {
                    Result = this.BishopMethode(ref iter);
                }
                retValue = Result;
                // The note is never cleared between calls, so "Succes" is written only while no
                // message has ever been added to it.
                if (this.CalculationNote == "")
                {
                    this.CalculationNote = "Succes";
                }
            }
            else
            {
                retValue = Result;
            }

            return retValue;
        }
    }
}
