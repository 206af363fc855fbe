namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Owner of waternets: holds the current one and decides which of a waternet's properties show.
    /// </summary>
    public interface IWaternetPropertyManager
    {
        Waternet CurrentWaternet { get; set; }

        bool IsVisible(Waternet waternet, string property);
    }
}
