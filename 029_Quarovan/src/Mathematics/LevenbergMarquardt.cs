/*
 * Runs a Levenberg–Marquardt search that moves Parameters to lower a drift value computed by
 * derived classes. Each outer pass calls FillJacobian to build a square system in jacobian, a
 * matrix plus a right-hand-side Vector. The inner loop then damps the diagonal by (1 + lambda),
 * solves the system with TMatrix's LU solver, subtracts the solution from Parameters, clamps the
 * result to each parameter's bounds and calls DetermineDrift on that candidate. A candidate is
 * kept only when its drift is lower; otherwise lambda grows until it reaches LambdaUpper. The
 * derived DetermineDrift and FillJacobian write the shared fields valid, driftAfter,
 * functionValues and jacobian.
 */
using System;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Mathematics
{
    //' @brief Base class for levenberg marquardt optimization
    internal abstract class LevenbergMarquardt : VariationalCalculus
    {
        /// <summary>
        /// Step added to one parameter at a time by the derived classes to form forward-difference
        /// derivatives; exposed as Shift.
        /// </summary>
        protected double FShift;
        /// <summary>
        /// Drift of the most recently evaluated point, set by DetermineDrift; driftPrior holds the
        /// drift of the accepted point that a candidate must beat.
        /// </summary>
        protected double driftAfter;
        protected double driftPrior;
        protected double[] functionValues;
        protected TMatrix jacobian;
        protected double[] parameters;
        /// <summary>
        /// Derived classes clear this when an evaluation fails; only Calculation sets it back to
        /// true. Once it is false both loops stop and Parameters are restored.
        /// </summary>
        protected bool valid = true;
        private double driftGrant;
        private int iterationCount;
        private double lambdaBoost, lambdaLower, lambdaUpper;
        private LevenbergMarquardtOptions levenbergMarquardtOptions;

        /// <summary>
        /// Holds the LU factors and, in its Vector, first the step and then the clamped candidate
        /// parameters.
        /// </summary>
        private TMatrix solution;

        //' The number of global parameters
        private int variableCount;

        //'Construction
        public LevenbergMarquardt()
        {
            InvalidResult = 0;
            lambdaLower = 1.5625E-03;
            lambdaUpper = 1024;
            lambdaBoost = 4;
            jacobian = new TMatrix();
            solution = new TMatrix();
        }

        //'Property access methods
        public int IterationCount
        {
            get { return iterationCount; }
            set { iterationCount = value; }
        }

        public double Shift
        {
            get { return FShift; }
            set { FShift = value; }
        }

        public double DriftGrant
        {
            get { return driftGrant; }
            set { driftGrant = value; }
        }

        public double DriftFinal
        {
            get { return driftAfter; }
            set { driftAfter = value; }
        }

        public double LambdaLower
        {
            get { return lambdaLower; }
            set { lambdaLower = value; }
        }

        public double LambdaUpper
        {
            get { return lambdaUpper; }
            set { lambdaUpper = value; }
        }

        public double LambdaBoost
        {
            get { return lambdaBoost; }
            set { lambdaBoost = value; }
        }

        //'Property access methods
        public double[] Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public int VariableCount
        {
            get { return variableCount; }
            set { SetVariableCount(value); }
        }

        public int ParameterCount
        {
            get { return GetParameterCount(); }
            set { SetParameterCount(value); }
        }

        public LevenbergMarquardtOptions LevenbergMarquardtOptions
        {
            get { return levenbergMarquardtOptions; }
            set
            {
                levenbergMarquardtOptions = value;
                // ParameterCount is not copied from the options and has to be set on the optimizer
                // itself.
                SetVariableCount(levenbergMarquardtOptions.VariableCount);
                FShift = levenbergMarquardtOptions.Shift;
                driftGrant = levenbergMarquardtOptions.DriftGrant;
                iterationCount = levenbergMarquardtOptions.IterationCount;
            }
        }

        //' Overridable methods
        public virtual void SetVariableCount(int count)
        {
            variableCount = count;
        }

        //'Public methods
        public override void Calculation()
        {
            // With the defaults lambda starts at 1024 / 4² = 64. The inner loop multiplies before
            // first use, so the first damping tried is 256, then 1024, where the cap ends the
            // inner loop.
            double lambda = lambdaUpper/Math.Pow(lambdaBoost, 2);
            int iterations = 0;
            var diagonal = new double[ParameterCount];
            var startingPoints = new double[Parameters.Length];
            Copy(Parameters, startingPoints);
            valid = true;

            do
            {
                // Rebuilds the system at the current parameters. The undamped diagonal is saved
                // next, so each damping starts from it rather than compounding (1 + lambda)
                // factors.
                FillJacobian();
                //copy matrix diagonal
                for (int i = 0; i < ParameterCount; i++)
                {
                    diagonal[i] = jacobian.Matrix[i][i];
                }

                // In both shown derived classes FillJacobian has just evaluated the current
                // parameters, so this is the drift a candidate must beat.
                driftPrior = driftAfter;
                do
                {
                    if (valid == false)
                    {
                        break;
                    }
                    lambda = Math.Min(lambda*lambdaBoost, lambdaUpper);
                    for (int i = 0; i < ParameterCount; i++)
                    {
                        // Small lambda gives a nearly undamped Newton step, large lambda a shorter
                        // step. A zero diagonal entry stays zero.
                        jacobian.Matrix[i][i] = diagonal[i]*(1 + lambda);
                    }

                    try
                    {
                        int[] excludedRows;
                        // An index whose whole row and column are zero would make the LU
                        // factorization throw as singular. Such indices are dropped, the smaller
                        // system is solved on its own object and its result is scattered back,
                        // leaving solution.Vector unchanged at those indices.
                        TMatrix filteredMatrix = jacobian.GetFilteredMatrix(out excludedRows);
                        if (excludedRows.Length > 0)
                        {
                            var cholesky = new TMatrix();
                            cholesky.SetDimensions(filteredMatrix.RowCount, filteredMatrix.ColumnCount);
                            cholesky.Decomposition(filteredMatrix);
                            cholesky.ImprovedSolver(filteredMatrix);
                            solution.CombineVector(cholesky.Vector, excludedRows);
                        }
                        else
                        {
                            // With nothing excluded, filteredMatrix is jacobian itself.
                            // Decomposition copies it into solution before factoring, so jacobian
                            // keeps its entries for the next damping.
                            solution.Decomposition(filteredMatrix);
                            solution.ImprovedSolver(filteredMatrix);
                        }
                    }
                    catch
                    {
                        // A failed solve becomes a step of float.MaxValue per parameter, which the
                        // clamp below drives to each lower bound. The drift test then decides as
                        // usual.
                        for (int i = 0; i < ParameterCount; i++)
                        {
                            solution.Vector[i] = float.MaxValue;
                        }
                    }

                    // The current parameters are backed up in startingPoints before the clamp
                    // overwrites solution.Vector.
                    Copy(Parameters, startingPoints);
                    //check the physical restrictions
                    for (int l = 0; l < ParameterCount; l++)
                    {
                        // The upper bound is Min + Inc. Example: Min 0, Inc 10, parameter 3 and
                        // step −9 give 12, which is clamped to 10.
                        double xmin = GetBounds(l).Min;
                        double xmax = GetBounds(l).Inc + xmin;
                        solution.Vector[l] = Math.Max(xmin, Math.Min(xmax, Parameters[l] - solution.Vector[l]));
                    }
                    DetermineDrift(solution.Vector);
                } while (valid && (driftAfter >= driftPrior) && (lambda != lambdaUpper));

                // On acceptance, lambda drops by two factors of LambdaBoost, and the next inner
                // pass multiplies one back. Example with defaults: accepting at 256 gives max(64,
                // 0.0015625) / 4 = 16, so the next try uses 64.
                if (valid && (driftAfter < driftPrior))
                {
                    Copy(Parameters, startingPoints);
                    Copy(solution.Vector, Parameters);
                    lambda = Math.Max(lambda/lambdaBoost, lambdaLower)/lambdaBoost;
                    driftPrior = driftAfter;
                }
                // A count of zero or less never equals iterations, which is at least 1 here, so in
                // that case only the other conditions end the loop.
                iterations++;
            } while (valid && (driftAfter >= driftGrant) && (lambda != lambdaUpper) && (iterations != iterationCount));
            // startingPoints holds the copy made before the latest clamp or acceptance. When
            // FillJacobian fails right after an acceptance, that copy is the point accepted before
            // it.
            if (!valid)
            {
                // restore starting point;
                Copy(startingPoints, Parameters);
            }
        }

        //' Checks if the provided result is valid. If false, the result is invalid.
        //' Returns true if the result is valid, false otherwise.
        //'
        //' @param result The result to check.
        //' @return boolean
        protected bool IsValidResult(double result)
        {
            // The local shadows the valid field; this method only reports and never changes the
            // field. Only exactly double.MaxValue and double.MinValue are rejected; values close
            // to them pass.
            bool valid = (!Double.IsNaN(result) && // True if d is an IEEE NaN (Not-a-Number) value. 
                          !Double.IsInfinity(result) && // True if d evaluates to System.Double.PositiveInfinity or System.Double.NegativeInfinity. 
                          !Double.IsPositiveInfinity(result) && // True if d evaluates to System.Double.PositiveInfinity. 
                          !Double.IsNegativeInfinity(result) && // True if d evaluates to System.Double.NegativeInfinity. 
                          result != Double.MaxValue &&
                          result != Double.MinValue);
            return valid;
        }

        private void Copy(double[] source, double[] target)
        {
            for (int i = 0; i < source.Length; i++)
            {
                target[i] = source[i];
            }
        }

        //' get method of ParameterCount
        //'
        //' Returns the ParameterCount
        private int GetParameterCount()
        {
            return parameters.Length;
        }

        //'
        //' set method of ParameterCount
        //'
        //' @param count The number of parameters.
        private void SetParameterCount(int count)
        {
            // Default bounds span the float range: Min is −float.MaxValue and the width, computed
            // in double so it doesn't overflow, is 2 × float.MaxValue, giving an upper bound of
            // float.MaxValue.
            var dummyBudget = new TBounds {Min = -float.MaxValue, Inc = float.MaxValue - -(double) float.MaxValue};
            // Resizing discards values and bounds, so set ParameterCount before filling Parameters
            // or calling SetBounds. parameters is created first because ParameterCount below reads
            // its length.
            parameters = new double[count];
            BoundsPtr = new TBounds[count];
            jacobian.SetDimensions(ParameterCount, count);
            solution.SetDimensions(ParameterCount, count);
            for (int i = 0; i < count; i++)
            {
                SetBounds(i, dummyBudget);
            }
        }

        /// <summary>
        /// Must set driftAfter for the given point, which Calculation passes as either Parameters
        /// or a candidate.
        /// </summary>
        public abstract void DetermineDrift(double[] parameters);

        /// <summary>
        /// Must fill jacobian as a ParameterCount-square matrix with its Vector, because
        /// Calculation reads and damps the diagonal.
        /// </summary>
        public abstract void FillJacobian();
    }

    /// <summary>
    /// Settings copied into an optimizer by its LevenbergMarquardtOptions setter; each setter calls
    /// BeforeChange with the property name before storing. Defaults: 100 iterations, with Shift and
    /// DriftGrant both 0.0001.
    /// </summary>
    internal class LevenbergMarquardtOptions
    {
        private double driftGrant = 0.0001;
        private int iterationCount = 100;

        private double shift = 0.0001;

        private int parameterCount;

        private int variableCount;

        //' The maximum number of iterations.
        [Standard.Minimum(1, true, 1e-6)]
        [Standard.Maximum(1000, true, 1e-6)]
        public int IterationCount
        {
            get { return iterationCount; }
            set
            {
                this.BeforeChange("IterationCount");
                iterationCount = value;
            }
        }

        //' The shift in the jacobian to measure derivatives. If the shift is to small, the levenberg marquardt algorithm may perform bad. 
        //'  If the shift is to big, the result may have large error.
        public double Shift
        {
            get { return shift; }
            set
            {
                this.BeforeChange("Shift");
                shift = value;
            }
        }

        //' The drift at which to stop.
        public double DriftGrant
        {
            get { return driftGrant; }
            set
            {
                this.BeforeChange("DriftGrant");
                driftGrant = value;
            }
        }

        //' The number of parameters in the optimization.
        public int ParameterCount
        {
            get { return parameterCount; }
            set
            {
                this.BeforeChange("ParameterCount");
                parameterCount = value;
            }
        }

        //' The number of variables in the optimization.
        public int VariableCount
        {
            get { return variableCount; }
            set
            {
                this.BeforeChange("VariableCount");
                variableCount = value;
            }
        }
    }
}
