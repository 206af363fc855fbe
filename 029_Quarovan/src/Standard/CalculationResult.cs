namespace Quarovan.Standard
{
	/// <summary>
	/// The calculation result if a calculation has been performed.
	/// </summary>
	public enum CalculationResult
	{
		/// <summary>
		/// Calculation has not ran (yet), or has not completed.
		/// </summary>
		NoRun = -1,

		/// <summary>
		/// Regular case, no error
		/// </summary>
		Succeeded = 0,

		/// <summary>
		/// No input
		/// </summary>
		NoInput = 1,

		/// <summary>
		/// No license found, invalid license, license failure
		/// </summary>
		NoLicense = 2,

		/// <summary>
		/// User has aborted calculation (not an error)
		/// </summary>
		UserAbort = 3,

		/// <summary>
		/// Calculation is the right type but user input has a not supported structure
		/// </summary>
		InvalidInputStructure = 4,

		/// <summary>
		/// Calculation is the right type, right structure, but with invalid data 
		/// </summary>
		InvalidInputData = 5,

		/// <summary>
		/// Calculation ran, but failed (normal error) 
		/// </summary>
		RunFailed = 6,

		/// <summary>
		/// Some kind of exception occurred
		/// </summary>
		UnexpectedError = 7
	}
}
