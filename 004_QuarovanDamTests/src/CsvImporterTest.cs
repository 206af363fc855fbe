/*
 * Runs ImportDirector.Construct against a folder of semicolon-separated CSV files and a copied
 * soilmaterials.mdb, then checks the resulting waterboard's dikes, segments, locations, soil
 * profiles and surface lines, or the messages collected in LogManager. Before every test, Setup
 * rebuilds a temporary import folder with one consistent data set: location LOC1 on surface line
 * D1 in segment 1, two 1D soil profiles and two segments. Single tests then delete or rewrite one
 * file before importing, to cover a missing folder, incomplete columns, 2D geometries and an
 * optional detriment factor. The fixture teardown removes the folder again.
 */
using System;
using System.IO;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.Logging;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Tests share one import folder on disk, so they depend on Setup rewriting it before each one
    /// and cannot run side by side in parallel against the same working directory.
    /// </summary>
    [TestFixture]
    public class CsvImporterTest
    {
        /// <summary>
        /// Source folder under the working directory that holds the prepared soilmaterials.mdb; it
        /// is only read, never written.
        /// </summary>
        private string dataFolder;
        /// <summary>
        /// Scratch folder that ImportDirector.Construct reads from; every file in it is produced by
        /// Setup or by the test itself.
        /// </summary>
        private string importFolder;

        [TestFixtureSetUp]
        public void FixtureSetup()
        {
            // Both paths hang off the current directory, so the TestData folder must sit next to
            // the test run's working directory.
            dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "TestData\\");
            importFolder = Path.Combine(Directory.GetCurrentDirectory(), "TmpImportFiles");
            Directory.CreateDirectory(importFolder);
        }

        /// <summary>
        /// Runs before each test: deleting the whole folder first drops files that an earlier test
        /// replaced or added, so every test starts from the same baseline set.
        /// </summary>
        [SetUp]
        public void Setup()
        {
            // The folder can be missing here only if something removed it after FixtureSetup
            // created it; Directory.Delete would throw on a missing folder, hence the check.
            if (Directory.Exists(importFolder))
            {
                Directory.Delete(importFolder, true);
            }
            Directory.CreateDirectory(importFolder);
            // you will need to have a soilmaterials.mdb in this folder
            File.Copy(Path.Combine(dataFolder,"HoekscheWaardCsv\\soilmaterials.mdb"), Path.Combine(importFolder, "soilmaterials.mdb"));

            // create the characteristic points csv
            CreateCharacteristicPointsFile();

            // create the locations csv 
            CreateLocationsFile();

            // create the 1D profiles csv 
            CreateSegmentsFor1DProfilesFile();

            // create the surfacelines csv 
            CreateSurfaceLinesFiles();

            // create the soilprofile csv
            CreateSoilProfilesFile();

            // create the scenario csv
            CreateScenarios();
        }

        /// <summary>
        /// Writes two 1D profiles, 1DP1 and 1DP2, each as six layers given by their top level in
        /// descending order; the names are what segments.csv refers to in its soilprofile_id
        /// column.
        /// </summary>
        private void CreateSoilProfilesFile()
        {
            using (var writer = File.CreateText(importFolder + @"\soilprofiles.csv"))
            {
                writer.WriteLine("soilprofile_id;top_level;soil_name;soiltype");
                // Layer tops run 10, -0.6, -1.8, -2.8, -4, -5 for 1DP1, so each layer reaches down
                // to the top of the next one.
                writer.WriteLine("1DP1;10;HW-OBO;zand");                        
                writer.WriteLine("1DP1;-0.6;HW-DUN;veen");                        
                writer.WriteLine("1DP1;-1.8;HW-DUOzand;veen");                    
                writer.WriteLine("1DP1;-2.8;HW-HVN;zand");                        
                writer.WriteLine("1DP1;-4;HW-HVN;zand");                          
                writer.WriteLine("1DP1;-5;Alg-zand (0-30);zand");                
                writer.WriteLine("1DP2;10;HW-OBO;zand");                       
                writer.WriteLine("1DP2;-0.7;HW-DUN;veen");                
                writer.WriteLine("1DP2;-1.5;HW-DUOzand;veen");        
                writer.WriteLine("1DP2;-2.4;HW-HVN;zand");            
                writer.WriteLine("1DP2;-4.3;HW-HVN;zand");            
                writer.WriteLine("1DP2;-5.3;Alg-zand (0-30);zand");
            }
        }

        /// <summary>
        /// One scenario row for LOC1, linked by location_id to the row in locations.csv.
        /// </summary>
        private void CreateScenarios()
        {
            using (var writer = File.CreateText(importFolder + @"\scenarios.csv"))
            {
                writer.WriteLine("location_id;location_scenario_id;water_height;dike_table_height;safety_factor_stability_inner_slope;safety_factor_piping;water_height_decimerings_hoogte;max_waterheight");
                writer.WriteLine("LOC1;1;1.14;4.6;1.17;1.2;0.4;4");
            }
        }

        /// <summary>
        /// Writes the geometry of surface line D1, whose name matches the Profielnaam in
        /// characteristicpoints.csv and the surfaceline_id in locations.csv.
        /// </summary>
        private void CreateSurfaceLinesFiles()
        {
            using (var writer = File.CreateText(importFolder + @"\surfacelines.csv"))
            {
                // The header lists the point columns generically as X1;Y1;Z1 up to Xn;Yn;Zn, so
                // the data row may carry any number of X;Y;Z triplets after the fixed columns.
                writer.WriteLine("Profielnaam;Geologischprofiel;X_GridPoint;Y_GridPoint;ScenarioClusterID;X1;Y1;Z1;.....;Xn;Yn;Zn;(Profiel)");
                // Unlike locations.csv, this file uses a decimal comma. After name, empty
                // Geologischprofiel, grid point 63,310/0,000 and cluster 1 come the points from X
                // 0,000 (Z 0,680) to X 117,940 (Z 0,120), all with Y 0.
                writer.WriteLine("D1;;63,310;0,000;1;0,000;0,000;0,680;21,110;0,000;1,120;31,600;0,000;1,300;31,730;0,000;1,610;32,210;0,000;1,670;35,580;0,000;1,580;40,480;0,000;1,940;47,860;0,000;3,790;50,110;0,000;4,460;51,750;0,000;4,662;52,630;0,000;4,770;54,250;0,000;4,690;55,170;0,000;4,460;58,850;0,000;2,980;60,290;0,000;2,460;63,310;0,000;1,360;67,900;0,000;1,070;69,410;0,000;0,600;69,800;0,000;0,480;70,530;0,000;0,000;70,820;0,000;-0,190;71,550;0,000;-0,600;72,370;0,000;-1,060;72,380;0,000;-1,170;72,550;0,000;-1,460;73,860;0,000;-1,390;73,990;0,000;-1,0;74,570;0,000;-0,840;74,970;0,000;-0,600;76,170;0,000;0,110;86,660;0,000;0,270;103,280;0,000;0,220;117,940;0,000;0,120");
            }
        }

        /// <summary>
        /// Links soil profiles to segments with a probability per calculation type. Segment 1 gets
        /// 1DP1 at 80 and 1DP2 at 20 for Stability, plus 1DP2 at 100 for Piping; segment 2 gets
        /// 1DP2 for Stability and 1DP1 for Piping, each at 100.
        /// </summary>
        private void CreateSegmentsFor1DProfilesFile()
        {
            using (var writer = File.CreateText(importFolder + @"\segments.csv"))
            {
                writer.WriteLine("segment_id;soilprofile_id;probability;calculation_type");
                writer.WriteLine("1;1DP1;80;Stability");
                writer.WriteLine("1;1DP2;20;Stability");
                writer.WriteLine("1;1DP2;100;Piping");
                writer.WriteLine("2;1DP2;100;Stability");
                writer.WriteLine("2;1DP1;100;Piping");
            }
        }

        /// <summary>
        /// One complete location row whose values the 1D import test checks field by field.
        /// </summary>
        private void CreateLocationsFile()
        {
            using (var writer = File.CreateText(importFolder + @"\locations.csv"))
            {
                writer.WriteLine("location_id;surfaceline_id;segment_id;geo_x;geo_y;x_soilgeometry2D_origin;Pl1_id;polderlevel;head_pl2;head_pl3;grass_quality;direction;ophoogmateriaaldijk;ophoogmateriaalberm;dempingsfactor_pl3;dempingsfactor_pl4;Sheetpile_x;Sheetpile_y;Sheetpile_z;Sheetpile_length;use_original_plline_assignments");
                // Decimal points here, not commas. The row has no detrimentfactor column, which
                // TestDefaultValueDetrimentFactorForLocation relies on.
                writer.WriteLine("LOC1;D1;1;414.950;91.850;14.0;PL1A;0.1;4.0;3.0;4.3;1.0;ophoogmateriaaldijk;ophoogmateriaalberm;0.31;0.41;432.1;0.0;654.3;22.0;true");
            }
        }

        /// <summary>
        /// Characteristic points for D1: sixteen X;Y;Z triplets followed by Volgnummer.
        /// </summary>
        private void CreateCharacteristicPointsFile()
        {
            // create a new characteristicpoints.csv
            using (var writer = File.CreateText(importFolder + @"\characteristicpoints.csv"))
            {
                writer.WriteLine("Profielnaam;X_Maaiveld binnenwaarts;Y_Maaiveld binnenwaarts;Z_Maaiveld binnenwaarts;X_Insteek sloot polderzijde;Y_Insteek sloot polderzijde;Z_Insteek sloot polderzijde;X_Slootbodem polderzijde;Y_Slootbodem polderzijde;Z_Slootbodem polderzijde;X_Slootbodem dijkzijde;Y_Slootbodem dijkzijde;Z_Slootbodem dijkzijde;X_Insteek sloot dijkzijde;Y_Insteek_sloot dijkzijde;Z_Insteek sloot dijkzijde;X_Teen dijk binnenwaarts;Y_Teen dijk binnenwaarts;Z_Teen dijk binnenwaarts;X_Kruin binnenberm;Y_Kruin binnenberm;Z_Kruin binnenberm;X_Insteek binnenberm;Y_Insteek binnenberm;Z_Insteek binnenberm;X_Kruin binnentalud;Y_Kruin binnentalud;Z_Kruin binnentalud;X_Verkeersbelasting kant binnenwaarts;Y_Verkeersbelasting kant binnenwaarts;Z_Verkeersbelasting kant binnenwaarts;X_Verkeersbelasting kant buitenwaarts;Y_Verkeersbelasting kant buitenwaarts;Z_Verkeersbelasting kant buitenwaarts;X_Kruin buitentalud;Y_Kruin buitentalud;Z_Kruin buitentalud;X_Insteek buitenberm;Y_Insteek buitenberm;Z_Insteek buitenberm;X_Kruin buitenberm;Y_Kruin buitenberm;Z_Kruin buitenberm;X_Teen dijk buitenwaarts;Y_Teen dijk buitenwaarts;Z_Teen dijk buitenwaarts;X_Maaiveld buitenwaarts;Y_Maaiveld buitenwaarts;Z_Maaiveld buitenwaarts;Volgnummer");
                // Every real triplet matches a point of D1 in surfacelines.csv, e.g. 73,99/-1,0
                // and 54,25/4,69. Three triplets are -1;-1;-1 (Insteek sloot polderzijde, Kruin
                // binnenberm, Insteek binnenberm).
                writer.WriteLine("D1;117,94;0;0,12;-1;-1;-1;73,99;0;-1,0;72,55;0;-1,46;67,9;0;1,07;63,31;0;1,36;-1;-1;-1;-1;-1;-1;55,17;0;4,46;54,25;0;4,69;51,75;0;4,662;50,11;0;4,46;40,48;0;1,94;32,21;0;1,67;31,6;0;1,3;0;0;0,68;1");
            }
        }

        /// <summary>
        /// Expects exactly one log entry, so the count relies on LogManager.Messages holding
        /// nothing from earlier tests at this point.
        /// </summary>
        [Test]
        public void CvsImporter_ImportFromNonExistingDirectory_AddsMessageWithFatalErrorType()
        {
            var dike = ImportDirector.Construct(@"C:\SomeNoneExistingDirectory");

            // assert
            Assert.AreEqual(1, LogManager.Messages.Count);
            Assert.AreEqual(LogMessageType.FatalError, LogManager.Messages[0].MessageType);
        }

        /// <summary>
        /// The replacement locations.csv lacks columns such as x_soilgeometry2D_origin and the
        /// sheet pile fields, and its segment_id is "ok" while segments.csv only defines 1 and 2.
        /// </summary>
        [Test]
        public void CvsImporter_ImportWithIncompleteLocationTable_AddsMessageWithWarning()
        {
            // locations have missing fields
            File.Delete(importFolder + @"\locations.csv");
            using (var writer = File.CreateText(importFolder + @"\locations.csv"))
            {
                writer.WriteLine("location_id;surfaceline_id;segment_id;geo_x;geo_y;polderlevel;head_pl2;head_pl3;grass_quality;direction");
                writer.WriteLine("LOC1;D1;ok;414.950;91.850;0.1;4.0;3.0;4.3;1.0");
            }

            // import
            var dikes = ImportDirector.Construct(importFolder);

            // Only the first message is checked, so the assertion holds as long as a warning is
            // logged before any other message.
            Assert.AreEqual(LogMessageType.Warning, LogManager.Messages[0].MessageType);
        }

        /// <summary>
        /// Replaces segments.csv with a soilgeometry2D_name column and removes soilprofiles.csv, so
        /// segments refer to 2D geometry names instead of 1D profiles.
        /// </summary>
        [Test]
        public void CanImportDikeWith2DSoilGeometries()
        {
            File.Delete(importFolder + @"\segments.csv");
            File.Delete(importFolder + @"\soilprofiles.csv");
            using (var writer = File.CreateText(importFolder + @"\segments.csv"))
            {
                writer.WriteLine("segment_id;soilgeometry2D_name;probability;calculation_type");
                writer.WriteLine("1;Geometrie 1;80;Stability");
                writer.WriteLine("1;Geometrie 2;20;Stability");
                writer.WriteLine("1;Geometrie 1 piping;100;Piping");
                writer.WriteLine("2;Geometrie 2;100;Stability");
                writer.WriteLine("2;Geometrie 1 piping;100;Piping");
            }

            using (var waterboard = ImportDirector.Construct(importFolder))
            {
                // Segments are grouped by segment_id, so five rows give two segments. For segment
                // 1, Stability has Geometrie 1 at 80 against Geometrie 2 at 20, so Geometrie 1 is
                // the most probable.
                Assert.AreEqual(2, waterboard.Segments.Count);
                Assert.AreEqual("Geometrie 1", waterboard.Segments[0].GetMostProbableGeometry2DName(FailureMechanismSystemType.Stability));
                Assert.AreEqual("Geometrie 1 piping", waterboard.Segments[1].GetMostProbableGeometry2DName(FailureMechanismSystemType.Piping));
                Assert.AreEqual("Geometrie 2", waterboard.Segments[1].GetMostProbableGeometry2DName(FailureMechanismSystemType.Stability));
                Assert.AreEqual("Geometrie 1 piping", waterboard.Segments[1].GetMostProbableGeometry2DName(FailureMechanismSystemType.Piping));
            }
        }

        /// <summary>
        /// Imports the unchanged Setup files and compares the single location against the values
        /// written in CreateLocationsFile.
        /// </summary>
        [Test]
        public void CanImportDikeWith1DSoilGeometries()
        {
            // import 'hele' dijk
            using (var waterboard = ImportDirector.Construct(importFolder))
            {
                var dike = waterboard.Dikes[0];
                
                Assert.IsNotNull(dike);
                // Counts follow the files: two distinct soilprofile_id values, two segment ids and
                // one surface line row.
                Assert.AreEqual(2, dike.SoilProfiles.Count, "SoilProfiles.Count");
                Assert.AreEqual(2, waterboard.Segments.Count, "Segments.Count");
                Assert.AreEqual(1, dike.SurfaceLines2.Count, "SurfaceLines.Count");
                Assert.AreEqual(1, dike.Locations.Count);
                Assert.AreEqual("LOC1", dike.Locations[0].Name);
                Assert.AreEqual("D1", dike.Locations[0].SurfaceLine2.Name);
                Assert.AreEqual("1", dike.Locations[0].Segment.Name);
                Assert.AreEqual(414.950, dike.Locations[0].XRd);
                Assert.AreEqual(91.850, dike.Locations[0].YRd);
                Assert.AreEqual(0.1, dike.Locations[0].PolderLevel);
                Assert.AreEqual(4, dike.Locations[0].HeadPL2);
                Assert.AreEqual(3, dike.Locations[0].HeadPl3);
                Assert.AreEqual(4.3, dike.Locations[0].GrassQuality);
                Assert.AreEqual(1, dike.Locations[0].Direction);
                // The location file writes 14.0 for this field and 4.0, 3.0 and 1.0 above, so the
                // asserted integers compare equal to these doubles.
                Assert.AreEqual(14, dike.Locations[0].XSoilGeometry2DOrigin);
                Assert.AreEqual("ophoogmateriaaldijk", dike.Locations[0].DikeEmbankmentMaterial);
                Assert.AreEqual("ophoogmateriaalberm", dike.Locations[0].ShoulderEmbankmentMaterial);
                Assert.AreEqual(0.31, dike.Locations[0].DampingFactorPL3);
                Assert.AreEqual(0.41, dike.Locations[0].DampingFactorPL4);
                Assert.AreEqual(432.1, dike.Locations[0].SheetPilePoint.X);
                Assert.AreEqual(0, dike.Locations[0].SheetPilePoint.Y);
                Assert.AreEqual(654.3, dike.Locations[0].SheetPilePoint.Z);
                Assert.AreEqual(22, dike.Locations[0].SheetPileLength);
                Assert.AreEqual(true, dike.Locations[0].IsUseOriginalPLLineAssignments, "dike.Locations[0].IsUseOriginalPLLineAssignments");

                // check of alle karakteristieke punten mee zijn gegaan met de profielen
                Assert.AreEqual(13, dike.SurfaceLines2[0].CharacteristicPoints.Count(cp => cp.CharacteristicPointType != CharacteristicPointType.None));
                // The count of 13 just above equals the 16 triplets in characteristicpoints.csv
                // minus the three written as -1;-1;-1. SheetPileCrest has no column in that file,
                // so it must stay unset.
                Assert.IsNull(dike.SurfaceLines2[0].CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SheetPileCrest));
            }
        }

        /// <summary>
        /// Shows that the segment holds the same profile object as the dike's list instead of a
        /// copy; 1DP1 wins Stability in segment 1 with 80 against 20.
        /// </summary>
        [Test]
        public void SoilProfilesOfImportedDikeHaveSameInstance()
        {
            // import 'hele' dijk
            var waterboard = ImportDirector.Construct(importFolder);
                // The returned waterboard is not disposed here, unlike in the tests that wrap
                // Construct in using.
                var dike = waterboard.Dikes[0];

                // test
                Assert.AreSame(dike.SoilProfiles[0], waterboard.Segments[0].GetMostProbableProfile(FailureMechanismSystemType.Stability));
        }

        /// <summary>
        /// dike.SoilProfiles[0] is expected to be 1DP1 and [1] to be 1DP2, matching their order in
        /// soilprofiles.csv.
        /// </summary>
        [Test]
        public void SoilProfilesOfImportedDikeHaveCorrectProbability()
        {
            // import 'hele' dijk
            var waterboard = ImportDirector.Construct(importFolder);
                var dike = waterboard.Dikes[0];

                // test
                Assert.AreEqual(80, waterboard.Segments[0].GetSoilProfileProbability(dike.SoilProfiles[0],FailureMechanismSystemType.Stability));
                // In segment 1, 1DP2 has probability 20 for Stability but 100 for Piping, so the
                // calculation type must select the row.
                Assert.AreEqual(100, waterboard.Segments[0].GetSoilProfileProbability(dike.SoilProfiles[1], FailureMechanismSystemType.Piping));
        }

        /// <summary>
        /// Segment 1's Stability rows compare 80 for 1DP1 with 20 for 1DP2; its only Piping row
        /// names 1DP2.
        /// </summary>
        [Test]
        public void SegmentsOfImportedDikeHaveCorrectMostProbabableSoilProfile()
        {
            // import 'hele' dijk
            var waterboard = ImportDirector.Construct(importFolder);
                var dike = waterboard.Dikes[0];

                // test
                Assert.AreEqual("1DP1", waterboard.Segments[0].GetMostProbableProfile(FailureMechanismSystemType.Stability).Name);
                Assert.AreEqual("1DP2", waterboard.Segments[0].GetMostProbableProfile(FailureMechanismSystemType.Piping).Name);
        }

        /// <summary>
        /// The location's surface line must be the same object as the one in the dike's list,
        /// resolved through surfaceline_id D1.
        /// </summary>
        [Test]
        public void SurfaceLinesOfImportedDikeHaveSameInstance()
        {
            // import 'hele' dijk
            var waterboard = ImportDirector.Construct(importFolder);
                var dike = waterboard.Dikes[0];

                // test
                Assert.AreSame(dike.Locations[0].SurfaceLine2, dike.SurfaceLines2[0]);
        }

        /// <summary>
        /// Uses the files from Setup unchanged and only checks that the first dike was built.
        /// </summary>
        [Test]
        public void CanImportDikeWithMinimalInput()
        {
            // import 'hele' dijk
            var waterboard = ImportDirector.Construct(importFolder);
                var dike = waterboard.Dikes[0];

                Assert.IsNotNull(dike);
        }

        /// <summary>
        /// Same location row as in CreateLocationsFile, extended by a trailing detrimentfactor
        /// column holding 1.275.
        /// </summary>
        [Test]
        public void CanImportDetrimentFactorForLocation()
        {
            File.Delete(importFolder + @"\locations.csv");
            using (var writer = File.CreateText(importFolder + @"\locations.csv"))
            {
                writer.WriteLine("location_id;surfaceline_id;segment_id;geo_x;geo_y;x_soilgeometry2D_origin;Pl1_id;polderlevel;head_pl2;head_pl3;grass_quality;direction;ophoogmateriaaldijk;ophoogmateriaalberm;dempingsfactor_pl3;dempingsfactor_pl4;Sheetpile_x;Sheetpile_y;Sheetpile_z;Sheetpile_length;use_original_plline_assignments;detrimentfactor");
                writer.WriteLine("LOC1;D1;1;414.950;91.850;14.0;PL1A;0.1;4.0;3.0;4.3;1.0;ophoogmateriaaldijk;ophoogmateriaalberm;0.31;0.41;432.1;0.0;654.3;22.0;true;1.275");
            }

            var waterboard = ImportDirector.Construct(importFolder);

                // Reads the location through waterboard.Locations instead of a dike, with a
                // tolerance of 0.001.
                Assert.AreEqual(1.275, waterboard.Locations[0].DetrimentFactor, 0.001);
        }

        /// <summary>
        /// The Setup location file has no detrimentfactor column, so the imported value must come
        /// from a default.
        /// </summary>
        [Test]
        public void TestDefaultValueDetrimentFactorForLocation()
        {
            // import 'hele' dijk
            var waterboard = ImportDirector.Construct(importFolder);
                var dike = waterboard.Dikes[0];

                // 0.95 is the value the import is expected to fill in when the column is absent.
                Assert.AreEqual(0.95, dike.Locations[0].DetrimentFactor);
        }

        /// <summary>
        /// Runs once after all tests; FixtureSetup and Setup create the folder again on the next
        /// run.
        /// </summary>
        [TestFixtureTearDown]
        public void FixtureTearDown()
        {
            if (Directory.Exists(importFolder))
            {
                Directory.Delete(importFolder, true);
            }
        }
    }
}
