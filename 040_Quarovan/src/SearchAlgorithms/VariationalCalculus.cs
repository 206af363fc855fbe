namespace Quarovan.SearchAlgorithms {
	/// <summary>
	/// An abstract base class used for variational calculation purposes.
	/// </summary>
	public abstract class VariationalCalculus : ExtremeSearchAlgorithm {
		#region Properties

		/// <summary>
		/// This is an array of structures that contains the bounds 
		/// of the elements of the solution, which is a vector of 
		/// coordinates. The array is used during the iterations.
		/// </summary>
		public ComputationalBoundaries[] ComputationalBoundariesPtr { get; set; }

		/// <summary>
		/// a value to differentiate the non-converged elements of a 
		/// solution from the converged ones.
		/// </summary>
		public double InvalidResult { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Encapsulates the core calculation in a method so that the same can easily be overridden in derived classes:
		/// Does any calculation.
		/// </summary>
		/// <param name="sample">The sample to do the calculation on.</param>
		/// <returns>A new sample may be returned, depending on the search algorithm.</returns>
		public abstract ModelSample Calculation(ModelSample sample);

		/// <summary>
		/// Get the bounds for a specific genome.
		/// </summary>
		/// <param name="genomeIndex"></param>
		/// <returns></returns>
		public ComputationalBoundaries GetBounds(int genomeIndex) {
			// This throws when ComputationalBoundariesPtr is null or the index is out of range.
			// Because the bounds are a struct, a copy is returned, so SetBounds is needed to store
			// any change.
			return ComputationalBoundariesPtr[genomeIndex];
		}

		/// <summary>
		/// Set the bounds of a specific genome.
		/// </summary>
		/// <param name="genomeIndex"></param>
		/// <param name="value"></param>
		public void SetBounds(int genomeIndex, ComputationalBoundaries value) {
			// The whole struct is replaced, since a returned copy cannot be edited in place.
			ComputationalBoundariesPtr[genomeIndex] = value;
		}

		#endregion Methods

	}
}
