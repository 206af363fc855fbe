/*
 * Extends the probabilistic, model and progress contracts with a wrapped model, a correlation
 * matrix, and scenario and proxy building from stochasts.
 */
namespace Quarovan.Probabilistic.Calculation
{
    public interface IProxyModel : IProbabilisticModel, IModel, IProgressibleModel
    {
        IModel Model { get; set; }
        void SetCorrelation(double[,] correlation);
        void BuildScenario(Stochast[] stochasts);
        void BuildProxy(Stochast[] stochasts);
    }
}
