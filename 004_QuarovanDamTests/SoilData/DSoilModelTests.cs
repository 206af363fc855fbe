using System.IO;
using System.Linq;
using NUnit.Framework;
using Quarovan.DSoilModel.Data;
using Quarovan.Geographic;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Soilbase;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Tests.SoilData
{
    [TestFixture]
    public class DSoilModelTests
    {
        /// <summary>
        /// Segment 1 has Stability rows P1 80 and P2 20 (probabilities 0.8 and 0.2) and a Piping row naming
        /// the unknown profile X: the Stability segment joins the project, the Piping one, not completely
        /// filled, is refused with a warning.
        /// </summary>
        [Test]
        public void CsvSegmentsJoinTheProjectOnlyWhenAllTheirProfilesAreKnown()
        {
            var file = Path.GetTempFileName();
            var transformer = TransformerManager.Transformer;
            try
            {
                File.WriteAllText(file, "segment_id;soilprofile_id;probability;calculation_type\n" +
                                        "1;P1;80;Stability\n1;P2;20;Stability\n1;X;100;Piping\n");
                LogManager.Clear();
                using (var project = new DSoilModelProject())
                {
                    project.SoilProfiles1D.Add(new SoilProfile1D { Name = "P1" });
                    project.SoilProfiles1D.Add(new SoilProfile1D { Name = "P2" });

                    DSoilModelIO.ReadCsvSegmentsFromFileAndAddToProject(file, project);

                    var segment = project.SoilSegments.Single();
                    Assert.AreEqual("1", segment.Name);
                    Assert.AreEqual(Mechanism.Stability, segment.Mechanism);
                    var profiles = segment.StochasticSoilModel.StochasticSoilProfiles;
                    Assert.AreEqual(new[] { "P1", "P2" }, profiles.Select(p => p.Profile.Name).ToArray());
                    Assert.AreEqual(0.8, profiles[0].Probability, 1e-12);
                    Assert.AreSame(project.SoilProfiles1D[1], profiles[1].Profile);
                    Assert.IsTrue(LogManager.Messages.Any(m => m.MessageType == LogMessageType.Warning));
                }
            }
            finally
            {
                TransformerManager.Transformer = transformer;
                File.Delete(file);
            }
        }

        /// <summary>
        /// A segment (0,0)-(100,0)-(100,50) of length 150: the split location at offset 120 lies at (100,20);
        /// moved to (40,3) it goes to the nearest place on the segment, offset 40.
        /// </summary>
        [Test]
        public void SplitLocationLiesOnTheSegmentAtItsOffset()
        {
            // The program's map editor sets the helper; without it, it is the plain one.
            GeographicHelper.Instance = GeographicHelper.Instance ?? new GeographicHelper();
            var segment = new SoilSegment { Name = "S" };
            segment.Points.Add(new GeographicPoint(0, 0));
            segment.Points.Add(new GeographicPoint(100, 0));
            segment.Points.Add(new GeographicPoint(100, 50));
            var split = new SoilSegmentSplitLocation { SoilSegment = segment, XCoordinate = 120 };

            Assert.AreEqual(100.0, split.X, 1e-9);
            Assert.AreEqual(20.0, split.Y, 1e-9);

            split.X = 40;
            split.Y = 3;
            Assert.AreEqual(40.0, split.XCoordinate, 1e-9);
        }

        /// <summary>
        /// A segment that is handed no surface lines, CPTs or borings shows its plain properties and
        /// hides the CPTs and the borings.
        /// </summary>
        [Test]
        public void SegmentWithoutListsShowsItsPlainPropertiesOnly()
        {
            var segment = new SoilSegment { Name = "S" };
            Assert.IsTrue(segment.IsVisible(nameof(SoilSegment.Name)));
            Assert.IsFalse(segment.IsVisible(nameof(SoilSegment.Cpts)));
            Assert.IsFalse(segment.IsVisible(nameof(SoilSegment.Borings)));
        }

        /// <summary>
        /// The database values of a soil (unit weights, cohesion, friction angle, soil type) set on a new
        /// soil through SoilUtils' numeric setter give the same soil values.
        /// </summary>
        [Test]
        public void SoilDatabaseValuesSetBackGiveTheSameSoil()
        {
            var soil = new Soil { Name = "Clay", AbovePhreaticLevel = 14.5, BelowPhreaticLevel = 15.5, Cohesion = 3.25, FrictionAngle = 21.0, SoilType = SoilType.Clay };
            var copy = new Soil { Name = "Copy" };

            foreach (var pair in SoilUtils.GetDatabaseParameterList(soil))
            {
                SoilUtils.SetSoilParameter(copy, pair.Key, pair.Value);
            }

            Assert.AreEqual(14.5, copy.AbovePhreaticLevel, 1e-12);
            Assert.AreEqual(15.5, copy.BelowPhreaticLevel, 1e-12);
            Assert.AreEqual(3.25, copy.Cohesion, 1e-12);
            Assert.AreEqual(21.0, copy.FrictionAngle, 1e-12);
            Assert.AreEqual(SoilType.Clay, copy.SoilType);
        }

        /// <summary>
        /// A soil model database saved and opened again gives back its 1D profiles' layers with their
        /// tops and soils; a top level range not given (NaN, written as NULL) is read as NaN.
        /// </summary>
        [Test]
        public void SavedSoilDatabaseOpensWithTheLayersOfIts1DProfiles()
        {
            var file = Path.Combine(Path.GetTempPath(), "roundtrip" + Path.GetRandomFileName() + ".soil");
            try
            {
                var clay = new Soil { Name = "Clay" };
                var sand = new Soil { Name = "Sand" };
                using (var project = new DSoilModelProject())
                {
                    project.Soils.Soils.AddRange(new[] { clay, sand });
                    foreach (var name in new[] { "P_A", "P_B" })
                    {
                        var profile = new SoilProfile1D { Name = name, BottomLevel = -20 };
                        profile.Layers.Add(new SosSoilLayer1D(clay, 1.5));
                        profile.Layers.Add(new SosSoilLayer1D(sand, -4.0));
                        project.SoilProfiles1D.Add(profile);
                    }
                    DSoilModelIO.SaveSoilDatabase(file, project);
                }

                using (var opened = (DSoilModelProject) DSoilModelIO.OpenSoilDatabase(file))
                {
                    Assert.AreEqual(new[] { "P_A", "P_B" }, opened.SoilProfiles1D.Select(p => p.Name).ToArray());
                    foreach (var profile in opened.SoilProfiles1D)
                    {
                        Assert.AreEqual(new[] { 1.5, -4.0 }, profile.Layers.Select(l => l.TopLevel).ToArray(), profile.Name);
                        Assert.AreEqual(new[] { "Clay", "Sand" }, profile.Layers.Select(l => l.Soil.Name).ToArray(), profile.Name);
                        Assert.IsTrue(double.IsNaN(((SosSoilLayer1D) profile.Layers[0]).MinimumTopLevel), profile.Name);
                    }
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A DAM definition file with only a csv data source (no soil database) imports the 1D profile
        /// P1 of its soilprofiles.csv (Clay from 0.5, bottom layer of Sand from -3.0).
        /// </summary>
        [Test]
        public void DamDefinitionsWithoutSoilDatabaseImportTheirCsvProfiles()
        {
            var folder = Path.Combine(Path.GetTempPath(), "damdefinition" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "csv"));
            try
            {
                var file = Path.Combine(folder, "definition.defx");
                File.WriteAllText(file, "<DamDefinition><DataSourceList>" +
                                        "<DataSource DataSourceType=\"CsvFiles\" DataLocation=\"csv\" />" +
                                        "</DataSourceList></DamDefinition>");
                File.WriteAllText(Path.Combine(folder, "csv", "soilprofiles.csv"),
                                  "soilprofile_id;top_level;soil_name\nP1;0.5;Clay\nP1;-3.0;Sand\n");
                using (var project = new DSoilModelProject())
                {
                    project.Soils.Soils.AddRange(new[] { new Soil { Name = "Clay" }, new Soil { Name = "Sand" } });

                    DSoilModelIO.ReadDamDefinitionsFromFileAndAddToProject(file, project);

                    var profile = project.SoilProfiles1D.Single();
                    Assert.AreEqual("P1", profile.Name);
                    Assert.AreEqual(new[] { 0.5, -3.0 }, profile.Layers.Select(l => l.TopLevel).ToArray());
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
