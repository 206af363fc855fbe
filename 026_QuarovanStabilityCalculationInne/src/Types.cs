namespace Quarovan.Stability.Calculation.Inner
{
    using System.Runtime.InteropServices;

    public enum ShearStrengthModel
    {
        CPhi,
        StressTable,
        CuCalculated,
        CuMeasured,
        CuGradient
    }

    /// <summary>
    /// Sequential layouts with explicit marshalling: field order and types must match the native
    /// struct, so do not reorder or retype fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TBoundCalculationRec
    {
        [MarshalAs(UnmanagedType.R8)]
        public double Inaccuracy;
        public TTimeStepRec[] TimeSteps;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct TCalculationOptions
    {
        [MarshalAs(UnmanagedType.Bool)]
        public bool GeneticAlgorithm;
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsAlternativeStrengthUsed;
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsGridMoved;
        [MarshalAs(UnmanagedType.Bool)]
        public bool IsMSeepUsed;
        [MarshalAs(UnmanagedType.BStr)]
        public string MSeepFileName;
        [MarshalAs(UnmanagedType.I4)]
        public int NumberOfAutogridMoves;
        public TProbCalculationType ProbabilisticCalculationType;
        [MarshalAs(UnmanagedType.R8)]
        public double SectionLength;
        [MarshalAs(UnmanagedType.R8)]
        public double SlipPlaneMinDepth;
        [MarshalAs(UnmanagedType.R8)]
        public double SlipplaneMinLength;
        [MarshalAs(UnmanagedType.R8)]
        public double StartValueSafetyFactor;
        [MarshalAs(UnmanagedType.I4)]
        public int StriveSlice;
        [MarshalAs(UnmanagedType.Bool)]
        public bool UseEndBearing;
    }

    /// <summary>
    /// Values are explicit and may be passed across the interop boundary; keep the numbers
    /// unchanged.
    /// </summary>
    public enum TCalculationResult
    {
        NoRun = -1,
        Succeeded = 0,
        NoInput = 1,
        NoLicense = 2,
        UserAbort = 3,
        InvalidInputStructure = 4,
        InvalidInputData = 5,
        RunFailed = 6,
        UnexpectedError = 7
    }

    public enum TCalculationTypeSet
    {
        csBishop,
        csLift,
        csLiftSpencer,
        csSpencer,
        csFellenius,
        csBishopProb,
        csHorizontalBalance
    }

    public delegate double TCenterOfGravityDelegate(double AXCoord, double AZCoord);

    [StructLayout(LayoutKind.Sequential)]
    public struct TContributionIndicationRecord
    {
        [MarshalAs(UnmanagedType.R8)]
        public double Alpha;
        [MarshalAs(UnmanagedType.BStr)]
        public string ContributionName;
        [MarshalAs(UnmanagedType.R8)]
        public double ContributionValue;
        [MarshalAs(UnmanagedType.R8)]
        public double FLinPoint;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TContributionRecord
    {
        public System.Collections.Generic.List<TContributionIndicationRecord> IndicationArray;
        [MarshalAs(UnmanagedType.BStr)]
        public string SoilName;
        [MarshalAs(UnmanagedType.I4)]
        public int SoilNumber;
    }
    public enum TConvertTypeSet
    {
        ctCohesion,
        ctPhi,
        ctRatioCuPc,
        ctCuTop,
        ctCuBottom,
        ctCuGradientTop,
        ctCuGradient,
        ctRatioCuPcPassive,
        ctRatioCuPcActive,
        ctCuPassiveTop,
        ctCuPassiveBottom,
        ctCuActiveTop,
        ctCuActiveBottom,
        ctStressTabFactor,
        ctPop,
        ctRRatio
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct TDegreeOfConsolidationRecord
    {
        [MarshalAs(UnmanagedType.R8)]
        public double Alpha;
        [MarshalAs(UnmanagedType.R8)]
        public double ContributionValue;
        [MarshalAs(UnmanagedType.I4)]
        public int FromLayer;
        [MarshalAs(UnmanagedType.I4)]
        public int InLayer;
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct TDeltaRecord
    {
        [MarshalAs(UnmanagedType.R8)]
        public double DeltaX;
        [MarshalAs(UnmanagedType.R8)]
        public double DeltaXpassive;
        [MarshalAs(UnmanagedType.R8)]
        public double DeltaZ;
        [MarshalAs(UnmanagedType.R8)]
        public double DeltaZpassive;
    }

    public delegate double TDetermPorePressureDegreeOfConsolidationLayers(double AX, double AZ);

    public delegate double TDetermPorePressurePiezometricLevels(double AX, double AZ);

    public delegate double TDetermTotalstress(double AX, double AZ);

    public delegate void TDetermVerticalData(double aX, ref TVerticalData VerticalData);

    public delegate double TDetermZReferencelevelCuCalculated(double AX);

    public delegate double TDetermineCentreOfGravity(double AX, double AZBottom);

    public delegate double TDeterminePreConsolidationTotalStress(double AX, double AZ, double AZTop);

    public enum TDistributionSet
    {
        Deterministic,
        Uniform,
        Normal,
        LogNormal
    }

    public enum TDistributionTypeSet
    {
        dsNone,
        dsUniform,
        dsNormal,
        dsLogNormal,
        dsExponential,
        // No spread: only the partial factor applies (both names are used).
        dsDeterministic,
        dsStatic = dsDeterministic
    }

    public delegate void TDoSetValuesDelegate(object AIdentification, object AValues);

    [StructLayout(LayoutKind.Sequential)]
    public struct TEarthquakeData
    {
        /// <summary>
        /// Marshalled as a fixed array of exactly 2 doubles; the array must have that length when
        /// passed.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public double[] DegreeOfConsolidation;
        [MarshalAs(UnmanagedType.R8)]
        public double FreeWaterFactor;
        [MarshalAs(UnmanagedType.R8)]
        public double HorizontalQuakeFactor;
        [MarshalAs(UnmanagedType.R8)]
        public double VerticalQuakeFactor;
    }

#if DUPLICATE_TYPES // a second TExceedingFrequencySet; ContractSpendings.cs holds the one the kernel uses
    public enum TExceedingFrequencySet
    {
        efTenThousand,
        efFourThousand,
        efTwoThousend,
        efTwelveFifty
    }
#endif

}
