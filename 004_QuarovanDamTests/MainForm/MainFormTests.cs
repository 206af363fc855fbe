using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.XtraBars;
using NUnit.Framework;
using Quarovan.Dam.Tests.Standard;
using Quarovan.Standard;
using Quarovan.Standard.Application;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Dam.Tests.MainForm
{
    [TestFixture]
    public class MainFormTests
    {
        private string directory;
        private string previousConfigHome;
        private TestMainForm form;

        [SetUp]
        public void SetUp()
        {
            // Settings go to the user's application data folder, which Mono takes from
            // XDG_CONFIG_HOME: a temporary folder keeps the tests off the real settings.
            directory = Path.Combine(Path.GetTempPath(), "MainFormTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            previousConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", directory);
            // The test runner has no entry assembly to take the product information from.
            About.IgnoreAssemblyErrors = true;
            form = new TestMainForm();
        }

        [TearDown]
        public void TearDown()
        {
            form?.Dispose();
            LocalizationManager.CurrentLanguage = LanguageType.English;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousConfigHome);
            Directory.Delete(directory, true);
        }

        [Test]
        public void SettingsAreSavedAndReadBack()
        {
            var settings = form.ProgramSettings;
            settings.ProjectStartMode = ProjectStartMode.LastProject;
            settings.Language = LanguageType.Dutch;
            settings.MaxCalculationCores = 3;
            settings.MRUFilePathList.AddRange(new[] { "newest.prj", "older.prj" });
            settings.UpdateSettingsFileOnClose();

            var read = new ProgramSettings();
            var recentFiles = read.GetSettingsOnLoad();
            Assert.AreEqual(ProjectStartMode.LastProject, read.ProjectStartMode);
            Assert.AreEqual(LanguageType.Dutch, read.Language);
            Assert.AreEqual(3, read.MaxCalculationCores);
            // Stored oldest first, so the last one is the project a "last project" start opens.
            CollectionAssert.AreEqual(new[] { "older.prj", "newest.prj" }, recentFiles);
            read.SetStartUpFilePath();
            Assert.AreEqual("newest.prj", read.LastSavedProject);
        }

        [Test]
        public void ChosenUnitIsSavedAndReadBack()
        {
            // deg is labelled "DegreesID" and shown translated: its label is stored, so that
            // loading finds it again.
            UnitsTest.WithUserUnit(UnitType.Angle, GeometryAngleUnit.deg, () =>
            {
                ProgramSettings.SaveUserUnitValues();
                UnitsManager.SetUserUnitIndex(UnitType.Angle, GeometryAngleUnit.rad);
                ProgramSettings.LoadUserUnitValues();
                Assert.AreEqual(GeometryAngleUnit.deg, UnitsManager.GetUserUnitIndex(UnitType.Angle));
            });
        }

        [Test]
        public void OnlyFilesOfARegisteredExtensionAreRemembered()
        {
            // Open handler extensions are compared lower-cased: "PRJ" takes "a.Prj" and "b.prj",
            // and "c.txt" (no handler) and "d" (no extension) are left out.
            form.RegisterOpenFileHandler("PRJ", "Projects (*.prj)|*.prj", fileName => new object());
            foreach (var file in new[] { "a.Prj", "c.txt", "d", "b.prj" })
            {
                form.PopulateMRUList(file);
            }
            CollectionAssert.AreEqual(new[] { "b.prj", "a.Prj" }, form.ProgramSettings.MRUFilePathList);
        }

        [Test]
        public void RecentFilesAreNewestFirstAtMostFourAndReopenedFilesMoveUp()
        {
            form.RegisterOpenFileHandler("prj", "Projects (*.prj)|*.prj", fileName => new object());
            // 1..5 opened in turn: only the newest four stay, 5 first; opening 3 again moves it up.
            foreach (var file in new[] { "1.prj", "2.prj", "3.prj", "4.prj", "5.prj", "3.prj" })
            {
                form.PopulateMRUList(file);
            }
            CollectionAssert.AreEqual(new[] { "3.prj", "5.prj", "4.prj", "2.prj" }, form.ProgramSettings.MRUFilePathList);
        }

        [Test]
        public void RecentFileThatNoLongerExistsIsDropped()
        {
            var existing = Path.Combine(directory, "here.prj");
            File.WriteAllText(existing, "");
            var missing = Path.Combine(directory, "gone.prj");
            form.ProgramSettings.MRUFilePathList.AddRange(new[] { existing, missing });

            Assert.IsTrue(form.MRUFileOpen(existing));
            Assert.IsFalse(form.MRUFileOpen(missing));
            CollectionAssert.AreEqual(new[] { existing }, form.ProgramSettings.MRUFilePathList);
        }

        [Test]
        public void LanguageSwitchTranslatesTheMenuCaptions()
        {
            // Captions are keys of the embedded translations: "File" is "Bestand", "Save As" is
            // "Opslaan als" in Dutch; switching back gives the English texts again.
            var file = new BarSubItem { Caption = "File" };
            var saveAs = new BarButtonItem { Caption = "Save As" };
            LocalizationSupport.RegisterAndTranslate(typeof(Quarovan.Standard.Forms.DExpress.MainForm), file, saveAs);

            LocalizationManager.CurrentLanguage = LanguageType.Dutch;
            Assert.AreEqual("Bestand", file.Caption);
            Assert.AreEqual("Opslaan als", saveAs.Caption);

            LocalizationManager.CurrentLanguage = LanguageType.English;
            Assert.AreEqual("File", file.Caption);
            Assert.AreEqual("Save As", saveAs.Caption);
        }

        [Test]
        public void EmptyDockPanelHasNoNameAndTableControlRegistersWithoutSplash()
        {
            // A new window's dock panels are empty: their commands have no name of their own (the
            // translation is used), and the test window has no splash dialog to advance.
            Assert.IsNull(form.GetName("ShowDockPanel1"));
            Assert.DoesNotThrow(() => form.RegisterTableControl(typeof(Item), new System.Windows.Forms.Control(), "Items"));
        }

        [Test]
        public void UndoAndRedoGoThroughTheUndoRedoManager()
        {
            var core = new MainFormCore();
            var item = new Item { Value = 1 };
            UndoRedoManager.Instance.Clear();
            // One action changes Value from 1 to 2: undo gives 1, redo 2 again.
            UndoRedoManager.Instance.BeginAction(true);
            DataEventPublisher.BeforeChange(item, nameof(Item.Value));
            item.Value = 2;
            DataEventPublisher.AfterChange(item, nameof(Item.Value));
            UndoRedoManager.Instance.EndAction();

            core.ExecuteUndo();
            Assert.AreEqual(1, item.Value);
            Assert.IsTrue(UndoRedoManager.Instance.CanRedo());
            core.ExecuteRedo();
            Assert.AreEqual(2, item.Value);
            UndoRedoManager.Instance.Clear();
        }

        /// <summary>
        /// A save whose handler fails (disk full) leaves the project unsaved, so closing still
        /// asks to save it.
        /// </summary>
        [Test]
        public void FailedSaveLeavesTheProjectUnsaved()
        {
            form.RegisterSaveFileHandler("prj", "Projects (*.prj)|*.prj", (fileName, data) => throw new IOException("disk full"));
            form.ProjectIsSaved(Path.Combine(directory, "a.prj"));
            var template = (ApplicationBase)typeof(Quarovan.Standard.Forms.DExpress.MainForm)
                .GetField("applicationTemplate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            template.HasUnsavedChanges = true;

            var save = typeof(Quarovan.Standard.Forms.DExpress.MainForm).GetMethod("ExecuteSaveCommand", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Throws<TargetInvocationException>(() => save.Invoke(form, null));
            Assert.IsTrue(template.HasUnsavedChanges);
        }

        /// <summary>
        /// Save As onto the existing project file, whose save handler then fails (disk full),
        /// leaves that file as it was.
        /// </summary>
        [Test]
        public void FailedSaveAsKeepsTheExistingFile()
        {
            string path = Path.Combine(directory, "a.prj");
            File.WriteAllText(path, "old");
            form.RegisterSaveFileHandler("prj", "Projects (*.prj)|*.prj", (fileName, data) => throw new IOException("disk full"));
            form.ProjectIsSaved(path);
            var type = typeof(Quarovan.Standard.Forms.DExpress.MainForm);
            ((System.Windows.Forms.SaveFileDialog)type.GetField("saveDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).OverwritePrompt = false;

            // The save dialog opens on the project's file name; its Save button is pressed.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().LastOrDefault(f => f.AcceptButton != null);
                if (dialog != null)
                {
                    timer.Stop();
                    dialog.AcceptButton.PerformClick();
                }
            };
            timer.Start();
            var saveAs = type.GetMethod("ExecuteSaveAsCommand", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Throws<TargetInvocationException>(() => saveAs.Invoke(form, null));
            timer.Dispose();
            Assert.AreEqual("old", File.ReadAllText(path));
        }

        /// <summary>
        /// A program may register its plug-ins in its Initialize, which runs before Start.
        /// </summary>
        [Test]
        public void ProgramRegistersAPluginInInitialize()
        {
            var programInfo = About.ProgramInfo;
            try
            {
                Assert.DoesNotThrow(() => new PluginProgram());
            }
            finally
            {
                About.ProgramInfo = programInfo;
            }
        }

        public class Item
        {
            public int Value { get; set; }
        }

        private class PluginProgram : ProgramBase
        {
            protected override void Initialize()
            {
                RegisterPlugin(null);
            }
        }

        private class TestMainForm : Quarovan.Standard.Forms.DExpress.MainForm
        {
            protected override bool ShowSplashScreen => false;
        }
    }
}
