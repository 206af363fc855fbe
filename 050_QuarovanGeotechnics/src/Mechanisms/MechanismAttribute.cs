using System;
using System.Linq.Expressions;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.Mechanisms
{
    /// <summary>
    /// Attribute that relates an entity to a <see cref="Mechanism"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Method |
                    AttributeTargets.Property |
                    AttributeTargets.Field)]
    public sealed class MechanismAttribute : Attribute 
    {
        /// <summary>
        /// Gets the mechanisms related to the entity to which this attribute applies.
        /// </summary>
        public Mechanism[] Mechanisms { get; } = new Mechanism[0];

        /// <summary>
        /// Initializes a new instance of the <see cref="MechanismAttribute"/> class.
        /// </summary>
        /// <param name="mechanism">Entity's mechanism(s)</param>
        /// <remarks>
        /// This constructor allows you to set an arbitrary number of <see cref="Mechanism"/> values
        /// for a particular entity (class, property, etc).
        /// </remarks>
        public MechanismAttribute(params Mechanism[] mechanism)
        {
            // Called with no arguments, params gives an empty array. Called with an explicit null,
            // Mechanisms becomes null, which readers must allow for.
            Mechanisms = mechanism;
        }
    }
}
