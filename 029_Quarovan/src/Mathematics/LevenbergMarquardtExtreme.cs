/*
 * Searches for a point where the gradient of a scalar result from IExtremeCalculation vanishes.
 * Gradients come from forward differences with step FShift and are written into functionValues.
 * The drift is their root mean square. FillJacobian fills a forward-difference Hessian with the
 * gradient as right-hand side, so the base class takes damped Newton steps on the gradient.
 */
using System;

namespace Quarovan.Mathematics
{
    //' @brief Levenberg-Marquardt optimization for extremes
    internal class LevenbergMarquardtExtreme : LevenbergMarquardt
    {
        private IExtremeCalculation levenbergMarquardtCalculation;

        //' Instance of the class which performs the levenberg marquardt calculation.
        public IExtremeCalculation LevenbergMarquardtCalculation
        {
            get { return levenbergMarquardtCalculation; }
            set { levenbergMarquardtCalculation = value; }
        }

        //' Overriden methods
        public override void SetVariableCount(int count)
        {
            base.SetVariableCount(count);
            // DetermineDerivative writes one entry per parameter here, so VariableCount must be at
            // least ParameterCount.
            functionValues = new double[count];
        }

        public override void DetermineDrift(double[] parameters)
        {
            driftAfter = 0;
            DetermineDerivative(parameters);
            for (int i = 0; i < VariableCount; i++)
            {
                driftAfter = driftAfter + Math.Pow(functionValues[i], 2);
            }
            // Example: a gradient of (3, 4) with VariableCount 2 gives √(25 / 2) ≈ 3.54.
            driftAfter = Math.Sqrt(driftAfter/VariableCount);
            // Twice the accepted drift is never below it, so an exactly zero gradient never counts
            // as an improvement.
            if (driftAfter == 0)
            {
                driftAfter = driftPrior*2;
            }
        }

        public override void FillJacobian()
        {
            DetermineDrift(parameters);
            for (int i = 0; i < VariableCount; i++)
            {
                jacobian.Vector[i] = functionValues[i];
            }

            for (int i = 0; i < ParameterCount; i++)
            {
                double auxiliaryDouble = parameters[i];
                parameters[i] = auxiliaryDouble + FShift;
                DetermineDerivative(parameters);
                for (int j = 0; j < VariableCount; j++)
                {
                    jacobian.Matrix[j][i] = (functionValues[j] - jacobian.Vector[j])/FShift;
                }
                parameters[i] = auxiliaryDouble;
            }
            for (int i = 0; i < VariableCount; i++)
            {
                // Subtracts h/2 times the second derivative, the leading error term of a
                // forward-difference first derivative, from each gradient entry.
                jacobian.Vector[i] = jacobian.Vector[i] - FShift/2.0*jacobian.Matrix[i][i];
            }
        }

        //' Method that returns derivative of the function 
        //'
        //' @param parameters An array of parameters
        private void DetermineDerivative(double[] parameters)
        {
            // Each entry of the passed array is shifted and then restored, so callers see it
            // unchanged. A non-finite or extreme value clears valid, which only Calculation
            // resets.
            double result = levenbergMarquardtCalculation.ComputeExtremeResult(parameters);
            if (IsValidResult(result) == false)
            {
                valid = false;
            }

            double auxiliaryDouble;
            for (int i = 0; i < ParameterCount; i++)
            {
                auxiliaryDouble = parameters[i];
                parameters[i] = auxiliaryDouble + FShift;
                double result2 = levenbergMarquardtCalculation.ComputeExtremeResult(parameters);
                if (IsValidResult(result2) == false)
                {
                    valid = false;
                }
                functionValues[i] = (levenbergMarquardtCalculation.ComputeExtremeResult(parameters) - result)/FShift;
                parameters[i] = auxiliaryDouble;
            }
        }
    }
}
