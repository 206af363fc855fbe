namespace Quarovan.Stability.Calculation.Inner
{
	/// <summary>
	/// Constants that influence the maximum size of arrays.
	/// </summary>
	public class ProbabilisticTypes
	{
		/// <summary>
		/// Maximum number of variables including one admin variable.
		/// </summary>
		public const int MParam = 1000;
		/// <summary>
		/// Max nr. limitstates.
		/// </summary>
		public const int MLSpar = 1000;
		/// <summary>
		/// Upper bound tied to iteration-sized arrays.
		/// </summary>
		public const int MMaxit = 1000;
		/// <summary>
		/// The maximum number of realisations that can be produced
		/// in one MTMXIM run, at the start of MTMXIM.
		/// </summary>
		public const int MMXSam = 2000;
		public ProbabilisticTypes()
		{
		}
	}
}
