namespace Quarovan.Dam.Data
{
    /// <summary>
    /// What an exported surface line belongs to: location, soil profile, scenario and the
    /// calculation (mechanism and model) that made it.
    /// </summary>
    public class CsvExportSurfaceLineIdentifiers
    {
        public string LocationId { get; set; }
        public string SoilProfileId { get; set; }
        public string Scenario { get; set; }
        public string CalculationMechanism { get; set; }
        public string CalculationModel { get; set; }
    }
}
