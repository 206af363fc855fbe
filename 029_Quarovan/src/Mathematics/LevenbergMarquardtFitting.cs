/*
 * Fits parameters so that the residual vector from IFittingCalculation becomes small; the drift is
 * the root mean square of its first VariableCount entries. FillJacobian builds a
 * forward-difference Jacobian J of the residuals r. It then replaces jacobian with JᵀJ, carrying
 * Jᵀr in its Vector. These are the normal equations that the base class damps and solves.
 */
using System;

namespace Quarovan.Mathematics
{
    //' @brief Levenberg-Marquardt optimization for fitting
    internal class LevenbergMarquardtFitting : LevenbergMarquardt
    {
        private IFittingCalculation levenbergMarquardtCalculation;

        public IFittingCalculation LevenbergMarquardtCalculation
        {
            get { return levenbergMarquardtCalculation; }
            set { levenbergMarquardtCalculation = value; }
        }

        public override void DetermineDrift(double[] parameters)
        {
            driftAfter = 0;
            // The returned array replaces functionValues and must hold at least VariableCount
            // entries.
            functionValues = levenbergMarquardtCalculation.ComputeFittingResult(parameters);
            for (int i = 0; i <= VariableCount - 1; i++)
            {
                driftAfter = driftAfter + Math.Pow(functionValues[i], 2);
            }
            driftAfter = Math.Sqrt(driftAfter/VariableCount);
        }

        public override void FillJacobian()
        {
            var matrix = new TMatrix();
            matrix.SetDimensions(VariableCount, ParameterCount);

            DetermineDrift(parameters);
            for (int i = 0; i <= VariableCount - 1; i++)
            {
                matrix.Vector[i] = functionValues[i];
            }
            for (int i = 0; i <= ParameterCount - 1; i++)
            {
                double auxiliaryDouble = parameters[i];
                parameters[i] = auxiliaryDouble + FShift;
                functionValues = levenbergMarquardtCalculation.ComputeFittingResult(parameters);
                for (int j = 0; j <= VariableCount - 1; j++)
                {
                    matrix.Matrix[j][i] = (functionValues[j] - matrix.Vector[j])/FShift;
                }
                parameters[i] = auxiliaryDouble;
            }

            // A new object replaces jacobian on each call, sized ParameterCount × ParameterCount.
            jacobian = matrix.Quadrature();
        }
    }
}
