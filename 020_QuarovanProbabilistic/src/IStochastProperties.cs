/*
 * Exposes a stochast's distribution parameters and observation count; only Mean and Deviation can
 * be assigned, while the other values and the Ranges list are exposed read-only.
 */
using Quarovan.Probabilistic.Distributions;
using System.Collections.Generic;

namespace Quarovan.Probabilistic
{
    public interface IStochastProperties
    {
        double Mean { get; set; }
        double Deviation { get; set; }
        double Minimum { get; }
        double Maximum { get; }
        double Shift { get; }
        double Rate { get; }
        double Shape { get; }
        double ShapeB { get; }
        double Scale { get; }
        int Observations { get; }
        IList<StochastRange> Ranges { get; }
    }
}
