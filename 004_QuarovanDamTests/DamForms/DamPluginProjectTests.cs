using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Sensors;
using Quarovan.Dam.Forms;
using Quarovan.Geotechnics.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;

namespace Quarovan.Dam.Tests.DamForms
{
    /// <summary>
    /// What the program shows of a project: the soil layer panel of a layer of the project's
    /// profiles, and the sensor tables of a project with sensors. The main window is started as
    /// the program starts it, with the plug-ins it registers.
    /// </summary>
    [TestFixture]
    public class DamPluginProjectTests
    {
        private Quarovan.Standard.Forms.DExpress.MainForm form;
        private DamPlugin plugin;
        private string directory;
        private string previousConfigHome;
        private bool publishStopped;
        private IPublisher publisher;
        private System.Windows.Forms.Control invokeControl;
        private IContext context;
        private Quarovan.Geotechnics.Mechanisms.Mechanism[] mechanisms;
        private Quarovan.Standard.Attributes.UserColumnFilters[] columnFilters;
        private IDomain soilDomain;
        private IDomain layerDomain;
        private Delegate cultureChanged;

        private static readonly FieldInfo cultureChangedField = typeof(LocalizationManager).GetField("CultureChanged", BindingFlags.Static | BindingFlags.NonPublic);

        [OneTimeSetUp]
        public void StartProgram()
        {
            previousConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            directory = Path.Combine(Path.GetTempPath(), "DamPluginProjectTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", directory);
            About.IgnoreAssemblyErrors = true;
            publishStopped = DataEventPublisher.IsDataEventPublishStopped;
            DataEventPublisher.IsDataEventPublishStopped = false;
            // What the window and its plug-ins set for the process is put back afterwards; their
            // controls listen on a publisher of their own, dropped afterwards, so they do not hear
            // the events of later tests.
            invokeControl = BindSupport.InvokeControl;
            context = Context.CurrentContext;
            mechanisms = Quarovan.Geotechnics.Mechanisms.MechanismSupport.Mechanisms;
            columnFilters = Soil.AllowedUserColumnFilters;
            soilDomain = Soil.DomainProvider;
            layerDomain = Quarovan.Geotechnics.SoilLayer.DomainProvider;
            cultureChanged = (Delegate) cultureChangedField.GetValue(null);
            // The undo manager of the process is made first, so it keeps listening on the
            // program's publisher.
            UndoRedoManager.Instance.Clear();
            publisher = DataEventPublisher.ThreadPublisher;
            DataEventPublisher.ThreadPublisher = new ThreadPublisher();

            form = new Quarovan.Standard.Forms.DExpress.MainForm();
            plugin = new DamPlugin();
            form.Register(new Quarovan.Geometry.Forms.GeometryPlugin());
            form.Register(new GeotechnicsPlugin());
            form.Register(plugin);
            form.Show();
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!form.IsMainFormLoaded && watch.Elapsed.TotalSeconds < 120)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.IsTrue(form.IsMainFormLoaded);
        }

