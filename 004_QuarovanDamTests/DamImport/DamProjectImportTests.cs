/*
 * Builds a small data set in a temporary folder before each test: csv files, two shape files and a
 * serialized .defx container that names them by relative paths. ImportAndSave then runs the import
 * and saves the project and its log, as the new project command does. The tests check four things:
 * the saved project as read back from disk, errors logged for missing or broken files, an empty
 * project when the csv folder is gone, and the conversion of relative soil profiles to absolute
 * ones. All tests share the one folder, which is rebuilt in SetUp and deleted in TearDown.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Logging;
using DataAttribute = Quarovan.Dam.Data.DataPlugins.Configuration.DataAttribute;

namespace Quarovan.Dam.Tests.DamImport
{
    /// <summary>
    /// File > New: a data set (csv files, shape files and the .defx naming them) imported into a
    /// project, which is saved as .damx with its log, as the new project command does.
    /// </summary>
    [TestFixture]
    public class DamProjectImportTests
    {
        /// <summary>
        /// A fixed name under the temp path, not a unique one, so it can still hold files from an
        /// earlier run that stopped before TearDown.
        /// </summary>
        private string folder;
        /// <summary>
        /// ImportAndSave takes the project name from this path by swapping the extension, so
        /// dike.defx gives dike.damx, the file the tests look for and reopen.
        /// </summary>
        private string defxFile;

        [SetUp]
        public void SetUp()
        {
            // A leftover folder is removed so that files from an earlier run, such as a deleted
            // segments.csv or a stale log, cannot affect this one.
            folder = Path.Combine(Path.GetTempPath(), "DamImportTest");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            // These folder names match the DataLocation values .\csv\ and .\shapes given to the
            // container below; they are resolved against the defx folder that ImportAndSave passes
            // to Import.
            var csvFolder = Directory.CreateDirectory(Path.Combine(folder, "csv")).FullName;
            var shapeFolder = Directory.CreateDirectory(Path.Combine(folder, "shapes")).FullName;
            // LOC2 leaves head_pl3, ophoogmateriaaldijk and PenetrationLength empty, which the
            // first test expects to come through as a null HeadPl3. The geo_x and geo_y here
            // differ from the shape file points, so the test can tell which source set the places.
            File.WriteAllLines(Path.Combine(csvFolder, "locations.csv"), new[]
            {
                "location_id;surfaceline_id;segment_id;geo_x;geo_y;polderlevel;head_pl3;dempingsfactor_pl3;ophoogmateriaaldijk;PenetrationLength",
                "LOC1;D1;1;10.5;20.25;-0.5;0.8;0.31;klei;1.5",
                "LOC2;D1;2;110;220;-0.75;;0.2;;"
            });
            // The surface line and its characteristic points have decimal commas (the first
            // commit's CsvImporterTest data): 99 values after the fifth column, so 33 points, 13 of them characteristic.
            File.WriteAllLines(Path.Combine(csvFolder, "surfacelines.csv"), new[]
            {
                "Profielnaam;Geologischprofiel;X_GridPoint;Y_GridPoint;ScenarioClusterID;X1;Y1;Z1;.....;Xn;Yn;Zn;(Profiel)",
                "D1;;63,310;0,000;1;0,000;0,000;0,680;21,110;0,000;1,120;31,600;0,000;1,300;31,730;0,000;1,610;32,210;0,000;1,670;35,580;0,000;1,580;40,480;0,000;1,940;47,860;0,000;3,790;50,110;0,000;4,460;51,750;0,000;4,662;52,630;0,000;4,770;54,250;0,000;4,690;55,170;0,000;4,460;58,850;0,000;2,980;60,290;0,000;2,460;63,310;0,000;1,360;67,900;0,000;1,070;69,410;0,000;0,600;69,800;0,000;0,480;70,530;0,000;0,000;70,820;0,000;-0,190;71,550;0,000;-0,600;72,370;0,000;-1,060;72,380;0,000;-1,170;72,550;0,000;-1,460;73,860;0,000;-1,390;73,990;0,000;-1,0;74,570;0,000;-0,840;74,970;0,000;-0,600;76,170;0,000;0,110;86,660;0,000;0,270;103,280;0,000;0,220;117,940;0,000;0,120"
            });
            // The Teen dijk binnenwaarts triple 63,31;0;1,36 is the point that the tests read as
            // DikeToeAtPolder, and it equals a point of the D1 surface line.
            File.WriteAllLines(Path.Combine(csvFolder, "characteristicpoints.csv"), new[]
            {
                "Profielnaam;X_Maaiveld binnenwaarts;Y_Maaiveld binnenwaarts;Z_Maaiveld binnenwaarts;X_Insteek sloot polderzijde;Y_Insteek sloot polderzijde;Z_Insteek sloot polderzijde;X_Slootbodem polderzijde;Y_Slootbodem polderzijde;Z_Slootbodem polderzijde;X_Slootbodem dijkzijde;Y_Slootbodem dijkzijde;Z_Slootbodem dijkzijde;X_Insteek sloot dijkzijde;Y_Insteek_sloot dijkzijde;Z_Insteek sloot dijkzijde;X_Teen dijk binnenwaarts;Y_Teen dijk binnenwaarts;Z_Teen dijk binnenwaarts;X_Kruin binnenberm;Y_Kruin binnenberm;Z_Kruin binnenberm;X_Insteek binnenberm;Y_Insteek binnenberm;Z_Insteek binnenberm;X_Kruin binnentalud;Y_Kruin binnentalud;Z_Kruin binnentalud;X_Verkeersbelasting kant binnenwaarts;Y_Verkeersbelasting kant binnenwaarts;Z_Verkeersbelasting kant binnenwaarts;X_Verkeersbelasting kant buitenwaarts;Y_Verkeersbelasting kant buitenwaarts;Z_Verkeersbelasting kant buitenwaarts;X_Kruin buitentalud;Y_Kruin buitentalud;Z_Kruin buitentalud;X_Insteek buitenberm;Y_Insteek buitenberm;Z_Insteek buitenberm;X_Kruin buitenberm;Y_Kruin buitenberm;Z_Kruin buitenberm;X_Teen dijk buitenwaarts;Y_Teen dijk buitenwaarts;Z_Teen dijk buitenwaarts;X_Maaiveld buitenwaarts;Y_Maaiveld buitenwaarts;Z_Maaiveld buitenwaarts;Volgnummer",
                "D1;117,94;0;0,12;-1;-1;-1;73,99;0;-1,0;72,55;0;-1,46;67,9;0;1,07;63,31;0;1,36;-1;-1;-1;-1;-1;-1;55,17;0;4,46;54,25;0;4,69;51,75;0;4,662;50,11;0;4,46;40,48;0;1,94;32,21;0;1,67;31,6;0;1,3;0;0;0,68;1"
            });
            // Top levels are given per layer, from top down. 1DP1 has three layers, so the tests
            // expect three layers and three absolute tops.
            File.WriteAllLines(Path.Combine(csvFolder, "soilprofiles.csv"), new[]
            {
                "soilprofile_id;top_level;soil_name;soiltype",
                "1DP1;10;klei;clay", "1DP1;-0.6;veen;peat", "1DP1;-5;zand;sand",
                "1DP2;10;klei;clay", "1DP2;-2.4;zand;sand"
            });
            // Segment 1 has 1DP1 at 80 and 1DP2 at 20 for stability, plus 1DP2 at 100 for piping.
            // Segment 2 has only 1DP2, so after conversion 1DP2 is needed for both locations.
            File.WriteAllLines(Path.Combine(csvFolder, "segments.csv"), new[]
            {
                "segment_id;soilprofile_id;probability;calculation_type",
                "1;1DP1;80;Stability", "1;1DP2;20;Stability", "1;1DP2;100;Piping", "2;1DP2;100;Stability"
            });
            // LOC1 has two scenarios and LOC2 one. water_height is later read as RiverLevel and
            // safety_factor_stability_inner_slope as RequiredSafetyFactorStabilityInnerSlope, e.g.
            // 2.5 and 1.3 for LOC1 scenario 2.
            File.WriteAllLines(Path.Combine(csvFolder, "scenarios.csv"), new[]
            {
                "location_id;location_scenario_id;water_height;dike_table_height;safety_factor_stability_inner_slope;safety_factor_piping",
                "LOC1;1;1.14;4.6;1.17;1.2", "LOC1;2;2.5;4.6;1.3;1.2", "LOC2;1;3;5;1.1;1.0"
            });

            // The places of the locations (by their LOCID field) and a traffic load per area:
            // two squares without location field, matched to the locations that lie in them.
            Shapefile.WriteAllFeatures(new[]
            {
                new Feature(new Point(1000, 2000), new AttributesTable { { "LOCID", "LOC1" } }),
                new Feature(new Point(1100, 2000), new AttributesTable { { "LOCID", "loc2" } })
            }, Path.Combine(shapeFolder, "locations.shp"));
            // The squares share the edge x = 1050, but the points at x = 1000 and x = 1100 lie
            // well inside one square each, so each location matches exactly one load.
            Shapefile.WriteAllFeatures(new[]
            {
                new Feature(Square(950, 1950, 100), new AttributesTable { { "LOAD", 13.0 } }),
                new Feature(Square(1050, 1950, 100), new AttributesTable { { "LOAD", 8.5 } })
            }, Path.Combine(shapeFolder, "traffic.shp"));

            // The projection text is carried into the project data; the first test checks it after
            // reopening the saved file.
            var container = new DataSourceContainer { DataSourceEsriProjection = "PROJCS[\"RD_New\"]" };
            container.DataSourceList.Add(new DataSource { DataSourceType = DataSourceType.CSVFile, DataLocation = @".\csv\" });
            // The same shapes folder is listed twice, once as the Location type for the places and
            // once as the ShapeFile type for the area attributes.
            container.DataSourceList.Add(new DataSource { DataSourceType = DataSourceType.Location, DataLocation = @".\shapes" });
            container.DataSourceList.Add(new DataSource { DataSourceType = DataSourceType.ShapeFile, DataLocation = @".\shapes" });
            // Maps the location_id attribute to the LOCID field of locations.shp. This is how a
            // shape feature is tied to a csv location, with "loc2" still reaching LOC2.
            container.Add(new DataAttribute { AttributeId = "location_id", AttributeName = "LOCID", DataSource = "locations.shp" });
            // Fills each location's TrafficLoad from the LOAD field of the square it lies in.
            container.Add(new DataAttribute { AttributeId = "TrafficLoad", AttributeName = "LOAD", DataSource = "traffic.shp" });
            defxFile = Path.Combine(folder, "dike.defx");
            DataSourceContainer.Serialize(container, defxFile);
            // Clearing the global log makes the count check in the missing-files test hold: only
            // this test's messages are in it.
            LogManager.Clear();
        }

        [TearDown]
        public void TearDown()
        {
            // Removes the .damx, the log file and the data set together.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Returns an axis-aligned square with its lower-left corner at (x, y). The ring repeats
        /// its first coordinate at the end, because a LinearRing must be closed.
        /// </summary>
        private static Polygon Square(double x, double y, double size)
        {
            return new Polygon(new LinearRing(new[]
            {
                new Coordinate(x, y), new Coordinate(x, y + size), new Coordinate(x + size, y + size),
                new Coordinate(x + size, y), new Coordinate(x, y)
            }));
        }

        /// <summary>
        /// What the new project command does after the dialog: import, save the project and its log.
        /// </summary>
        private DamProject ImportAndSave()
        {
            var damProject = new DamProject { ProjectFileName = Path.ChangeExtension(defxFile, ".damx") };
            var container = DataSourceContainer.Deserialize(defxFile);
            // The folder of the defx is the base for the relative data locations, so csv and
            // shapes are found next to dike.defx.
            damProject.Import(Path.GetDirectoryName(defxFile), container, DamProjectType.Design, null);
            damProject.SaveXMLProject(damProject.ProjectFileName, damProject);
            // The log is written next to the project file; for dike.damx the missing-files test
            // reads it back as dike.log.txt.
            damProject.SaveCalculationLogToTextFile(damProject.DamProjectData.CalculationMessages, damProject.ProjectFileName);
            return damProject;
        }

        [Test]
        public void NewProjectFromDataSet_HasTheLocationsSurfaceLinesProfilesAndScenarios()
        {
            using (var damProject = ImportAndSave())
            {
                // No soil database in the data set: the three soils klei, veen and zand of the
                // profiles are made as they are named, with a warning each, and nothing else is wrong.
                var problems = damProject.DamProjectData.CalculationMessages.Where(m => m.MessageType >= LogMessageType.Warning).ToList();
                // The joined message texts are the failure text, so a failing count shows which
                // problems were logged.
                Assert.AreEqual(3, problems.Count, string.Join("\n", problems.Select(m => m.Message)));
                Assert.AreEqual(new[] { "klei", "veen", "zand" }, damProject.DamProjectData.Dike.DamSoils.Select(s => s.Name).ToArray());
                Assert.IsTrue(File.Exists(Path.Combine(folder, "dike.damx")));

                // A fresh project reads the saved file, so the checks below cover what survives
                // saving, not only the imported objects in memory.
                using (var reopened = new DamProject())
                {
                    reopened.OpenXMLProject(Path.Combine(folder, "dike.damx"));
                    var data = reopened.DamProjectData;
                    Assert.AreEqual("PROJCS[\"RD_New\"]", data.DataSourceEsriProjection);
                    var dike = data.Dike;
                    Assert.AreEqual(new[] { "LOC1", "LOC2" }, dike.Locations.Select(l => l.Name).ToArray());
                    var loc1 = dike.Locations[0];
                    var loc2 = dike.Locations[1];
                    // Places from the location shape file (loc2 matched without case), not the csv.
                    Assert.AreEqual(new[] { 1000.0, 2000.0, 1100.0, 2000.0 }, new[] { loc1.XRd, loc1.YRd, loc2.XRd, loc2.YRd });
                    Assert.AreEqual(-0.5, loc1.PolderLevel);
                    Assert.AreEqual(0.8, loc1.HeadPl3);
                    Assert.IsNull(loc2.HeadPl3);
                    Assert.AreEqual(0.31, loc1.DampingFactorPL3);
                    Assert.AreEqual("klei", loc1.DikeEmbankmentMaterial);
                    // A column named after a location parameter sets it.
                    Assert.AreEqual(1.5, loc1.PenetrationLength);
                    // (1000, 2000) lies in the square from (950, 1950) with load 13, (1100, 2000)
                    // in the one from (1050, 1950) with load 8.5.
                    Assert.AreEqual(13.0, loc1.TrafficLoad);
                    Assert.AreEqual(8.5, loc2.TrafficLoad);
                    // No detrimentfactor column: the default.
                    Assert.AreEqual(0.95, loc1.DetrimentFactor);

                    // LOC1 and LOC2 both name D1 in the csv, and only one surface line results.
                    Assert.AreEqual(1, dike.SurfaceLines2.Count);
                    Assert.AreSame(dike.SurfaceLines2[0], loc1.SurfaceLine2);
                    Assert.AreEqual(33, dike.SurfaceLines2[0].Geometry.Points.Count);
                    var toe = dike.SurfaceLines2[0].CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                    Assert.AreEqual(63.31, toe.X, 1e-9);
                    Assert.AreEqual(1.36, toe.Z, 1e-9);

                    // Profiles and segments come in the order of the csv rows.
                    Assert.AreEqual(new[] { "1DP1", "1DP2" }, dike.SoilProfiles.Select(p => p.Name).ToArray());
                    Assert.AreEqual(3, dike.SoilProfiles[0].Layers.Count);
                    Assert.AreEqual(new[] { "1", "2" }, data.WaterBoard.Segments.Select(s => s.Name).ToArray());
                    Assert.AreEqual("1", loc1.Segment.Name);
                    // The probabilities are looked up per failure mechanism, so 1DP2 being in
                    // segment 1 for stability (20) does not affect the piping value of 100.
                    Assert.AreEqual(80, loc1.Segment.GetSoilProfileProbability(dike.SoilProfiles[0], FailureMechanismSystemType.Stability));
                    Assert.AreEqual(100, loc1.Segment.GetSoilProfileProbability(dike.SoilProfiles[1], FailureMechanismSystemType.Piping));

                    // Scenario IDs are kept as the csv text, not as numbers.
                    Assert.AreEqual(new[] { "1", "2" }, loc1.Scenarios.Select(s => s.LocationScenarioID).ToArray());
                    Assert.AreEqual(2.5, loc1.Scenarios[1].RiverLevel);
                    Assert.AreEqual(1.3, loc1.Scenarios[1].RequiredSafetyFactorStabilityInnerSlope);
                    Assert.AreEqual(1, loc2.Scenarios.Count);
                    Assert.AreEqual(3.0, loc2.Scenarios[0].RiverLevel);
                }
            }
        }

        /// <summary>
        /// Missing and wrong files do not stop the import: they are in the project's log, and
        /// what can be read is imported.
        /// </summary>
        [Test]
        public void NewProjectWithMissingOrWrongFiles_ReportsThemInTheLog()
        {
            // These edits give one case for each kind of error or warning asserted below: a
            // missing csv, a missing shape, a scenario value "high" that is not a number, a
            // scenario for the unknown location LOC9, and a database file that is plain text.
            File.Delete(Path.Combine(folder, "csv", "segments.csv"));
            File.Delete(Path.Combine(folder, "shapes", "traffic.shp"));
            File.WriteAllLines(Path.Combine(folder, "csv", "scenarios.csv"), new[] { "location_id;location_scenario_id;water_height", "LOC1;1;high", "LOC9;1;2" });
            File.WriteAllText(Path.Combine(folder, "csv", "soilmaterials.mdb"), "no database");

            using (var damProject = ImportAndSave())
            {
                var messages = damProject.DamProjectData.CalculationMessages;
                // Each missing or unreadable file is logged as an Error that contains its file
                // name.
                Assert.IsTrue(messages.Any(m => m.MessageType == LogMessageType.Error && m.Message.Contains("segments.csv")));
                Assert.IsTrue(messages.Any(m => m.MessageType == LogMessageType.Error && m.Message.Contains("traffic.shp")));
                Assert.IsTrue(messages.Any(m => m.MessageType == LogMessageType.Error && m.Message.Contains("soilmaterials.mdb")));
                Assert.IsTrue(messages.Any(m => m.MessageType == LogMessageType.Warning && m.Message.Contains("location 'LOC1'")));
                Assert.IsTrue(messages.Any(m => m.MessageType == LogMessageType.Warning && m.Message.Contains("LOC9")));
                // Without segments the locations are there, without segment (warned about).
                Assert.AreEqual(2, damProject.DamProjectData.Dike.Locations.Count);
                Assert.IsNull(damProject.DamProjectData.Dike.Locations[0].Segment);
                // The only scenario row for LOC1 has the unreadable water height, so LOC1 ends up
                // with no scenarios.
                Assert.AreEqual(0, damProject.DamProjectData.Dike.Locations[0].Scenarios.Count);
                // The project's log holds the same number of messages as the global log, which
                // depends on SetUp having cleared the global log.
                Assert.AreEqual(messages.Count, LogManager.Messages.Count);

                var log = File.ReadAllText(Path.Combine(folder, "dike.log.txt"));
                StringAssert.Contains("segments.csv", log);
                StringAssert.Contains("traffic.shp", log);
            }
        }

        [Test]
        public void NewProjectWithoutCsvFolder_IsEmptyWithAFatalMessage()
        {
            // Without the csv folder nothing defines the locations, so the first message is fatal
            // and the dike stays empty; ImportAndSave still saves.
            Directory.Delete(Path.Combine(folder, "csv"), true);
            using (var damProject = ImportAndSave())
            {
                Assert.AreEqual(LogMessageType.FatalError, damProject.DamProjectData.CalculationMessages[0].MessageType);
                Assert.AreEqual(0, damProject.DamProjectData.Dike.Locations.Count);
            }
        }

        /// <summary>
        /// Profiles given relative to the dike toe at the polder (Z 1.36 on D1) become absolute
        /// per location: layer tops 10, -0.6 and -5 of 1DP1 become 11.36, 0.76 and -3.64.
        /// </summary>
        [Test]
        public void RelativeProfiles_BecomeAbsoluteAtTheReferencePoint()
        {
            using (var damProject = ImportAndSave())
            {
                var dike = damProject.DamProjectData.Dike;
                // Replaces each relative profile with an absolute copy per location that uses it,
                // shifted by the Z of that location's DikeToeAtPolder point.
                DikePostProcessRelativeProfiles.CreateAbsoluteProfiles(dike, CharacteristicPointType.DikeToeAtPolder);

                var loc1 = dike.Locations[0];
                // The first stability entry of segment 1 was 1DP1; the copy made for LOC1 is named
                // after both the profile and the location.
                var profile = loc1.Segment.GetSoilProfileProbabilities(FailureMechanismSystemType.Stability)[0].SoilProfile;
                Assert.AreEqual("1DP1_LOC1", profile.Name);
                // Tops are rounded to 6 decimals because adding 1.36 in doubles does not give
                // exact decimals, e.g. -5 + 1.36 may not equal -3.64 exactly.
                Assert.AreEqual(new[] { 11.36, 0.76, -3.64 }, profile.Layers.Select(l => System.Math.Round(l.TopLevel, 6)).ToArray());
                // The copy keeps the probability of the profile it replaced.
                Assert.AreEqual(80, loc1.Segment.GetSoilProfileProbability(profile, FailureMechanismSystemType.Stability));
                // 1DP1 (LOC1) and 1DP2 (LOC1 and LOC2) as absolute copies; the relative ones are gone.
                Assert.AreEqual(new[] { "1DP1_LOC1", "1DP2_LOC1", "1DP2_LOC2" }, dike.SoilProfiles.Select(p => p.Name).OrderBy(n => n).ToArray());
            }
        }
    }
}
