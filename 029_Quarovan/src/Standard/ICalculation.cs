namespace Quarovan.Standard
{
	/// <summary>
	/// Definition of a calculation.
	/// </summary>
	interface ICalculation
	{
		#region others
        
	    /// <summary>
		/// Invoked during the calculation of this calculation to determine the done percentage of this calculation.
		/// </summary>
		/// <param name="progressDelegate"></param>
		/// <returns>The result if all works well, otherwise <see cref="CalculationResult.UnexpectedError"/></returns>
	    CalculationResult RegisterProgress(ProgressDelegate progressDelegate);

        /// <summary>
        /// Invoked during the calculation for entities that contain time series.
        /// </summary>
        /// <param name="getValuesDelegate"></param>
        /// <returns>The result if all works well, otherwise <see cref="CalculationResult.UnexpectedError"/></returns>
        CalculationResult RegisterGetValues(GetValuesDelegate getValuesDelegate);

        /// <summary>
        /// Invoked during the end of the calculation for entities that contain time series.
        /// </summary>
        /// <param name="setValuesDelegate"></param>
        /// <returns>The result if all works well, otherwise <see cref="CalculationResult.UnexpectedError"/></returns>
	    CalculationResult RegisterSetValues(SetValuesDelegate setValuesDelegate);
		#endregion
	}
}
