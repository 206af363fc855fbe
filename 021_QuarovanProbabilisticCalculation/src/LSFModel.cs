using System.Xml.Serialization;
using Quarovan.Probabilistic.Calculation;
using Quarovan.Standard;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Specify a limit state function, with variables and parameters
    /// </summary>
    public class LSFModel : ZModel, IProbabilisticModel
    {
        #region IProbabilisticModel Members

        /// <summary>
        /// Fixed name, used as the key when the model is registered in ModelLibrary.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return "LSFModel";
            }
        }

        /// <summary>
        /// An empty ModelInfo: no name, no components, and an unlimited number of processes.
        /// </summary>
        public virtual ModelInfo GetModelInfo()
        {
            return new ModelInfo();
        }

        /// <summary>
        /// The Initialize, Finish and RegisterProgress members do nothing, so this model needs no
        /// setup and reports no progress.
        /// </summary>
        public virtual void Initialize(Argument[] arguments, ProbabilisticProject probProject)
        {
        }

        public virtual void Finish()
        {
        }

        /// <summary>
        /// Register a handler to monitor the model progress. Default handler mean the model is not telling about its progress.
        /// </summary>
        /// <param name="progressDelegate">A progress handler</param>
        public void RegisterProgress(ProgressDelegate progressDelegate)
        {
        }
        #endregion
    }
}
