using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Dam.Data.CsvImporters;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Soilbase;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Builds a water board from a folder of csv files: surfacelines.csv and
    /// characteristicpoints.csv (surface lines), soilprofiles.csv (1D soil profiles), segments.csv,
    /// locations.csv and scenarios.csv. The locations are grouped into dikes by their
    /// "dikering_id" (one dike when not given). What is wrong or missing is reported in the log.
    /// </summary>
    public static class ImportDirector
    {
        public const string LocationsFile = "locations.csv";
        public const string SurfaceLinesFile = "surfacelines.csv";
        public const string CharacteristicPointsFile = "characteristicpoints.csv";
        public const string SoilProfilesFile = "soilprofiles.csv";
        public const string SegmentsFile = "segments.csv";
        public const string ScenariosFile = "scenarios.csv";

        /// <summary>
        /// The dike (ring) of locations whose file gives none.
        /// </summary>
        public const string DefaultDikeRingId = "Dike";

        /// <summary>
        /// Imports the folder; the messages go to the log.
        /// </summary>
        public static WaterBoard Construct(string folder)
        {
            var messages = new List<LogMessage>();
            var waterBoard = Construct(folder, messages);
            foreach (var message in messages)
            {
                LogManager.Add(message);
            }
            return waterBoard;
        }

        /// <summary>
        /// Imports the folder; the messages are added to the given list. A missing folder or
        /// locations file gives an empty water board and a fatal message.
        /// </summary>
        public static WaterBoard Construct(string folder, List<LogMessage> messages)
        {
            return Construct(folder, null, messages);
        }

        /// <summary>
        /// Imports the folder with the soils of the soil database (by default soilmaterials.mdb in
        /// the folder, when there); soils the database lacks, or all when it cannot be read, are
        /// made from their names in the profiles (with a warning).
        /// </summary>
        public static WaterBoard Construct(string folder, string soilDatabase, List<LogMessage> messages)
        {
            var waterBoard = new WaterBoard();
            if (!Directory.Exists(folder))
            {
                messages.Add(new LogMessage(LogMessageType.FatalError, folder, string.Format("Import folder '{0}' does not exist", folder)));
                return waterBoard;
            }
            var locationsFile = Path.Combine(folder, LocationsFile);
            if (!File.Exists(locationsFile))
            {
                messages.Add(new LogMessage(LogMessageType.FatalError, locationsFile, string.Format("Required file '{0}' does not exist", locationsFile)));
                return waterBoard;
            }

            var surfaceLines = new List<SurfaceLine2>();
            var file = RequiredFile(folder, SurfaceLinesFile, messages);
            if (file != null)
            {
                surfaceLines = Read(file, messages, () => CsvImporterSurfaceLines.Read(file, messages)) ?? surfaceLines;
                file = RequiredFile(folder, CharacteristicPointsFile, messages);
                if (file != null)
                {
                    var importer = new CharacteristicPointsImporter { FileName = file };
                    Read(file, messages, () => { importer.Read(file, surfaceLines); return surfaceLines; });
                    messages.AddRange(importer.ErrorMessages);
                }
            }

            var soils = new SoilList();
            if (soilDatabase != null && !File.Exists(soilDatabase))
            {
                messages.Add(new LogMessage(LogMessageType.Error, soilDatabase, string.Format("Soil database '{0}' does not exist", soilDatabase)));
            }
            soilDatabase = soilDatabase ?? Path.Combine(folder, SoilbaseDB.DefaultDatabaseName);
            var databaseSoils = File.Exists(soilDatabase) ? Read(soilDatabase, messages, () => SoilbaseDB.Create(soilDatabase).GetSoils()) : null;
            if (databaseSoils != null)
            {
                soils = databaseSoils;
            }
            else
            {
                // No soil database, or one that cannot be read (reported): the locations name none.
                soilDatabase = null;
            }
            var soilProfiles = new List<SoilProfile1D>();
            file = Path.Combine(folder, SoilProfilesFile);
            if (File.Exists(file))
            {
                var importer = new SoilProfilesImporter { FileName = file };
                soilProfiles = Read(file, messages, () => importer.ReadSoilProfiles(file, soils)) ?? soilProfiles;
                messages.AddRange(importer.ErrorMessages);
            }

            file = RequiredFile(folder, SegmentsFile, messages);
            if (file != null)
            {
                waterBoard.Segments.AddRange(Read(file, messages, () => CsvImporterSegments.Read(file, soilProfiles, messages)) ?? new List<Segment>());
            }

            var locations = Read(locationsFile, messages, () => CsvImporterLocations.Read(locationsFile, surfaceLines, waterBoard.Segments, messages)) ?? new List<Location>();

            file = Path.Combine(folder, ScenariosFile);
            if (File.Exists(file))
            {
                Read(file, messages, () => { CsvImporterScenarios.Read(file, locations, messages); return locations; });
            }

            var damSoils = soils.Soils.Select(ToDamSoil).ToList();
            foreach (var layer in soilProfiles.SelectMany(p => p.Layers))
            {
                layer.Soil = damSoils.FirstOrDefault(s => s.Name == layer.Soil?.Name) ?? layer.Soil;
            }
            foreach (var group in locations.GroupBy(l => string.IsNullOrEmpty(l.DikeRingId) ? DefaultDikeRingId : l.DikeRingId))
            {
                var dike = new Dike { Name = group.Key };
                dike.Locations.AddRange(group);
                dike.SurfaceLines2.AddRange(surfaceLines.Where(s => group.Any(l => l.SurfaceLine2 == s) || locations.All(l => l.SurfaceLine2 != s)));
                dike.SoilProfiles.AddRange(soilProfiles);
                dike.DamSoils.AddRange(damSoils);
                foreach (var location in dike.Locations)
                {
                    location.DikeRingId = dike.Name;
                    location.SoildatabaseName = soilDatabase;
                    dike.UpdateLocation(location);
                }
                waterBoard.Dikes.Add(dike);
            }
            return waterBoard;
        }

        private static DamSoil ToDamSoil(Soil soil)
        {
            var damSoil = new DamSoil(soil.Name);
            damSoil.Assign(soil);
            return damSoil;
        }

        private static string RequiredFile(string folder, string name, List<LogMessage> messages)
        {
            var file = Path.Combine(folder, name);
            if (File.Exists(file))
            {
                return file;
            }
            messages.Add(new LogMessage(LogMessageType.Error, file, string.Format("Required file '{0}' does not exist", file)));
            return null;
        }

        /// <summary>
        /// Runs the reading of one file; a file that cannot be read is reported, not thrown.
        /// </summary>
        private static T Read<T>(string file, List<LogMessage> messages, Func<T> read) where T : class
        {
            try
            {
                return read();
            }
            catch (Exception e)
            {
                messages.Add(new LogMessage(LogMessageType.Error, file, string.Format("{0} cannot be read: {1}", file, e.Message)));
                return null;
            }
        }
    }
}
