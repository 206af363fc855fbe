using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DamEngineIo;
using Quarovan.Dam.Data.License;
using Quarovan.Dam.Forms;
using Quarovan.Dam.Tests.GeotechnicsForms;
using Quarovan.DamEngine.Interface;
using Quarovan.DamEngine.Io;
using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Language;

namespace Quarovan.Dam.Tests.DamForms
{
    /// <summary>
    /// The program's jobs behind the licence check, through the classes it uses: the calculation
    /// (FillXmlInputFromDamUi, EngineInterface, FillDamUiFromXmlOutput, as DamPlugin runs it),
    /// the refused run, and the export of the redesigned surface lines.
    /// </summary>
    [TestFixture]
    public class DamFormsTests
    {
        private string folder;

        [SetUp]
        public void SetUp()
        {
            folder = Path.Combine(Path.GetTempPath(), "DamFormsTests");
            Directory.CreateDirectory(folder);
            DamProject.ProjectWorkingPathLocation = ProjectPathLocation.Sql;
        }

        [TearDown]
        public void TearDown()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// One location, its global surface line along (0.6, 0.8) from (1000, 2000), so a point at
        /// distance d lies at local X d: outer toe (10, 0), crest (16, 4) to (20, 4), inner toe
        /// (26, 0), polder up to X 60. Clay down to -3 over an aquifer of sand (D50 200 µm) down
        /// to -13; river level 3, polder level 0, no damping. Piping by Bligh.
        /// </summary>
        private static DamProjectData CreateProject(AnalysisType analysisType)
        {
            var data = new DamProjectData();
            var dike = new Dike { Name = "Dike" };
            var clay = new DamSoil("Clay") { AbovePhreaticLevel = 17, BelowPhreaticLevel = 17, Cohesion = 5, FrictionAngle = 25 };
            var sand = new DamSoil("Sand")
            {
                AbovePhreaticLevel = 18, BelowPhreaticLevel = 20, FrictionAngle = 30, PermeabKx = 1e-4, DiameterD50 = 0.0002, DiameterD70 = 0.0003
            };
            dike.DamSoils.Add(clay);
            dike.DamSoils.Add(sand);
            var profile = new SoilProfile1D { Name = "Profile1", BottomLevel = -13 };
            profile.Layers.Add(new SoilLayer1D(clay, 5) { Name = "L1" });
            profile.Layers.Add(new SoilLayer1D(sand, -3) { Name = "L2", IsAquifer = true });
            dike.SoilProfiles.Add(profile);
            var segment = new Segment { Name = "Segment1" };
            segment.AddSoilProfileProbability(profile, 100, null);
            data.WaterBoard.Segments.Add(segment);

            var line = new SurfaceLine2 { Name = "Line1", Geometry = new LocalizedGeometryPointString(), CharacteristicPoints = { GeometryMustContainPoint = true } };
            foreach (var (d, z, type) in new[]
                     {
                         (0.0, 0.0, CharacteristicPointType.SurfaceLevelOutside), (10.0, 0.0, CharacteristicPointType.DikeToeAtRiver),
                         (16.0, 4.0, CharacteristicPointType.DikeTopAtRiver), (20.0, 4.0, CharacteristicPointType.DikeTopAtPolder),
                         (26.0, 0.0, CharacteristicPointType.DikeToeAtPolder), (60.0, 0.0, CharacteristicPointType.SurfaceLevelInside)
                     })
            {
                line.AddCharacteristicPoint(new GeometryPoint(1000 + 0.6 * d, 2000 + 0.8 * d, z), type);
            }
            dike.SurfaceLines2.Add(line);
            var location = new Location("Loc1") { SurfaceLine2 = line, Segment = segment, XRd = 1000, YRd = 2000, PolderLevel = 0, DikeEmbankmentMaterial = "Clay" };
            location.Scenarios.Add(new Scenario { Location = location, LocationScenarioID = "1", RiverLevel = 3 });
            dike.Locations.Add(location);
            data.Dike = dike;
            data.DamProjectType = DamProjectType.Design;
            data.DamProjectCalculationSpecification.FailureMechanismSystemType = FailureMechanismSystemType.Piping;
            data.DamProjectCalculationSpecification.PipingModelType = PipingModelType.Bligh;
            DamProjectCalculationSpecification.SelectedAnalysisType = analysisType;
            data.LocationJobs[0].Run = true;
            return data;
        }

