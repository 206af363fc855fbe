/*
 * Wraps the Windows Forms open and save dialogs behind a small disposable base class that builds
 * filter lists and lets a custom control replace the save dialog. Callers add filters with
 * AddFilterToDialog, clear them with ClearFilterForDialog, then call Open or Save. Open and Save
 * set translated titles and button texts, show the dialog modally and pass the chosen name back
 * through a ref argument. Filter operations go to the custom dialog when one is returned, and to
 * the standard one otherwise. Open also carries the chosen filter index to and from the program
 * settings.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Application;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Forms.FileDialogExtenders;

namespace Quarovan.Standard.Forms.DExpress
{
    public class FileOpenDialog : FileDialog
    {
        private readonly OpenFileDialog openDialog = new OpenFileDialog();

        protected override System.Windows.Forms.FileDialog GetFileDialog()
        {
            return openDialog;
        }

        protected override FileDialogControlBase GetCustomFileDialog()
        {
            return null;
        }

        /// <summary>
        /// Resets the name and adds two places under the user directory, the toolkit's courses and
        /// examples folders. Clearing first stops repeated calls from stacking duplicate places.
        /// </summary>
        public void PrepareOpen()
        {
            openDialog.FileName = "";
            openDialog.CheckFileExists = true;
            openDialog.CheckPathExists = true;
            openDialog.CustomPlaces.Clear();
            string courseDirectory = Path.Combine(FileSupport.GetUserDirectory(), "Probabilistic toolkit", "Courses");

            FileDialogCustomPlace customPlace = new FileDialogCustomPlace(courseDirectory);
            openDialog.CustomPlaces.Add(customPlace);
            string examplesDirectory = Path.Combine(FileSupport.GetUserDirectory(), "Probabilistic toolkit", "Examples");

            FileDialogCustomPlace customPlace2 = new FileDialogCustomPlace(examplesDirectory);
            openDialog.CustomPlaces.Add(customPlace2);
        }
        
        public DialogResult Open(ProgramSettings programSettings, ref string aFileName)
        {
            // The filter index is read from the settings before the dialog is shown and written
            // back afterwards, even after Cancel, so the next open starts on the filter the user
            // last picked.
            openDialog.FilterIndex = programSettings.OpenFileFiterIndex;
            openDialog.Title = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Open");
            // The button texts are assigned before Register, and the registration is undone as
            // soon as the dialog closes.
            MessageBoxManager.Cancel = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Cancel");
            MessageBoxManager.OK = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Open");
            MessageBoxManager.Register();
            var result = openDialog.ShowDialog();
            MessageBoxManager.Unregister();
            programSettings.OpenFileFiterIndex = openDialog.FilterIndex;

            // The name is passed back only when OK was pressed and the name contains a dot after
            // its first character. Otherwise aFileName keeps its earlier value, though the result
            // is still returned.
            if (result == DialogResult.OK && openDialog.FileName.IndexOf(".", StringComparison.OrdinalIgnoreCase) > 0)
            {
                aFileName = openDialog.FileName;
            }
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            openDialog.Dispose();
        }
    }

    public class FileSaveDialog : FileDialog
    {
        private readonly SaveFileDialog saveDialog = new SaveFileDialog();
        /// <summary>
        /// When set, Save shows this custom control instead of the standard save dialog, and the
        /// base class filter methods work on it.
        /// </summary>
        private FileDialogControlBase customSaveDialog = null;

        public void RegisterSaveDialog(FileDialogControlBase customSaveDialog)
        {
            this.customSaveDialog = customSaveDialog;
        }

        public bool RestoreDirectory
        {
            get => saveDialog.RestoreDirectory;
            set => saveDialog.RestoreDirectory = value;
        }

        protected override System.Windows.Forms.FileDialog GetFileDialog()
        {
            return saveDialog;
        }

        protected override FileDialogControlBase GetCustomFileDialog()
        {
            return customSaveDialog;
        }

        public DialogResult Save(ApplicationBase applicationTemplate, string currentProjectFileName, ref string fileName)
        {
            if (customSaveDialog == null)
            {
                return DefaultSave(applicationTemplate, currentProjectFileName, ref fileName);
            }
            else
            {
                return CustomSave(applicationTemplate, currentProjectFileName, ref fileName);
            }
        }

        private DialogResult CustomSave(ApplicationBase applicationTemplate, string currentProjectFileName, ref string fileName)
        {
            // A project that has been saved before starts from the caller's file name; a new
            // project starts from the current project file name.
            customSaveDialog.FileDlgFileName = applicationTemplate.HasBeenSavedPreviously ? fileName : currentProjectFileName;
            customSaveDialog.FileDlgCaption = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Save");
            MessageBoxManager.Cancel = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Cancel");
            MessageBoxManager.OK = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Save");
            MessageBoxManager.Register();
            customSaveDialog.FileDlgCaption = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Save");
            var result = customSaveDialog.ShowDialog();
            MessageBoxManager.Unregister();

            if (result == DialogResult.OK)
            {
                // An existing file is left for the save handler to overwrite, so a save that
                // fails keeps it.
                fileName = customSaveDialog.FileDlgFileName;
            }
            return result;
        }

        private DialogResult DefaultSave(ApplicationBase applicationTemplate, string currentProjectFileName, ref string fileName)
        {
            saveDialog.FileName = applicationTemplate.HasBeenSavedPreviously ? fileName : currentProjectFileName;
            saveDialog.Title = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Save");
            MessageBoxManager.Cancel = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Cancel");
            MessageBoxManager.OK = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Save");
            MessageBoxManager.Register();
            saveDialog.Title = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Save");
            var result = saveDialog.ShowDialog();
            MessageBoxManager.Unregister();

            if (result == DialogResult.OK)
            {
                fileName = saveDialog.FileName;
            }
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            saveDialog.Dispose();
        }
    }

    /// <summary>
    /// Subclasses supply the standard dialog and, optionally, a custom one; a non-null custom
    /// dialog takes precedence in both filter methods here.
    /// </summary>
    public abstract class FileDialog : IDisposable
    {
        protected abstract System.Windows.Forms.FileDialog GetFileDialog();

        protected abstract FileDialogControlBase GetCustomFileDialog();

        public void AddFilterToDialog(string extension, string filter)
        {
            // An empty default extension marks the first filter after a clear: that call sets the
            // extension, replaces the filter text and sets the index to 0. Each later call appends
            // the filter after a pipe and raises the index by one, so after three calls the text
            // holds three filters and the index is 2.
            if (GetCustomFileDialog() != null)
            {
                var customFileDialog = GetCustomFileDialog();

                if (customFileDialog.FileDlgDefaultExt == "")
                {
                    customFileDialog.FileDlgDefaultExt = "*." + extension;
                    customFileDialog.FileDlgFilter = filter;
                    customFileDialog.FileDlgFilterIndex = 0;
                }
                else
                {
                    customFileDialog.FileDlgFilter += "|" + filter;
                    customFileDialog.FileDlgFilterIndex++;
                }
            }
            else
            {
                var dialog = GetFileDialog();

                if (dialog.DefaultExt == "")
                {
                    dialog.DefaultExt = "*." + extension;
                    dialog.Filter = filter;
                    dialog.FilterIndex = 0;
                }
                else
                {
                    dialog.Filter += "|" + filter;
                    dialog.FilterIndex++;
                }
            }
        }

        public void ClearFilterForDialog()
        {
            // Resetting the default extension to empty makes the next AddFilterToDialog start a
            // new list instead of appending to the old one.
            if (GetCustomFileDialog() != null)
            {
                var customFileDialog = GetCustomFileDialog();
                customFileDialog.FileDlgDefaultExt = "";
                customFileDialog.FileDlgFilter = "";
                customFileDialog.FileDlgFilterIndex = 0;
            }
            else
            {
                var dialog = GetFileDialog();
                dialog.DefaultExt = "";
                dialog.Filter = "";
                dialog.FilterIndex = 0;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Subclasses override this to dispose the dialog they own; the base class holds nothing to
        /// release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

        }

    }
}
