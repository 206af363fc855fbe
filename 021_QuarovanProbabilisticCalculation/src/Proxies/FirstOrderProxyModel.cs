/*
 * Builds the scenarios of a one-sided first order proxy. Each stochast in turn moves to its low
 * value (direction P10) or its high value (any other direction) while the rest stay at their
 * median. One all-median run comes last, making n+1 runs for n stochasts. The x values are
 * correlated through a Cholesky decomposition of the correlation matrix, and the model name
 * carries the direction as a suffix.
 */
using System.Collections.Generic;
using Quarovan.Standard.Attributes;
using MathMatrix = Quarovan.Mathematics.Matrix;

namespace Quarovan.Probabilistic.Calculation.Proxies
{
    /// <summary>
    /// A first order general proxy.
    /// </summary>
    [XmlOldName(new[] { "Quarovan.Probabilistic.FirstOrderProxyModel" })]
    [XmlObjectType("FirstOrderProxyModel")]
    public class FirstOrderProxyModel : LinearProxyModel
    {
        // Stays P90 when the parameterless constructor is used.
        public ProxyDirection Direction { get; } = ProxyDirection.P90;

        public FirstOrderProxyModel()
        {
            // Do nothing
        }

        public FirstOrderProxyModel(ProxyDirection direction)
        {
            Direction = direction;
        }

        public override string Name
        {
            get
            {
                // Only P10 and P90 add a suffix, giving FirstOrderProxy10 or FirstOrderProxy90;
                // any other direction leaves the plain FirstOrderProxy.
                var name = "FirstOrderProxy";
                switch (Direction)
                {
                    case ProxyDirection.P10: name += "10"; break;
                    case ProxyDirection.P90: name += "90"; break;
                }

                return name;
            }
        }

        public override ModelInfo GetModelInfo()
        {
            return new ModelInfo(Name, string.Empty);
        }

        protected override ModelTask[] GetScenarios(IModel model, Stochast[] stochasts)
        {
            // Decomposed once and reused for every scenario. Only the x values pass through
            // ApplyCorrelation; the u values in valuesP are stored exactly as set below.
            var decompositionMatrix = MathMatrix.CholeskyDecompose(Correlation);

            var scenarios = new List<ModelTask>();
            for (var i = 0; i < stochasts.Length + 1; i++)
            {
                var header = "P";
                var values = new double[stochasts.Length];
                var valuesP = new double[stochasts.Length];

                for (var j = 0; j < stochasts.Length; j++)
                {
                    // When i == n no index matches, so that last run holds every stochast at P50
                    // with u = 0.
                    if (i == j)
                    {
                        if (Direction == ProxyDirection.P10)
                        {
                            header += "-" + GetHeader(QualitativeValue.Low, stochasts[j]);
                            values[j] = stochasts[j].LowValue;
                            valuesP[j] = Standard.Reliability.GetUFromP(stochasts[j].LowDefinition);
                        }
                        else
                        {
                            header += "-" + GetHeader(QualitativeValue.High, stochasts[j]);
                            values[j] = stochasts[j].HighValue;
                            valuesP[j] = Standard.Reliability.GetUFromP(stochasts[j].HighDefinition);
                        }
                    }
                    else
                    {
                        header += "-50";
                        values[j] = stochasts[j].P50Value;
                        valuesP[j] = 0.0;
                    }
                }

                values = CorrelationMatrix.ApplyCorrelation(stochasts, values, decompositionMatrix);
                var scenario = new ModelTask(header, model, values, valuesP);
                scenarios.Add(scenario);
            }

            return scenarios.ToArray();
        }
    }
}
