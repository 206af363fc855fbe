/*
 * Evaluates a combined limit state by running each stored design point model and folding the
 * results into one "System" value, taking the smallest or the largest depending on
 * CombineMethodType. The input vector x follows the order of the stochasts passed to
 * SetParameters. Each entry is routed through OriginalStochasts to the matching alpha stochast of
 * each design point, which builds that model's own input. SetParameters, DesignPointModels and
 * OriginalStochasts must all be filled before ComputeSolicitation is called. Changes to
 * CombineMethodType are announced before and after through DataEventPublisher.
 */
using System;
using System.Collections.Generic;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;

namespace Quarovan.Probabilistic.Calculation
{
    public class CombinedDesignPointModel : ZModel, IProbabilisticModel, IModel, IProgressibleModel
    {
        private LimitStateCombineMethod combineMethodType;
        public List<DesignPointModel> DesignPointModels { get; } = new List<DesignPointModel>();

        public Dictionary<Stochast, Stochast> OriginalStochasts { get; } = new Dictionary<Stochast, Stochast>();

        private readonly List<Stochast> stochasts = new List<Stochast>();

        public LimitStateCombineMethod CombineMethodType
        {
            get => combineMethodType;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(CombineMethodType));
                combineMethodType = value;
                DataEventPublisher.AfterChange(this, nameof(CombineMethodType));
            }
        }

        public virtual string Name => "CombinedModel";

        public void SetParameters(Stochast[] stochasts)
        {
            // Appends rather than replaces, so x[i] always maps to the i-th stochast added over
            // all calls.
            this.stochasts.AddRange(stochasts);
        }

        public override int GetMaxParallelThreads()
        {
            return 1;
        }

        public override Solicitation ComputeSolicitation(double[] x)
        {
            try
            {
                // Starts from the neutral value of the chosen fold, and any method other than
                // Minimum behaves as maximum. For example, with Minimum and results 2.5 then -1.0,
                // z goes from MaxValue to 2.5 to -1.0. With no design point models, the start
                // value itself is returned.
                var z = combineMethodType == LimitStateCombineMethod.Minimum
                    ? double.MaxValue
                    : double.MinValue;

                foreach (var designPointModel in DesignPointModels)
                {
                    // There is one slot per alpha, and a slot whose stochast matches no parameter
                    // stays 0.
                    var y = new double[designPointModel.DesignPoint.Alphas.Count];
                    for (var j = 0; j < y.Length; j++)
                    {
                        for (var i = 0; i < stochasts.Count; i++)
                        {
                            // Matching is by reference and the first match wins. A stochast
                            // missing from OriginalStochasts throws, which ends in the catch
                            // below.
                            if (!ReferenceEquals(OriginalStochasts[stochasts[i]],
                                designPointModel.DesignPoint.Alphas[j].Stochast)) continue;
                            y[j] = x[i];
                            break;
                        }
                    }

                    // Only the first solicitation value of each model is used.
                    var currentZ = designPointModel.ComputeSolicitation(y).Values[0];
                    z = combineMethodType == LimitStateCombineMethod.Minimum
                        ? Math.Min(z, currentZ)
                        : Math.Max(z, currentZ);
                }

                return new Solicitation("System", z);
            }
            catch (Exception e)
            {
                // Failures are logged, not rethrown, so callers get null instead of a value.
                LogManager.Add(new LogMessage(LogMessageType.Error, null, e.Message));
                return null;
            }
        }

        public void Initialize(Argument[] arguments, ProbabilisticProject probProject)
        {
            // no action needed
        }

        public void Finish()
        {
            // no action needed
        }

        public void RegisterProgress(ProgressDelegate progressDelegate)
        {
        }
    }
}
