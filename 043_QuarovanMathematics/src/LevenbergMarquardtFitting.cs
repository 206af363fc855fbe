/*
 * Least-squares fitting step that gets residuals from LevenbergMarquardtCalculation, reduces them
 * to an RMS drift, and builds a forward-difference Jacobian whose normal-equation product is
 * stored in jacobian. FillJacobian calls DetermineDrift first, so the drift reflects the unshifted
 * parameters.
 */
using System;

namespace Quarovan.Mathematics
{
    /// <summary>
    /// Class to do Levenberg Marquardt fitting.
    /// </summary>
    public class LevenbergMarquardtFitting : LevenbergMarquardt
    {
        /// <summary>
        /// Interface to get fitting result.
        /// </summary>
        public IFittingCalculation LevenbergMarquardtCalculation { get; set; }

        /// <summary>
        /// Determines the drift.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public override void DetermineDrift(double[] parameters)
        {
            driftAfter = 0;
            functionValues = LevenbergMarquardtCalculation.ComputeFittingResult(parameters);
            for (int i = 0; i <= VariableCount - 1; i++)
            {
                driftAfter += Math.Pow(functionValues[i], 2);
            }
            // This is the root mean square of the residuals: values 3 and 4 with VariableCount 2
            // give sqrt(25/2) ≈ 3.54.
            driftAfter = Math.Sqrt(driftAfter / VariableCount);
        }

        /// <summary>
        /// Fills the jacobian.
        /// </summary>
        public override void FillJacobian()
        {
            TMatrix tempMatrix = null;
            tempMatrix = new TMatrix();
            tempMatrix.SetDimensions(VariableCount, ParameterCount);

            //Calculate jacobian of the system
            DetermineDrift(parameters);
            for (int i = 0; i <= VariableCount - 1; i++)
            {
                // Keeps the unshifted residuals, because every shifted evaluation below overwrites
                // functionValues.
                tempMatrix.Vector[i] = functionValues[i];
            }
            for (int i = 0; i <= ParameterCount - 1; i++)
            {
                var backup = parameters[i];
                parameters[i] = backup + FShift;
                functionValues = LevenbergMarquardtCalculation.ComputeFittingResult(parameters);
                for (int j = 0; j <= VariableCount - 1; j++)
                {
                    // Forward difference: entry (j, i) holds (f_j(p + FShift·e_i) − f_j(p)) /
                    // FShift.
                    tempMatrix.Matrix[j][i] = (functionValues[j] - tempMatrix.Vector[j]) / FShift;
                }
                // Restoring the value means each column reflects a shift of one parameter only.
                parameters[i] = backup;
            }

            // Yields JᵀJ with Jᵀ·f in its Vector, because Multiply maps the right-hand side
            // through the transposed factor.
            jacobian = tempMatrix.Quadrature();
        }
    }
}
