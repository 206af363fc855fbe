/*
 * Keeps a surface line together with the identifiers it belongs to, and shows those identifiers as
 * CSV columns 1 to 5, which CsvExporter finds by reflection. Derived classes give the surface
 * line's own data as columns from 6 on and use Format for coordinates.
 */
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The identifier columns shared by the surface line and characteristic point exports.
    /// </summary>
    public abstract class CsvExportSurfaceLineBase
    {
        private readonly CsvExportSurfaceLineIdentifiers identifiers;

        protected CsvExportSurfaceLineBase(CsvExportSurfaceLineIdentifiers identifiers, SurfaceLine2 surfaceLine)
        {
            // A null set of identifiers is replaced by an empty one, so the five column getters
            // return null rather than throwing.
            this.identifiers = identifiers ?? new CsvExportSurfaceLineIdentifiers();
            SurfaceLine = surfaceLine;
        }

        protected SurfaceLine2 SurfaceLine { get; }

        [CsvExportColumn("LocationId", 1)]
        public string LocationId => identifiers.LocationId;

        [CsvExportColumn("SoilProfileId", 2)]
        public string SoilProfileId => identifiers.SoilProfileId;

        [CsvExportColumn("ScenarioId", 3)]
        public string Scenario => identifiers.Scenario;

        [CsvExportColumn("CalculationMechanism", 4)]
        public string CalculationMechanism => identifiers.CalculationMechanism;

        [CsvExportColumn("CalculationModel", 5)]
        public string CalculationModel => identifiers.CalculationModel;

        protected static string Format(double value)
        {
            // With the invariant culture there is always a point as decimal separator, at least
            // one decimal and at most three, e.g. 12.34567 gives "12.346" and 3 gives "3.0".
            return value.ToString("0.0##", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
