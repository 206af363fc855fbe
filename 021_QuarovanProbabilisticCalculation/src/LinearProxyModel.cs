/*
 * Fits a linear proxy to the responses of the tasks already run, using weighted least squares, and
 * evaluates it as an offset plus a weighted sum of the inputs. GetCoefficients takes the
 * responses, weights and scenario matrix from the ProxyModel helpers. It builds a design matrix
 * with a column of ones followed by one column per stochast, scales each row by its task's weight
 * and solves the system with a thin QR decomposition. GetResponse then uses the resulting
 * offset-first array.
 */
namespace Quarovan.Probabilistic.Calculation
{
    using System.Collections.Generic;
    using System.Linq;
    using Quarovan.Probabilistic;
    using Quarovan.Mathematics;
    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.Logging;
    using MathNet.Numerics.LinearAlgebra.Double;

    /// <summary>
    /// <see cref="LinearProxyModel"/> defines a linear proxy for a given <see cref="IModel"/>
    /// </summary>
    [XmlObjectType(XmlName = "LinearProxyModel")]
    [XmlOldName("Quarovan.Probabilistic.LinearProxyModel")]
    public class LinearProxyModel : ProxyModel
    {

        /// <summary>
        /// Gets the coefficients of the polynomial fit.
        /// </summary>
        /// <param name="stochasts">The stochastic row values.</param>
        /// <param name="solicitationIndex">Index of the solicitation</param>
        /// <param name="headers">The headers (columns).</param>
        /// <returns></returns>
        public override double[] GetCoefficients(Stochast[] stochasts, int solicitationIndex, ref string[] headers)
        {
            double[] responses = GetResultVector(solicitationIndex);

            double[] weights = GetWeightVector(solicitationIndex);

            // The scenario matrix is indexed stochast by task, so row i holds stochast i across
            // every task and becomes one column of the design matrix.
            double[,] scenarios = GetScenarioMatrix(stochasts.Length);

            double[] beta = null;
            var numberOfCoefficients = stochasts.Length + 1;
            double[] coefficients = new double[numberOfCoefficients];

            // first set the bias vector
            List<MathNet.Numerics.LinearAlgebra.Vector<double>> varVectors = new List<MathNet.Numerics.LinearAlgebra.Vector<double>>();
            // This column of ones, one entry per task, yields the offset coefficient at index 0.
            varVectors.Add(MathNet.Numerics.LinearAlgebra.Double.DenseVector.Create(scenarios.GetLength(1), v => 1));
            for (int i = 0; i < scenarios.GetLength(0); i++)
            {
                double[] vector = new double[scenarios.GetLength(1)];
                for (int j = 0; j < vector.Length; j++)
                {
                    vector[j] = scenarios[i, j];
                }

                DenseVector vv = new DenseVector(vector);
                varVectors.Add(vv);
            }

            // for each variable perform a multiplication with its weight
            DenseVector weightVector = new DenseVector(weights);
            foreach (var v in varVectors)
            {
                // The product is written back into v, so each column, including the ones column,
                // is scaled row by row by that task's weight. With Equal weighting every weight is
                // 1 and nothing changes.
                v.PointwiseMultiply(weightVector, v);
            }

            var variables = MathNet.Numerics.LinearAlgebra.Double.DenseMatrix.OfColumnVectors(varVectors.ToArray());

            DenseVector xVector = new DenseVector(responses);
            // The responses are scaled by the same weights, so the solve minimizes the sum of
            // (weight × residual)² rather than plain residuals.
            xVector.PointwiseMultiply(weightVector, xVector);

            // solve the QR decomposition
            var betaVector = variables.QR(MathNet.Numerics.LinearAlgebra.Factorization.QRMethod.Thin).Solve(xVector);
            coefficients = betaVector.ToArray();

            beta = new double[stochasts.Length + 1];
            // headers is replaced through ref so the caller receives names aligned index by index
            // with beta, with the offset first.
            headers = new string[beta.Length];

            beta[0] = coefficients[0];
            headers[0] = "Offset";

            for (int i = 0; i < stochasts.Length; i++)
            {
                beta[i + 1] = coefficients[i + 1];
                headers[i + 1] = stochasts[i].Name;
            }

            LogManager.Add(new LogMessage(LogMessageType.Info, this, "New coefficients calculated for linear proxy model of " + GetResponseName(solicitationIndex)));
            for (int i = 0; i < beta.Length; i++)
            {
                LogManager.Add(new LogMessage(LogMessageType.Info, this, headers[i] + "=" + beta[i]));
            }

            return beta;
        }

        protected override double GetResponse(double[] x, double[] coefficients)
        {
            // For example, coefficients [2, 3, -1] and x [1, 4] give 2 + 3·1 − 1·4 = 1. This
            // assumes coefficients has x.Length + 1 entries.
            double response = coefficients[0];

            for (var j = 0; j < x.Length; j++)
            {
                response = response + x[j] * coefficients[j + 1];
            }

            return response;
        }
    }
}
