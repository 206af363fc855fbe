namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// The class containing a value for the model for the tableview (not a parameter).
    /// </summary>
    public class ModelTaskValue
    {
        /// <summary>
        /// Creates a new instance of <see cref="ModelTaskValue"/>.
        /// </summary>
        public ModelTaskValue()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="ModelTaskValue"/>.
        /// </summary>
        /// <param name="parameter">The parameter containing the value (may not be null).</param>
        public ModelTaskValue(string parameter)
        {
            // The value is stored as given; passing null is not checked here.
            Parameter = parameter;
        }

        /// <summary>
        /// Gets or sets the id of the parameter containing the value.
        /// </summary>
        public string Parameter { get; set; }

        /// <summary>
        /// Gets or sets the selected low value.
        /// </summary>
        public double Low { get; set; }

        /// <summary>
        /// Gets or sets the selected medium value.
        /// </summary>
        public double Medium { get; set; }

        /// <summary>
        /// Gets or sets the selected high value.
        /// </summary>
        public double High { get; set; }
    }
}
