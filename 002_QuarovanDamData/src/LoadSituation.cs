namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The load situation of a regional dike: normal traffic (a dry period) or flood and wind.
    /// </summary>
    public enum LoadSituation
    {
        NormalTrafic,
        FloodAndWind,
    }
}
