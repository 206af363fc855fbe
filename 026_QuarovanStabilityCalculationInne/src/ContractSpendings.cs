/*
 * Plain data records for exceedance results: TExternalLevelFrequency nests a
 * TExceedingFrequencySet, which holds arrays of TExceedingRec and TTimeStepRec.
 */
namespace Quarovan.Stability.Calculation.Inner
{
	public struct TExceedingRec
	{
		public double ValueZ;
		public double MeanZ;
		public double StdevZ;
		public double Beta;
		public double ResidualTime;
		/// <summary>
		/// Array fields are null in a default struct, and copying the struct copies only the
		/// reference, so both copies share one array.
		/// </summary>
		public double[] Alphas;
		public double[] DesignValues;
	}
	
	public struct TTimeStepRec{
		public double Time;
		public double EMean;
		public double MinValue;
		public double MaxValue;
		public double Stdv;
		public double[] Alphas;
	}
	
	//!< Exceeding frequency set
	public struct TExceedingFrequencySet
	{
		public int SchematisationIndex; //!< Calculated schematisation index
		public TExceedingRec[] ExceedingData; //!< BetaLevel at each water level
        public TTimeStepRec[] timeSteps; //!< time steps
		public int AreaSchematisationIndex;
	}

	//!< ExternalLevelfrequency structure
	public struct TExternalLevelFrequency{
		public double DesignLevel; //!< InsideLevel probability calculation
		public double DecimationHeigth;
		public TExceedingFrequencySet ExceedingFrequency;
	}
}
