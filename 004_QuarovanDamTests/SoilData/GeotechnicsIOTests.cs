/*
 * Tests reading and writing soil data: a SoilModelDatabase round trip of soils, 1D profiles and a
 * shared stress curve, and imports of GEF cone penetration and boring files and of a csv soil
 * profiles file. Each test works in its own new temporary folder, which SetUp creates and TearDown
 * deletes with all its files, so files written by one test never meet another. The database tests
 * call New or Open, then write or read, then Close, each inside a using block. They read back
 * through a second SoilModelDatabase object, so what is checked has been reopened from the file.
 * The GEF tests share one header constant.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Quarovan.Geotechnics.IO;
using Quarovan.Geotechnics.IO.Exception;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Tests.SoilData
{
    [TestFixture]
    public class GeotechnicsIOTests
    {
        /// <summary>
        /// Path of the current test's folder, set anew by SetUp before each test.
        /// </summary>
        private string folder;

        [SetUp]
        public void SetUp()
        {
            // The GUID in "N" format is 32 hex digits without hyphens, so every test gets a folder
            // name of its own even if an earlier folder was left behind.
            folder = Path.Combine(Path.GetTempPath(), "SoilDataTests_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
        }

        [TearDown]
        public void TearDown()
        {
            // The recursive flag also removes the database and GEF files inside; without it,
            // deleting a folder that is not empty throws.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Two soils and a 1D profile (clay from 0, sand from -4, bottom -12) written to a new database
        /// come back from the reopened file with their values, and the layers point at the soils read.
        /// </summary>
        [Test]
        public void SoilModelDatabaseWritesAndReadsBackSoilsAndProfiles()
        {
            var clay = new Soil { Name = "Clay", AbovePhreaticLevel = 15.5, BelowPhreaticLevel = 16.5, Cohesion = 4.0, FrictionAngle = 22.0 };
            var sand = new Soil { Name = "Sand", AbovePhreaticLevel = 18.0, BelowPhreaticLevel = 20.0, FrictionAngle = 32.5 };
            var profile = new SoilProfile1D { Name = "P1", BottomLevel = -12.0 };
            profile.Layers.Add(new SoilLayer1D(clay, 0.0));
            // Only the sand layer is marked as aquifer, so the later check on Layers[1] shows that
            // the flag is stored for each layer.
            profile.Layers.Add(new SoilLayer1D(sand, -4.0) { IsAquifer = true });
            var path = Path.Combine(folder, "model.soil");

            using (var database = new SoilModelDatabase())
            {
                // New creates the database file at the path; the writes that follow go into it.
                database.New(path);
                // The soils are written before the profile whose layers refer to them.
                database.WriteSoils(new List<Soil> { clay, sand });
                database.WriteSoilProfile1Ds(new List<SoilProfile1D> { profile });
                database.Close();
            }

            using (var database = new SoilModelDatabase())
            {
                database.Open(path);
                var soils = database.ReadSoils();
                var profiles = database.ReadSoilProfiles1D();
                database.Close();

                // The names are sorted before comparing, so the order ReadSoils returns them in
                // does not matter.
                Assert.AreEqual(new[] { "Clay", "Sand" }, soils.Soils.Select(s => s.Name).OrderBy(n => n).ToArray());
                var readClay = soils.Soils.Single(s => s.Name == "Clay");
                var readSand = soils.Soils.Single(s => s.Name == "Sand");
                Assert.AreEqual(15.5, readClay.AbovePhreaticLevel, 1e-9);
                Assert.AreEqual(16.5, readClay.BelowPhreaticLevel, 1e-9);
                Assert.AreEqual(4.0, readClay.Cohesion, 1e-9);
                Assert.AreEqual(32.5, readSand.FrictionAngle, 1e-9);

                var readProfile = profiles.Single();
                Assert.AreEqual("P1", readProfile.Name);
                Assert.AreEqual(-12.0, readProfile.BottomLevel, 1e-9);
                Assert.AreEqual(new[] { 0.0, -4.0 }, readProfile.Layers.Select(l => l.TopLevel).ToArray());
                // AreSame checks identity: the layer must hold the very Soil object from the list
                // read back, not an equal copy.
                Assert.AreSame(readClay, readProfile.Layers[0].Soil);
                Assert.AreSame(readSand, readProfile.Layers[1].Soil);
                Assert.IsTrue(readProfile.Layers[1].IsAquifer);
            }
        }

        /// <summary>
        /// Two soils that share one stress curve, written after the curve as a project is saved, both
        /// come back from the reopened file with that curve and its sigma-tau point.
        /// </summary>
        [Test]
        public void SoilsSharingAStressCurveKeepItInTheDatabase()
        {
            var curve = new StressCurve { Name = "Curve A" };
            curve.SigmaTaus.Add(new SigmaTau { Sigma = 10.0, Tau = 5.0 });
            // Clay and Peat refer to the one curve object, not to two copies.
            var clay = new Soil { Name = "Clay", StressTable = curve };
            var peat = new Soil { Name = "Peat", StressTable = curve };
            var path = Path.Combine(folder, "curves.soil");

            using (var database = new SoilModelDatabase())
            {
                database.New(path);
                // The curve is written before the soils that refer to it.
                database.WriteStressCurves(new List<StressCurve> { curve });
                database.WriteSoils(new List<Soil> { clay, peat });
                database.Close();
            }

            using (var database = new SoilModelDatabase())
            {
                database.Open(path);
                var soils = database.ReadSoils();
                database.Close();

                // Every soil read is checked, so the test fails if only one of the two keeps the
                // curve.
                foreach (var soil in soils.Soils)
                {
                    Assert.AreEqual("Curve A", soil.StressTable.Name, soil.Name);
                    Assert.AreEqual(new[] { 10.0 }, soil.StressTable.SigmaTaus.Select(st => st.Sigma).ToArray(), soil.Name);
                }
            }
        }

        /// <summary>
        /// Values are split by ";" and records end with "!", as the data rows below show; XYID
        /// gives X 120000 and Y 450000, and ZID gives the ground level 1.5.
        /// </summary>
        private const string GefHeader =
            "#GEFID= 1, 1, 0\n" +
            "#COLUMNSEPARATOR= ;\n" +
            "#RECORDSEPARATOR= !\n" +
            "#TESTID= CPT-01\n" +
            "#XYID= 31000, 120000.0, 450000.0\n" +
            "#ZID= 31000, 1.5\n";

        /// <summary>
        /// Ground level 1.5 m; rows at penetration 0, 0.5, 1.0 m give levels 1.5, 1.0, 0.5. Cone resistance in
        /// MPa is read in kPa (0.5 -> 500, 1.2 -> 1200, 2.4 -> 2400), local friction likewise (0.010 -> 10;
        /// the void -9999 gives NaN) and the friction number in % as a fraction (2.0 -> 0.02).
        /// </summary>
        [Test]
        public void GefCptFileIsImportedWithItsMeasurements()
        {
            var file = Path.Combine(folder, "cpt01.gef");
            // The void value -9999 is declared for column 3, local friction, only.
            File.WriteAllText(file, GefHeader +
                "#COLUMN= 4\n" +
                "#COLUMNINFO= 1, m, penetration length, 1\n" +
                "#COLUMNINFO= 2, MPa, cone resistance, 2\n" +
                "#COLUMNINFO= 3, MPa, local friction, 3\n" +
                "#COLUMNINFO= 4, %, friction number, 4\n" +
                "#COLUMNVOID= 3, -9999\n" +
                "#EOH=\n" +
                "0.00;0.50;0.010;2.0!\n" +
                "0.50;1.20;-9999;2.5!\n" +
                "1.00;2.40;0.030;1.25!\n");

            var importer = new GefCptFileImporter();
            // On failure, the assertion message lists the importer's error messages.
            Assert.IsTrue(importer.FillFromGefFile(file), string.Join("; ", importer.ErrorMessages.Select(m => m.Message)));

            var cpt = importer.ConePenetrationTestData;
            Assert.AreEqual("CPT-01", cpt.Name);
            Assert.AreEqual(120000.0, cpt.X, 1e-9);
            Assert.AreEqual(450000.0, cpt.Y, 1e-9);
            Assert.AreEqual(1.5, cpt.GroundLevel, 1e-9);
            var rows = cpt.CPTDatarows;
            // Level is ground level minus penetration, for example 1.5 - 0.5 = 1.0 for the second
            // row.
            Assert.AreEqual(new[] { 1.5, 1.0, 0.5 }, rows.Select(r => r.Level).ToArray());
            Assert.AreEqual(new[] { 500.0, 1200.0, 2400.0 }, rows.Select(r => r.qc).ToArray());
            Assert.AreEqual(10.0, rows[0].friction, 1e-9);
            Assert.IsTrue(double.IsNaN(rows[1].friction));
            // The friction number 2.0 % is divided by 100, giving 0.02.
            Assert.AreEqual(0.02, rows[0].FrictionNumber, 1e-12);
        }

        /// <summary>
        /// A file without a cone resistance column, and a file whose levels rise (penetration 1.0 then
        /// 0.5), are refused with an error message.
        /// </summary>
        [Test]
        public void GefCptFileWithoutConeResistanceOrWithRisingLevelsIsRefused()
        {
            var noQc = Path.Combine(folder, "noqc.gef");
            // This file has only a penetration length column and no cone resistance.
            File.WriteAllText(noQc, GefHeader + "#COLUMN= 1\n#COLUMNINFO= 1, m, penetration length, 1\n#EOH=\n0.0!\n1.0!\n");
            var rising = Path.Combine(folder, "rising.gef");
            // With ground level 1.5, penetrations 1.0 and 0.5 give levels 0.5 and then 1.0, so the
            // level rises.
            File.WriteAllText(rising, GefHeader + "#COLUMN= 2\n#COLUMNINFO= 1, m, penetration length, 1\n" +
                                      "#COLUMNINFO= 2, MPa, cone resistance, 2\n#EOH=\n1.0;1.0!\n0.5;1.0!\n");

            foreach (var file in new[] { noQc, rising })
            {
                var importer = new GefCptFileImporter();
                Assert.IsFalse(importer.FillFromGefFile(file), file);
                // Each refused file gives exactly one error message.
                Assert.AreEqual(1, importer.ErrorMessages.Count, file);
            }
        }

        /// <summary>
        /// A GEF boring with ground level 2.0 and layers 0-1.5 m (Klei) and 1.5-4 m (Zand) gives rows from 2.0 to
        /// 0.5 and from 0.5 to -2.0; the unknown soil Klei joins the soil list, Zand is the one already there.
        /// </summary>
        [Test]
        public void GefBoringFileIsImportedWithItsLayersAndSoils()
        {
            var file = Path.Combine(folder, "b01.gef");
            // The replacements change the test id to B-01 and the ZID line's "1.5\n" to "2.0\n";
            // no other header line contains "1.5\n". Each row carries the soil name in quotes
            // after its two depths.
            File.WriteAllText(file, GefHeader.Replace("CPT-01", "B-01").Replace("1.5\n", "2.0\n") +
                "#COLUMN= 2\n" +
                "#COLUMNINFO= 1, m, upper depth, 1\n" +
                "#COLUMNINFO= 2, m, lower depth, 2\n" +
                "#EOH=\n" +
                "0.00;1.50;'Klei'!\n" +
                "1.50;4.00;'Zand'!\n");
            var sand = new Soil { Name = "Zand" };
            var soils = new SoilList();
            soils.Add(sand);

            var importer = new GefBoringFileImporter();
            Assert.IsTrue(importer.FillFromGefFile(file, soils), string.Join("; ", importer.ErrorMessages.Select(m => m.Message)));

            var rows = importer.Boring.BoringDatarows;
            Assert.AreEqual("B-01", importer.Boring.Name);
            // Tops and bottoms are ground level minus depth: 2.0 - 0 = 2.0 and 2.0 - 1.5 = 0.5 for
            // Klei, then 0.5 and 2.0 - 4.0 = -2.0 for Zand.
            Assert.AreEqual(new[] { 2.0, 0.5 }, rows.Select(r => r.TopLevel).ToArray());
            Assert.AreEqual(new[] { 0.5, -2.0 }, rows.Select(r => r.BottomLevel).ToArray());
            Assert.AreEqual(new[] { "Klei", "Zand" }, rows.Select(r => r.SoilName).ToArray());
            Assert.AreEqual(new[] { "Klei", "Zand" }, soils.Soils.Select(s => s.Name).OrderBy(n => n).ToArray());
            // The Zand already in the list is reused, not replaced by a new soil of that name.
            Assert.AreSame(sand, soils.Soils.Single(s => s.Name == "Zand"));
        }

        /// <summary>
        /// A soil profiles file lacking the top_level column is refused, naming that column; a complete
        /// file gives its profiles with the layers sorted from the top and a new soil for an unknown name.
        /// </summary>
        [Test]
        public void CsvSoilProfilesImportReportsAMissingColumn()
        {
            var missing = Path.Combine(folder, "missing.csv");
            // The header lacks top_level, and it has an extra remark column.
            File.WriteAllText(missing, "soilprofile_id;soil_name;remark\nP1;Clay;x\n");
            var soils = new SoilList();
            soils.Add(new Soil { Name = "Clay" });

            var exception = Assert.Throws<CsvImporterSoilProfilesException>(
                () => new SoilProfilesImporter().ReadSoilProfiles(missing, soils));
            // The exception message ends with the name of the missing column.
            StringAssert.EndsWith("top_level", exception.Message);

            var complete = Path.Combine(folder, "complete.csv");
            // P1's rows come bottom first, "clay" is written in lower case, and Peat is not yet in
            // the soil list.
            File.WriteAllText(complete, "soilprofile_id;top_level;soil_name\nP1;-3.5;Peat\nP1;0.5;clay\nP2;1.0;Clay\n");
            var importer = new SoilProfilesImporter();
            var profiles = importer.ReadSoilProfiles(complete, soils);

            Assert.AreEqual(new[] { "P1", "P2" }, profiles.Select(p => p.Name).ToArray());
            // The layers are sorted from the top: 0.5 comes before -3.5.
            Assert.AreEqual(new[] { 0.5, -3.5 }, profiles[0].Layers.Select(l => l.TopLevel).ToArray());
            // The row "clay" is matched to the existing Clay, whatever the case of its letters.
            Assert.AreEqual(new[] { "Clay", "Peat" }, profiles[0].Layers.Select(l => l.Soil.Name).ToArray());
            // Two soils: the existing Clay, used by both profiles, and the new Peat.
            Assert.AreEqual(2, soils.Soils.Count);
            // The import still succeeds, and it records exactly one message.
            Assert.AreEqual(1, importer.ErrorMessages.Count);
        }
    }
}
