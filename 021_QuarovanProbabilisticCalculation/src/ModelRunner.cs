using Quarovan.Mathematics;
using Quarovan.Probabilistic.Calculation.Proxies;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// This class executes the model runs and registers the evaluations
    /// </summary>
    public class ModelRunner
    {
        private readonly Dictionary<int, ZEvaluation> evaluationTable = new();
        /// <summary>
        /// Keys are the u arrays themselves, compared by reference, so only the very same array
        /// instance finds its evaluation again; an equal vector in a new array does not match.
        /// </summary>
        private readonly Dictionary<double[], ZEvaluation> uEvaluationTable = new();

        // correlations
        private readonly double[,]? choleskyDecomposedMatrix;

        private readonly bool isIdentityMatrix = true;

        private readonly IList<ZEvaluation> evaluations;

        private readonly IList<ReliabilityResult> reliabilityResults;

        // Depended parameters
        private readonly Dictionary<Stochast, int> varyingCorrelationValue = new ();

        private readonly Dictionary<Stochast, Stochast> varyingParents = new ();

        private readonly List<Stochast> varyingStochasts = new ();

        private readonly Dictionary<int, int> parameterIndex = new ();

        private readonly List<Stochast> stochasts;

        private readonly Random random;

        private int currentIndex;
        private class ZValueTask : IXValues
        {
                public int Index;
                public LimitStateFunction LimitStateFunction;
                public IModel Model;
                public double[]? UValues;
                public double ZValue;

                public double[]? FullX;
                public bool HasBeenCalculatedAlready;

                public double[] GetFullX()
                {
                    return FullX;
                }

                public bool ShouldPrepare()
                {
                    return !HasBeenCalculatedAlready;
                }
        }

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="seed">Value to initialize a random number generator with</param>
        /// <param name="stochasts"> list of varying random variables</param>
        /// <param name="evaluations">Known evaluation list</param>
        /// <param name="reliabilityResults">Result for variance reduction methods</param>
        public ModelRunner(int seed, List<Stochast> stochasts, IList<ZEvaluation> evaluations, IList<ReliabilityResult> reliabilityResults)
        {
            this.stochasts = stochasts;
            this.evaluations = evaluations;
            this.reliabilityResults = reliabilityResults;
            if (this.evaluations != null)
            {
                foreach (var evaluation in evaluations)
                {
                    // Later evaluations with the same hash code overwrite earlier ones, so the
                    // table keeps one evaluation per hash code.
                    evaluationTable[evaluation.HashCode] = evaluation;
                }
            }

            // Determine depended parameters
            UpdateVaryingParameters();

            random = new Random(seed);
            // The correlation matrix covers only varying stochasts; fully dependent stochasts are
            // left out because their rows would duplicate or negate a parent row.
            var correlation = GetVaryingCorrelation();
            // With no varying stochasts the matrix is 0 by 0 and u is used as it stands.
            if (correlation.GetLength(0) == 0)
            {
                choleskyDecomposedMatrix = null;
                isIdentityMatrix = true;
            }
            else if (Matrix.IsPositiveDefinite(correlation))
            {
                choleskyDecomposedMatrix = Matrix.CholeskyDecompose(correlation);
                isIdentityMatrix = Matrix.CheckIdentity(choleskyDecomposedMatrix);
                Valid = true;
            }
            else
            {
                // A matrix that is not positive definite has no Cholesky factor; the decomposed
                // matrix stays null and isIdentityMatrix keeps its true default, so u is used
                // uncorrelated.
                Valid = false;
            }
        }

        /// <summary>
        /// Number of stochasts in this calculation
        /// </summary>
        public int StochastCount
        {
            get { return stochasts.Count; }
        }

        /// <summary>
        /// Number of varying stochasts in this calculation
        /// </summary>
        public int VaryingStochastCount
        {
            get { return varyingStochasts.Count; }
        }

        /// <summary>
        /// Indicates if this objects is valid (for example, the correlation matrix is positive definite)
        /// </summary>
        public bool Valid { get; } = true;

        /// <summary>
        /// Gets the random value for the parameter with index <paramref name="index"/>.
        /// </summary>
        /// <param name="index">Index off the parameter</param>
        /// <returns>Random value</returns>
        public double GetRandomValue(int index)
        {
            // Skips random draws until the draw position matches the stochast position of varying
            // parameter index, so each parameter always takes its draw from the same slot in a
            // cycle of StochastCount draws. With 3 stochasts, asking for varying index 1 mapped to
            // stochast 2 from position 0 discards two draws first.
            while (currentIndex % stochasts.Count != parameterIndex[index])
            {
                currentIndex++;
                random.NextDouble();
            }

            // After the draw, the position moves on one and wraps at StochastCount, so the next
            // call continues the same cycle.
            currentIndex = currentIndex + 1;
            currentIndex = currentIndex % stochasts.Count;

            return random.NextDouble();
        }

        /// <summary>
        /// Converts the reduced space U to the original space X 
        /// </summary>
        /// <param name="onlyVaryingParameters">If only the return those parameters that have varying.</param>
        /// <param name="u">The vector to transform from reduced space to original space.</param>
        /// <returns>Values of X for vector u.</returns>
        public double[] GetXFromU(bool onlyVaryingParameters, double[] u)
        {
            if (!isIdentityMatrix)
            {
                // Multiplying by the Cholesky factor turns independent standard normals into
                // correlated ones before they are mapped to X.
                u = Matrix.Multiply(choleskyDecomposedMatrix!, u);
            }

            if (onlyVaryingParameters)
            {
                var xVaryingParameters = new double[varyingStochasts.Count];
                for (var i = 0; i < varyingStochasts.Count; i++)
                {
                    // u holds varying stochasts only, so here u[i] belongs to varyingStochasts[i].
                    xVaryingParameters[i] = varyingStochasts[i].GetXFromU(u[i]);
                }

                return xVaryingParameters;
            }

            // Expands u from varying stochasts to one value per stochast, filling dependent and
            // non-varying ones.
            var vector = UpdateDependendParameters(u);

            var x = new double[stochasts.Count];
            for (var i = 0; i < stochasts.Count; i++)
            {
                x[i] = stochasts[i].GetXFromU(vector[i]);
            }

            return x;
        }

        /// <summary>
        /// Gets the Z value of the realization with space coordinates <paramref name="u"/>
        /// </summary>
        /// <param name="model">Model to run</param>
        /// <param name="responseLimitStateFunction">The limit state function at which the response needs to be evaluated</param>
        /// <param name="u">Location in reduced space</param>
        /// <returns>Value of Z</returns>
        public double GetZValue(IModel model, LimitStateFunction responseLimitStateFunction, double[] u)
        {
            var succeeded = false;
            var remark = string.Empty;

            // A proxy model receives only the varying parameters, but the full X is still needed
            // for the cache lookup and the stored evaluation.
            var updateOnlyVaryingParameters = model is IProxyModel;
            var x = GetXFromU(updateOnlyVaryingParameters, u);

            // Check all X
            var fullX = x;
            if (updateOnlyVaryingParameters)
            {
                fullX = GetFullXFromU(u);
            }

            double zValue = double.NaN;
            // A known solicitation for the same full X is reused, so the model is not run again
            // for that point.
            var solicitation = GetAlreadyCalculatedSolicitation(fullX);
            if (model is IRunModelForLimitStateFunction && ((IRunModelForLimitStateFunction)model).HasDifferentLimitStateFunctions)
            {
                // If different limit state functions are used, solicitations computed for a previous limit state function
                // cannot be used.
                solicitation = null;
            }

            if (responseLimitStateFunction.ResponseParameter == "System")
            {
                // For calculations of the system, always recompute the solicitations for each individual failure mechanism
                solicitation = null;
            }

            try
            {
                if (solicitation == null)
                {
                    solicitation = model.ComputeSolicitation(x);
                }

                // An unsuccessful solicitation leaves Z as NaN, which marks the evaluation as
                // failed.
                if (solicitation.Success)
                {
                    zValue = model.ComputeLSF(responseLimitStateFunction, solicitation, x);
                }

                succeeded = !double.IsNaN(zValue);
            }
            catch (Exception e)
            {
                succeeded = false;
                remark = e.Message;
            }

            if (evaluations != null)
            {
                var evaluation = new ZEvaluation(fullX, solicitation)
                                 {
                                     LimitStateFunction = responseLimitStateFunction.ResponseParameter,
                                     MinValue = responseLimitStateFunction.MinValue,
                                     MaxValue = responseLimitStateFunction.MaxValue,
                                     Z = zValue,
                                     Succeeded = succeeded
                                 };
                if (!succeeded)
                {
                    evaluation.Remark = remark;
                }

                // Tasks from GetZValues run in parallel, so the list and both tables are changed
                // only under this lock.
                lock (evaluations)
                {
                    // Publishing is switched on for the Add and the earlier setting restored
                    // afterwards, so listeners see each new evaluation whatever the caller set.
                    var originalValue = DataEventPublisher.IsDataEventPublishStopped;
                    DataEventPublisher.IsDataEventPublishStopped = false;
                    evaluations.Add(evaluation);
                    evaluationTable[evaluation.HashCode] = evaluation;
                    uEvaluationTable[u] = evaluation;
                    DataEventPublisher.IsDataEventPublishStopped = originalValue;
                }
            }

            if (!string.IsNullOrEmpty(remark))
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, this, remark));
            }

            return zValue;
        }

        /// <summary>
        /// Registers the weight to the evaluation belonging to u
        /// </summary>
        /// <param name="u">位置</param>
        /// <param name="weight">重量</param>
        public void RegisterWeight(double[] u, double weight)
        {
            // Only works with the same u array instance that was passed to GetZValue.
            if (uEvaluationTable.ContainsKey(u))
            {
                uEvaluationTable[u].Weight = weight;
            }
        }

        /// <summary>
        /// Gets the Z values of the realization with space coordinates <paramref name="upar"/>
        /// </summary>
        /// <param name="model">Model to run</param>
        /// <param name="responseLimitStateFunction">The limit state function at which the response needs to be evaluated</param>
        /// <param name="upar">Location in reduced space</param>
        /// <returns>Value of Z</returns>
        public double[] GetZValues(IModel model, LimitStateFunction responseLimitStateFunction, List<double[]> upar)
        {
            var length = upar.Count;
            var result = new double[length];

            var tasks = new List<ZValueTask>();

            for (var i = 0; i < length; i++)
            {
                double[] u = upar[i];
                var task = new ZValueTask
                {
                    Index = i,
                    Model = model,
                    LimitStateFunction = responseLimitStateFunction,
                    UValues = u
                };
                // Marks tasks whose full X is already known, so the parallel run can skip
                // preparing them.
                UpdateXValues(task);

                tasks.Add(task);
            }

            // Each task runs the private GetZValue overload, which writes its Z back into the
            // task; results are then put in input order by Index.
            EventedParallel.Run(tasks, GetZValue, model);

            foreach (var task in tasks)
            {
                result[task.Index] = task.ZValue;
            }

            return result;
        }

        /// <summary>
        /// Returns the realization with the space location <paramref name="u"/>
        /// </summary>
        /// <param name="beta">Reliability index</param>
        /// <param name="u">Location in u space</param>
        /// <param name="x">Corresponding locations in x space</param>
        /// <param name="alpha">Alpha values</param>
        /// <returns>Realization</returns>
        public Realization GetRealization(double beta, double[] u, double[] x, double[] alpha)
        {
            if (!isIdentityMatrix)
            {
                u = Matrix.Multiply(choleskyDecomposedMatrix!, u);
                // Alpha is derived again from the correlated u as -u / beta; for example u = 1.5
                // with beta 3 gives alpha -0.5.
                alpha = u.Select(p => -p / beta).ToArray();
            }

            // The x argument is always replaced by values computed from u.
            x = u.Zip(varyingStochasts, (p, s) => s.GetXFromU(p)).ToArray();

            var realization = new Realization { Beta = beta };

            for (var i = 0; i < varyingStochasts.Count; i++)
            {
                var stochastRealization = new StochastRealization
                {
                    Stochast = varyingStochasts[i],
                    Alpha = alpha[i],
                    U = u[i],
                    X = x[i],
                };
                realization.Alphas.Add(stochastRealization);
            }

            return realization;
        }

        /// <summary>
        /// Registers a reliability result.
        /// </summary>
        /// <param name="reliability"></param>
        /// <param name="convergence"></param>
        public void ReportResult(double reliability, double convergence)
        {
            reliabilityResults.Add(new ReliabilityResult(reliability, convergence));
        }


        /// <summary>
        /// Updates the X values.
        /// </summary>
        /// <param name="task">The task with the values.</param>
        private void UpdateXValues(ZValueTask task)
        {
            task.FullX = GetFullXFromU(task.UValues);
            // Reports whether the solicitation for this full X is already known; GetZValue does
            // its own lookup as well.
            if (GetAlreadyCalculatedSolicitation(task.FullX) != null)
            {
                task.HasBeenCalculatedAlready = true;
                return;
            }

            task.HasBeenCalculatedAlready = false;
        }

        /// <summary>
        /// Gets the complete x vector including all stochasts.
        /// </summary>
        /// <param name="u">The u vector (including only varying stochasts).</param>
        /// <returns>All stochasts</returns>
        private double[] GetFullXFromU(double[] u)
        {
            if (!isIdentityMatrix)
            {
                u = Matrix.Multiply(choleskyDecomposedMatrix, u);
            }

            var vector = UpdateDependendParameters(u);

            var x = new double[stochasts.Count];
            for (var i = 0; i < stochasts.Count; i++)
            {
                x[i] = stochasts[i].GetXFromU(vector[i]);
            }

            return x;
        }

        /// <summary>
        /// Check a solicitation is already known
        /// </summary>
        /// <param name="x">X value</param>
        /// <returns>Solicitation</returns>
        private Solicitation GetAlreadyCalculatedSolicitation(double[] x)
        {
            int hashCode = HashCodeSupport.GetHashCode(x);

            // The table is changed under the lock on evaluations in GetZValue, so it is read under the same lock.
            lock (evaluations ?? (object)evaluationTable)
            {
                if (evaluationTable.ContainsKey(hashCode))
                {
                    var evaluation = evaluationTable[hashCode];
                    // Equal hash codes do not prove equal vectors, so the stored X is compared before
                    // its solicitation is reused.
                    if (HashCodeSupport.XEqual(evaluation.X, x))
                    {
                        return evaluation.Solicitation;
                    }
                }
            }

            return null;
        }

        private void GetZValue(object task)
        {
            var valueTask = (ZValueTask)task;
            valueTask.ZValue = GetZValue(valueTask.Model, valueTask.LimitStateFunction, valueTask.UValues);
        }

        /// <summary>
        /// Updates all depended parameters.
        /// </summary>
        private void UpdateVaryingParameters()
        {
            varyingParents.Clear();
            varyingStochasts.Clear();

            for (var i = 0; i < stochasts.Count; i++)
            {
                var stochast = stochasts[i];
                var isVarying = stochast.IsVarying();

                if (isVarying)
                {
                    for (var j = 0; j < i; j++)
                    {
                        if (stochast.Correlation.Length > j)
                        {
                            // Only a correlation of exactly -1 or 1 with an earlier varying
                            // stochast makes a stochast fully dependent; it then copies or negates
                            // that parent's u and gets no u of its own.
                            if (stochast.Correlation[j] == -1 || stochast.Correlation[j] == 1)
                            {
                                // The parent must itself be varying, so chains of dependence
                                // always end at a varying stochast.
                                if (varyingStochasts.Contains(stochasts[j]))
                                {
                                    varyingParents[stochast] = stochasts[j];
                                    varyingCorrelationValue[stochast] = Convert.ToInt32(stochast.Correlation[j]);
                                    isVarying = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (isVarying)
                {
                    varyingStochasts.Add(stochast);
                }
            }

            for (var i = 0; i < varyingStochasts.Count; i++)
            {
                // Maps each varying index to its position in the full stochast list, as used by
                // GetRandomValue.
                parameterIndex[i] = stochasts.IndexOf(varyingStochasts[i]);
            }
        }

        /// <summary>
        /// Updates all depended parameters.
        /// </summary>
        /// <param name="u">The vector on which to update the depended parameters</param>
        /// <returns>All u values</returns>
        private double[] UpdateDependendParameters(double[] u)
        {
            var parameters = new double[stochasts.Count];

            for (var i = 0; i < parameters.Length; i++)
            {
                if (varyingParents.ContainsKey(stochasts[i]))
                {
                    var baseStochast = varyingParents[stochasts[i]];
                    var index = varyingStochasts.IndexOf(baseStochast);
                    // A dependent stochast gets its parent's u times +1 or -1; for example parent
                    // u = 0.8 and correlation -1 give -0.8.
                    parameters[i] = u[index] * varyingCorrelationValue[stochasts[i]];
                }
                else if (!stochasts[i].IsVarying())
                {
                    // A non-varying stochast takes u = 0.
                    parameters[i] = 0;
                }
                else
                {
                    var index = varyingStochasts.IndexOf(stochasts[i]);
                    parameters[i] = u[index];
                }
            }

            return parameters;
        }

        /// <summary>
        /// Gets the correlation between the random variables.
        /// </summary>
        /// <returns>2D correlation array.</returns>
        private double[,] GetVaryingCorrelation()
        {
            var matrix = new double[varyingStochasts.Count, varyingStochasts.Count];

            for (var i = 0; i < varyingStochasts.Count; i++)
            {
                matrix[i, i] = 1;
                for (var j = 0; j < i; j++)
                {
                    if (varyingStochasts[i].Correlation.Length > j)
                    {
                        matrix[i, j] = GetCorrelation(varyingStochasts[j], varyingStochasts[i]);
                    }
                    // The matrix is kept symmetric by mirroring the lower triangle.
                    matrix[j, i] = matrix[i, j];
                }
            }

            return matrix;
        }

        /// <summary>
        /// Return the correlation between <paramref name="parameter1"/> and <paramref name="parameter2"/>.
        /// </summary>
        /// <param name="parameter1">First random variable.</param>
        /// <param name="parameter2">Second random variable.</param>
        /// <returns>Correlation coefficient between <paramref name="parameter1"/> and <paramref name="parameter2"/>.</returns>
        private double GetCorrelation(Stochast parameter1, Stochast parameter2)
        {
            if (parameter1 == parameter2)
            {
                return 1.0;
            }

            var index1 = stochasts.IndexOf(parameter1);
            var index2 = stochasts.IndexOf(parameter2);

            // Correlation coefficients are kept on the later stochast in the list, indexed by the
            // earlier stochast's position; a missing entry means no correlation.
            if (index1 < index2)
            {
                if (parameter2.Correlation.Length > index1)
                {
                    return parameter2.Correlation[index1];
                }
                return 0.0;
            }

            if (parameter1.Correlation.Length > index2)
            {
                return parameter1.Correlation[index2];
            }
            return 0.0;
        }
    }
}