        /// <summary>
        /// The calculation as DamPlugin.ExecuteCalculation does it after the licence check.
        /// </summary>
        internal static void Calculate(DamProjectData data)
        {
            var engine = new EngineInterface(FillXmlInputFromDamUi.CreateInput(data));
            Assert.AreEqual("", engine.Validate());
            FillDamUiFromXmlOutput.AddOutputToDamProjectData(data, DamXmlSerialization.LoadOutputFromXmlString(engine.Run()));
        }

        /// <summary>
        /// Behind the dike 3 m clay under water weighs 3·17 = 51 kPa against 9.81·(3 - -3) =
        /// 58.86 kPa upward: uplift everywhere, so the exit point is the inner toe, X 26. Bligh:
        /// seepage length 26 - 10 = 16, creep factor 15 (D50 200 µm), Hc = 16/15 = 1.0667;
        /// reduced fall 3 - 0 - 0.3·3 = 2.1, factor 1.0667/2.1 = 0.5079.
        /// </summary>
        [Test]
        public void CalculationGivesDesignResultsInTheProject()
        {
            var data = CreateProject(AnalysisType.NoAdaption);
            var input = FillXmlInputFromDamUi.CreateInput(data);
            Assert.AreEqual(new[] { 1, 5, 8, 12, 15, 25 }, input.SurfaceLines[0].Points.Select(p => p.PointType).ToArray());
            Assert.That(input.SurfaceLines[0].Points.Select(p => p.X), Is.EqualTo(new[] { 0, 10, 16, 20, 26, 60.0 }).Within(1e-9));

            Calculate(data);

            Assert.AreEqual(1, data.DesignCalculations.Count);
            var result = data.DesignCalculations[0];
            Assert.AreEqual("Loc1", result.LocationName);
            Assert.AreEqual("Profile1", result.ProfileName);
            Assert.AreEqual(CalculationResult.Succeeded, result.CalculationResult);
            Assert.AreEqual(16.0 / 15 / 2.1, result.BlighPipingFactor.Value, 1e-6);
            Assert.AreEqual(26, result.LocalPipingExitPointX.Value, 1e-9);
            Assert.AreSame(result, data.Locations[0].Scenarios[0].CalculationResults.Single());
            Assert.AreSame(result, data.LocationJobs[0].GetFirstDesignResult());
        }

