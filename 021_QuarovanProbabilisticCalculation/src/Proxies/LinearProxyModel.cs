using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Attributes;
using MathNet.Numerics.LinearAlgebra.Double;
using MathNet.Numerics.LinearAlgebra.Factorization;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation.Proxies
{
    /// <summary>
    /// The <see cref="LinearProxyModel"/> class.
    /// </summary>
    [XmlOldName("Quarovan.Probabilistic.LinearProxyModel")]
    [XmlObjectType("LinearProxyModel")]
    public class LinearProxyModel : ProxyModel
    {
        /// <summary>
        /// Gets the coefficients using a multi linear regression for a minimum variance
        /// which represent the limit state function described by a linear function.
        /// </summary>
        /// <param name="stochasts">The stochasts.</param>
        /// <param name="solicitationIndex">Index of the solicitation.</param>
        /// <param name="headers">Returns the headers.</param>
        /// <returns>The coefficients of the limit state function where index 0 = offset, i = i<sup>th</sup> variable.</returns>
        public override double[] GetCoefficients(Stochast[] stochasts, int solicitationIndex, ref string[] headers)
        {
            // The result, weight and scenario data must describe the same samples: one result and
            // one weight per sample, the sample count being the second dimension of the scenario
            // matrix.
            double[] resultVector = GetResultVector(solicitationIndex);
            double[] weights = GetWeightVector(solicitationIndex);
            double[,] scenarioMatrix = GetScenarioMatrix(stochasts.Length);

            double[] coefficients = null;

            var solutionVector = new double[stochasts.Length + 1];

            // The first column is all ones, so the first solved value is the offset.
            var columns = new List<DenseVector>
            {
                DenseVector.Create(scenarioMatrix.GetLength(1), v => 1)
            };
            
            // Each row of the scenario matrix holds one variable over all samples and becomes one
            // column of the design matrix. For example, 2 stochasts and 10 samples give a 10 x 3
            // design matrix.
            for (int s = 0; s < scenarioMatrix.GetLength(0); s++)
            {
                var varvector = new double[scenarioMatrix.GetLength(1)];
                
                for (int i = 0; i < varvector.Length; i++)
                {
                    varvector[i] = scenarioMatrix[s, i];
                }

                var vector = new DenseVector(varvector);
                columns.Add(vector);
            }

            var weightDecompositionMatrix = new DenseVector(weights);

            foreach (var denseVector in columns)
            {
                // Scales every design column in place by the sample weights. The residual of a
                // sample is therefore multiplied by its weight, so the squares being minimised
                // carry the weight squared.
                denseVector.PointwiseMultiply(weightDecompositionMatrix, denseVector);
            }

            var matrix = DenseMatrix.OfColumnVectors(columns.ToArray());
            
            var vectorRes = new DenseVector(resultVector);
            // The results get the same scaling as the design columns, which keeps each scaled
            // equation consistent with its sample.
            vectorRes.PointwiseMultiply(weightDecompositionMatrix, vectorRes);

            // The thin QR solve gives the least-squares fit. It needs at least as many samples as
            // variables plus one, and independent columns.
            solutionVector = matrix.QR(QRMethod.Thin).Solve(vectorRes).ToArray();
            coefficients = new double[stochasts.Length + 1];
            headers      = new string[coefficients.Length];
            
            // Index 0 of the coefficients and headers is the offset. Index i + 1 belongs to
            // stochast i, matching the column order above.
            coefficients[0] = solutionVector[0];
            headers[0]      = "Offset";

            for (int i = 0; i < (stochasts.Length); i++)
            {
                coefficients[i + 1] = solutionVector[i + 1];
                headers[i + 1]      = stochasts[i].Name;
            }
            
            LogManager.Add(new LogMessage(LogMessageType.Debug, this, $"New coefficients calculated for linear proxy model of {GetResponseName(solicitationIndex)}"));
            
            for (var index = 0; index < coefficients.Length; index++)
            {
                LogManager.Add(new LogMessage(LogMessageType.Debug, this, $"{headers[index]}={coefficients[index]}"));
            }
            
            return coefficients;
        }

        /// <summary>
        /// Gets the response given the limit state function.
        /// </summary>
        /// <param name="x">The stochast values.</param>
        /// <param name="coefficients">The coefficients of 
        /// the limit state function where index 0 = offset, i = i<sup>th</sup> variable.</param>
        /// <returns>The response.</returns>
        protected override double GetResponse(double[] x, double[] coefficients)
        {
            // Evaluates offset + sum of x[i] * c[i + 1]. For example, x = {2, 3} with coefficients
            // {1, 0.5, -1} gives 1 + 1 - 3 = -1. The coefficients need at least x.Length + 1
            // entries.
            double response = coefficients[0];

            for (int i = 0; i < x.Length; i++)
            {
                response += x[i] * coefficients[i + 1];
            }

            return response;
        }
    }
}
