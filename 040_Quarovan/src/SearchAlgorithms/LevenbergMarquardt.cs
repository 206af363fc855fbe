/*
 * Provides the shared Levenberg-Marquardt iteration that subclasses drive through FillJacobian and
 * DetermineDrift. Each outer iteration asks the subclass to fill Jacobian and report a drift. The
 * inner loop then raises the damping factor lambda, scales the matrix diagonal by 1 + lambda,
 * solves for a step and measures the drift at the stepped point. It repeats until the drift drops
 * below the previous drift or lambda reaches its upper limit. Accepted steps update the sample and
 * lower lambda, and setting the shared Valid flag to false stops both loops.
 */
using System;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public abstract class LevenbergMarquardt: VariationalCalculus
    {
        private int variableCount;
        private int parameterCount;

        protected GetModelValue GetModelValue;
       
        /// <summary>
        /// Filled by the subclass on each outer iteration and sized ParameterCount by
        /// ParameterCount in SetParameterCount; the fitting subclass replaces the object instead.
        /// </summary>
        protected SearchAlgorithmMatrix Jacobian;
        /// <summary>
        /// Holds the solved step in Vector, which is then overwritten in place with the clamped new
        /// input.
        /// </summary>
        private readonly SearchAlgorithmMatrix solution;

        private LevenbergMarquardtOptions options;

        protected double Shift = 0.0001;  // default 1.e-4 eenheden volgens het boek.. 
        /// <summary>
        /// Cleared by subclasses when the model returns an unusable value. Once it is false, both
        /// loops end and the saved starting input is restored.
        /// </summary>
        protected bool Valid = true;

        /// <summary>
        /// The outer loop stops once the drift falls below this value.
        /// </summary>
        private double driftGrant = 0.0001;
        private int iterationCount = 100;
        /// <summary>
        /// Lambda is multiplied by lambdaBoost on each inner try and capped at lambdaUpper. After
        /// an accepted step it is divided back down, with lambdaLower as a floor.
        /// </summary>
        private double lambdaLower = 1.5625E-3;
        private double lambdaUpper = 1024;
        private double lambdaBoost = 4.0;

        public LevenbergMarquardt()
        {
            InvalidResult = 0;
            Jacobian = new SearchAlgorithmMatrix();
            solution = new SearchAlgorithmMatrix();
        }

        public int VariableCount
        {
            get { return variableCount; }
            set
            {
                SetVariableCount(value);
            }
        }

        public int ParameterCount
        {
            get
            {
                return GetParameterCount();
            }
            set
            {
                SetParameterCount(value);
            }
        }

        /// <summary>
        /// Copies every option into the working fields. VariableCount and ParameterCount go through
        /// their setters, so assigning Options also resizes the matrices and resets all bounds to
        /// unbounded.
        /// </summary>
        public LevenbergMarquardtOptions Options
        {
            get { return options; }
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
        
        /// <summary>
        /// Levenberg-Marquardt
        /// 
        /// the Levenberg-Marquardt method (LMM), based on the evaluation
        /// the jacobian, that is the matrix of the partial derivates to the parameters.
        /// </summary>
        /// <returns></returns>
        public override ModelSample Calculation(ModelSample sample)
        {
            // With the defaults this starts at 1024 / 16 = 64. The first inner try therefore uses
            // 256, and a second failed try reaches the cap of 1024, which ends both loops.
            double lambda = lambdaUpper / (lambdaBoost * lambdaBoost);
            int numberIterations = 0;

            // Keeps the undamped diagonal so that each inner try scales the original values by 1 +
            // lambda rather than compounding earlier damping.
            var diagonalMatrix = new double[ParameterCount];

            // Fallback input, restored if Valid turns false.
            var luSolution = new ModelSample(sample.Input);

            ModelSample minSample = null;
            var cal = 0;
            double drift;
            // Tracks the drift of the current accepted point, which every trial step must beat; it
            // is zero until the first Jacobian fill.
            double driftPrior = 0;
            do
            {
                drift = FillJacobian(sample, ref minSample);
                drift = GetCorrectedDrift(drift, driftPrior);
                driftPrior = drift;

                // For a non-singular matrix A, Marquardt's modification is
                // represented by the need to find the roots of the equation
                //
                //    det[A - lambda(I + D)] = 0
                //

                for (int i = 0; i < ParameterCount; i++)
                {
                    //   original A-matrix
                    diagonalMatrix[i] = Jacobian.Matrix[i][i];
                }

                do
                {
                    if (Valid)
                    {
                        cal = cal + 1;

                        for (int i = 0; i < Jacobian.RowCount; i++)
                        {
                            // Only logs when a row and the column of the same index disagree on
                            // being all zero; the solve goes ahead regardless.
                            if (Jacobian.IsColumnAllZero(i) != Jacobian.IsRowAllZero(i))
                            {
                                Console.WriteLine("Matrix not valid");
                            }
                        }

                        lambda = Math.Min(lambda*lambdaBoost, lambdaUpper);

                        for (int i = 0; i < ParameterCount; i++)
                        {
                            Jacobian.Matrix[i][i] = (diagonalMatrix[i]*(1 + lambda));
                        }

                        try
                        {
                            int[] columnsToFilter;
                            // When GetFilteredMatrix reports filtered columns, the reduced system
                            // is solved in a separate matrix and merged back into solution through
                            // CombineVector.
                            var filteredMatrix = Jacobian.GetFilteredMatrix(out columnsToFilter);
                            if (columnsToFilter.Length != 0)
                            {
                                var singularityFixedMatrix = new SearchAlgorithmMatrix();
                                singularityFixedMatrix.SetDimensions(filteredMatrix.RowCount, filteredMatrix.ColumnCount);
                                singularityFixedMatrix.Decomposition(filteredMatrix);

                                singularityFixedMatrix.ImprovedSolver(filteredMatrix);
                                solution.CombineVector(singularityFixedMatrix, columnsToFilter);
                            }
                            else
                            {
                                solution.Decomposition(filteredMatrix);
                                solution.ImprovedSolver(filteredMatrix);
                            }
                        }
                        catch
                        {
                            // If solving throws, every step component is set to float.MaxValue.
                            // With finite bounds, the clamp below then places each parameter at
                            // its lower bound, and the trial is judged by its drift like any
                            // other.
                            for (int i = 0; i < ParameterCount; i++)
                            {
                                solution.Vector[i] = float.MaxValue;
                            }
                        }
                        luSolution = new ModelSample(sample.Input);

                        for (int i = 0; i < ParameterCount; i++)
                        {
                            // The step is subtracted from the current input and clamped to
                            // Min..Min + Inc. With the default bounds from SetParameterCount the
                            // range is unbounded.
                            var bounds = GetBounds(i);
                            var x1 = bounds.Min;
                            bounds = GetBounds(i);
                            var x2 = bounds.Inc + x1;
                            solution.Vector[i] = Math.Max(x1, Math.Min(x2, sample.Input[i] - solution.Vector[i]));
                        }

                        var solutionSample = new ModelSample(solution.Vector);
                        drift = DetermineDrift(solutionSample, ref minSample);
                        drift = GetCorrectedDrift(drift, driftPrior);
                    }

                    this.DoProgress(cal, cal + 1);
                } while (Valid && (!(drift < driftPrior) &&
                                   !(lambda - lambdaUpper).AlmostZero(double.Epsilon)));

                // A step is accepted only when it lowered the drift. Lambda is then reduced, for
                // example from 256 to max(64, lambdaLower) / 4 = 16, so the next first try uses
                // 64.
                if (Valid && drift < driftPrior)
                {
                    // Remember the pre-step input as the fallback before the sample takes the new
                    // point.
                    luSolution = new ModelSample(sample.Input);
                    sample.CopyFrom(solution.Vector);

                    EvaluateSolution(sample, minSample);
                    lambda = Math.Max(lambda /lambdaBoost, lambdaLower) / lambdaBoost;
                    driftPrior = drift;
                }
                numberIterations = numberIterations + 1;

                this.DoTextualProgress(ProgressType.Detailed, string.Format("Iteration {0}, SF = {1:F3}", numberIterations, sample.ModelValue));
            } while (Valid && (!(drift < driftGrant) && !(lambda - lambdaUpper).AlmostZero(double.Epsilon) &&
                               numberIterations != iterationCount));

            // After an invalid model value, the sample reverts to the input saved at the last
            // accepted step or trial.
            if (!Valid)
            {
                sample.CopyFrom(luSolution.Input);
            }

            // A best sample tracked by the subclass takes precedence over the final iterate.
            if (minSample != null)
            {
                return minSample;
            }

            return sample;
        }

        /// <summary>
        /// Hook called after each accepted step; the base version leaves the sample as it is.
        /// </summary>
        protected virtual void EvaluateSolution(ModelSample sample, ModelSample minSample)
        {
            //do nothing
        }

        /// <summary>
        /// Runs the model on the sample's input and stores both the value and the model's extra
        /// output.
        /// </summary>
        protected void CalculateSample(ModelSample sample)
        {
            object data;
            sample.ModelValue = GetModelValue(sample.Input, out data);
            sample.Data = data;
        }
        
        public abstract double DetermineDrift(ModelSample parameters, ref ModelSample minSample);
        public abstract double FillJacobian(ModelSample sample, ref ModelSample minSample);

        /// <summary>
        /// Hook that lets a subclass adjust the raw drift before it is compared with the previous
        /// one.
        /// </summary>
        protected virtual double GetCorrectedDrift(double drift, double driftPrior)
        {
            return drift;
        }

        /// <summary>
        /// Root mean square of the first VariableCount entries: values 3 and 4 give sqrt(25 / 2) ≈
        /// 3.54. With VariableCount 0 the result is NaN.
        /// </summary>
        protected double GetDrift(double[] values)
        {
            var drift = 0.0;
            for (int i = 0; i < VariableCount; i++)
            {
                drift += values[i]*values[i];
            }
            drift = Math.Sqrt(drift/VariableCount);
            return drift;
        }

        /// <summary>
        /// Accepts finite values whose magnitude is below FMinStart: 9999.998 passes and -10000
        /// fails.
        /// </summary>
        protected bool IsValidResult(double result)
        {
            return !double.IsNaN(result) && !double.IsInfinity(result) && !double.IsPositiveInfinity(result) &&
                   !double.IsNegativeInfinity(result) && result < FMinStart && result > -FMinStart;
        }
        const double FMinStart = 9999.999;

        private int GetParameterCount()
        {
            return parameterCount;
        }

        /// <summary>
        /// Resizes Jacobian and solution to count by count and replaces all bounds with an
        /// effectively unbounded range, so any bounds must be set after ParameterCount.
        /// </summary>
        private void SetParameterCount(int count)
        {
            var maxComputationalBoundary = new ComputationalBoundaries {Min = -float.MaxValue, Inc = double.PositiveInfinity};

            parameterCount = count;
            ComputationalBoundariesPtr = new ComputationalBoundaries[count];

            Jacobian.SetDimensions(ParameterCount, count);
            solution.SetDimensions(ParameterCount, count);

            for (int i = 0; i < count; i++)
            {
                SetBounds(i, maxComputationalBoundary);
            }
        }
    }
}
