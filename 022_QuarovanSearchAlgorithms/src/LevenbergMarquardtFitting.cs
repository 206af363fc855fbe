/*
 * Fits parameters by least squares. The model delegate must return, through its data output, a
 * double array with at least VariableCount values, and drift is their root mean square.
 * FillJacobian builds the VariableCount by ParameterCount matrix of forward differences of those
 * values, with the values themselves in its vector. It then stores the Quadrature of that matrix
 * as Jacobian for Calculation to solve.
 */
using System;
using System.Linq;

namespace Quarovan.SearchAlgorithms
{
    public class LevenbergMarquardtFitting : LevenbergMarquardt
    {
        public override double DetermineDrift(ModelSample sample, ref ModelSample minSample)
        {
            sample.ModelValue = this.GetModelValue(sample.Input, out sample.Data);
            // The cast throws if the delegate left Data as anything other than a double array.
            return GetDrift((double[]) sample.Data);
        }

        public override double FillJacobian(ModelSample sample, ref ModelSample minSample)
        {
            var matrix = new SearchAlgorithmMatrix();
            matrix.SetDimensions(VariableCount, ParameterCount);
            sample.ModelValue = this.GetModelValue(sample.Input, out sample.Data);
            var data0 = (double[]) sample.Data;
            var drift = this.GetDrift((double[]) sample.Data);
            for (int i0 = 0; i0 <= (VariableCount - 1); i0++)
            {
                matrix.Vector[i0] = data0[i0];
            }

            // Each parameter adds one model call, so a fit with P parameters costs P + 1 calls per
            // Jacobian.
            for (int i0 = 0; i0 <= (ParameterCount - 1); i0++)
            {
                var tmp = new ModelSample(sample.Input);
                tmp.Input[i0] += Shift;
                tmp.ModelValue = this.GetModelValue(tmp.Input, out tmp.Data);
                var data1 = (double[]) tmp.Data;
                for (int i1 = 0; i1 <= (VariableCount - 1); i1++)
                {
                    matrix.Matrix[i1][i0] = (data1[i1] - matrix.Vector[i1])/Shift;
                }
            }

            Jacobian = matrix.Quadrature();
            return drift;
        }

        /// <summary>
        /// Sets no bounds, so parameters stay unbounded after ParameterCount resets them. It also
        /// does not set VariableCount, which must already equal the number of data values to use.
        /// Calculation writes the fitted values into sample in place, and that sample is returned.
        /// </summary>
        public override ModelSample FindExtreme(SearchArea searchArea, GetModelValue myGetModelValue, DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            SetProgressDelegates(doProgress, doTextualProgress, doBestResultProgress);
            this.GetModelValue = myGetModelValue;
            ParameterCount = searchArea.Dimensions.Count;
            var sample = new ModelSample(searchArea.Dimensions.Count);
            for (int i = 0; i < searchArea.Dimensions.Count; i++)
            {
                sample.Input[i] = searchArea.Dimensions[i].StartValue;
            }

            this.Calculation(sample);
            return sample;
        }
    }
}
