namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A model that prepares the runs of all tasks (one call per input vector) before they are run in parallel.
    /// </summary>
    public interface IPrepareRun
    {
        bool CanPrepareRun { get; }
        void PrepareRun(double[] x);
        void AfterPrepare();
    }
}
