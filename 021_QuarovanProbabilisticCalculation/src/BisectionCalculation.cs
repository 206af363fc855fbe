using System;

using Quarovan.Mathematics;
using Quarovan.Standard;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Calculate a value with a certain frequency
    /// </summary>
    public class BisectionCalculation
    {
        /// <summary>
        /// Calculate a for the value using tracing and an iterative proces (bisection)
        /// </summary>
        /// <param name="minStart">
        /// The min value where the input parameter is between
        /// </param>
        /// <param name="maxStart">
        /// The max value where the input parameter is between
        /// </param>
        /// <param name="resultValue">
        /// The value of the result to search for
        /// </param>
        /// <param name="tolerance">
        /// The tolerance of the result parameter
        /// </param>
        /// <param name="function">
        /// The iterative calculation function
        /// </param>
        /// <param name="stopped">
        /// Boolean method to see if it is stopped
        /// </param>
        /// <returns>
        /// The value of the parameter so that the result is equal to the resultValue +/ tolerance. <see cref="double.NaN"/> if nothing was found
        /// </returns>
        public double CalculateValue(double minStart, double maxStart, double resultValue, double tolerance, CalculateValueDelegate function, BoolDelegate stopped = null)
        {
            // The bounds are swapped if given in reverse, so minStart is never above maxStart from
            // here on.
            if (minStart > maxStart)
            {
                double temp = minStart;
                minStart = maxStart;
                maxStart = temp;
            }

            double first = function(minStart);
            double second = function(maxStart);

            // Direction tells whether the result rises (Positive) or falls (Negative) as the input
            // rises; it is set once from the two start values and not updated while the range
            // grows.
            DirectionType direction = GetDirection(minStart,maxStart,first,second);
            // While both results are below the target, the range is widened on the side where the
            // result rises: for bounds 2 and 5 with Positive, max becomes 8, then 14. With Zero
            // direction only min is moved. Without a stopped delegate, a target the function never
            // reaches loops for ever.
            while (first < resultValue && second < resultValue && (stopped == null || !stopped()))
            {
                if (direction == DirectionType.Positive)
                {
                    maxStart += maxStart - minStart;
                    second = function(maxStart);
                }
                else
                {
                    minStart -= maxStart - minStart;
                    first = function(minStart);
                }
            }

            // The same when both results are above the target, widening toward falling results.
            while (first > resultValue && second > resultValue && (stopped == null || !stopped()))
            {
                if (direction == DirectionType.Negative)
                {
                    maxStart += maxStart - minStart;
                    second = function(maxStart);
                }
                else
                {
                    minStart -= maxStart - minStart;
                    first = function(minStart);
                }
            }

            // The search starts from the lower bound and moves by half the range, halving the step
            // each time: for range 0..8, steps of 4, 2, 1, 0.5.
            double result = first;
            double value = minStart;
            double add = (maxStart - minStart) / 2;
            double error = Math.Abs(resultValue - result);
            while (error > tolerance && (stopped == null || !stopped()))
            {
                // With Zero direction none of these match, so the value stays put while the step
                // still shrinks.
                if (direction == DirectionType.Positive && resultValue > result)
                {
                    value += add;
                }
                else if (direction == DirectionType.Positive && resultValue < result)
                {
                    value -= add;
                }
                else if (direction == DirectionType.Negative && resultValue > result)
                {
                    value -= add;
                }
                else if (direction == DirectionType.Negative && resultValue < result)
                {
                    value += add;
                }

                add /= 2;

                result = function(value);
                error = Math.Abs(resultValue - result);
                // Once the step falls below 1E-30 the loop ends even if the tolerance is not met;
                // the check below then returns NaN.
                if (add < 1E-30)
                {
                    error = 0;
                }
            }

            // Also returns NaN when the loop was stopped before reaching the tolerance.
            if (Math.Abs(resultValue - result) > tolerance)
            {
                return double.NaN;
            }

            return value;
        }

        /// <summary>
        /// Get the direction based on the first and second value
        /// </summary>
        /// <param name="value1">
        /// The first input value
        /// </param>
        /// <param name="value2">
        /// The second input value
        /// </param>
        /// <param name="result1">
        /// The first result value
        /// </param>
        /// <param name="result2">
        /// The second result value
        /// </param>
        /// <returns>
        /// DirectionType.Negative if the results increasing/decreasing is different from the results increasing or decreasing
        /// </returns>
        private DirectionType GetDirection(double value1, double value2, double result1, double result2)
        {
            // Positive when result and input change the same way, Negative when they change
            // opposite ways.
            if (result1 > result2 && value1 > value2)
            {
                return DirectionType.Positive;
            }

            if (result1 < result2 && value1 > value2)
            {
                return DirectionType.Negative;
            }

            if (result1 > result2 && value1 < value2)
            {
                return DirectionType.Negative;
            }

            if (result1 < result2 && value1 < value2)
            {
                return DirectionType.Positive;
            }

            // Equal results, or equal inputs, give Zero.
            return DirectionType.Zero;
        }
    }
}
