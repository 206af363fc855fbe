namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A model that can be registered in the <see cref="ModelLibrary"/> under its name and is
    /// initialized with the project's arguments before a run and finished after it.
    /// </summary>
    public interface IProbabilisticModel
    {
        string Name { get; }
        void Initialize(Argument[] arguments, ProbabilisticProject probProject);
        void Finish();
    }
}
