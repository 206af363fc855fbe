/*
 * Moves DSoilModel project data in and out of files. It opens and saves a project through
 * SoilModelDatabase, and merges data into an existing project from an older GeoDatabase file, from
 * CSV files, from shapefiles and from an XML definition that points to those sources. Every reader
 * turns off DataEventPublisher while it fills the project and switches it back afterwards, so
 * listeners are not notified for each item. Import problems are written to LogManager rather than
 * thrown; the save path shows a message box instead. Imported items get a unique name within their
 * target list before they are added, so that names already in the project are not reused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Quarovan.Geographic;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.IO;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Maps;
using Quarovan.Soilbase;

namespace Quarovan.DSoilModel.Data
{
    /// <summary>
    /// The DSoilModel settings (Input/Output for backward compatability)
    /// </summary>
    public class DSoilModelIO
    {
        /// <summary>
        /// Adds data read from a DSoilModel 5.2 database to a project
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="project">project to add data to</param>
        public static void AddOldProjectDataBaseToProject(string fileName, DSoilModelProject project)
        {
            // The whole import runs inside this delegate with data events suppressed. Soils are
            // read first because the profile, 2D profile and boring readers look soil references
            // up in project.Soils.
            DataEventPublisher.InvokeWithoutPublishingEvents(delegate
            {
                using (GeoDatabase geoDatabase = new GeoDatabase(fileName))
                {
                    try
                    {
                        ReadSoilsFromOldDataBaseAndAddToProject(ref project, geoDatabase);

                        ReadSoilProfilesFromOldDatabaseAndAddToProject(ref project, geoDatabase);

                        ReadSoilProfiles2DFromOldDatabaseAndAddToProject(ref project, geoDatabase);

                        ReadCptsFromOldDatabaseAndAddToProject(ref project, geoDatabase);

                        ReadBoringsFromOldDatabaseAndAddToProject(ref project, geoDatabase);

                        ReadSegmentsFromOldDatabaseAndAddToProject(ref project, geoDatabase);
                    }
                    catch (Exception ex)
                    {
                        // Any exception stops the remaining steps, but items already added stay in
                        // the project. The error is logged with a translated prefix and is not
                        // rethrown.
                        string prefix = LocalizationManager.GetTranslatedText(typeof(DSoilModelIO), "OldProjectImportError");
                        LogMessage message = new LogMessage(LogMessageType.Error, typeof(DSoilModelIO), prefix + ex.Message);
                        LogManager.Messages.Add(message);
                    }
                }
            });
        }

        /// <summary>
        /// Adds data read from a DSoilModel 5.2 database to a project
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="project">project to add data to</param>
        public static void AddOldSoilDBToProject(string fileName, DSoilModelProject project)
        {
            // Events are turned off for the soil read and switched back on afterwards, whatever
            // their state was before.
            DataEventPublisher.IsDataEventPublishStopped = true;
            using (GeoDatabase geoDatabase = new GeoDatabase(fileName))
            {
                ReadSoilsFromOldDataBaseAndAddToProject(ref project, geoDatabase);
            }
            DataEventPublisher.IsDataEventPublishStopped = false;
        }

        /// <summary>
        /// Opens a DSoilModel 5.2 database
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <returns>a DSoilModelProject</returns>
        public static object OpenSoilDatabase(string fileName)
        {
            // The log is cleared and its change is published while events are still on, so views
            // drop old messages before the project loads.
            LogManager.Clear();
            DataEventPublisher.DataListModified(LogManager.Messages);
            bool publishEvents = DataEventPublisher.IsDataEventPublishStopped;
            DataEventPublisher.IsDataEventPublishStopped = true;
            var project = new DSoilModelProject();
            using (var dataBase = new SoilModelDatabase())
            {
                // With HandleExceptions set, read errors are collected in ErrorMessages rather
                // than thrown, so every collection is still read and the errors are reported
                // together after Close.
                dataBase.HandleExceptions = true; // we want all errors at the end, not immediately.
                dataBase.Open(fileName);

                project.StressCurves.AddRange(dataBase.ReadStressCurves());
                project.BondStressCurves.AddRange(dataBase.ReadBondStressCurves());
                // Soils must be read before borings, boring lookups and segment borings, because
                // those readers receive project.Soils to resolve references.
                project.Soils = dataBase.ReadSoils();
                project.CPTs.AddRange(dataBase.ReadCPTs());
                project.Borings.AddRange(dataBase.ReadBorings(project.Soils));

                project.SoilProfiles1D.AddRange(dataBase.ReadSoilProfiles1D<SosSoilLayer1D>());
                project.SoilProfiles2D.AddRange(dataBase.ReadSoilProfiles2D());

                project.CptLookup1Ds.AddRange(dataBase.ReadCPTLookup1Ds());
                project.CptLookup2Ds.AddRange(dataBase.ReadCPTLookup2Ds());

                project.BoringLookup1Ds.AddRange(dataBase.ReadBoringLookup1Ds(project.Soils));
                project.BoringLookup2Ds.AddRange(dataBase.ReadBoringLookup2Ds(project.Soils));

                project.Soilprofile1DLookup2Ds.AddRange(dataBase.ReadSoilProfile1DLookup2Ds());

                project.SpecificMechanismPointLocations.AddRange(dataBase.ReadMechanismPointLocations());

                project.SoilSegments.AddRange(dataBase.ReadSoilSegments());
                // These two calls run after ReadSoilSegments. Nothing they return is added to the
                // project here.
                dataBase.ReadSoilSegmentCPTs();
                dataBase.ReadSoilSegmentBorings(project.Soils);

                project.SurfaceLines.AddRange(dataBase.ReadSurfaceLines());

                dataBase.Close();
                // When any read failed, a translated summary error is logged first, then each
                // collected message. The log list is published and a dialog tells the user, but
                // the project is still returned with whatever was read.
                if (dataBase.ErrorMessages.Count > 0)
                {
                    //write errors to log and show the dialog
                    LogManager.Add(new LogMessage(LogMessageType.Error, project,
                        LocalizationManager.GetTranslatedText(project, "ErrorOpeningProject")));
                    foreach (var message in dataBase.ErrorMessages)
                    {
                        LogManager.Add(message);
                    }
                    DataEventPublisher.DataListModified(LogManager.Messages);
                    MessageBox.Show(LocalizationManager.GetTranslatedText(project, "OpenDataBaseErrors"));
                }
            }
            DataEventPublisher.IsDataEventPublishStopped = publishEvents;
            return project;
        }

        /// <summary>
        /// Saves a project to a DSoilModel 5.2 database
        /// </summary>
        /// <param name="fileName">filename</param>
        /// <param name="project">project</param>
        public static void SaveSoilDatabase(string fileName, object project)
        {
            try
            {
                // Any extension is replaced, so "dike.xml" becomes "dike.soil" and "dike" becomes
                // "dike.soil".
                fileName = Path.ChangeExtension(fileName, "soil");

                // Any other object returns without writing. The finally block still sets the event
                // flag to false.
                if (!(project is DSoilModelProject dataBase))
                {
                    return;
                }

                DataEventPublisher.IsDataEventPublishStopped = true;
                using (var db = new SoilModelDatabase())
                {
                    // New creates the file, and each collection is written in turn. Segment CPTs
                    // and segment borings are written from the same SoilSegments list as the
                    // segments themselves.
                    db.New(fileName);
                    db.WriteStressCurves(dataBase.StressCurves);
                    db.WriteBondStressCurves(dataBase.BondStressCurves);
                    db.WriteSoils(dataBase.Soils.Soils);
                    db.WriteCPTs(dataBase.CPTs);
                    db.WriteBorings(dataBase.Borings);
                    db.WriteSoilProfile1Ds(dataBase.SoilProfiles1D);
                    db.WriteSoilProfile2Ds(dataBase.SoilProfiles2D);
                    db.WriteCPTLookup1Ds(dataBase.CptLookup1Ds);
                    db.WriteCPTLookup2Ds(dataBase.CptLookup2Ds);
                    db.WriteBoringLookup1Ds(dataBase.BoringLookup1Ds);
                    db.WriteBoringLookup2Ds(dataBase.BoringLookup2Ds);
                    db.WriteSoilProfile1DLookup2Ds(dataBase.Soilprofile1DLookup2Ds);
                    db.WriteMechanismPointLocations(dataBase.SpecificMechanismPointLocations);
                    db.WriteSurfaceLines(dataBase.SurfaceLines);
                    db.WriteSoilSegments(dataBase.SoilSegments);
                    db.WriteSoilSegmentCPTs(dataBase.SoilSegments);
                    db.WriteSoilSegmentBorings(dataBase.SoilSegments);
                    db.Close();
                }
            }
            catch (Exception e)
            {
                // Save failures are not rethrown. They are shown in a warning box with the
                // exception message inserted into the translated text.
                MessageBox.Show(string.Format(LocalizationManager.GetTranslatedText(typeof(DSoilModelIO), "ErrorSavingProject"), e.Message), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
            finally
            {
                DataEventPublisher.IsDataEventPublishStopped = false;
            }
        }

        /// <summary>
        /// Reads a DSoilModel 5.2 surface line file and adds it to a project
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="project">project</param>
        public static void ReadCsvSurfaceLineFromFileAndAddToProject(string fileName, DSoilModelProject project)
        {
            // Each line read gets a unique name against the lines already in the project before it
            // is added. Importer errors are logged afterwards as warnings prefixed with the file
            // name.
            var importer = new SurfaceLinesImporter();

            foreach (var surfaceline in importer.ReadSurfacesLines(fileName))
            {
                UniqueNameProvider.ProvideUniqueName(project.SurfaceLines, surfaceline);
                project.SurfaceLines.Add(surfaceline);
            }
            foreach (var message in importer.ErrorMessages)
            {
                LogMessage(fileName + " : " + $"{message}", project);
            }
        }

        /// <summary>
        /// Reads a DSoilModel 5.2 characteristicpoints.csv file and adds it to a project
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="project">project</param>
        public static void ReadCsvCharacteristicPointsFromFileAndAddToProject(string fileName, DSoilModelProject project)
        {
            // Read is given the project's surface lines rather than a new list, so characteristic
            // points are applied to lines already present. Only error messages are handled here.
            var importer = new CharacteristicPointsImporter();
            importer.Read(fileName, project.SurfaceLines);

            foreach (var message in importer.ErrorMessages)
            {
                LogMessage(fileName + " : " + $"{message}", project);
            }
        }

        /// <summary>
        /// Reads a DSoilModel 5.2 segments.csv file and adds it to a project
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="project">project</param>
        /// <param name="rejectIncompleteSegments">if true segments are only imported when the have soil profiles referenced</param>
        public static void ReadCsvSegmentsFromFileAndAddToProject(string fileName, DSoilModelProject project, bool rejectIncompleteSegments = true)
        {
            var importer = new SoilSegmentsImporter();

            // Both 1D and 2D profiles are given to the importer so that segments can refer to
            // either kind by name.
            List<SoilProfile> oldProfiles = new List<SoilProfile>();
            oldProfiles.AddRange(project.SoilProfiles1D);
            oldProfiles.AddRange(project.SoilProfiles2D);
            // ToArray reads every segment before any is filtered or added.
            foreach (var segment in importer.ReadSoilSegments(fileName, oldProfiles).ToArray())
            {
                if (rejectIncompleteSegments)
                {
                    // A segment is refused when any of its stochastic profiles has no profile, or
                    // has a profile whose runtime type is exactly SoilProfile rather than a
                    // derived type.
                    if (segment.StochasticSoilModel.StochasticSoilProfiles.Any(p => p.Profile == null || p.Profile.GetType() == typeof(SoilProfile)))
                    {
                        string message = string.Format(LocalizationManager.GetTranslatedText(typeof(DSoilModelIO), "SoilSegmentRefused"), segment.Name);
                        LogManager.Add(new LogMessage(LogMessageType.Warning, project, message));
                        continue; // we don't import segments that are not completely filled
                    }
                }

                UniqueNameProvider.ProvideUniqueName(project.SoilSegments, segment);
                project.SoilSegments.Add(segment);
            }
            foreach (var message in importer.ErrorMessages)
            {
                LogMessage(fileName + " : " + $"{message}", project);
            }
        }

        /// <summary>
        /// Reads a DSoilModel 5.2 damdefinitionproject from file (.xml) and adds it to a project
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="project">project</param>
        public static void ReadDamDefinitionsFromFileAndAddToProject(string fileName, DSoilModelProject project)
        {
            // locationsShpFile only satisfies the ref parameter. The path the overload writes into
            // it is discarded.
            var locationsShpFile = "";
            ReadDamDefinitionsFromFileAndAddToProject(fileName, project, ref locationsShpFile);
        }

        /// <summary>
        /// Reads a DSoilModel 5.2 damdefinitionproject from file (.xml) and adds it to a project
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="project">project</param>
        public static void ReadDamDefinitionsFromFileAndAddToProject(string fileName, DSoilModelProject project, ref string locationsShpFile)
        {
            // doPublish keeps the earlier stopped-flag value so the finally block can put it back.
            bool doPublish = DataEventPublisher.IsDataEventPublishStopped;
            DataEventPublisher.IsDataEventPublishStopped = true;
            try
            {
                string xmlContent;
                using (var sr = new StreamReader(fileName))
                {
                    xmlContent = sr.ReadToEnd();
                }

                var xmlDocument = new XmlDocument();

                // The whole document is lowercased before parsing, so every XPath below uses
                // lowercase element names, attribute names and values. Paths and names read from
                // attributes come back in lowercase too.
                xmlDocument.LoadXml(xmlContent.ToLower());
                // Queries are rooted at the document element's own name, for example
                // "//damproject/datasourcelist/..." for a root named damproject.
                string prefix = "//" + xmlDocument.DocumentElement.Name;

                // location of dbase files
                XmlNode source = xmlDocument.SelectSingleNode(prefix);
                // GetNodeAttribute returns null when the node or the attribute is missing.
                // profile2DMap is therefore null when the root lacks mapsoilprofile2d, and the 2D
                // lookup further down is then skipped.
                string profile2DMap = GetNodeAttribute(source, "mapsoilprofile2d");

                source = xmlDocument.SelectSingleNode(prefix + "/datasourcelist/datasource[@datasourcetype='csvfiles']");
                string csvFileDir = GetNodeAttribute(source, "datalocation");

                source = xmlDocument.SelectSingleNode(prefix + "/datasourcelist/datasource[@datasourcetype='datashapefiles']");
                // A missing datasource node gives "", while a node without datalocation gives
                // null. The same pattern holds for the next three values.
                string shapeFileDir = source != null ? GetNodeAttribute(source, "datalocation") : "";

                source = xmlDocument.SelectSingleNode(prefix + "/datasourcelist/datasource[@datasourcetype='msoilbase']");
                string dbSoilsFile = source != null ? GetNodeAttribute(source, "datalocation") : "";

                // carve file properties
                source = xmlDocument.SelectSingleNode(prefix + "/dataattributes/attribute[@id='segment_id']");
                var shpSegmentFileFilter = source != null ? GetNodeAttribute(source, "datasource") : "";
                var shpFileLayerName = source != null ? GetNodeAttribute(source, "name") : "";

                source = xmlDocument.SelectSingleNode(prefix + "/dataattributes/attribute[@id='location_id']");
                // This path goes back to the caller through the ref parameter. It is "" when no
                // location_id attribute node exists.
                locationsShpFile = source != null ? Path.Combine(shapeFileDir, GetNodeAttribute(source, "datasource")) : "";

                var baseDir = Path.GetDirectoryName(fileName);
                // projectDir ends with a separator so that file names can be appended by plain
                // concatenation. For example "proj" plus "soils.mdb" gives "proj" + separator +
                // "soils.mdb".
                var projectDir = $"{baseDir}{Path.DirectorySeparatorChar}";

                // dbSoilsFile is "" rather than null when the source node is missing; both cases
                // skip this branch.
                if (!string.IsNullOrEmpty(dbSoilsFile))
                {
                    LogManager.Add(new LogMessage(LogMessageType.Info, typeof(DSoilModelProject), "..." + projectDir + dbSoilsFile));
                    using (var genericDataBase = new GeoDatabase(projectDir + dbSoilsFile))
                    {
                        ReadSoilsFromOldDataBaseAndAddToProject(ref project, genericDataBase);
                        genericDataBase.Close();
                    }
                }

                string filename = Path.Combine(projectDir, csvFileDir, "soilprofiles.csv");
                if (File.Exists(filename))
                {
                    LogManager.Add(new LogMessage(LogMessageType.Info, typeof(DSoilModelProject), "..." + filename));
                    project.ReadSoilProfiles1DFromFile(filename);
                }

                filename = Path.Combine(projectDir, csvFileDir, "segments.csv");
                if (File.Exists(filename))
                {
                    LogManager.Add(new LogMessage(LogMessageType.Info, typeof(DSoilModelProject), "..." + filename));
                    // Passing false imports every segment. Incomplete ones are removed further
                    // down, once .sti references have had a chance to resolve to 2D profiles.
                    ReadCsvSegmentsFromFileAndAddToProject(filename, project, false); //imports all! Filtering is done below

                    if (profile2DMap != null)
                    {
                        foreach (var segment in project.SoilSegments)
                        {
                            foreach (var stochasticSoilProfile in segment.StochasticSoilModel.StochasticSoilProfiles)
                            {
                                // Only profiles whose type is exactly SoilProfile are replaced.
                                // Profiles of derived types are left as they are.
                                if (stochasticSoilProfile.Profile != null && stochasticSoilProfile.Profile.GetType() == typeof(SoilProfile))
                                {
                                    string profileName = stochasticSoilProfile.Profile.Name;
                                    // The suffix check is case-insensitive, so "Dike.STI" matches.
                                    // The name is then looked up among existing 2D profiles first,
                                    // and only read from the profile2DMap folder when no match
                                    // exists.
                                    if (profileName.ToLower().EndsWith(".sti"))
                                    {
                                        string filepath = Path.Combine(projectDir, profile2DMap, profileName);
                                        var profile2D = project.SoilProfiles2D.FirstOrDefault(p => p.Name == profileName);
                                        if (profile2D != null)
                                        {
                                            stochasticSoilProfile.Profile = profile2D;
                                            // An already loaded 2D profile with the same name is
                                            // reused, and the file is not read again.
                                            continue;
                                        }
                                        if (File.Exists(filepath))
                                        {
                                            try
                                            {
                                                LogManager.Add(new LogMessage(LogMessageType.Info, typeof(DSoilModelProject), "..." + filepath));
                                                // A null result leaves the placeholder in place, so
                                                // the segment is removed later. It still continues,
                                                // without logging "file not found".
                                                SoilProfile2D sp2D = project.ReadGeometryFromFile(filepath, true);
                                                if(sp2D != null)
                                                {
                                                    stochasticSoilProfile.Profile = sp2D;

                                                    // Every log message whose text ends with the new
                                                    // profile's name is removed, including the info line
                                                    // above whose path ends with that name.
                                                    LogMessage[] messages = LogManager.Messages.Where(m => m.Message.EndsWith(sp2D.Name)).ToArray();
                                                    foreach (LogMessage message in messages)
                                                    {
                                                        LogManager.Messages.Remove(message);
                                                    }
                                                }
                                                continue;
                                            }
                                            catch (Exception e2)
                                            {
                                                LogMessage($"Error reading Geometry from file: {filepath} ({e2.Message})", project);
                                                continue;
                                            }
                                        }

                                        // Reached only when the file does not exist, because both
                                        // the success path and the catch path continue.
                                        LogMessage("file not found :" + filepath, project);
                                    }
                                }
                            }
                        }
                    }

                    //Now remove all segments (carve paths and the like) with 1D profiles.
                    foreach (SoilSegment soilSegment in project.SoilSegments.ToArray())
                    {
                        // A segment with a null profile is removed as well.
                        if (soilSegment.StochasticSoilModel.StochasticSoilProfiles.Any(p => p.Profile == null || p.Profile.GetType() == typeof(SoilProfile)))
                        {
                            project.SoilSegments.Remove(soilSegment);
                            LogMessage(string.Format(LocalizationManager.GetTranslatedText(typeof(DSoilModelIO), "SoilSegmentRefused"), soilSegment.Name), project);
                        }
                    }
                }

                // When shpSegmentFileFilter is empty, Path.Combine gives just the directory. The
                // emptiness check below therefore decides whether a shapefile is read.
                string shapeFile = Path.Combine(projectDir, shapeFileDir, shpSegmentFileFilter);
                if (!string.IsNullOrEmpty(shpSegmentFileFilter))
                {
                    if (File.Exists(shapeFile))
                    {
                        LogManager.Add(new LogMessage(LogMessageType.Info, typeof(DSoilModelProject), "..." + shpSegmentFileFilter));
                        // The layer name from the segment_id attribute is passed as the shapefile
                        // field holding segment names.
                        ReadSegmentShapefileAndAddToProject(shapeFile, project, shpFileLayerName);
                    }
                    else
                    {
                        LogMessage(string.Format(LocalizationManager.GetTranslatedText(typeof(DSoilModelIO), "FileNotFound"),
                            shpSegmentFileFilter), project);
                    }
                }

                filename = Path.Combine(projectDir, csvFileDir, "surfacelines.csv");
                if (File.Exists(filename))
                {
                    LogManager.Add(new LogMessage(LogMessageType.Info, typeof(DSoilModelProject), "..." + filename));
                    ReadCsvSurfaceLineFromFileAndAddToProject(filename, project);
                }

                filename = Path.Combine(projectDir, csvFileDir, "characteristicpoints.csv");
                if (File.Exists(filename))
                {
                    LogManager.Add(new LogMessage(LogMessageType.Info, typeof(DSoilModelProject), "..." + filename));
                    ReadCsvCharacteristicPointsFromFileAndAddToProject(filename, project);
                }
            }
            catch (Exception e)
            {
                // Any failure ends the import at that point, and earlier additions stay. The error
                // is logged as a warning instead of being thrown.
                LogMessage(string.Format(LocalizationManager.GetTranslatedText(typeof(DSoilModelIO), "DamimportError"), e.Message), project);
            }
            finally // always publish, because we don't know if we have managed to alter the project
            {
                // The flag is restored before publishing, and the main lists are always announced,
                // because the project may have been partly changed before a failure.
                DataEventPublisher.IsDataEventPublishStopped = doPublish;
                DataEventPublisher.DataListModified(project.Soils.Soils);
                DataEventPublisher.DataListModified(project.SoilProfiles1D);
                DataEventPublisher.DataListModified(project.SoilProfiles2D);
                DataEventPublisher.DataListModified(project.SoilSegments);
                DataEventPublisher.DataListModified(project.SurfaceLines);
            }
        }

        /// <summary>
        /// Adds segments to a project from a shapefile 
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="project">project</param>
        /// <param name="fieldName">name of the segment field to read from the shapefile</param>
        public static void ReadSegmentShapefileAndAddToProject(string fileName, DSoilModelProject project, string fieldName = "SegmentId")
        {
            Importer importer = new ShapeFileImporter();
            var factory = new SoilSegmentFactory();
            FieldPropertyMap map = new FieldPropertyMap();
            // The shapefile field named fieldName is mapped to the SegmentId property. The factory
            // then builds SoilSegment objects from the imported shapes.
            map.Definitions.Add(new FieldDefinition(fieldName, "SegmentId", true));
            importer.FieldDefinition = map;
            importer.Type = typeof(SoilSegment);
            importer.FileName = fileName;
            
            importer.Factory = factory;
            importer.Import();

            // Shapefile segments are never added themselves. They only replace the points of
            // project segments with a matching name.
            foreach (var segment in factory.SoilSegments)
            {
                var name = segment.Name;
                // A match is the exact name or the name followed by "_" and a suffix. Shape "12"
                // updates "12" and "12_2" but not "123", and shapes with no match are dropped.
                var existingSegments = project.SoilSegments.Where(s => s.Name == name || s.Name.StartsWith(name + "_"));
                foreach (var soilSegment in existingSegments)
                {
                    soilSegment.Points.Clear();
                    soilSegment.Points.AddRange(segment.Points);
                }
            }
        }

        /// <summary>
        /// Reads every soil from the old database into a new list and hands it to the project, then
        /// copies the aquifer flags. An entry for a soil already in the project's dictionary is
        /// overwritten, and a new one is added otherwise.
        /// </summary>
        private static void ReadSoilsFromOldDataBaseAndAddToProject(ref DSoilModelProject project, GeoDatabase geoDatabase)
        {
            var soils = geoDatabase.ReadSoils(new List<Soil>());

            project.AddSoilDataToProject(soils, false);

            foreach (var soil in soils.Soils)
            {
                if (soils.AquiferDictionary.ContainsKey(soil))
                {
                    if (project.Soils.AquiferDictionary.ContainsKey(soil))
                    {
                        project.Soils.AquiferDictionary[soil] = soils.AquiferDictionary[soil];
                    }
                    else
                    {
                        project.Soils.AquiferDictionary.Add(soil,soils.AquiferDictionary[soil]);
                    }
                }
            }
        }

        /// <summary>
        /// Profiles are resolved against the project's soils, so this must run after the soils have
        /// been added. Each profile gets a unique name within SoilProfiles1D before it is added.
        /// </summary>
        private static void ReadSoilProfilesFromOldDatabaseAndAddToProject(ref DSoilModelProject project, GeoDatabase geoDatabase)
        {
            var soilProfiles = geoDatabase.ReadSoilProfiles(project.Soils.Soils);

            foreach (var soilProfile1D in soilProfiles)
            {
                UniqueNameProvider.ProvideUniqueName(project.SoilProfiles1D, soilProfile1D);
                project.SoilProfiles1D.Add(soilProfile1D);
            }
        }

        /// <summary>
        /// Same pattern as the 1D reader, with names made unique within SoilProfiles2D.
        /// </summary>
        private static void ReadSoilProfiles2DFromOldDatabaseAndAddToProject(ref DSoilModelProject project, GeoDatabase geoDatabase)
        {
            var soilProfiles = geoDatabase.ReadSoilProfiles2D(project.Soils.Soils);

            foreach (var soilProfile2D in soilProfiles)
            {
                UniqueNameProvider.ProvideUniqueName(project.SoilProfiles2D, soilProfile2D);
                project.SoilProfiles2D.Add(soilProfile2D);
            }
        }

        /// <summary>
        /// Each CPT is renamed if needed, against the CPTs already present including those added
        /// earlier in this loop, and then added.
        /// </summary>
        private static void ReadCptsFromOldDatabaseAndAddToProject(ref DSoilModelProject project, GeoDatabase geoDatabase)
        {
            foreach (var conePenetrationTestData in geoDatabase.ReadCPTs())
            {
                UniqueNameProvider.ProvideUniqueName(project.CPTs, conePenetrationTestData);
                project.CPTs.Add(conePenetrationTestData);
            }
        }

        private static void ReadBoringsFromOldDatabaseAndAddToProject(ref DSoilModelProject project, GeoDatabase geoDatabase)
        {
            // Borings are read with the project's soil collection so that their layers can refer
            // to the soils already imported.
            foreach (var boring in geoDatabase.ReadBorings(project.Soils))
            {
                UniqueNameProvider.ProvideUniqueName(project.Borings, boring);
                project.Borings.Add(boring);
            }
        }

        private static void ReadSegmentsFromOldDatabaseAndAddToProject(ref DSoilModelProject project, GeoDatabase geoDatabase)
        {
            // Segments are renamed against the existing segment list, so a segment that shares a
            // name with one already present gets a different name.
            foreach (var readSegment in geoDatabase.ReadSegments())
            {
                UniqueNameProvider.ProvideUniqueName(project.SoilSegments, readSegment);
                project.SoilSegments.Add(readSegment);
            }
        }

        /// <summary>
        /// Returns null when either the node or the attribute is absent, and otherwise the
        /// attribute's text, which may be empty.
        /// </summary>
        private static string GetNodeAttribute(XmlNode node, string attribute)
        {
            if (node != null)
            {
                var attr = node.Attributes[attribute];
                if (attr == null)
                {
                    return null;
                }

                return attr.Value;
            }

            return null;
        }

        /// <summary>
        /// Publishing is switched on just long enough to add the warning, so it appears even during
        /// a suppressed import. The earlier flag value is then restored.
        /// </summary>
        private static void LogMessage(string message, object source)
        {
            var dopublish = DataEventPublisher.IsDataEventPublishStopped;
            DataEventPublisher.IsDataEventPublishStopped = false;
            LogManager.Add(new LogMessage(LogMessageType.Warning, source, message));
            DataEventPublisher.IsDataEventPublishStopped = dopublish;
        }
    }
}
