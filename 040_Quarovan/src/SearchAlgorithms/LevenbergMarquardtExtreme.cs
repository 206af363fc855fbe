/*
 * Uses the Levenberg-Marquardt iteration to minimise a single model value within the search area's
 * bounds. The gradient of the model value, estimated by forward differences, is the vector that
 * drives the iteration, and its own forward differences form the matrix. The root mean square of
 * the gradient is the drift, so the search steers toward a point of zero slope. Every model
 * evaluation along the way is checked against the best sample so far, and Calculation returns that
 * best sample when one exists.
 */
using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public class LevenbergMarquardtExtreme : LevenbergMarquardt
    {
        public override ModelSample FindExtreme(SearchArea searchArea, GetModelValue myGetModelValue, DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            SetProgressDelegates(doProgress, doTextualProgress, doBestResultProgress); 
          
            GetModelValue = myGetModelValue;
            SetVariableCount(searchArea.Dimensions.Count);
            ParameterCount = searchArea.Dimensions.Count;
            VariableCount = searchArea.Dimensions.Count;

            var sample = new ModelSample(searchArea.Dimensions.Count);
            for (int i = 0; i < searchArea.Dimensions.Count; i++)
            {
                sample.Input[i] = searchArea.Dimensions[i].StartValue;
                // Bounds are set after ParameterCount because resizing resets them. A Min with
                // width Inc keeps each parameter within MinValue..MaxValue.
                SetBounds(i, new ComputationalBoundaries(searchArea.Dimensions[i].MinValue, searchArea.Dimensions[i].MaxValue - searchArea.Dimensions[i].MinValue));
            }
           
            return Calculation(sample);
        }

        public override double DetermineDrift(ModelSample sample, ref ModelSample minSample)
        {
            var values = GetDerivative(sample, ref minSample);
            return GetDrift(values);
        }

        public override double FillJacobian(ModelSample sample, ref ModelSample minSample)
        {
            // Costs (ParameterCount + 1) squared model evaluations per call, since each of the
            // ParameterCount + 1 gradient estimates needs ParameterCount + 1 runs; two parameters
            // take nine.
            var valueArray = GetDerivative(sample, ref minSample);

            var drift = GetDrift(valueArray);

            for (int i = 0; i < VariableCount; i++)
            {
                Jacobian.Vector[i] = valueArray[i];
            }

            for (int i = 0; i < ParameterCount; i++)
            {
                var start = new ModelSample(sample.Input);
                start.Input[i] = start.Input[i] + Shift;
                var designShVaris = GetDerivative(start, ref minSample);
                for (int j = 0; j < VariableCount; j++)
                {
                    // Column i is the change in the gradient per Shift along parameter i, an
                    // estimate of the second derivatives.
                    Jacobian.Matrix[j][i] = (designShVaris[j] - Jacobian.Vector[j]) / Shift;
                }
            }

            for (int i = 0; i < VariableCount; i++)
            {
                // A forward difference estimates the slope half a Shift ahead, so subtracting
                // Shift / 2 times the second derivative moves the estimate back to the sample
                // point.
                Jacobian.Vector[i] = (Jacobian.Vector[i] - (Shift / 2) * Jacobian.Matrix[i][i]);
            }

            return drift;
        }

        /// <summary>
        /// A zero drift is replaced by twice the previous drift, so 0.5 becomes 1.0 and the step
        /// never counts as an improvement.
        /// </summary>
        protected override double GetCorrectedDrift(double drift, double driftPrior)
        {
            if (drift.AlmostZero(double.Epsilon))
            {
                return 2*driftPrior;
            }

            return drift;
        }

        protected override void EvaluateSolution(ModelSample sample, ModelSample minSample)
        {
            // After an accepted step the new point is evaluated, and if the best sample found so
            // far is lower, the iterate jumps back to that best input.
            if (minSample != null)
            {
                CalculateSample(sample);

                if (minSample.ModelValue < sample.ModelValue)
                {
                    sample.CopyFrom(minSample.Input);
                }
            }
        }

        private double[] GetDerivative(ModelSample sample, ref ModelSample minSample)
        {
            // Each call runs the model ParameterCount + 1 times: once at the sample and once per
            // shifted parameter.
            var result = new double[ParameterCount];

            CalculateSample(sample);

            // An unusable value at the centre point stops the iteration through Valid; the partial
            // derivatives are still computed.
            if (!IsValidResult(sample.ModelValue))
            {
                Valid = false;
            }
            else
            {
                if (minSample == null || sample.ModelValue < minSample.ModelValue)
                {
                    minSample = sample.Clone();
                    DoBestResultProgress(minSample.ModelValue, minSample.Data);
                }
            }

            // Berekenen partiele afgeleiden 
            for (int i = 0; i < ParameterCount; i++)
            {
                var shiftedSample = new ModelSample(sample.Input);
                shiftedSample.Input[i] = shiftedSample.Input[i] + Shift;

                CalculateSample(shiftedSample);

                result[i] = (shiftedSample.ModelValue - sample.ModelValue)/Shift;
                // A shifted run with an unusable value contributes a zero slope instead of a huge
                // or NaN difference.
                if (!IsValidResult(shiftedSample.ModelValue))
                {
                    result[i] = 0;
                }
                else
                {
                    if (minSample == null || shiftedSample.ModelValue < minSample.ModelValue)
                    {
                        minSample = shiftedSample.Clone();
                        DoBestResultProgress(minSample.ModelValue, minSample.Data);
                    }
                }

            }

            return result;
        }

    }
}
