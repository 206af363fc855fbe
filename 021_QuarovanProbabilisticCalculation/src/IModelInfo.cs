namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A model that describes itself by a <see cref="ModelInfo"/>.
    /// </summary>
    public interface IModelInfo
    {
        ModelInfo GetModelInfo();
    }
}
