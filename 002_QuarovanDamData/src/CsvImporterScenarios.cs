/*
 * Reads a scenarios CSV and appends one Scenario per row to the matching location's scenario list,
 * so the given locations are changed in place. Each row is matched to a location by its
 * location_id. Its number columns are applied through the name-to-setter table, and only for
 * columns the file actually has. A row whose location is not found, or whose numbers fail to
 * parse, adds a warning to messages and is skipped, while the rows before and after it are still
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Reads scenarios.csv: per row a scenario ("location_scenario_id") of a location
    /// ("location_id") with its water levels and required safety factors.
    /// </summary>
    public static class CsvImporterScenarios
    {
        /// <summary>
        /// Case-insensitive column name mapped to the Scenario property it sets; a new numeric
        /// column needs only one entry here.
        /// </summary>
        private static readonly Dictionary<string, Action<Scenario, double>> numberColumns =
            new Dictionary<string, Action<Scenario, double>>(StringComparer.OrdinalIgnoreCase)
            {
                { "water_height", (s, v) => s.RiverLevel = v },
                { "water_height_low", (s, v) => s.RiverLevelLow = v },
                { "dike_table_height", (s, v) => s.DikeTableHeight = v },
                { "polderlevel", (s, v) => s.PolderLevel = v },
                { "safety_factor_stability_inner_slope", (s, v) => s.RequiredSafetyFactorStabilityInnerSlope = v },
                { "safety_factor_stability_outer_slope", (s, v) => s.RequiredSafetyFactorStabilityOuterSlope = v },
                { "safety_factor_piping", (s, v) => s.RequiredSafetyFactorPiping = v },
                { "uplift_criterion_stability", (s, v) => s.UpliftCriterionStability = v },
                { "uplift_criterion_piping", (s, v) => s.UpliftCriterionPiping = v },
            };

        /// <summary>
        /// Adds the scenarios of the file to their locations; a scenario of an unknown location or
        /// with a value that is not a number is warned about and skipped.
        /// </summary>
        public static void Read(string fileName, IList<Location> locations, List<LogMessage> messages)
        {
            var table = new CsvImportTable(fileName);
            foreach (var row in table.Rows)
            {
                var locationId = table.Text(row, "location_id");
                // Exact, case-sensitive name match; if two locations share a name, the first one
                // gets the scenario.
                var location = locations.FirstOrDefault(l => l.Name == locationId);
                if (location == null)
                {
                    messages.Add(new LogMessage(LogMessageType.Warning, fileName,
                        string.Format("{0}: scenario of unknown location '{1}' is skipped", fileName, locationId)));
                    continue;
                }
                // When Text yields null, the ID is the location's scenario count plus one: a
                // location that already has 2 scenarios gets "3". PolderLevel starts at the
                // location's own value, so a missing or empty polderlevel cell keeps it.
                var scenario = new Scenario
                {
                    LocationScenarioID = table.Text(row, "location_scenario_id") ?? (location.Scenarios.Count + 1).ToString(),
                    Location = location,
                    PolderLevel = location.PolderLevel
                };
                // A FormatException from any column drops the whole scenario, including setters
                // already applied, because it has not been added to the location yet.
                try
                {
                    foreach (var column in numberColumns.Keys.Where(table.HasColumn))
                    {
                        var value = table.Number(row, column);
                        // An empty cell leaves the property at its current value instead of
                        // setting 0.
                        if (value.HasValue)
                        {
                            numberColumns[column](scenario, value.Value);
                        }
                    }
                }
                catch (FormatException e)
                {
                    messages.Add(new LogMessage(LogMessageType.Warning, fileName,
                        string.Format("{0}: scenario '{1}' of location '{2}' is skipped: {3}", fileName, scenario.LocationScenarioID, locationId, e.Message)));
                    continue;
                }
                // Reached only when every present number column was read without error.
                location.Scenarios.Add(scenario);
            }
        }
    }
}
