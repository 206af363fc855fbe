/*
 * Fits parameters with the Levenberg-Marquardt iteration, where the model's extra output must be a
 * double array of residuals at least VariableCount long. The drift is the root mean square of
 * those residuals. FillJacobian builds a VariableCount by ParameterCount forward-difference matrix
 * of their sensitivities and then replaces Jacobian with its Quadrature. VariableCount is not set
 * here, so it must come from Options or the property before FindExtreme runs.
 */
using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SearchAlgorithms
{
    public class LevenbergMarquardtFitting : LevenbergMarquardt
    {
        public override double DetermineDrift(ModelSample sample, ref ModelSample minSample)
        {
            object data;
            sample.ModelValue = GetModelValue(sample.Input, out data);
            sample.Data = data;
            return GetDrift((double[]) data);
        }

        public override double FillJacobian(ModelSample sample, ref ModelSample minSample)
        {
            var pdv = new SearchAlgorithmMatrix();
            pdv.SetDimensions(VariableCount, ParameterCount);

            object data;
            sample.ModelValue = GetModelValue(sample.Input, out data);
            sample.Data = data;
            var dataCurrent = (double[])sample.Data;
            var drift = GetDrift((double[])sample.Data);
            for (int i = 0; i <= VariableCount - 1; i++)
            {
                pdv.Vector[i] = dataCurrent[i];
            }

            for (int i = 0; i <= ParameterCount - 1; i++)
            {
                var start2 = new ModelSample(sample.Input);
                start2.Input[i] = start2.Input[i] + Shift;

                object data2;
                start2.ModelValue = GetModelValue(start2.Input, out data2);
                start2.Data = data2;
                var dataShift = (double[])start2.Data;
                for (int j = 0; j <= VariableCount - 1; j++)
                {
                    // Forward difference of residual j with respect to parameter i over one Shift.
                    pdv.Matrix[j][i] = (dataShift[j] - pdv.Vector[j])/Shift;
                }
            }

            Jacobian = pdv.Quadrature();
            return drift;
        }

        public override ModelSample FindExtreme(SearchArea searchArea, GetModelValue myGetModelValue, DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null)
        {
            SetProgressDelegates(doProgress, doTextualProgress, doBestResultProgress); 
          
            GetModelValue = myGetModelValue;
            ParameterCount = searchArea.Dimensions.Count;

            var sample = new ModelSample(searchArea.Dimensions.Count);
            for (int i = 0; i < searchArea.Dimensions.Count; i++)
            {
                sample.Input[i] = searchArea.Dimensions[i].StartValue;
            }
            // No bounds are set, so parameters keep the unbounded range from SetParameterCount.
            // The sample is updated in place and returned, and Calculation's own result is the
            // same object because no best sample is tracked here.
            Calculation(sample);
            return sample;
        }
    }
}
