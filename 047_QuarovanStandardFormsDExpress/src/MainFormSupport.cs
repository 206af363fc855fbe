/*
 * Sets up shared main-window parts: the settings dialog's program and unit tabs, the skin, a
 * border brush taken from that skin, and saving of layout and translation files when the command
 * line asks for it. UpdateLookAndFeel stores the default look-and-feel that GetBorderBrush reads
 * later, so it has to run first.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraBars.Docking;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Forms.DExpress
{
    public static class MainFormSupport
    {
        public static void InitializeSettingsDialog(DialogTemplate settingsDialog, MainFormCore core)
        {
            // Registering first lets both tab pages below be translated under the MainFormSupport
            // key.
            LocalizationSupport.Register(typeof(MainFormSupport), settingsDialog);

            AddProgramSettingsToSettingsDialog(settingsDialog, core);

            AddUnitsSettingsToSettingsDialog(settingsDialog);
        }


        private static void AddProgramSettingsToSettingsDialog(DialogTemplate settingsDialog, MainFormCore core)
        {
            var programOptions = settingsDialog.AddTabPage("ProgramSettings", new ProgramOptionsControl(),
                core.ProgramSettings);

            LocalizationSupport.RegisterAndTranslate(typeof (MainFormSupport), programOptions);
        }

        private static void AddUnitsSettingsToSettingsDialog(DialogTemplate settingsDialog)
        {
            var control = new UnitsDialog();
            // The units control is bound to the shared KnownUnits.Units before it is added, and
            // the tab page gets the same object.
            BindSupport.Assign(control, KnownUnits.Units);
            var unitsOptions = settingsDialog.AddTabPage("UnitSettings", control, KnownUnits.Units);

            LocalizationSupport.RegisterAndTranslate(typeof(MainFormSupport), unitsOptions);
        }

        private static readonly string skinName = "Office 2007 Silver";

        /// <summary>
        /// Looked up on the first GetBorderBrush call and reused afterwards, so later changes to
        /// the stored look-and-feel are not picked up.
        /// </summary>
        private static Skin currentSkin = null;
        private static UserLookAndFeel lookAndFeel = null;

        public static void UpdateLookAndFeel(MainForm mainForm, DefaultLookAndFeel defaultLookAndFeel, UserLookAndFeel userLookAndFeel)
        {
            lookAndFeel = defaultLookAndFeel.LookAndFeel;

            defaultLookAndFeel.LookAndFeel.SkinName = skinName;
            defaultLookAndFeel.LookAndFeel.UseDefaultLookAndFeel = false;
            defaultLookAndFeel.LookAndFeel.UseWindowsXPTheme = false;
            // The user look-and-feel is set to follow the default one, so the skin set on the
            // default carries over to controls that use it.
            userLookAndFeel.UseDefaultLookAndFeel = true;
            userLookAndFeel.UseWindowsXPTheme = false;

            mainForm.TemplateBarManager.GetController().PaintStyleName = "Skin";
        }


        public static Brush GetBorderBrush()
        {
            if (currentSkin == null)
            {
                currentSkin = DockingSkins.GetSkin(lookAndFeel);
            }

            string skinDocumentGroupTabHeader = DockingSkins.SkinDocumentGroupTabHeader;
            SkinColor baseColor = currentSkin[skinDocumentGroupTabHeader].Color;

            // Each call creates a new brush, which the caller is left to dispose.
            return new SolidBrush(baseColor.BackColor);
        }


        /// <summary>
        /// When specifying /Layout or /Translate commandline argument we save all the required development files
        /// </summary>
        public static void SaveDevelopmentFiles(MainForm mainForm)
        {
            var args = Environment.GetCommandLineArgs();
            // Switches are matched exactly and case-sensitively, so "/layout" does nothing.
            if (args.Any(arg => arg.Equals("/Layout")))
            {
                var saveDialog = new SaveFileDialog
                {
                    Filter = "*.mlx|*.mlx",
                    Title = "Layout file (must be named Layout.mlx)",
                };
                if (saveDialog.ShowDialog(mainForm) == DialogResult.OK)
                {
                    LayoutSupport.SaveLayout(mainForm, saveDialog.FileName);
                }
            }

            if (args.Any(arg => arg.Equals("/Translate")))
            {
                // Without new translations no folder is asked for. The chosen folder is stored in
                // the settings and preselected the next time.
                if (LocalizationManager.HasNewTranslations)
                {
                    var saveDialog = new FolderBrowserDialog()
                    {
                        ShowNewFolderButton = true,
                        SelectedPath = mainForm.ProgramSettings.TranslationsDirectory,
                        Description = LocalizationManager.GetTranslatedText(typeof(MainFormSupport), "SelectTranslationFolder")
                    };
                    if (saveDialog.ShowDialog(mainForm) == DialogResult.OK)
                    {
                        LocalizationManager.SaveTranslationFiles(saveDialog.SelectedPath);
                        mainForm.ProgramSettings.TranslationsDirectory = saveDialog.SelectedPath;
                    }
                }
            }
        }

    }
}
