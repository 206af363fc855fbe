namespace Quarovan.Geotechnics.IO
{
    /// <summary>
    /// The kinds of D-Serie file that DSerieImporterHelper recognises. A geometry file is the base file of a
    /// soil profile and a D-Geo Stability file its stability input: the project asks for them by those names.
    /// </summary>
    public enum DSerieFileType
    {
        Unknown,
        GeoFile,
        DGeoStability,
        BaseFile = GeoFile,
        StochasticInput = DGeoStability
    }
}
