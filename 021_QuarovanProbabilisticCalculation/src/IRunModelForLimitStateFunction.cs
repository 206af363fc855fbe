namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A model whose results depend on the limit state function being calculated.
    /// </summary>
    public interface IRunModelForLimitStateFunction
    {
        /// <summary>
        /// True when the limit state functions give different results, so results of one cannot be reused for another.
        /// </summary>
        bool HasDifferentLimitStateFunctions { get; }

        /// <summary>
        /// Sets the limit state function that is calculated next.
        /// </summary>
        void SetCurrentLFS(LimitStateFunction limitStateFunction);
    }
}
