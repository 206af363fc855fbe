using System;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Raised when a failure-mechanism calculation fails. Scenario is null unless a caller sets it.
    /// Only the inherited Exception data is serialized, so Scenario is not carried across and comes
    /// back null. Deserialization calls the protected constructor.
    /// </summary>
    [Serializable]
    public class DamFailureMechanismeCalculatorException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DamFailureMechanismeCalculatorException" /> class.
        /// </summary>
        public DamFailureMechanismeCalculatorException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DamFailureMechanismeCalculatorException" /> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        public DamFailureMechanismeCalculatorException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DamFailureMechanismeCalculatorException" /> class.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="inner">The inner exception.</param>
        public DamFailureMechanismeCalculatorException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DamFailureMechanismeCalculatorException" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected DamFailureMechanismeCalculatorException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets or sets the scenario.
        /// </summary>
        /// <value>
        /// The scenario.
        /// </value>
        public Scenario Scenario { get; set; }
    }
}
