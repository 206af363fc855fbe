/*
 * Fits a quadratic response surface without cross terms, response = c0 + sum of ci*xi + sum of
 * cii*xi*xi, to model runs. GetScenarios builds the runs: one row with every stochast Moderate
 * plus every Low/High combination of the varying stochasts, each correlated through a Cholesky
 * factor. Low/High probabilities are shifted by up to 0.05 using a shared seeded Random.
 * GetCoefficients solves a weighted least-squares problem by thin QR. It then spreads the result
 * into the full second-order layout, with zeros for the cross terms, which GetResponse evaluates.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Data;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Logging;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MathNet.Numerics.LinearAlgebra.Factorization;
using Quarovan.Mathematics;

namespace Quarovan.Probabilistic.Calculation
{
    [XmlObjectType("SecondOrderProxyModel")]
    [XmlOldName("Quarovan.Probabilistic.SecondOrderProxyModel")]
    public class SecondOrderProxyModel : ProxyModel
    {
        /// <summary>
        /// Returned by GetCompareProxyModels; the same instances are handed out on every call.
        /// </summary>
        private readonly ProxyModel[] compareProxyModels = new ProxyModel[]
            {
                new FirstOrderProxyModel(ProxyDirection.P10), 
                new FirstOrderProxyModel(ProxyDirection.P90),
                new FirstOrderDoubleProxyModel(),
                new ExperimentalDesign()
            };

        public override string Name { get { return "SecondOrderProxy"; } }

        public override ModelInfo GetModelInfo()
        {
            return new ModelInfo { Name = Name };
        }

        public override ProxyModel[] GetCompareProxyModels()
        {
            return compareProxyModels;
        }

        /// <summary>
        /// Rows of x are coefficients and columns are scenarios: row 0 is all ones, rows 1..n the
        /// stochast values, and rows n+1..2n their squares. For n = 2 that is [1, x1, x2, x1²,
        /// x2²], five rows.
        /// </summary>
        public override double[] GetCoefficients(Stochast[] stochasts, int solicitationIndex, ref string[] headers)
        {
            double[] solicitations = GetResultVector(solicitationIndex);
            double[,] scenarios = GetScenarioMatrix(stochasts.Length);
            double[] weights = GetWeightVector(solicitationIndex);

            double[] coefficients = null;

            int numberOfStochastsWithoutConstraints = stochasts.Length;
            bool withQuadricTerms = HasQuadricTerms();
            // The scenario matrix is indexed [stochast, run], so its second dimension is the
            // number of runs.
            int numberOfModelRuns = scenarios.GetLength(1);
            int numberOfScenarios = numberOfModelRuns;

            int numberOfNonZeroCoefficients = GetNumberOfNonZeroCoefficients(numberOfStochastsWithoutConstraints, false, withQuadricTerms);
            var x = new double[numberOfNonZeroCoefficients, numberOfScenarios];

            var row = 0;
            for (int j = 0; j < numberOfScenarios; j++)
            {
                x[row, j] = 1;
            }
            row++;
            for (int i = 0; i < stochasts.Length; i++)
            {
                for (int j = 0; j < numberOfScenarios; j++)
                {
                    x[row, j] = scenarios[i, j];
                }
                row++;
            }
            // The inner k loop writes only when k equals i, so each stochast contributes exactly
            // one squared row, in stochast order.
            for (int j = 0; j < numberOfScenarios; j++)
            {
                row = 1 + numberOfStochastsWithoutConstraints;
                for (int i = 0; i < numberOfStochastsWithoutConstraints; i++)
                {
                    for (int k = 0; k <= i; k++)
                    {
                        if (withQuadricTerms && i == k)
                        {
                            x[row, j] = scenarios[i, j] * scenarios[i, j];
                            row++;
                        }
                    }
                }
            }

            var vectors = new List<Vector<double>>();
            for (int i = 0; i < x.GetLength(0); i++)
            {
                var rowvector = new double[x.GetLength(1)];
                for (int j = 0; j < rowvector.Length; j++)
                {
                    rowvector[j] = x[i, j];
                }
                var vector = new MathNet.Numerics.LinearAlgebra.Double.DenseVector(rowvector);
                vectors.Add(vector);
            }

            var weightvector = new MathNet.Numerics.LinearAlgebra.Double.DenseVector(weights);
            foreach (var vector in vectors)
            {
                // PointwiseMultiply writes into vector itself, so each design-matrix column is
                // scaled in place by the scenario weights; b is scaled the same way below.
                vector.PointwiseMultiply(weightvector, vector);
            }

            // Each vector becomes a column, so A has one row per scenario and one column per
            // fitted coefficient.
            var A = MathNet.Numerics.LinearAlgebra.Double.DenseMatrix.OfColumnVectors(vectors.ToArray());

            var b = new MathNet.Numerics.LinearAlgebra.Double.DenseVector(solicitations);
            b.PointwiseMultiply(weightvector, b);
            // Thin QR gives the least-squares solution; it needs at least as many scenarios as
            // fitted coefficients. With two varying stochasts there are 1 + 4 = 5 runs for 5
            // coefficients.
            var xx = A.QR(QRMethod.Thin).Solve(b);

            var coeff = xx.ToArray();
            // Full layout size 1 + 2n + (n*n - n)/2: for n = 2 it is 6, namely offset, two linear
            // terms, then A*A, B*A and B*B.
            coefficients = new double[GetNumberOfCoefficients(stochasts.Length)];
            headers = new string[coefficients.Length];
            coefficients[0] = coeff[0];
            headers[0] = "Offset";
            int coefficientIndex = 1;

            for (int i = 1; i <= stochasts.Length; i++)
            {
                coefficients[i] = coeff[coefficientIndex++];
                headers[i] = stochasts[i - 1].Name;
            }

            row = 1 + stochasts.Length;

            for (int i = 0; i < stochasts.Length; i++)
            {
                for (int k = 0; k <= i; k++)
                {
                    if (withQuadricTerms && i == k)
                    {
                        coefficients[row] = coeff[coefficientIndex];
                        coefficientIndex++;
                    }
                    else
                    {
                        // Cross-term slots stay zero but keep their place, so GetResponse can
                        // evaluate a full second-order polynomial with the same indexing.
                        coefficients[row] = 0;
                    }
                    headers[row] = stochasts[i].Name + " * " + stochasts[k].Name;
                    row++;
                }
            }

            LogManager.Add(new LogMessage(LogMessageType.Debug, this, "New coefficients calculated for second order proxy model of " + GetResponseName(solicitationIndex)));
            for (int i = 0; i < coefficients.Length; i++)
            {
                LogManager.Add(new LogMessage(LogMessageType.Debug, this, headers[i] + "=" + coefficients[i]));
            }
            return coefficients;
        }

        protected override double GetResponse(double[] x, double[] coefficients)
        {
            // Summed in decimal; a NaN, infinite or out-of-range value in x or the coefficients
            // makes Convert.ToDecimal throw OverflowException.
            decimal response = Convert.ToDecimal(coefficients[0]);

            for (int i = 0; i < x.Length; i++)
            {
                response += Convert.ToDecimal(x[i]) * Convert.ToDecimal(coefficients[i + 1]);
            }
            // The i, k <= i order must match GetCoefficients exactly, and x must have one value
            // per stochast used in the fit.
            int row = 1 + x.Length;

            for (int i = 0; i < x.Length; i++)
            {
                for (int k = 0; k <= i; k++)
                {
                    response += Convert.ToDecimal(x[i]) * Convert.ToDecimal(x[k]) * Convert.ToDecimal(coefficients[row]);
                    row++;
                }
            }

            double responseScenario = Convert.ToDouble(response);
            return responseScenario;
        }

        protected override ModelTask[] GetScenarios(IModel model, Stochast[] stochasts)
        {
            var table = BuildInputTable(stochasts);

            // Build Cholesky decomposition
            var cholesky = Quarovan.Mathematics.Matrix.CholeskyDecompose(Correlation);

            var modelRuns = new List<ModelTask>();
            for (int run = 0; run < table.Length; run++)
            {
                var xModel = new double[stochasts.Length];
                var u = new double[stochasts.Length];
                string modelRunName = "P";
                for (int i = 0; i < stochasts.Length; i++)
                {
                    // One shifted probability p yields both u and x, so the two stay consistent
                    // for Low and High.
                    if (table[run][i] == QualitativeValue.Low || table[run][i] == QualitativeValue.High)
                    {
                        double p = GetModifiedValue(table[run][i] == QualitativeValue.Low ? stochasts[i].LowDefinition : stochasts[i].HighDefinition);
                        u[i] = Reliability.GetUFromP(p);
                        xModel[i] = stochasts[i].GetXFromP(p);
                    }
                    else
                    {
                        // Reached only for Moderate here, giving u = 0 and the stochast's median
                        // as x.
                        u[i] = GetUFromTable(table[run][i], stochasts[i]);
                        xModel[i] = GetXFromTable(table[run][i], stochasts[i]);
                    }
                    // The run name is "P" followed by "-" plus one header per stochast, in
                    // stochast order.
                    modelRunName += "-" + GetHeader(table[run][i], stochasts[i]);
                }

                // Apply correlation to the values (for running model)
                xModel = CorrelationMatrix.ApplyCorrelation(stochasts, xModel, cholesky);
                var modelTask = new ModelTask(modelRunName, model, xModel, u);
                modelRuns.Add(modelTask);
            }
            return modelRuns.ToArray();
        }

        private static bool HasQuadricTerms()
        {
            return true;
        }

        /// <summary>
        /// Adds a uniform offset in [-0.05, 0.05): a definition of 0.1 becomes a value between 0.05
        /// and 0.15. The shared Random makes the values depend on call order.
        /// </summary>
        private static double GetModifiedValue(double basevalue)
        {
            double rand = random.NextDouble();
            double value = basevalue + (rand * 0.1 - 0.05);
            return value;
        }

        /// <summary>
        /// Example n = 3 without cross terms and with squares: 1 + 3 + 3 = 7.
        /// </summary>
        private static int GetNumberOfNonZeroCoefficients(int n, bool withCrossTerms, bool withQuadraticTerms)
        {
            int length = 1 + n;
            if (withCrossTerms) length += (n * n - n) / 2;
            if (withQuadraticTerms) length += n;
            return length;
        }

        private static int GetNumberOfCoefficients(int n)
        {
            return 1 + 2 * n + (n * n - n) / 2;
        }

        private static double GetUFromTable(QualitativeValue tableValue, Stochast stochast)
        {
            switch (tableValue)
            {
                case QualitativeValue.Low:
                    return Reliability.GetUFromP(GetModifiedValue(stochast.LowDefinition));
                case QualitativeValue.High:
                    return Reliability.GetUFromP(GetModifiedValue(stochast.HighDefinition));
                case QualitativeValue.Moderate:
                default:
                    return 0;
            }
        }

        private static double GetXFromTable(QualitativeValue tableValue, Stochast stochast)
        {
            switch (tableValue)
            {
                case QualitativeValue.Low:
                    return stochast.GetXFromP(GetModifiedValue(stochast.LowDefinition));
                case QualitativeValue.High:
                    return stochast.GetXFromP(GetModifiedValue(stochast.HighDefinition));
                case QualitativeValue.Moderate:
                default:
                    return stochast.P50Value;
            }
        }

        /// <summary>
        /// m[i] holds 2^i; the bit for stochast j is bit n-1-j of i, so the first stochast is the
        /// most significant. Example n = 2 with the second stochast not varying: i = 1 and i = 3
        /// are dropped, giving rows (M,M), (L,M), (H,M).
        /// </summary>
        private static QualitativeValue[][] BuildInputTable(Stochast[] stochasts)
        {
            var m = new int[stochasts.Length + 1];
            for (int i = 0; i < stochasts.Length + 1; i++)
            {
                m[i] = i == 0 ? 1 : 2 * m[i - 1];
            }
            List<QualitativeValue[]> result = new List<QualitativeValue[]>();
            
            // The default
            var defaultRow = new QualitativeValue[stochasts.Length];
            for (int i = 0; i < stochasts.Length; i++)
            {
                defaultRow[i] = QualitativeValue.Moderate;
            }
            result.Add(defaultRow);

            for (int i = 0; i < m[stochasts.Length]; i++)
            {
                QualitativeValue[] current = new QualitativeValue[stochasts.Length];
                bool doAdd = true;
                for (int j = 0; j < stochasts.Length; j++)
                {
                    bool bit = ((i / m[stochasts.Length - j - 1]) % 2) == 1;
                    if (!stochasts[j].IsVarying()) 
                    {
                        // Combinations that would set a non-varying stochast's bit are skipped, so
                        // that stochast stays Moderate without duplicate rows.
                        if (bit)
                        {
                            doAdd = false;
                            break;
                        }
                        current[j] = QualitativeValue.Moderate;
                        continue;
                    }
                    current[j] = bit ? QualitativeValue.High : QualitativeValue.Low;
                }

                if (doAdd) result.Add(current);
            }
            
            return result.ToArray();       
        }

        /// <summary>
        /// Seed 0 gives the same shift sequence in every process, so fits repeat for the same
        /// sequence of calls.
        /// </summary>
        private static Random random = new Random(0);
    }
}
