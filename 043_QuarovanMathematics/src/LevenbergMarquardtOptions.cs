using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Class to set the parameters for levenberg marquardt optimization.
    /// </summary>
    public class LevenbergMarquardtOptions
    {
        /// <summary>
        /// Defaults are a drift grant of 0.0001, 100 iterations and a shift of 0.0001.
        /// </summary>
        private double driftGrant = 0.0001;
        private int iterationCount = 100;
        private double shift = 0.0001;
        /// <summary>
        /// Both counts stay 0 until they are set.
        /// </summary>
        private int parameterCount;
        private int variableCount;

        /// <summary>
        /// Gets or sets the iteration count.
        /// </summary>
        /// <value>The iteration count.</value>
        [Minimum(1, true, 1e-6)]
        [Maximum(1000, true, 1e-6)]
        public int IterationCount
        {
            get { return iterationCount; }
            // BeforeChange is raised before the field is written, so handlers still read the old
            // value. The range 1 to 1000 comes only from the attributes; this setter stores any
            // value as given.
            set { DataEventPublisher.BeforeChange(this, "IterationCount"); iterationCount = value; }
        }

        /// <summary>
        /// Gets or sets the shift.
        /// </summary>
        /// <value>The shift.</value>
        public double Shift
        {
            get { return shift; }
            set { DataEventPublisher.BeforeChange(this, "Shift"); shift = value; }
        }

        /// <summary>
        /// Gets or sets the drift grant.
        /// </summary>
        /// <value>The drift grant.</value>
        public double DriftGrant
        {
            get { return driftGrant; }
            set { DataEventPublisher.BeforeChange(this, "DriftGrant"); driftGrant = value; }
        }

        /// <summary>
        /// Gets or sets the parameter count.
        /// </summary>
        /// <value>The parameter count.</value>
        public int ParameterCount
        {
            get
            {
                return parameterCount;
            }
            set
            {
                // The name passed to BeforeChange must match the property so that listeners can
                // tell which value is changing.
                DataEventPublisher.BeforeChange(this, "ParameterCount");
                parameterCount = value;
            }
        }

        /// <summary>
        /// Gets or sets the variable count.
        /// </summary>
        /// <value>The variable count.</value>
        public int VariableCount
        {
            get
            {
                return variableCount;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "VariableCount");
                variableCount = value;
            }
        }
    }
}
