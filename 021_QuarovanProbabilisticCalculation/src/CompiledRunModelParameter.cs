using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation
{
    public class CompiledRunModelParameter
    {
        /// <summary>
        /// Starts empty so ToString returns text rather than null until Name is set.
        /// </summary>
        private string name = string.Empty;

        #region Properties

        /// <summary>
        /// Gets and sets the parameter name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                // Raised before the assignment so listeners can still read the old name. Both
                // events fire even when the new value equals the current one.
                DataEventPublisher.BeforeChange(this, nameof(this.Name));
                this.name = value;
                DataEventPublisher.AfterChange(this, nameof(this.Name));
            }
   }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="CompiledRunModelParameter"/>.
        /// </summary>
        public CompiledRunModelParameter() {}

        #endregion

        /// <summary>
        /// Converts the parameter to a string.
        /// </summary>
        /// <returns>The (current) name.</returns>
        public override string ToString()
        {
            return Name;
        }
    }
}
