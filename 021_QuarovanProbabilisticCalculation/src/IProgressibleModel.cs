using Quarovan.Standard;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A model that reports its progress to a registered handler.
    /// </summary>
    public interface IProgressibleModel
    {
        void RegisterProgress(ProgressDelegate progressDelegate);
    }
}
