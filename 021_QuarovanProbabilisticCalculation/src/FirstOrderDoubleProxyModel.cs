/*
 * Fits and evaluates a piecewise-linear proxy whose slope for each stochast may differ above and
 * below its median. GetScenarios prepares 2n+1 runs: the all-median run first, then a High run and
 * a Low run for each stochast with the others at P50. GetCoefficients fits the run results to an
 * offset plus an upper and a lower column per stochast by weighted least squares. GetResponse then
 * picks the upper or lower slope for each input by its side of the median.
 */
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MathNet.Numerics.LinearAlgebra.Factorization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    [XmlOldNameAttribute("Quarovan.Probabilistic.FirstOrderDoubleProxyModel")]
    [XmlObjectType("FirstOrderDoubleProxyModel")]
    public class FirstOrderDoubleProxyModel : ProxyModel
    {
        public override string Name
        {
            get { return "FirstOrderDoubleProxy"; }
        }

        public override ModelInfo GetModelInfo()
        {
            return new ModelInfo { Name = Name };
        }

        /// <summary>
        /// For n stochasts the result is the offset, then n upper slopes, then n lower slopes, 2n+1
        /// values in all; the headers repeat each name once for each half.
        /// </summary>
        public override double[] GetCoefficients(Stochast[] stochasts, int solicitationIndex, ref string[] headers)
        {
            var response = GetResultVector(solicitationIndex);
            var scenarioMatrix = GetScenarioMatrix(stochasts.Length);
            var weight = GetWeightVector(solicitationIndex);

            double[] result = null;

            var p50_Dictionary = new Dictionary<Stochast, double>();
            foreach (var s in stochasts)
                p50_Dictionary[s] = s.P50Value;

            var vectorList = new List<Vector<double>>();
            // The column of ones carries the offset. Rows of the scenario matrix are stochasts and
            // its columns are runs.
            vectorList.Add((Vector<double>)DenseVector.Create(scenarioMatrix.GetLength(1), v => 1.0 ));
            for (int lowHigh = 0; lowHigh < scenarioMatrix.GetLength(0); lowHigh++)
            {
                var vector2 = new double[scenarioMatrix.GetLength(1)];
                // A run value at or above the median goes into the upper column and any other
                // value into the lower one, with 0 in the column not used, so each slope is fitted
                // only from its own side.
                for (int k = 0; k < vector2.Length; k++)
                    vector2[k] = scenarioMatrix[lowHigh, k] >= p50_Dictionary[stochasts[lowHigh]] ? scenarioMatrix[lowHigh, k] : 0;
                var vector2_2 = new DenseVector(vector2);
                vectorList.Add(vector2_2);
            }
            //for each variable(row), the m-vector of ui's
            for (int low = 0; low < scenarioMatrix.GetLength(0); low++)
            {
                var vector = new double[scenarioMatrix.GetLength(1)];
                for (int k = 0; k < vector.Length; k++)
                    vector[k] = scenarioMatrix[low, k] < p50_Dictionary[stochasts[low]] ? scenarioMatrix[low, k] : 0;
                var dv = new DenseVector(vector);
                vectorList.Add(dv);
            }

            //weight
            var w = new DenseVector(weight);
            // PointwiseMultiply writes its result into d, scaling every design row by its run
            // weight. The response is scaled the same way below so that both sides of the fit
            // match.
            foreach (DenseVector d in vectorList)
                d.PointwiseMultiply(w, d);


            var Z = DenseMatrix.OfColumnVectors(vectorList.ToArray());
            var response2 = new DenseVector(response);
            response2.PointwiseMultiply(w, response2);
            // Thin QR solves the overdetermined system in the least-squares sense, so it needs at
            // least 2n+1 independent runs.
            var r1 = Z.QR(QRMethod.Thin).Solve(response2);
            result = r1.ToArray();

            headers = new string[result.Length];
            headers[0] = "Offset";
            for (int i = 0; i < stochasts.Length; i++)
            {
                headers[i + 1] = stochasts[i].Name;
                headers[i + stochasts.Length + 1] = stochasts[i].Name;
            }

            //Log
            LogManager.Add(new LogMessage(LogMessageType.INFO, this, "New coefficients calculated for double linear proxy model of " + GetResponseName(solicitationIndex)));
            for (int i = 0; i < result.Length; i++)
            {
                LogManager.Add(new LogMessage(LogMessageType.INFO, this, headers[i] + "=" + result[i]));
            }


            return result;
        }

        protected override double GetResponse(double[] x, double[] coefficients)
        {
            var scenarioMatrix = GetScenarioMatrix(x.Length);
            var r = coefficients[0];

            for (var j = 0; j < x.Length; j++)
            {
                // The split point comes from run 0, the all-median run when the runs keep the
                // order GetScenarios gives them. With n=2, medians 4 and 2 and x = 5, 1, the
                // result adds coefficients[1]*5 for stochast 0 and coefficients[4]*1 for stochast
                // 1.
                var xP50 = scenarioMatrix[j, 0];

                if (x[j] >= xP50)
                {
                    r += coefficients[j + 1] * x[j];
                }
                else if (x[j] < xP50)
                {
                    r += coefficients[j + x.Length + 1] * x[j];
                }
            }
            return r;
        }

        protected override ModelTask[] GetScenarios(IModel model, Stochast[] stochasts)
        {
            var scenarios = new List<ModelTask>();

            for (var i = 0; i < stochasts.Length + 1; i++)
            {
                var hid = "P";
                var lid = "P";
                var low_x = new double[stochasts.Length];
                var hight_x = new double[stochasts.Length];
                var high_u = new double[stochasts.Length];
                var low_u = new double[stochasts.Length];
                var isP50 = true;
                for (var j = 0; j < stochasts.Length; j++)
                {
                    if (i == j)
                    {
                        hid += ("-" + GetHeader(QualitativeValue.High, stochasts[j]));
                        lid += ("-" + GetHeader(QualitativeValue.Low, stochasts[j]));
                        hight_x[j] = stochasts[j].HighValue;
                        low_x[j] = stochasts[j].LowValue;
                        high_u[j] = Quarovan.Standard.Reliability.GetUFromP(stochasts[j].HighDefinition);
                        low_u[j] = Quarovan.Standard.Reliability.GetUFromP(stochasts[j].LowDefinition);
                        isP50 = false;
                    }
                    else
                    {
                        hid += "-50";
                        lid += "-50";
                        hight_x[j] = stochasts[j].P50Value;
                        low_x[j] = stochasts[j].P50Value;
                        high_u[j] = 0;
                        low_u[j] = 0;
                    }
                }

                // Index n moves no stochast, so its High and Low runs would be the same; only one
                // is kept, and it goes to the front.
                if (isP50)
                {
                    scenarios.Insert(0, new ModelTask(hid, model, hight_x, high_u));
                }
                else
                {
                    scenarios.Add(new ModelTask(hid, model, hight_x, high_u));
                }

                if (!isP50)
                {
                    scenarios.Add(new ModelTask(lid, model, low_x, low_u));
                }
            }
            return scenarios.ToArray();
        }

    }
}
