/*
 * Builds n+1 runs for a one-sided linear proxy. Run i moves stochast i to Low when Direction is
 * P10 and to High otherwise, keeping the others at P50. The last run keeps every stochast at P50.
 * The x values of each run pass through the correlation step using a Cholesky factor of
 * Correlation, while the u values stay uncorrelated.
 */
using Quarovan.Mathematics;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic.Calculation
{
    [XmlOldNameAttribute("Quarovan.Probabilistic.FirstOrderProxyModel")]
    [XmlObjectType("FirstOrderProxyModel")]
    public class FirstOrderProxyModel : LinearProxyModel
    {
        /// <summary>
        /// P90 is used when the model is built without a direction.
        /// </summary>
        private readonly ProxyDirection direction = ProxyDirection.P90;

        public FirstOrderProxyModel()
        {
        }

        public FirstOrderProxyModel(ProxyDirection direction)
        {
            this.direction = direction;
        }

        public ProxyDirection Direction
        {
            get { return direction; }
        }

        public override string Name
        {
            get
            {
                var name = "FirstOrderProxy";
                // Directions other than P10 and P90 leave the name as plain FirstOrderProxy.
                switch (Direction)
                {
                    case ProxyDirection.P10:
                        name += "10";
                        break;
                    case ProxyDirection.P90:
                        name += "90";
                        break;
                }
                return name;
            }
        }

        public override ModelInfo GetModelInfo()
        {
            var mi = new ModelInfo(Name, string.Empty);
            return mi;
        }

        protected override ModelTask[] GetScenarios(IModel model, Stochast[] stochasts)
        {
            // Factorised once and reused for every run.
            var cholleskyL = Matrix.CholeskyDecompose(Correlation);

            var scenarios = new System.Collections.Generic.List<ModelTask>();
            for (var i = 0; i < stochasts.Length + 1; i++)
            {
                var id = "P";

                var x = new double[stochasts.Length];
                var u = new double[stochasts.Length];
                for (var j = 0; j < stochasts.Length; j++)
                {
                    if (i == j)
                    {
                        if (Direction == ProxyDirection.P10)
                        {
                            id += ("-" + GetHeader(QualitativeValue.Low, stochasts[j]));
                            x[j] = stochasts[j].LowValue;
                            u[j] = Quarovan.Standard.Reliability.GetUFromP(stochasts[j].LowDefinition);
                        }
                        else
                        {
                            id += ("-" + GetHeader(QualitativeValue.High, stochasts[j]));
                            x[j] = stochasts[j].HighValue;
                            u[j] = Quarovan.Standard.Reliability.GetUFromP(stochasts[j].HighDefinition);
                        }
                    }
                    else
                    {
                        id += "-50";
                        x[j] = stochasts[j].P50Value;
                        u[j] = 0;
                    }
                }
                // Only x is correlated; u keeps the independent values set above.
                x = CorrelationMatrix.ApplyCorrelation(stochasts, x, cholleskyL);
                var task = new ModelTask(id, model, x, u);
                scenarios.Add(task);
            }

            return scenarios.ToArray();
        }
    }
}
