using System;

namespace Quarovan.SearchAlgorithms
{
    /// <summary>
    /// Base class for search algorithms.
    /// </summary>
    public abstract class ExtremeSearchAlgorithm
    {
        #region input variables
        private DoProgress doProgress;
        private DoTextualProgress doTextualProgress;
        private DoBestResultProgress doBestResultProgress;

        /// <summary>
        /// Find the minimum of a certain function.
        /// </summary>
        /// <param name="searchArea">The search area, defining the search dimensions.</param>
        /// <param name="myGetModelValue">The delegate that calculates the model value for a certain input.</param>
        /// <param name="doProgress">Integer progress.</param>
        /// <param name="doTextualProgress">String progress, for example to be displayed in the status bar.</param>
        /// <param name="doBestResultProgress">Best result progress.</param>
        /// <returns>
        /// The result: a <see cref="ModelSample"/>.
        /// </returns>
        public abstract ModelSample FindExtreme(SearchArea searchArea, GetModelValue myGetModelValue, DoProgress doProgress = null, DoTextualProgress doTextualProgress = null, DoBestResultProgress doBestResultProgress = null);
        #endregion

        /// <summary>
        /// Must be called at the start of each FindExtreme so callbacks from an earlier run are not
        /// reused.
        /// </summary>
        protected void SetProgressDelegates(DoProgress myDoProgress, DoTextualProgress myDoTextualProgress, DoBestResultProgress myDoBestResultProgress)
        {
            this.doProgress = myDoProgress;
            this.doTextualProgress = myDoTextualProgress;
            this.doBestResultProgress = myDoBestResultProgress;
        }

        protected void DoProgress(int current, int total)
        {
            // Each callback is optional; a null delegate is silently skipped.
            doProgress?.Invoke(current, total);
        }

        protected void DoTextualProgress(ProgressType type, string message)
        {
            doTextualProgress?.Invoke(message);
        }

        protected void DoBestResultProgress(double modelValue, object modelData)
        {
            doBestResultProgress?.Invoke(modelValue, modelData);
        }
    }
}
