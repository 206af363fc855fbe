using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Dam.Forms;
using Quarovan.Standard;
using Quarovan.Standard.Calculate;
using Quarovan.Standard.Forms.DExpress;
using ProgressDelegate = Quarovan.DamEngine.Data.Standard.Calculation.ProgressDelegate;
using Timer = System.Windows.Forms.Timer;

namespace Quarovan.Dam.Tests.DamForms
{
    [TestFixture]
    public class DamPluginImportTests
    {
        private string folder;
        private string previousConfigHome;
        private IContext previousContext;

        [SetUp]
        public void SetUp()
        {
            folder = Path.Combine(Path.GetTempPath(), "DamPluginImportTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The main window's settings go to a temporary folder (Mono takes it from XDG_CONFIG_HOME).
            previousConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            About.IgnoreAssemblyErrors = true;
            // Showing a project sets the DAM context (of this thread); other tests run without it.
            previousContext = Context.CurrentContext;
        }

        [TearDown]
        public void TearDown()
        {
            UndoRedoManager.Instance.Clear();
            Context.CurrentContext = previousContext;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousConfigHome);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// File > New imports on the calculation manager's thread while the main window (the UI
        /// thread) keeps its undo history, here with the action of an earlier edit still open: the
        /// import records nothing in it (its first change, clearing the log, included).
        /// </summary>
        [Test]
        public void NewProjectImportIsNotRecordedInTheUndoHistory()
        {
            var defx = Path.Combine(folder, "dike.defx");
            var damx = Path.Combine(folder, "dike.damx");
            DataSourceContainer.Serialize(new DataSourceContainer(), defx);
            using (var form = new TestMainForm())
            {
                var plugin = CreatePlugin(form, defx, damx);
                UndoRedoManager.Instance.BeginAction(true);

                Import(plugin, form);

                Assert.IsFalse(CalculationManager.Instance.IsRunning);
                Assert.IsTrue(File.Exists(damx));
                Assert.IsFalse(UndoRedoManager.Instance.CanUndo());
            }
        }

        /// <summary>
        /// Each File > New clears the project and imports into it: the import records the data
        /// sources of the new project's objects in its own list, so a second import of the same
        /// data set gives as many records as the first, not the first ones again with its own.
        /// </summary>
        [Test]
        public void SecondNewProjectImportHasTheDataSourcesOfTheFirst()
        {
            var csv = Directory.CreateDirectory(Path.Combine(folder, "csv")).FullName;
            File.WriteAllLines(Path.Combine(csv, "locations.csv"), new[] { "location_id;surfaceline_id;segment_id;geo_x;geo_y", "LOC1;;1;10;20" });
            File.WriteAllLines(Path.Combine(csv, "soilprofiles.csv"), new[] { "soilprofile_id;top_level;soil_name;soiltype", "1DP1;10;klei;clay", "1DP1;-5;zand;sand" });
            File.WriteAllLines(Path.Combine(csv, "segments.csv"), new[] { "segment_id;soilprofile_id;probability;calculation_type", "1;1DP1;100;Stability" });
            var container = new DataSourceContainer();
            container.DataSourceList.Add(new DataSource { DataSourceType = DataSourceType.CSVFile, DataLocation = @".\csv\" });
            var defx = Path.Combine(folder, "dike.defx");
            var damx = Path.Combine(folder, "dike.damx");
            DataSourceContainer.Serialize(container, defx);
            // Data sources are recorded once a project has been shown.
            var wasActive = DataSourceManager.Active;
            DataSourceManager.Active = true;
            try
            {
                using (var form = new TestMainForm())
                {
                    var plugin = CreatePlugin(form, defx, damx);
                    var damProject = (DamProject) typeof(DamPlugin).GetField("damProject", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plugin);
                    Import(plugin, form);
                    var count = damProject.DamProjectData.DataSources.Count;
                    // As NewProject does after its dialog.
                    damProject.ClearProject();
                    damProject.ProjectFileName = damx;

                    Import(plugin, form);

                    Assert.AreEqual("klei", damProject.DamProjectData.Dike.DamSoils[0].Name);
                    Assert.Greater(count, 0);
                    Assert.AreEqual(count, damProject.DamProjectData.DataSources.Count);
                }
            }
            finally
            {
                DataSourceManager.Active = wasActive;
            }
        }

        private static DamPlugin CreatePlugin(Form form, string defx, string damx)
        {
            var plugin = new DamPlugin();
            Assert.IsNotNull(form.Handle);
            SetField(plugin, "mainForm", form);
            SetField(plugin, "progressDelegate", new ProgressDelegate(progress => { }));
            SetField(plugin, "damNewProjectData", new DAMNewProjectData { DamProjectType = DamProjectType.DesignCalculation, DamDataSourceFileName = defx, DamProjectFileName = damx });
            var damProject = (DamProject) typeof(DamPlugin).GetField("damProject", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(plugin);
            damProject.ProjectFileName = damx;
            return plugin;
        }

        /// <summary>
        /// Runs the plug-in's import as File > New does and waits for it. The plug-in is not
        /// configured in a main window here, so showing the imported project ends in the import's
        /// error message, which is closed.
        /// </summary>
        private static void Import(DamPlugin plugin, Form form)
        {
            var import = typeof(DamPlugin).GetMethod("Import", BindingFlags.Instance | BindingFlags.NonPublic);
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => f.Close());
            timer.Start();
            CalculationManager.Instance.RunCalculation(() => import.Invoke(plugin, null));
            var watch = Stopwatch.StartNew();
            while (CalculationManager.Instance.IsRunning && watch.Elapsed < TimeSpan.FromMinutes(1))
            {
                Application.DoEvents();
            }
            timer.Dispose();
            // The plug-in's controls listen to the program's data events until disposed.
            foreach (var field in typeof(DamPlugin).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(Control).IsAssignableFrom(f.FieldType) && f.Name != "mainForm"))
            {
                (field.GetValue(plugin) as IDisposable)?.Dispose();
            }
        }

        private static void SetField(DamPlugin plugin, string name, object value)
        {
            typeof(DamPlugin).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(plugin, value);
        }

        private class TestMainForm : Quarovan.Standard.Forms.DExpress.MainForm
        {
            protected override bool ShowSplashScreen => false;
        }
    }
}
