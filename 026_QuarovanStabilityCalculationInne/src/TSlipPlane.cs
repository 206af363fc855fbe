/*
 * Holds the slip-surface state shared by stability calculations: interface data, the slice array
 * and fields for probabilistic runs. CreateSlices copies model settings, surface limits, geometry,
 * layers and water lines into a new slice divider, and subclasses then shape and divide the
 * surface. FillSlices then passes soil, water, load and option data to a slice filler, which fills
 * the slice array by reference. Slices can also be set, added, swapped or read one at a time, and
 * GetSliceArray flattens their boundaries into x/z pairs. FInterfaceData must be set before
 * CreateSlices, GetReliabilityIndex or FillSlices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quarovan.Mathematics;


namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// Summary description for TSlipPlane.
    /// </summary>
    public class TSlipPlane
    {
        ///*************** protected members ***********************************************
           protected int[][] FAanpasArr;

        protected double FBeta;

        protected double[][] FCovariantie;

        protected string FCalculationNote = String.Empty;

        protected bool FDoDumpData;

        protected double[][] FEivec;

        protected double[] FEx;

        protected double FGamWat;

        protected int FIerr;

        protected TInterfaceData FInterfaceData;

        protected bool FIsDars;

        protected bool FIsForm;

        protected bool FIsMonteCarlo;

        protected int FIter;

        protected int FLeftNumber;

        protected int FNSlices;

        protected int FNStochastic;

        protected int FNumCor;

        protected int FNumEivec;

        protected string[] FParamName;

        protected TProbCalculation FProbCalculation;

        protected int FRightNumber;

        protected System.Collections.Generic.List<TStabSoilData> FSoilData = new System.Collections.Generic.List<TStabSoilData>();

        protected TSliceDivision FSliceDivision;

        /// <summary>
        /// Starts empty rather than null, so GetSliceCount and GetSlice return 0 and null before
        /// any slices exist.
        /// </summary>
        protected Tslice[] FSlices = new Tslice[0];

        protected TMStabProbabilisticData FStabProbabilisticData;

        protected double FStuurpar;

        protected double[] FSx;

        protected string FTestFileName = String.Empty;

        protected double[] FU;

        protected int[][] FVarArr;

        protected int[] FVerdeling;

        protected double[][] FVp;

        protected bool FWithCorrelation;

        protected double FXRightSurface;

        protected double[] FZes = new double[3];

        protected double FZLeftSurface;

        protected double FZRightSurface;

        protected int FZoneNr;

        protected double[] Fx;

        protected double FxLeftSurface;

        public TSlipPlane()
        {
            FDoDumpData = false;
        }

        public bool DoDumpData
        {
          get
          {
              return FDoDumpData;
          }
          set
          {
              FDoDumpData = value;
          }
        }

        public TInterfaceData InterfaceData
        {
          get
          {
              return FInterfaceData;
          }
          set
          {
              FInterfaceData = value;
          }
        }

        public double GamWat
        {
          get
          {
              return FGamWat;
          }
          set
          {
              FGamWat = value;
          }
        }

        public double XLeftSurface
        {
          get
          {
              return FxLeftSurface;
          }
          set
          {
              FxLeftSurface = value;
          }
        }

        public double XRightSurface
        {
          get
          {
              return FXRightSurface;
          }
          set
          {
              FXRightSurface = value;
          }
        }

        public double ZLeftSurface
        {
          get
          {
              return FZLeftSurface;
          }
          set
          {
              FZLeftSurface = value;
          }
        }

        public double ZRightSurface
        {
          get
          {
              return FZRightSurface;
          }
          set
          {
              FZRightSurface = value;
          }
        }

        public int NSlices
        {
            // Counts the array length, which can differ from FNSlices after SetSlice grows the
            // array or RemoveLocalPointers resets the counter.
            get { return GetSliceCount(); }
        }

        /// <summary>
        /// Get or sets the Output.
        /// </summary>
        public string CalculationNote
        {
            get { return FCalculationNote; }
            set { FCalculationNote = value; }
        }

        /// <summary>
        /// Get or sets the Output.
        /// </summary>
        public TprobabilisticData ProbabilisticResutData
        {
            get { return GetprobabilisticResultdata(); }

        }
        public int ZoneNr
        {
            get { return FZoneNr; }
            set { FZoneNr = value; }
        }
        /// code begins here.
        // virtual methods
        public virtual void CreateSlices()
        {
            // A new divider is created on every call, so settings from an earlier division are not
            // carried over. Overrides call this first and then add their own surface data before
            // dividing.
            FSliceDivision = new TSliceDivision();
            FSliceDivision.CalculationType = FInterfaceData.ModelData.CalcType;
            FSliceDivision.LeftSideIsActive = FInterfaceData.ModelData.LeftSideIsActive;
            // Clamped so the divider always receives at least 1, even when the option is 0 or
            // negative.
            FSliceDivision.StriveSlice = Math.Max(1, FInterfaceData.CalculationOptions.StriveSlice);
            FSliceDivision.XLeftSurface = FxLeftSurface;
            FSliceDivision.XRightSurface = FXRightSurface;
            FSliceDivision.SurfaceLine = FInterfaceData.SurfaceLine;
            FSliceDivision.GeometryPoints = FInterfaceData.GeometryPoints;
            FSliceDivision.Layers = FInterfaceData.Layers;
            FSliceDivision.WaterLines = FInterfaceData.CurrentWaternet.Waterlines;
            FSliceDivision.PLLines = FInterfaceData.CurrentWaternet.PLLines;
            // A negative phreatic line number means there is no phreatic line; otherwise it
            // indexes PLLines.
            if (FInterfaceData.CurrentWaternet.PhreaticLineNumber >= 0)
            {
                FSliceDivision.FreaticLine = FInterfaceData.CurrentWaternet.PLLines[FInterfaceData.CurrentWaternet.PhreaticLineNumber];
            }
            else
            {
                FSliceDivision.FreaticLine = null;
            }
        }

        public virtual double GetReliabilityIndex()
        {
            // This base version always returns -1.0. Its job is to reset the probabilistic fields
            // to a FORM run without correlation, with 150 iterations and control parameter 0.5.
            double beta;
            beta = -1.0;
            FVerdeling = null;
            FEx = null;
            FSx = null;
            FVp = null;
            FParamName = null;
            FCovariantie = null;
            FEivec = null;
            Fx = null;
            FU = null;
            FIsMonteCarlo = false;
            FIsDars = false;
            FIsForm = true;
            FWithCorrelation = false;
            FStuurpar = 0.5;
            FBeta = -1.0;
            FIter = 150;
            // The water unit weight comes from the current waternet, so the GamWat setter has no
            // effect once this runs.
            FGamWat = FInterfaceData.CurrentWaternet.GammaWater;
            return beta;
        }

        //****************** General methods *************************************
        //
        public void SetSlice(int AIndex, Tslice ASlice)
          {
            // A null slice or a negative index is ignored.
            if (ASlice != null)
            {
              if (AIndex >= 0 )
              {
                // Grows the array so that the index fits, without shrinking it. For example,
                // length 3 with index 5 resizes to 6, and the gaps stay null. FNSlices is not
                // updated.
                if (AIndex + 1 >= this.FSlices.Length)
                {
                  Array.Resize(ref this.FSlices, AIndex + 1);
                }
                this.FSlices[AIndex] = ASlice;
              }
            }
          }

          public Tslice GetSlice(int AIndex)
          {
            Tslice result = null;
            // An index outside the array, or an empty entry, returns null.
            if ((AIndex >= 0) & (AIndex < this.FSlices.Length))
            {
              if (FSlices[AIndex] != null)
              {
                result = FSlices[AIndex];
              }
            }
            return result;
          }

          public void AddSlices(Tslice aSlice)
          {
            // The count is taken from the array length, so any earlier FNSlices value is ignored.
            // The new slice is built from the argument and goes at the end.
            FNSlices = FSlices.Length;
            FNSlices = FNSlices + 1;
            Array.Resize(ref FSlices, FNSlices);

            FSlices[FNSlices - 1] = new Tslice(aSlice);
          }

          /// <summary>
          /// Both indices must lie inside the array, or an IndexOutOfRangeException is thrown.
          /// </summary>
          public void swapslices(int first, int second)
          {
            Tslice localslice = this.FSlices[first];
            this.FSlices[first] = this.FSlices[second];
            this.FSlices[second] = localslice;
          }

        /// <summary>
        /// This procedure returns all slice boundaries.
        /// </summary>
        /// <returns></returns>
        public double[] GetSliceArray()
        {
            double[] result;

            double[] boundaryValues;
            // The array holds one x/z pair per slice boundary, so n slices give 2*(n+1) values.
            // For example, with 2 slices it holds xLeft0, ZBottomLeft0, xLeft1, ZBottomLeft1, then
            // xRight1 and ZBottomRight1 of the last slice. With no slices it is two zeros.
            boundaryValues = new double[((FNSlices + 1) * 2)];
            if (FNSlices > 0)
            {
                // FNSlices is used instead of the array length, so it must not exceed the number
                // of filled slices.
                for (int i = 0; i < FNSlices; ++i)
                {
                    boundaryValues[2 * i] = FSlices[i].xLeft;
                    boundaryValues[2 * i + 1] = FSlices[i].ZBottomLeft;
                }

                boundaryValues[2 * FNSlices] = FSlices[FNSlices - 1].xRight;
                boundaryValues[2 * FNSlices + 1] = FSlices[FNSlices - 1].ZBottomRight;
            }

            result = boundaryValues;
            return result;
        }

		//*************** protected methods ***********************************************
        protected TprobabilisticData GetprobabilisticResultdata()
        {
            // The result is first dumped using the current FBeta, so FStabProbabilisticData must
            // be set and FBeta up to date before ProbabilisticResutData is read.
            FStabProbabilisticData.ProbabilisticResultDump(FBeta);
            TprobabilisticData Result = FStabProbabilisticData.probabilisticData;
            return Result;
        }

        protected int GetSliceCount()
        {
            int Result = FSlices.Length;
            return Result;
        }

        protected double SMobilised(double ALength, double ARedZone)
          {
            double Result;
            // A red zone near zero counts as fully mobilised and avoids dividing by zero.
            if (Math.Abs(ARedZone)<0.001)
              {
                Result = 1.0;
              }
            else
              {
                // This is the fraction of the red zone covered by the length, capped at 1. For
                // example, length 2 with red zone 5 gives 0.4, and length 7 gives 1.
                Result = Math.Min(ALength, ARedZone) / ARedZone;
              }
            return Result;
          }

          protected virtual void RemoveLocalPointers()
          {
            // Only the counter is cleared; the slice array keeps its contents and length.
            FNSlices = FSlices.Length;
            FNSlices = 0;
          }

        protected void FillSlices()
        {
            // FNSlices and FSlices must already hold the divided slices, because the filler
            // receives both.
            TSliceFill FillSlices = new TSliceFill();
            FillSlices.SoilData = FInterfaceData.StabSoilData;
            if (FInterfaceData.CurrentWaternet.PhreaticLineNumber >= 0)
            {
                FillSlices.FreaticLine = FInterfaceData.CurrentWaternet.PLLines[FInterfaceData.CurrentWaternet.PhreaticLineNumber];
            }
            FillSlices.SurfaceLine = FInterfaceData.SurfaceLine;
            FillSlices.PLLines = FInterfaceData.CurrentWaternet.PLLines;
            FillSlices.WaterLines = FInterfaceData.CurrentWaternet.Waterlines;
            FillSlices.GammaWater = FInterfaceData.CurrentWaternet.GammaWater;
            FillSlices.DefaultStrength = FInterfaceData.ModelData.DefaultStrength;
            FillSlices.ProbabilisticCalculationType = FInterfaceData.CalculationOptions.ProbabilisticCalculationType;
            // This is treated as an uplift calculation only for the plain lift and lift-Spencer
            // calculation types.
            FillSlices.IsUpliftCalculation = (new ArrayList() { TCalculationTypeSet.csLift, TCalculationTypeSet.csLiftSpencer }).Contains(FInterfaceData.ModelData.CalcType);
            FillSlices.IsProbabilisticCalculation = FInterfaceData.ModelData.IsProbabilistic;
            FillSlices.IsAlternativeStrengthUsed = FInterfaceData.ModelData.HasAlternativeStrength;
            FillSlices.IsMSeepNetUsed = FInterfaceData.CalculationOptions.IsMSeepUsed;
            FillSlices.MSeepfilename = FInterfaceData.CalculationOptions.MSeepFileName;
            FillSlices.EarthquakeData = FInterfaceData.Earthquake;
            FillSlices.UniformLoad = FInterfaceData.UniformLoad;
            FillSlices.LineLoad = FInterfaceData.LineLoad;
            FillSlices.IsGlobalMesurement = FInterfaceData.ModelData.HasGlobalMeasurements;
            // FLeftNumber and FRightNumber are passed on unchanged; this class never assigns them.
            FillSlices.LeftNumber = FLeftNumber;
            FillSlices.RightNumber = FRightNumber;
            FillSlices.DegreeOfConsolidationLoads = FInterfaceData.DegreeOfConsolidationLoads;
            FillSlices.DegreeOfConsolidationSoil = FInterfaceData.DegreeOfConsolidationSoil;
            FillSlices.StressTable = FInterfaceData.Stresstable;
            FillSlices.InterfaceCalls = FInterfaceData.InterfaceCalls;
            // The mapping is inverted: an active left side sets the stability side to RightSide,
            // and the other way round.
            if (FInterfaceData.ModelData.LeftSideIsActive)
            {
                FillSlices.StabilitySide = TStabilitySideSet.RightSide;
            }
            else
            {
                FillSlices.StabilitySide = TStabilitySideSet.LeftSide;
            }

            // The slice array is passed by reference, so the filler can replace it as well as fill
            // its entries.
            FillSlices.FillSlices(this.FNSlices, ref this.FSlices);
        }

    }
}
