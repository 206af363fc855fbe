namespace Quarovan.Geotechnics.WaternetCreator
{
    /// <summary>
    /// Makes the waternet of a location.
    /// </summary>
    public interface IWaternetCreator
    {
        bool CanGenerateWaternet(Location location);

        void UpdateWaternet(Waternet waternet, Location location);
    }
}
