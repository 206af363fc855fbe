using System;
using System.Collections.Generic;

namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// Soiltype record structure
    /// </summary>
	public struct TSoilRec
	{
		public double value; //!<  Soilparameter value
		/// <summary>
		/// Standard deviation that goes with value for the chosen distribution.
		/// </summary>
		public double StdDev; //!< ..
		public int Distribution; //!<  Soilparamter distribution
	}

    /// <summary>
    /// Soil types, wel nomitaties from the database view
    /// </summary>
	public enum TSoilTypeSet {
		stGravel= 0,
		stSand= 1,
		stLoam= 2,
		stClay= 3,
		stPeat= 4,
		stTertClay= 5,
		stSandyLoam= 6,
		stClayeySand= 7
	}

    /// <summary>
    /// type of calculations based on soiltype
    /// </summary>
	public enum TMatStrengthTypeSet {
		/// <summary>
		/// The numeric values do not follow declaration order and Default is 0, so stored or
		/// exchanged integers must keep these explicit values.
		/// </summary>
		mstCphi= 1,
		mstStressTab= 2,
		mstPseudoStressTab= 6,
		mstMeasuredCu= 4,
		mstCalculatedCu= 3,
		mstGradientCu = 5,
		mstNone = 7,
		Default = 0
	}

    /// <summary>
    /// Calculation Methods
    /// </summary>
	public enum TMethodSet
	{
		/// <summary>
		/// No values are assigned here, so each member's number is its position; reordering changes
		/// any stored numbers.
		/// </summary>
		DS,
		Dars,
		Form,
		Mc,
        FOSM,
        None
	}

#if DUPLICATE_TYPES // a second TCalculationTypeSet; Types.cs holds the one the kernel uses
    /// <summary>
    /// Calculation Types
    /// </summary>
	public enum TCalculationTypeSet
	{
        Deterministic = 0,
        Probabilistic = 1
	}
#endif

	/// <summary>
	/// pivNone is 0, so a default-initialised record reads as no input-value choice.
	/// </summary>
	public enum TProbInputValuesSet
	{
		pivNone= 0,
		pivMean= 1,
		pivDesign= 2,
		// Take the model's default input values (both names are used).
		pivDefaults= 3,
		pivAdapt= pivDefaults
	}
	
	/// <summary>
	/// Mean and design are deterministic runs with probabilistic input; the third is the full
	/// probabilistic run.
	/// </summary>
	public enum TProbCalculationType
	{
		pctDeterministicMean,
		pctDeterministicDesign,
		pctProbabilistic,
		pctNone
	}
	
	//!< Load type
	public enum TLoadTypeSet {
		Permanent= 0,
		Temporary= 1
	}

    /// <summary>
    /// Type of calculation for Tau max
    /// </summary>
	public enum TTauMAxCalcTypeSet
	{
		tmTabel= 0,
		tmGiven= 1,
		tmCPT= 2
	}

	//!< Waternettype
	public struct TWaternet
	{
		public string WaternetName;
		public double ExternalWaterLevel;
		public double GammaWater;
		public int PhreaticLineNumber;
		/// <summary>
		/// Jagged array: one point array per PL line.
		/// </summary>
		public TPoints[][] PLLines;
		public TWaterLineRecord [] Waterlines;
	}

	//!< Probabilistic record used
	public struct TProbRecord {
		public TProbInputValuesSet TypeofInputvalues; //!< TvaluesType  (pivNone or pivMean or pivDesign)
	}

	//!< Probabilistic result structure
	public struct TprobabilisticData
	{
		public string WaterlevelName;  		   //!< Waterlevelname if deterministic it is the selected waterlevel
		public double WaterLevel;    		   //!< Waterlevel (if deterministic input it is the inside value probabilistic it is not filled)
		/// <summary>
		/// The meaning of beta depends on the calculation type, so read it together with the method
		/// and input settings.
		/// </summary>
		public double beta;          		   //!< Reliabilty index if not probabilistic and ntsFosm then it is the governing slip surface safety factor
		public double Faalkans;   		       //!< Probability of failure
		/// <summary>
		/// As a struct field this list is null until assigned, and copies of the struct share the
		/// same list.
		/// </summary>
		public List<TContributionRecord> SoilContributions;    //!< List with calculation contributions
		public List<TDegreeOfConsolidationRecord> DegreeofConsolidation;    //!< Initial and Final degree of consolidation.
		
		public TContributionIndicationRecord ModelFactor;  //!< Model factor when probabilistic input is used
	}
}
