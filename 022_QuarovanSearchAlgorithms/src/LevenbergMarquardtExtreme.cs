/*
 * Minimises a model value by driving its numerical gradient to zero through the
 * Levenberg-Marquardt loop. The gradient comes from forward differences, and the solved Jacobian
 * holds differences of those gradients. Drift is the root mean square of the gradient. Every point
 * evaluated along the way competes to become the best sample, which is what Calculation returns.
 * FindExtreme sets the counts, the starting point and the per-dimension bounds before calling
 * Calculation.
 */
using System;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public class LevenbergMarquardtExtreme : LevenbergMarquardt
    {
        public override ModelSample FindExtreme(SearchArea searchArea, GetModelValue myGetModelValue, DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            SetProgressDelegates(doProgress, doTextualProgress, doBestResultProgress);
            this.GetModelValue = myGetModelValue;
            SetVariableCount(searchArea.Dimensions.Count);
            ParameterCount = searchArea.Dimensions.Count;
            VariableCount = searchArea.Dimensions.Count;
            var sample = new ModelSample(searchArea.Dimensions.Count);
            for (int i = 0; i < searchArea.Dimensions.Count; i++)
            {
                sample.Input[i] = searchArea.Dimensions[i].StartValue;
                // Bounds are given as a start and a width, MaxValue - MinValue, which Calculation
                // turns back into a clamp range from MinValue to MaxValue.
                SetBounds(i, new ComputationalBoundaries(searchArea.Dimensions[i].MinValue, searchArea.Dimensions[i].MaxValue - searchArea.Dimensions[i].MinValue));
            }

            return this.Calculation(sample);
        }

        public override double DetermineDrift(ModelSample sample, ref ModelSample minSample)
        {
            var phi = GetDerivative(sample, ref minSample);
            return GetDrift(phi);
        }

        /// <summary>
        /// Costs (P + 1) squared model calls for P parameters, 16 when P is 3, because each of the
        /// P + 1 gradient evaluations makes P + 1 calls.
        /// </summary>
        public override double FillJacobian(ModelSample sample, ref ModelSample minSample)
        {
            var phi = GetDerivative(sample, ref minSample);
            var drift = GetDrift(phi);
            for (int i = 0; i < VariableCount; i++)
            {
                Jacobian.Vector[i] = phi[i];
            }

            for (int i = 0; i < ParameterCount; i++)
            {
                var tmp = new ModelSample(sample.Input);
                tmp.Input[i] += Shift;
                var sep = GetDerivative(tmp, ref minSample);
                for (int j = 0; j < VariableCount; j++)
                {
                    // Column i holds how each gradient component changes when parameter i is
                    // shifted, a finite-difference estimate of the second derivatives.
                    Jacobian.Matrix[j][i] = (sep[j] - Jacobian.Vector[j])/Shift;
                }
            }

            for (int i = 0; i < VariableCount; i++)
            {
                // Forward differences estimate the slope half a Shift ahead of the sample.
                // Subtracting Shift / 2 times the diagonal curvature moves each component back
                // toward the sample itself.
                Jacobian.Vector[i] = Jacobian.Vector[i] - Shift/2.0*Jacobian.Matrix[i][i];
            }

            return drift;
        }

        /// <summary>
        /// An invalid centre value clears Valid, while an invalid shifted value only sets that
        /// derivative to 0. Valid points that beat the best so far are cloned into minSample and
        /// reported.
        /// </summary>
        private double[] GetDerivative(ModelSample sample, ref ModelSample minSample)
        {
            var derivative = new double[ParameterCount];
            CalculateSample(sample);
            if (!IsValidResult(sample.ModelValue))
            {
                Valid = false;
            }
            else if (minSample == null || (sample.ModelValue < minSample.ModelValue))
            {
                minSample = sample.Clone();
                DoBestResultProgress(minSample.ModelValue, minSample.Data);
            }

            for (int j = 0; j < ParameterCount; j++)
            {
                var tmp = new ModelSample(sample.Input);
                tmp.Input[j] += Shift;
                CalculateSample(tmp);
                derivative[j] = (tmp.ModelValue - sample.ModelValue)/Shift;
                if (!IsValidResult(tmp.ModelValue))
                {
                    derivative[j] = 0.0;
                }
                else if (minSample == null || (tmp.ModelValue < minSample.ModelValue))
                {
                    minSample = tmp.Clone();
                    DoBestResultProgress(minSample.ModelValue, minSample.Data);
                }
            }

            return derivative;
        }

        protected override double GetCorrectedDrift(double drift, double driftPrior)
        {
            // An exactly zero drift is replaced by double the prior one, so it counts neither as
            // an improvement nor as convergence below DriftGrant. For example, a prior of 0.5
            // gives 1.0, while the prior of 0 on the first pass leaves the drift at 0.
            if (drift.AlmostZero(double.Epsilon))
            {
                return 2.0 * driftPrior;
            }

            return drift;
        }

        /// <summary>
        /// Re-evaluates the accepted sample. If the best point seen is strictly lower, the sample
        /// jumps to that point's input, so the next iteration starts from there.
        /// </summary>
        protected override void EvaluateSolution(ModelSample sample, ModelSample minSample)
        {
            if (minSample != null)
            {
                CalculateSample(sample);
                if (minSample.ModelValue < sample.ModelValue)
                {
                    sample.CopyFrom(minSample.Input);
                }
            }
        }
    }
}
