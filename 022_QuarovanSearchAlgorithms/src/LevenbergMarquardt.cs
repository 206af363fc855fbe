/*
 * Holds the damped Gauss-Newton loop shared by the extreme-search and fitting solvers, plus its
 * exception type. A subclass's FillJacobian evaluates the model around the current sample and
 * leaves a square system in Jacobian, and its DetermineDrift scores a candidate. Calculation
 * scales the diagonal by 1 + lambda, solves for a step, and clamps the result to per-parameter
 * bounds. It accepts the step only if the drift falls. A subclass can clear the shared Valid flag
 * when a model value is unusable, which ends both loops and rolls the sample back.
 */
using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public class LevenbergMarquardtException : Exception
    {
        public LevenbergMarquardtException(string message)
            : base(message)
        {
        }

        public LevenbergMarquardtException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public abstract class LevenbergMarquardt : VariationalCalculus
    {
        private LevenbergMarquardtOptions options;

        /// <summary>
        /// Holds the solved step vector; SetParameterCount sizes it together with Jacobian.
        /// </summary>
        private SearchAlgorithmMatrix solution;
        private int variableCount;
        private int parameterCount;

        protected GetModelValue GetModelValue;
        protected SearchAlgorithmMatrix Jacobian;
        /// <summary>
        /// Subclasses add this finite-difference step to one input at a time when estimating
        /// derivatives.
        /// </summary>
        protected double Shift = 0.0001;
        /// <summary>
        /// Only ever set to false after construction, so once cleared it stays cleared for the rest
        /// of this instance's life.
        /// </summary>
        protected bool Valid = true;
        private double driftGrant = 0.0001;
        private int iterationCount = 100;
        private double lambdaLower = 0.0015625;
        private double lambdaUpper = 1024;
        private double lambdaBoost = 4;
        /// <summary>
        /// This is the magnitude limit for IsValidResult: a model value of 10000 or more in either
        /// direction counts as invalid.
        /// </summary>
        private const double FMinStart = 9999.999;

        public LevenbergMarquardt()
        {
            InvalidResult = 0.0;
            Jacobian = new SearchAlgorithmMatrix();
            solution = new SearchAlgorithmMatrix();
        }

        /// <summary>
        /// Gets, or sets the number of available variables, which in this context are
        /// the number of derivatives used for a particular (model) function
        /// </summary>
        public int VariableCount
        {
            get
            {
                return variableCount;
            }
            set
            {
                SetVariableCount(value);
            }
        }

        /// <summary>
        /// Gets, or sets the number of fitting parameters
        /// </summary>
        public int ParameterCount
        {
            get { return GetParameterCount(); }
            set { SetParameterCount(value); }
        }

        /// <summary>
        /// Assigning copies every setting into the fields. VariableCount and ParameterCount go
        /// through their setters, so ParameterCount resizes Jacobian and solution and resets all
        /// bounds to unbounded. Later changes to the options object take effect only when it is
        /// assigned again.
        /// </summary>
        public LevenbergMarquardtOptions Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
                VariableCount = options.VariableCount;
                ParameterCount = options.ParameterCount;
                Shift = options.Shift;
                driftGrant = options.DriftGrant;
                iterationCount = options.IterationCount;
                lambdaLower = options.LambdaLower;
                lambdaUpper = options.LambdaUpper;
                lambdaBoost = options.LambdaBoost;
            }
        }

        public virtual void SetVariableCount(int count)
        {
            variableCount = count;
        }

        public override ModelSample Calculation(ModelSample sample)
        {
            // The starting lambda is LambdaUpper divided by LambdaBoost squared, which with the
            // defaults is 1024 / 16 = 64. The first inner pass raises it to 256 before the first
            // solve.
            var lambda = lambdaUpper/(lambdaBoost*lambdaBoost);
            int iterations = 0;
            var scale = new double[ParameterCount];
            var prev = new ModelSample(sample.Input);
            ModelSample minSample = null;
            int innerLoopIterations = 0;
            double drift;
            double driftPrior = 0.0;

            do
            {
                // Filling also scores the current sample. driftPrior is 0 on the first pass, and
                // overrides of GetCorrectedDrift see that value.
                drift = FillJacobian(sample, ref minSample);
                drift = GetCorrectedDrift(drift, driftPrior);
                driftPrior = drift;

                for (int i = 0; i < ParameterCount; i++)
                {
                    // The undamped diagonal is saved because the inner loop overwrites it with a
                    // damped copy on every retry.
                    scale[i] = Jacobian.Matrix[i][i];
                }

                // Retries with more damping until the drift drops below driftPrior, lambda reaches
                // LambdaUpper, or Valid is cleared.
                do
                {
                    if (Valid)
                    {
                        innerLoopIterations++;

                        // This check only prints: a row and column of the same index that disagree
                        // about being all zero are reported to the console, and the solve still
                        // goes ahead.
                        for (int i = 0; i < Jacobian.RowCount; i++)
                        {
                            if (Jacobian.IsColumnAllZero(i) != Jacobian.IsRowAllZero(i))
                            {
                                Console.WriteLine("Matrix not valid");
                            }
                        }

                        // Each retry raises lambda by LambdaBoost, up to LambdaUpper. A larger
                        // lambda gives a shorter step that is closer to plain gradient descent.
                        lambda = Math.Min(lambda*lambdaBoost, lambdaUpper);
                        for (int i = 0; i < ParameterCount; i++)
                        {
                            Jacobian.Matrix[i][i] = scale[i]*(1.0 + lambda);
                        }

                        try
                        {
                            int[] removed;
                            // Rows and columns listed in removed are left out of the solve. A
                            // separate matrix of the reduced size is decomposed, and its result is
                            // merged back into solution using those indices.
                            var filtered = Jacobian.GetFilteredMatrix(out removed);
                            if (removed.Length > 0)
                            {
                                var decomposition = new SearchAlgorithmMatrix();
                                decomposition.SetDimensions(filtered.RowCount, filtered.ColumnCount);
                                decomposition.Decomposition(filtered);
                                decomposition.ImprovedSolver(filtered);
                                solution.CombineVector(decomposition, removed);
                            }
                            else
                            {
                                solution.Decomposition(filtered);
                                solution.ImprovedSolver(filtered);
                            }
                        }
                        catch
                        {
                            for (int i = 0; i < ParameterCount; i++)
                            {
                                solution.Vector[i] = float.MaxValue; // basically this solution is rejected
                            }
                        }

                        // prev records the input before this trial step so that an invalid
                        // evaluation can roll the sample back.
                        prev = new ModelSample(sample.Input);
                        for (int i = 0; i < ParameterCount; i++)
                        {
                            var min = GetBounds(i).Min;
                            var max = GetBounds(i).Inc + min;
                            // The step is subtracted and the result is clamped to [Min, Min +
                            // Inc]. With the defaults from SetParameterCount the range is
                            // unbounded. After a failed solve, the float.MaxValue step drives each
                            // value to its lower bound whenever that bound is finite.
                            solution.Vector[i] = Math.Max(min, Math.Min(max, sample.Input[i] - solution.Vector[i]));
                        }

                        var tmp = new ModelSample(solution.Vector);
                        drift = DetermineDrift(tmp, ref minSample);
                        drift = GetCorrectedDrift(drift, driftPrior);
                    }

                    DoProgress(innerLoopIterations, innerLoopIterations + 1);
                } while (Valid && !(drift < driftPrior) && !(lambda - lambdaUpper).AlmostZero(double.Epsilon));

                if (Valid && (drift < driftPrior))
                {
                    prev = new ModelSample(sample.Input);
                    sample.CopyFrom(solution.Vector);

                    // accept the current solution, check in minSample
                    EvaluateSolution(sample, minSample);
                    // On success, lambda falls by LambdaBoost squared, floored at LambdaLower
                    // before the second division. From 256 it drops to 16, and the next retry
                    // raises it to 64, a net quarter of the accepted value.
                    lambda = Math.Max(lambda/lambdaBoost, lambdaLower)/lambdaBoost;
                    driftPrior = drift;
                }

                // The outer loop ends when Valid is cleared, the drift falls below DriftGrant,
                // lambda has reached LambdaUpper, or IterationCount iterations have run. An
                // IterationCount of zero or less never matches, so only the other conditions can
                // end the loop.
                iterations++;
                DoTextualProgress($"Iteration {iterations}, SF = {sample.ModelValue:F3}");
            } while (Valid && (!(drift < driftGrant) && !(lambda - lambdaUpper).AlmostZero(double.Epsilon) && iterations != iterationCount));

            if (!Valid)
            {
                // prev holds the input from before the step that led to the invalid value, so the
                // sample goes back to that position.
                sample.CopyFrom(prev.Input);
            }

            // When a subclass tracked a best point during evaluation, that point is returned
            // instead of the final iterate.
            return minSample ?? sample;
        }

        /// <summary>
        /// Validates findings of a solution
        /// </summary>
        /// <param name="sample">Information with respect to the current selected sample</param>
        /// <param name="minSample">Information about the problem value if specified</param>
        protected virtual void EvaluateSolution(ModelSample sample, ModelSample minSample)
        {
        }

        /// <summary>
        /// Evaluates through the GetModelValue delegate, which each FindExtreme assigns before
        /// calling Calculation.
        /// </summary>
        protected void CalculateSample(ModelSample sample)
        {
            sample.ModelValue = this.GetModelValue(sample.Input, out sample.Data);
        }

        /// <summary>
        /// This hook is applied to every drift before comparison, and the base version returns the
        /// drift unchanged.
        /// </summary>
        protected virtual double GetCorrectedDrift(double drift, double driftPrior)
        {
            return drift;
        }

        /// <summary>
        /// Returns the root mean square of the first VariableCount entries; for example, 3 and 4
        /// give sqrt(25 / 2) ≈ 3.54. A VariableCount of 0 gives 0 / 0, which is NaN.
        /// </summary>
        protected double GetDrift(double[] values)
        {
            double drift = 0;
            for (int i = 0; i < VariableCount; i++)
            {
                drift += (values[i]*values[i]);
            }

            drift = Math.Sqrt(drift/VariableCount);

            return drift;
        }

        public abstract double DetermineDrift(ModelSample parameters, ref ModelSample minSample);

        public abstract double FillJacobian(ModelSample sample, ref ModelSample minSample);

        /// <summary>
        /// A result counts as usable only when it is finite and strictly inside (-FMinStart,
        /// FMinStart).
        /// </summary>
        protected bool IsValidResult(double result)
        {
            return
                !(double.IsNaN(result) || double.IsInfinity(result) || double.IsPositiveInfinity(result) ||
                  double.IsNegativeInfinity(result)) &&
                (result < FMinStart && result > -FMinStart);
        }

        private int GetParameterCount()
        {
            return this.parameterCount;
        }

        /// <summary>
        /// Recreating the bounds array resets every parameter to Min = -float.MaxValue and Inc =
        /// infinity, so real bounds must be set after ParameterCount. Jacobian and solution become
        /// count by count.
        /// </summary>
        private void SetParameterCount(int count)
        {
            var bounds = new ComputationalBoundaries()
                             {
                                 Min = -float.MaxValue,
                                 Inc = double.PositiveInfinity
                             };

            parameterCount = count;
            ComputationalBoundariesPtr = new ComputationalBoundaries[count];
            Jacobian.SetDimensions(ParameterCount, count);
            solution.SetDimensions(ParameterCount, count);
            for (int i = 0; i < count; i++)
            {
                SetBounds(i, bounds);
            }
        }
    }
}
