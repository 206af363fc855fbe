namespace Quarovan.SearchAlgorithms {
	/// <summary>
	/// The structure to store the bounds of a computational plane during GeoVariations iterations.
	/// The structure incorporates to junk variables (private ones) and stores here instead of extra set-method to minimise problems in <see cref="Population"/>. 
	/// </summary>
	public struct ComputationalBoundaries {
		// Dirty but useful
		private double ic;
		/// <summary>
		/// The backing fields are named in crossed order: ic holds Inc and ie holds Min.
		/// </summary>
		private double ie;
		/// <summary>
		/// Constructor for a ComputationalBoundaries structure
		/// </summary>
		/// <param name="min"></param>
		/// <param name="inc"></param>
		public ComputationalBoundaries(double min, double inc) {
			// A struct constructor must assign every field before it returns; the property setters
			// do that here.
			Min = min;
			Inc = inc;
		}

		/// <summary>
		/// Get or set the increment (previously known as the volatility)
		/// used for the plane while iterating through the process
		/// </summary>
		public double Inc {
			get { return ic; }
			set { ic = value; }
		}

		/// <summary>
		/// Get or set the minimum (the lower boundary)
		/// used for the plane while iterating through the process
		/// </summary>
		public double Min {
			get { return ie; }
			set { ie = value; }
		}				
	}
}
