namespace Quarovan.Maps
{
    /// <summary>
    /// Imports features into a repository.
    /// </summary>
    public interface IFeatureImporter
    {
        IFeatureRepository Repository { get; }

        void Import();
    }
}