        /// <summary>
        /// Without a licence (the licence library refuses here) the run stops at once with the
        /// translated message; the results the project had are kept (a run clears them first).
        /// </summary>
        [Test]
        public void RunIsRefusedWithoutLicence()
        {
            DamLicense.CheckoutLicense("DGS_26_00", "26.1");
            Assert.AreEqual(DamLicenseType.None, DamLicense.DamLicenseType);
            var plugin = new DamPlugin();
            var data = CreateProject(AnalysisType.NoAdaption);
            var earlier = new CsvExportData("Loc1", "1");
            data.DesignCalculations.Add(earlier);
            GetDamProject(plugin).DamProjectData = data;

            string shown = null;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (box != null)
                {
                    timer.Stop();
                    shown = string.Join("|", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                                               .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box)));
                    box.Close();
                }
            };
            timer.Start();
            typeof(DamPlugin).GetMethod("ExecuteCalculation", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
            timer.Dispose();
            DisposeControls(plugin);

            StringAssert.Contains(LocalizationManager.GetTranslatedText(typeof(DamPlugin), "NoLicenseGranted"), shown);
            StringAssert.StartsWith("No licence", LocalizationManager.GetTranslatedText(typeof(DamPlugin), "NoLicenseGranted"));
            Assert.AreSame(earlier, data.DesignCalculations.Single());
        }

        /// <summary>
        /// A piping design widens a shoulder until Bligh's factor reaches 1: the seepage length
        /// must be 15·1·2.1 = 31.5 m; with a 2 m high shoulder from X 23 widened by 2 m steps the
        /// inner toe moves to X 42 (length 32). The redesigned line is exported in global
        /// coordinates, as "_Piping" and as "_Stability" files: its point at X 42 lies at
        /// (1000 + 0.6·42, 2000 + 0.8·42) = (1025.2, 2033.6).
        /// </summary>
        [Test]
        public void RedesignedSurfaceLinesAreExported()
        {
            var data = CreateProject(AnalysisType.AdaptGeometry);
            Calculate(data);
            Assert.AreEqual(32.0 / 15 / 2.1, data.DesignCalculations[0].BlighPipingFactor.Value, 1e-6);

            var plugin = new DamPlugin();
            var damProject = GetDamProject(plugin);
            damProject.DamProjectData = data;
            damProject.ProjectFileName = Path.Combine(folder, "proj.damx");
            typeof(DamPlugin).GetMethod("ExportRedesignedSurfacelines", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, new object[] { folder });
            DisposeControls(plugin);

            Assert.AreEqual(new[] { "proj_Piping_CharacteristicPoints.csv", "proj_Piping_Surfacelines.csv", "proj_Stability_CharacteristicPoints.csv", "proj_Stability_Surfacelines.csv" },
                            Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            var lines = File.ReadAllLines(Path.Combine(folder, "proj_Piping_Surfacelines.csv"));
            Assert.AreEqual(2, lines.Length);
            StringAssert.StartsWith("Loc1;Profile1;1;Piping;Bligh;1000.0;2000.0;0.0;", lines[1]);
            StringAssert.Contains(";1025.2;2033.6;0.0;", lines[1]);
        }

        /// <summary>
        /// File > New: the dialog stays hidden and usable until ShowDialog (assigning its data does
        /// not show it), derives the project file from the data set (dike.defx gives dike.damx) and
        /// shows a name set later by its browse buttons in the bound text box.
        /// </summary>
        [Test]
        public void NewProjectDialog_DerivesTheProjectFileAndShowsChangedNames()
        {
            var defx = Path.Combine(folder, "dike.defx");
            Quarovan.Dam.Data.DataPlugins.Configuration.DataSourceContainer.Serialize(new Quarovan.Dam.Data.DataPlugins.Configuration.DataSourceContainer(), defx);
            var data = new DAMNewProjectData { DamProjectType = DamProjectType.DesignCalculation, DamDataSourceFileName = defx };
            using (var dialog = new DamNewProjectDialog { DamNewProjectData = data })
            {
                Assert.IsFalse(dialog.Visible);
                Assert.IsTrue(dialog.Enabled);
                Assert.AreEqual(Path.Combine(folder, "dike.damx"), data.DamProjectFileName);

                var other = Path.Combine(folder, "other.damx");
                data.DamProjectFileName = other;
                Assert.AreEqual(other, dialog.Controls.Find("DestinationProjectFilenameTextEdit", true).Single().Text);
            }
        }

        /// <summary>
        /// File > New: segments.csv names the profiles of stability "Stability"; the geometry view
        /// shows the selected location's line and, for its default mechanism StabilityInside,
        /// those profiles' layers: a column of a tenth of the line's length (60 / 10 = 6) beside
        /// its inner end (X 60 + 6 = 66), one shape a layer (clay and sand).
        /// </summary>
        [Test]
        public void GeometryViewShowsTheLayersOfTheSegmentsStabilityProfile()
        {
            var location = CreateProject(AnalysisType.NoAdaption).Dike.Locations[0];
            location.Segment.SoilProfileProbabilities[0].SegmentFailureMechanismType = FailureMechanismSystemType.Stability;
            var editor = new Quarovan.Standard.Forms.SpatialEditor();
            editor.RegisterShapeType(typeof(SoilLayer1D), typeof(Quarovan.Geotechnics.Forms.DrawingLayer));
            new DamSpatialEditorDecorator(editor);
            var publishStopped = Quarovan.Standard.EventPublisher.DataEventPublisher.IsDataEventPublishStopped;
            Quarovan.Standard.EventPublisher.DataEventPublisher.IsDataEventPublishStopped = false;
            Quarovan.Standard.EventPublisher.DataEventPublisher.SelectionChanged(location);
            Quarovan.Standard.EventPublisher.DataEventPublisher.IsDataEventPublishStopped = publishStopped;

            var layers = editor.Shapes.OfType<Quarovan.Geotechnics.Forms.DrawingLayer>().ToList();
            Assert.AreEqual(new[] { "L1", "L2" }, layers.Select(l => ((SoilLayer1D) l.DataObject).Name).ToArray());
            Assert.AreEqual(6, layers[0].Width, 1e-9);
            Assert.AreEqual(66, layers[0].InsertionPoint.X, 1e-9);
        }

        /// <summary>
        /// At start the plug-in is assigned a new, empty project: the map shows its dike's
        /// background and location layers (none yet).
        /// </summary>
        [Test]
        public void MapTakesANewProject()
        {
            using (var mapControl = new Quarovan.Standard.Forms.Maps.MapEditor())
            {
                var map = new DamMapEditor(mapControl, new LocationJobSymbol());

                Assert.DoesNotThrow(() => map.Project = new DamProjectData());
            }
        }

        /// <summary>
        /// The geometry view's bar holds the pencil button of the DAM plug-in, which switches the
        /// editing of the shown profile on.
        /// </summary>
        [Test]
        public void GeometryViewOffersTheButtonThatSwitchesProfileEditingOn()
        {
            using (var geometryEditor = new Quarovan.Standard.Forms.DExpress.GeometryEditor())
            {
                var itemsBefore = geometryEditor.MainBar.ItemLinks.Cast<DevExpress.XtraBars.BarItemLink>().Count();
                geometryEditor.SpatialEditor.AllowEditing = false;
                new DamGeometryEditor(geometryEditor);

                var editButton = geometryEditor.MainBar.ItemLinks.Cast<DevExpress.XtraBars.BarItemLink>().Skip(itemsBefore)
                    .Select(l => l.Item).OfType<DevExpress.XtraBars.BarButtonItem>()
                    .Single(b => b.ButtonStyle == DevExpress.XtraBars.BarButtonStyle.Check);
                var bypass = Quarovan.Standard.Forms.DExpress.BindSupport.BypassTimerForUnitTest;
                Quarovan.Standard.Forms.DExpress.BindSupport.BypassTimerForUnitTest = true;
                try
                {
                    editButton.PerformClick();
                }
                finally
                {
                    Quarovan.Standard.Forms.DExpress.BindSupport.BypassTimerForUnitTest = bypass;
                }

                Assert.IsTrue(geometryEditor.SpatialEditor.AllowEditing);
            }
        }

        /// <summary>
        /// Tables > Materials: the soil's property panel, built on the first click, puts the
        /// members without a category (TrafficLoadDegreeOfConsolidation) in a "General" box.
        /// </summary>
        [Test]
        public void SoilPanelPutsMembersWithoutCategoryInTheGeneralBox()
        {
            using (var panel = Quarovan.Standard.Forms.DExpress.PropertyControlFactory<DamSoil>.GetPropertyControl())
            {
                Assert.AreEqual(1, panel.Controls.Find("General", true).Length);
            }
        }

        /// <summary>
        /// Calculation > Options: the calculation panel hands its stability options panel the
        /// stability parameters of the project's calculation specification, so they show at once.
        /// </summary>
        [Test]
        public void CalculationPanelShowsTheStabilityOptionsOfTheSpecification()
        {
            var data = new DamProjectData { DamProjectType = DamProjectType.DesignCalculation };
            using (var panel = new DamProjectCalculationSpecificationPropertyControl())
            {
                panel.SelectedObject = data;

                var options = panel.Controls.Find("damProjectCalculationOptionsPropertyControl1", true).OfType<DamProjectCalculationOptionsPropertyControl>().Single();
                Assert.AreSame(data.DamProjectCalculationSpecification.StabilityParameters, options.SelectedObject);
            }
        }

        /// <summary>
        /// Properties > Location: a location without traffic load distribution angle shows an empty
        /// box; leaving it without typing leaves the angle empty, and 12 typed there is the
        /// location's.
        /// </summary>
        [Test]
        public void LocationPanelLeavesAnEmptyAngleEmptyUntilTyped()
        {
            var location = new Location("DK010");
            using (var panel = new LocationPropertyControl())
            {
                try
                {
                    panel.SelectedObject = location;
                    var angle = (DevExpress.XtraEditors.SpinEdit) panel.Controls.Find("TrafficLoadDistributionAngleEdit", true).Single();

                    MaterialEditorTests.Leave(angle);
                    Assert.IsNull(location.TrafficLoadDistributionAngle);

                    MaterialEditorTests.Type(angle, "12");
                    Assert.AreEqual(12.0, location.TrafficLoadDistributionAngle);
                }
                finally
                {
                    // The edits are in the undo history of the process, and the bindings are
                    // static: both are cleared here, so later tests do not meet them.
                    UndoRedoManager.Instance.Clear();
                    foreach (var control in MaterialEditorTests.AllControls(panel))
                    {
                        Quarovan.Standard.Forms.DExpress.BindSupport.Unbind(control);
                    }
                }
            }
        }

        /// <summary>
        /// The plug-in's controls listen to the program's data events until disposed.
        /// </summary>
        private static void DisposeControls(DamPlugin plugin)
        {
            foreach (var field in typeof(DamPlugin).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(Control).IsAssignableFrom(f.FieldType)))
            {
                (field.GetValue(plugin) as IDisposable)?.Dispose();
            }
        }

        private static DamProject GetDamProject(DamPlugin plugin)
        {
            return (DamProject) typeof(DamPlugin).GetField("damProject", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plugin);
        }
    }
}
