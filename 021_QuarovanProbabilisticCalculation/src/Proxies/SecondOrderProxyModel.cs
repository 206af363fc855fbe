/*
 * Fits and evaluates a quadratic surrogate of a model response. The surrogate has an offset, one
 * linear term per stochast and one squared term per stochast, and keeps slots for cross products
 * that are fixed at zero. GetScenarios builds the runs from a table holding one median row plus
 * every Low/High combination of the varying stochasts, with probabilities shifted by a seeded
 * random generator and correlation applied in x-space. GetCoefficients solves a weighted
 * least-squares fit by thin QR over the scenario results and expands it into the full
 * lower-triangular layout that GetResponse reads back. The coefficient counts and the pair loop
 * order in GetCoefficients and GetResponse must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using MathNet.Numerics.LinearAlgebra.Factorization;

using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard;
using Quarovan.Mathematics;
using Quarovan.Probabilistic.Calculation;

namespace Quarovan.Probabilistic.Calculation.Proxies
{
    /// <summary>
    /// Second order proxy model, consisting of an offset, first order terms and quadratic terms.
    /// </summary>
    [XmlOldName(new[] { "Quarovan.Probabilistic.SecondOrderProxyModel" })]
    [XmlObjectType("SecondOrderProxyModel")]
    public class SecondOrderProxyModel : ProxyModel
    {
        #region Public Properties

        /// <summary>
        /// Get the name of the proxy model
        /// </summary>
        public override string Name
        {
            get
            {
                return "SecondOrderProxy";
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Gets the model info object
        /// </summary>
        /// <returns>Model info object</returns>
        public override ModelInfo GetModelInfo()
        {
            // Only the name is filled in, and a new info object is built on each call.
            return new ModelInfo
            {
                Name = Name
            };
        }

        /// <summary>
        /// Determines the compare proxy models
        /// </summary>
        /// <returns>Array of compare proxy models</returns>
        public override ProxyModel[] GetCompareProxyModels()
        {
            // Returns the instance's own array rather than a copy, so writing into it changes what
            // later calls return.
            return compareProxyModels;
        }

        /// <summary>
        /// Calculate coefficients of the proxy model
        /// </summary>
        /// <param name="stochasts"></param>
        /// <param name="solicitationIndex">The index of the response to consider</param>
        /// <param name="headers">String array containing names corresponding to the returned coefficients.</param>
        /// <returns>Coefficients of the model</returns>
        public override double[] GetCoefficients(Stochast[] stochasts, int solicitationIndex, ref string[] headers)
        {
            // Determine scenario matrix:
            double[] b = GetResultVector(solicitationIndex);
            // X is indexed as X[stochast, scenario], so its second dimension is the scenario
            // count.
            double[,] X = GetScenarioMatrix(stochasts.Length);
            double[] weights = GetWeightVector(solicitationIndex);
            double[] coefficients = null;

            int n = stochasts.Length;
            // This is always true here, so the design has 1 + 2n terms: the offset, n linear terms
            // and n squares.
            bool quadratic = HasQuadricTerms();
            int scenarios = X.GetLength(1);

            int nofTerms = scenarios;
            // Cross terms are never fitted, so for n = 2 this gives 5 rows, one per fitted term,
            // each holding one value per scenario.
            double[,] coeffs = new double[GetNumberOfNonZeroCoefficients(n, false, quadratic), nofTerms];

            // Offset:
            for (int j = 0; j < nofTerms; j++)
            {
                coeffs[0, j] = 1.0;
            }
            // First order terms:
            for (int i = 0; i < stochasts.Length; i++)
            {
                for (int j = 0; j < scenarios; j++)
                {
                    coeffs[i + 1, j] = X[i, j];
                }
            }
            // Quadratic terms:
            for (int j = 0; j < scenarios; j++)
            {
                int rix = 1 + stochasts.Length;
                // This walks the same lower-triangle (l, m) order as the expansion below and
                // GetResponse, but only diagonal pairs get a row, in stochast order.
                for (int l = 0; l < stochasts.Length; l++)
                {
                    for (int m = 0; m <= l; m++)
                    {
                        if (quadratic && l == m)
                        {
                            coeffs[rix, j] = X[l, j] * X[l, j];
                            rix++;
                        }
                    }
                }
            }

            List<Vector<double>> rows = new List<Vector<double>>();
            for (int i = 0; i < coeffs.GetLength(0); i++)
            {
                double[] values = new double[coeffs.GetLength(1)];
                for (int j = 0; j < values.Length; j++)
                {
                    values[j] = coeffs[i, j];
                }

                Vector<double> row = new DenseVector(values);
                rows.Add(row);
            }

            Vector<double> vweights = new DenseVector(weights);
            // Each basis row is scaled in place by the scenario weights, and b is scaled the same
            // way, so the solve minimises the weighted residual.
            foreach (MathNet.Numerics.LinearAlgebra.Double.Vector ve in rows)
            {
                ve.PointwiseMultiply(vweights, ve);
            }

            // The rows become columns, giving a scenarios-by-terms matrix in the usual
            // least-squares shape.
            DenseMatrix dm = DenseMatrix.OfColumnVectors(rows.ToArray());
            Vector<double> vb = new DenseVector(b);
            vb.PointwiseMultiply(vweights, vb);

            // Thin QR returns the least-squares solution, one value per fitted term in row order;
            // it needs at least as many scenarios as fitted terms.
            double[] result = dm.QR(QRMethod.Thin).Solve(vb).ToArray();

            // As a result formatting, insert 0.0 coefficients in missing places:
            coefficients = new double[GetNumberOfCoefficients(stochasts.Length)];
            headers = new string[coefficients.Length];
            // The full layout is the offset, then n linear terms, then for each l the products
            // with m = 0..l. For n = 2 that is Offset, x1, x2, x1*x1, x2*x1, x2*x2: six slots
            // filled from five fitted values.
            coefficients[0] = result[0];
            headers[0] = "Offset";
            int count = 1;

            for (int l = 1; l <= stochasts.Length; l++)
            {
                coefficients[l] = result[count];
                count++;
                headers[l] = stochasts[l - 1].Name;
            }

            int index = stochasts.Length + 1;
            for (int l = 0; l < stochasts.Length; l++)
            {
                for (int m = 0; m <= l; m++)
                {
                    if (quadratic && l == m)
                    {
                        coefficients[index] = result[count];
                        count++;
                    }
                    else
                    {
                        // Cross products get 0 so that GetResponse can walk every pair without
                        // special cases.
                        coefficients[index] = 0.0;
                    }
                    // The header names stochast l before m, so with stochasts A and B the zero
                    // cross term is labelled "B * A".
                    headers[index] = stochasts[l].Name + " * " + stochasts[m].Name;
                    index++;
                }
            }

            LogManager.Add(new LogMessage(LogMessageType.Info, this, "New coefficients calculated for second order proxy model" +
                " of " + GetResponseName(solicitationIndex)));
            for (int l = 0; l < coefficients.Length; l++)
            {
                // One log line is written per slot, including the zero cross terms.
                LogManager.Add(new LogMessage(LogMessageType.Info, this, headers[l] + "=" + coefficients[l].ToString()));
            }

            return coefficients;
        }

        /// <summary>
        /// Gets the responce by using the specified coefficients and the vector x
        /// </summary>
        /// <param name="x"></param>
        /// <param name="coefficients"></param>
        /// <returns></returns>
        protected override double GetResponse(double[] x, double[] coefficients)
        {
            // The sum is kept in decimal. Convert.ToDecimal throws OverflowException for NaN,
            // infinity or values beyond the decimal range, so such inputs or coefficients fail
            // here.
            decimal value = Convert.ToDecimal(coefficients[0]);
            for (int i = 0; i < x.Length; i++)
            {
                value += Convert.ToDecimal(x[i]) * Convert.ToDecimal(coefficients[i + 1]);
            }

            // coefficients must follow the layout written by GetCoefficients, with at least 1 + 2n
            // + (n*n - n)/2 entries for n = x.Length.
            int index = 1 + x.Length; // Offset + first order
            for (int i = 0; i < x.Length; i++)
            {
                for (int j = 0; j <= i; j++)
                {
                    // For x = (1, 2) this adds c3*1*1 + c4*2*1 + c5*2*2, where c4 is the zero
                    // cross term.
                    value += Convert.ToDecimal(x[i]) * Convert.ToDecimal(x[j]) * Convert.ToDecimal(coefficients[index]);
                    index++;
                }
            }

            return Convert.ToDouble(value);
        }
        #endregion Public Methods

        #region Protected

        /// <summary>
        /// Get the scenarios to run
        /// </summary>
        /// <returns></returns>
        protected override ModelTask[] GetScenarios(IModel model, Stochast[] stochasts)
        {
            QualitativeValue[][] table = BuildInputTable(stochasts);
            // L is computed once and reused for every row, so Correlation must admit a Cholesky
            // decomposition.
            double[,] L = Quarovan.Mathematics.Matrix.CholeskyDecompose(Correlation); // L*LT = R

            List<ModelTask> tasks = new List<ModelTask>();
            for (int i = 0; i < table.Length; i++)
            {
                double[] u = new double[stochasts.Length];
                double[] x = new double[stochasts.Length];
                string headersString = "P";
                for (int j = 0; j < stochasts.Length; j++)
                {
                    // Medium gives u = 0. Low and High draw from the shared random generator, so
                    // the row and column order fixes which shift each cell gets.
                    u[j] = GetUFromTable(table[i][j], stochasts[j]);
                    // x is taken from this u, so both hold the same shifted probability.
                    x[j] = stochasts[j].GetXFromU(u[j]);
                    // Builds the task name from "P" plus one header per stochast, joined with
                    // dashes.
                    headersString += "-" + GetHeader(table[i][j], stochasts[j]);
                }

                // Apply correlation in x-space:
                x = CorrelationMatrix.ApplyCorrelation(stochasts, x, L);

                // u stays as read from the table, while x is the correlated vector; both are
                // handed to the task.
                tasks.Add(new ModelTask(headersString, model, x, u));
            }

            return tasks.ToArray();
        }
        #endregion

        #region Private

        // Each instance holds its own fixed set of four comparison models.
        readonly ProxyModel[] compareProxyModels = new ProxyModel[]
        {
            new FirstOrderProxyModel(ProxyDirection.P10),
            new FirstOrderProxyModel(ProxyDirection.P90),
            new FirstOrderDoubleProxyModel(),
            new ExperimentalDesign()
        };

        #region Static procedures

        // Seed 0 makes a fresh process repeatable. Because the generator is static, its sequence
        // continues across all calls, so the shifts depend on how many values were drawn before.
        private static readonly Random random = new Random(0);

        private static bool HasQuadricTerms()
        {
            return true;
        }

        private static double GetModifiedValue(double basevalue)
        {
            const double range = 0.100;
            // This gives a uniform shift in [-0.05, 0.05), so a definition of 0.10 becomes a
            // probability in [0.05, 0.15).
            double offset = random.NextDouble() * range - range / 2;

            return basevalue + offset;
        }

        private static int GetNumberOfNonZeroCoefficients(int n, bool withCrossTerms, bool withQuadraticTerms)
        {
            // Offset + first order terms + second order some of corresponding terms.
            var nonZeroCnt = 1 + n;

            if (withCrossTerms)
            {
                // (n*n - n)/2 is the number of distinct pairs, which is 3 for n = 3.
                nonZeroCnt += (n * n - n) / 2;
            }

            if (withQuadraticTerms)
            {
                nonZeroCnt += n;
            }

            return nonZeroCnt;
        }

        private static int GetNumberOfCoefficients(int n)
        {
            //Offset + first order terms + second order some of corresponding terms.
            var total = 1 + 2 * n + (n * n - n) / 2;
            // This equals 1 + n + n(n+1)/2: n = 3 gives 10 slots, of which 7 are fitted when there
            // are no cross terms.
            return total;
        }

        private static double GetUFromTable(QualitativeValue tableValue, Stochast stochast)
        {
            switch (tableValue)
            {
                case QualitativeValue.Low:
                    return Reliability.GetUFromP(GetModifiedValue(stochast.LowDefinition));
                case QualitativeValue.High:
                    return Reliability.GetUFromP(GetModifiedValue(stochast.HighDefinition));
                default:
                    // Medium, and any value other than Low or High, maps to the median u = 0.
                    return 0.0;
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
                default:
                    // Medium and any other value fall back to the stochast's median value with no
                    // random shift.
                    return stochast.P50Value;
            }
        }

        private static QualitativeValue[][] BuildInputTable(Stochast[] stochasts)
        {
            int[] inputs = new int[stochasts.Length + 1];
            for (int i = 0; i < stochasts.Length + 1; i++)
            {
                // inputs[i] = 2^i, so inputs[n] is the number of Low/High combinations of n
                // stochasts.
                inputs[i] = (i == 0) ? 1 : 2 * inputs[i - 1];
            }

            List<QualitativeValue[]> tableList = new List<QualitativeValue[]>();
            
            //P50
            QualitativeValue[] row0 = new QualitativeValue[stochasts.Length];
            for (int j = 0; j < stochasts.Length; j++)
            {
                row0[j] = QualitativeValue.Medium;
            }

            // The all-Medium row always comes first, before any combination.
            tableList.Add(row0);

            for (int i = 0; i < inputs[stochasts.Length]; i++)
            {
                QualitativeValue[] row = new QualitativeValue[stochasts.Length];

                bool isValid = true;
                for (int j = 0; j < stochasts.Length; j++)
                {
                    // This reads bit n-1-j of i, so the first stochast is the most significant:
                    // for n = 2, i = 0..3 gives Low-Low, Low-High, High-Low, High-High.
                    bool first = (((i / inputs[stochasts.Length - j - 1])) % 2 == 1);

                    if (!stochasts[j].IsVarying())
                    {
                        if (first)
                        {
                            // For a non-varying stochast, combinations with its bit set are
                            // dropped and the others hold it at Medium, so no row repeats. The
                            // table has 1 + 2^k rows for k varying stochasts; for two stochasts
                            // with only the first varying that is Medium-Medium, Low-Medium,
                            // High-Medium.
                            isValid = false;
                            break;
                        }
                        else
                        {
                            row[j] = QualitativeValue.Medium;
                        }
                    }
                    else
                    {
                        row[j] = (first) ? QualitativeValue.High : QualitativeValue.Low;
                    }
                }

                if (isValid)
                {
                    tableList.Add(row);
                }
            }

            return tableList.ToArray();
        }
        #endregion

        #endregion
    }
}
