/*
 * Fits and evaluates a piecewise linear proxy in which each stochast has one slope above its
 * median and another below it. GetScenarios builds 2n+1 runs: the all-median run first, then a
 * high run and a low run for each stochast. GetCoefficients fits an offset plus two slopes per
 * stochast to the results by weighted least squares. GetResponse then adds, for each stochast, the
 * slope for the side of the median its value falls on. GetCoefficients, its headers and
 * GetResponse share one coefficient layout: the offset, then n upper slopes, then n lower slopes.
 */
using System;
using System.Collections.Generic;
using MathNet.Numerics.LinearAlgebra.Double;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation.Proxies
{
    /// <summary>
    /// A first order general proxy.
    /// </summary>
    [XmlOldName(new[] { "Quarovan.Probabilistic.FirstOrderDoubleProxyModel" })]
    [XmlObjectType("FirstOrderDoubleProxyModel")]
    public class FirstOrderDoubleProxyModel : ProxyModel
    {
        public override string Name => "FirstOrderDoubleProxy";

        public override ModelInfo GetModelInfo()
        {
            var info = new ModelInfo();
            info.Name = Name;
            return info;
        }

        // Builds a design matrix with one row per scenario and 1 + 2n columns. The first column is
        // all ones. Next comes one column per stochast holding its value where that value is at or
        // above its P50, else 0. Last comes one column per stochast holding its value where it is
        // below P50, else 0. For example, with P50 = 2, scenario values 3, 2 and 1 give an upper
        // column of 3, 2, 0 and a lower column of 0, 0, 1, so a run at the median lands in the
        // upper column.
        public override double[] GetCoefficients(Stochast[] stochasts, int solicitationIndex, ref string[] headers)
        {
            var solicitationResults = GetResultVector(solicitationIndex);
            // Indexed as [stochast, scenario]: GetLength(0) counts stochasts and GetLength(1)
            // counts scenarios.
            var scenarioMatrix = GetScenarioMatrix(stochasts.Length);
            var weightVector = GetWeightVector(solicitationIndex);
            double[] coefficients = null;

            var p50 = new Dictionary<Stochast, double>();
            foreach (var stochast in stochasts)
            {
                p50[stochast] = stochast.P50Value;
            }

            var columns = new List<MathNet.Numerics.LinearAlgebra.Vector<double>>();
            columns.Add(DenseVector.Create(scenarioMatrix.GetLength(1), v => 1.0));

            for (var i = 0; i < scenarioMatrix.GetLength(0); i++)
            {
                var column1 = new double[scenarioMatrix.GetLength(1)];
                for (var j = 0; j < column1.Length; j++)
                {
                    column1[j] = scenarioMatrix[i, j] >= p50[stochasts[i]] ? scenarioMatrix[i, j] : 0.0;
                }

                var vector1 = new DenseVector(column1);
                columns.Add(vector1);
            }

            for (var i = 0; i < scenarioMatrix.GetLength(0); i++)
            {
                var column2 = new double[scenarioMatrix.GetLength(1)];
                for (var j = 0; j < column2.Length; j++)
                {
                    column2[j] = scenarioMatrix[i, j] < p50[stochasts[i]] ? scenarioMatrix[i, j] : 0.0;
                }

                var vector2 = new DenseVector(column2);
                columns.Add(vector2);
            }

            // Each column, and below it the result vector, is scaled in place by the scenario
            // weights, which scales every row of the least squares system alike. The
            // three-argument PointwiseMultiply writes into its last argument.
            var weightVectorVector = new MathNet.Numerics.LinearAlgebra.Double.DenseVector(weightVector);
            foreach (var columnVector in columns)
            {
                columnVector.PointwiseMultiply(weightVectorVector, columnVector);
            }

            var leastSquaresScenarioQRMatrix = DenseMatrix.OfColumnVectors(columns.ToArray());
            var solicitationResolutionVector = new MathNet.Numerics.LinearAlgebra.Double.DenseVector(solicitationResults);
            solicitationResolutionVector.PointwiseMultiply(weightVectorVector, solicitationResolutionVector);

            // The QR solve gives the least squares coefficients for the weighted system.
            coefficients = leastSquaresScenarioQRMatrix.QR().Solve(solicitationResolutionVector).ToArray();

            // Headers follow the coefficient layout: index 0 is the offset, 1..n are the upper
            // slopes and n+1..2n the lower slopes, so each stochast name appears twice.
            headers = new string[coefficients.Length];
            headers[0] = "Offset";
            for (var i = 0; i < stochasts.Length; i++)
            {
                headers[i + 1] = stochasts[i].Name;
                headers[i + stochasts.Length + 1] = stochasts[i].Name;
            }

            LogManager.Add(new LogMessage(LogMessageType.Info, this,
                "New coefficients calculated for double linear proxy model of " + GetResponseName(solicitationIndex)));

            for (var i = 0; i < coefficients.Length; i++)
            {
                LogManager.Add(new LogMessage(LogMessageType.Info, this, headers[i] + "=" + coefficients[i]));
            }

            return coefficients;
        }

        // Uses the first scenario column as each stochast's split point; GetScenarios puts the
        // all-median run first. Example with two stochasts, x = (3, 1) and split points (2, 2):
        // value = c[0] + c[1]·3 + c[4]·1, because the second stochast is below its split point and
        // uses index 1 + 2 + 1.
        protected override double GetResponse(double[] x, double[] coefficients)
        {
            var scenarioMatrix = GetScenarioMatrix(x.Length);
            var value = coefficients[0];
            for (var i = 0; i < x.Length; i++)
            {
                var p50 = scenarioMatrix[i, 0];
                if (x[i] >= p50)
                {
                    value += coefficients[i + 1] * x[i];
                }
                else if (x[i] < p50)
                {
                    value += coefficients[i + x.Length + 1] * x[i];
                }
            }

            return value;
        }

        // Loops n+1 times. On pass i < n, stochast i goes high in one run and low in a second,
        // with all others at P50 and u = 0, giving 2n+1 runs in all. The pass with i == n varies
        // nothing, so isFirst stays true and that all-median run is inserted at index 0. The
        // varied runs follow it as high then low for each stochast.
        protected override ModelTask[] GetScenarios(IModel model, Stochast[] stochasts)
        {
            var scenarios = new List<ModelTask>();
            for (var i = 0; i < stochasts.Length + 1; i++)
            {
                var header = "P";
                var header2 = "P";
                var values = new double[stochasts.Length];
                var values2 = new double[stochasts.Length];
                var valuesP = new double[stochasts.Length];
                var valuesP2 = new double[stochasts.Length];
                var isFirst = true;
                for (var j = 0; j < stochasts.Length; j++)
                {
                    if (i == j)
                    {
                        header += "-" + GetHeader(QualitativeValue.High, stochasts[j]);
                        header2 += "-" + GetHeader(QualitativeValue.Low, stochasts[j]);
                        values[j] = stochasts[j].HighValue;
                        values2[j] = stochasts[j].LowValue;
                        // u values come from the high and low definitions; stochasts held at the
                        // median get u = 0.
                        valuesP[j] = Standard.Reliability.GetUFromP(stochasts[j].HighDefinition);
                        valuesP2[j] = Standard.Reliability.GetUFromP(stochasts[j].LowDefinition);
                        isFirst = false;
                    }
                    else
                    {
                        header += "-50";
                        header2 += "-50";
                        values[j] = stochasts[j].P50Value;
                        values2[j] = stochasts[j].P50Value;
                        valuesP[j] = 0.0;
                        valuesP2[j] = 0.0;
                    }
                }

                if (isFirst)
                {
                    scenarios.Insert(0, new ModelTask(header, model, values, valuesP));
                }
                else
                {
                    scenarios.Add(new ModelTask(header, model, values, valuesP));
                }

                if (!isFirst)
                {
                    scenarios.Add(new ModelTask(header2, model, values2, valuesP2));
                }
            }

            return scenarios.ToArray();
        }
    }
}
