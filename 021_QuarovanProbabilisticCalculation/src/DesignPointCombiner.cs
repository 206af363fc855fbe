/*
 * Merges several design points into one by running a new directional sampling calculation over a
 * model built from them. CombineDesignPoints wraps each input in a DesignPointModel inside a
 * CombinedDesignPointModel. It then creates one normal parameter for each distinct stochast found
 * in the inputs' alphas, runs a Controller on that project, and maps the resulting alphas back to
 * the original stochasts. OriginalStochasts on the combined model links each new parameter to its
 * original stochast, and the mapping back depends on it.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Combines several design points to a single design point
    /// </summary>
    public class DesignPointCombiner
    {
        #region Members

        private readonly List<Realization> designPoints = new List<Realization>();

        #endregion

        #region Methods

        public Realization CombineDesignPoints(LimitStateCombineMethod combineMethodType, params Realization[] designPoints)
        {
            // The field is cleared and refilled on every call, so it only holds the inputs of the
            // latest call.
            this.designPoints.Clear();
            this.designPoints.AddRange(designPoints);

            var combinedModel = new CombinedDesignPointModel();
            combinedModel.CombineMethodType = combineMethodType;

            foreach (Realization designPoint in designPoints)
            {
                combinedModel.DesignPointModels.Add(new DesignPointModel(designPoint));
            }

            var project = new ProbabilisticProject();
            project.ProbabilisticInfo.Method = ProbabilisticMethod.DirectionalSampling;
            project.ProbabilisticInfo.MinimumSamples = 1000;
            project.ProbabilisticInfo.MinimumIterations = 50;
            project.ProbabilisticInfo.MaximumSamples = 10000;
            project.ProbabilisticInfo.MaximumIterations = 10000;
            project.ProbabilisticInfo.Dsdu = 0.1;
            project.ProbabilisticInfo.ModelVaryingType = ModelVaryingType.Varying;

            project.LimitStateFunctions.Clear();
            project.LimitStateFunctions.Add(new LimitStateFunction
            {
                ResponseParameter = "System",
                FailsWhen = FailureEnum.TooLow
            });

            foreach (Realization designPoint in designPoints)
            {
                foreach (StochastRealization alpha in designPoint.Alphas)
                {
                    // A stochast that appears in several input design points gets only one
                    // parameter.
                    if (!combinedModel.OriginalStochasts.ContainsValue(alpha.Stochast))
                    {
                        // Each new parameter is normal with parameters 0 and 1 and keeps the
                        // original stochast's name.
                        var stochast = new Stochast(alpha.Stochast.Name, DistributionType.Normal, new[] { 0.0, 1.0 });
                        project.Parameters.Add(stochast);
                        combinedModel.OriginalStochasts[stochast] = alpha.Stochast;
                    }
                }
            }

            combinedModel.SetParameters(project.Parameters.ToArray());

            new Controller { Model = combinedModel, ProbabilisticProject = project }.Run();

            var combinedDesignPoint = new Realization();
            combinedDesignPoint.Identifier = project.DesignPoint.Identifier;
            combinedDesignPoint.Beta = project.DesignPoint.Beta;

            foreach (StochastRealization alpha in project.DesignPoint.Alphas)
            {
                // Every result alpha must belong to one of the parameters added above, because its
                // original stochast is looked up through that map.
                combinedDesignPoint.SetContribution(combinedModel.OriginalStochasts[alpha.Stochast], alpha.Alpha, double.NaN, true);
            }

            foreach (ReliabilityResult reliabilityResult in project.DesignPoint.ReliabilityResults)
            {
                combinedDesignPoint.ReliabilityResults.Add(reliabilityResult);
            }

            return combinedDesignPoint;
        }

        #endregion
    }
}