        [OneTimeTearDown]
        public void CloseProgram()
        {
            form.Dispose();
            BindSupport.ClearCaches();
            cultureChangedField.SetValue(null, cultureChanged);
            DataEventPublisher.ThreadPublisher = publisher;
            BindSupport.InvokeControl = invokeControl;
            Context.CurrentContext = context;
            Quarovan.Geotechnics.Mechanisms.MechanismSupport.Mechanisms = mechanisms;
            Soil.AllowedUserColumnFilters = columnFilters;
            Soil.DomainProvider = soilDomain;
            Quarovan.Geotechnics.SoilLayer.DomainProvider = layerDomain;
            DataEventPublisher.IsDataEventPublishStopped = publishStopped;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousConfigHome);
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// A layer selected in the geometry view goes to the soil layer panel, which offers the
        /// soils of the project's dike; the soil chosen there is the layer's.
        /// </summary>
        [Test]
        public void SoilLayerPanelOffersTheSoilsOfTheProject()
        {
            var data = new DamProjectData();
            var dike = new Dike();
            var clay = new DamSoil("clay");
            var sand = new DamSoil("sand");
            dike.DamSoils.Add(clay);
            dike.DamSoils.Add(sand);
            var profile = new SoilProfile1D { Name = "P", BottomLevel = -10 };
            var layer = new SoilLayer1D(clay, 2);
            profile.Layers.Add(layer);
            dike.SoilProfiles.Add(profile);
            data.Dike = dike;
            plugin.Assign(data);

            using (var panel = new SoilLayerControl())
            {
                panel.SelectedObject = layer;

                Assert.AreEqual("2", panel.Controls.Find("TopEdit", true).Single().Text);
                var soilEdit = (DevExpress.XtraEditors.ComboBoxEdit) panel.Controls.Find("SoilEdit", true).Single();
                CollectionAssert.IsSubsetOf(new[] { clay, sand }, soilEdit.Properties.Items);
                soilEdit.EditValue = sand;
                typeof(System.Windows.Forms.Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(soilEdit, new object[] { EventArgs.Empty });
                Assert.AreSame(sand, layer.Soil);
                BindSupport.Unbind(panel);
            }
        }

        /// <summary>
        /// A project with sensors (two groups of the sensors 10, 11 and 12, one per location):
        /// Tables > Sensor Configuration, Sensor Group Configuration and Sensor Location Data show
        /// them, and an edit in a table is the sensor's.
        /// </summary>
        [Test]
        public void SensorTablesShowTheSensorsOfTheProject()
        {
            var data = new DamProjectData();
            var dike = new Dike();
            var sensors = new[] { 10, 11, 12 }.Select(id => new Sensor { ID = id, Name = "S" + id, Type = SensorType.PlLine }).ToArray();
            foreach (var name in new[] { "LOC1", "LOC2" })
            {
                var location = new Location(name);
                var group = new Group { ID = dike.Locations.Count + 1 };
                group.Add(sensors[0]);
                group.Add(sensors[dike.Locations.Count + 1]);
                location.SensorData = new SensorLocation { Location = location, Group = group };
                dike.Locations.Add(location);
            }
            data.Dike = dike;
            data.FillOverallSensorData();

            plugin.Assign(data);

            Assert.AreEqual(new object[] { sensors[0], sensors[1], sensors[2] }, Rows("sensorControl"));
            Assert.AreEqual(data.SensorData.SensorGroups.ToArray(), Rows("sensorGroupControl"));
            Assert.AreEqual(new[] { dike.Locations[0].SensorData, dike.Locations[1].SensorData }, Rows("sensorProfileControl"));

            var view = Grid("sensorControl").gridView1;
            view.SetRowCellValue(1, view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Single(c => c.Caption == "Name"), "PB1");
            Assert.AreEqual("PB1", sensors[1].Name);
        }

        /// <summary>
        /// After a project with sensor data, a project without hides the three sensor tables (their
        /// tabs) and makes them read-only; a project with sensor data shows them again, editable.
        /// </summary>
        [Test]
        public void SensorTablesAreHiddenForAProjectWithoutSensorData()
        {
            var names = new[] { "sensorControl", "sensorGroupControl", "sensorProfileControl" };
            plugin.Assign(new DamProjectData { Dike = new Dike(), SensorData = new SensorData() });
            plugin.Assign(new DamProjectData { Dike = new Dike() });
            Assert.IsFalse(names.Any(n => ((DevExpress.XtraTab.XtraTabPage) Grid(n).Parent).PageVisible || Grid(n).GridControl.EmbeddedNavigator.Enabled));

            plugin.Assign(new DamProjectData { Dike = new Dike(), SensorData = new SensorData() });
            Assert.IsTrue(names.All(n => ((DevExpress.XtraTab.XtraTabPage) Grid(n).Parent).PageVisible && Grid(n).GridControl.EmbeddedNavigator.Enabled));
        }

        private GridViewControl Grid(string name)
        {
            return (GridViewControl) typeof(DamPlugin).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plugin);
        }

        private object[] Rows(string name)
        {
            var view = Grid(name).gridView1;
            return Enumerable.Range(0, view.RowCount).Select(view.GetRow).ToArray();
        }
    }
}
