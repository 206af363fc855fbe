using System;
using System.Collections.Generic;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation
{
    /// <inheritdoc />
    /// <summary>
    /// This <see cref="T:Quarovan.Probabilistic.Calculation.LimitStateFunction" /> combines other <see cref="LimitStateFunction"/>s.
    /// </summary>
    public class CombinedLimitStateFunction : LimitStateFunction
    {
        #region Fields

        /// <summary>
        /// Value indicating the type of combination.
        /// </summary>
        private LimitStateCombineMethod combineMethodType;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="CombinedLimitStateFunction"/>.
        /// </summary>
        public CombinedLimitStateFunction()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="CombinedLimitStateFunction"/>.
        /// </summary>
        /// <param name="combineMethodType">Method to use for combining the limit state functions.</param>
        /// <param name="limitStateFunctions">The limit state functions used.</param>
        public CombinedLimitStateFunction(LimitStateCombineMethod combineMethodType,
            params LimitStateFunction[] limitStateFunctions)
        {
            // The field is set directly, so construction raises no change events.
            this.combineMethodType = combineMethodType;
            LimitStateFunctions.AddRange(limitStateFunctions);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The limit state functions which are combined in this function.
        /// </summary>
        public List<LimitStateFunction> LimitStateFunctions { get; } = new List<LimitStateFunction>();

        /// <summary>
        /// Value indicating the type of combination.
        /// </summary>
        public LimitStateCombineMethod CombineMethodType
        {
            get => combineMethodType;
            set
            {
                // The events wrap the assignment so listeners see the state before and after the
                // change.
                DataEventPublisher.BeforeChange(this, nameof(CombineMethodType));
                combineMethodType = value;
                DataEventPublisher.AfterChange(this, nameof(CombineMethodType));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the z-value for a single solicitation.
        /// </summary>
        /// <param name="solicitation">Input values.</param>
        /// <returns>Solution as a z-value.</returns>
        public override double GetZValue(Solicitation solicitation)
        {
            // The seed is the opposite extreme, so the first value always replaces it. With no
            // functions, the result stays double.MaxValue for MinimumValue and double.MinValue
            // otherwise.
            double zValue = CombineMethodType == LimitStateCombineMethod.MinimumValue ? double.MaxValue : double.MinValue;

            foreach (LimitStateFunction limitStateFunction in LimitStateFunctions)
            {
                double value = limitStateFunction.GetZValue(solicitation);
                // A positive value from a normalised function ends the evaluation with NaN, and
                // later functions are not evaluated.
                if (limitStateFunction.Normalize && value > 0)
                {
                    return double.NaN;
                }

                // Any method other than MinimumValue takes the maximum. For example, values 2.5
                // and -1.0 give -1.0 by minimum and 2.5 by maximum.
                zValue = CombineMethodType == LimitStateCombineMethod.MinimumValue
                    ? Math.Min(zValue, value)
                    : Math.Max(zValue, value);
            }

            return zValue;
        }

        #endregion
    }
}
