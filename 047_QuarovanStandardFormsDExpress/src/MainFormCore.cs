/*
 * Runs a Windows Forms main window's project lifecycle: creating, opening, saving, recent files,
 * validation state, calculation hooks, help and about. The constructor subscribes to
 * DataEventPublisher events and assigns CalculationManager callbacks. SetForm must run before any
 * member that touches the form, and the Register methods must run before Start, because Start
 * opens files by extension. Open and save go through extension-keyed handler dictionaries. The
 * shared flags HasUnsavedChanges, HasBeenSavedPreviously and FileName on ApplicationTemplate,
 * together with needsValidation, tie change events, save prompts and the calculation gate
 * together. The IVisibleEnabled and IDescriptive members answer UI queries keyed by command method
 * names such as "ExecuteRun".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Quarovan.Standard.Application;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Calculate;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard.Forms.DExpress
{
    public class MainFormCore : IVisibleEnabled, IDescriptive
    {
        /// <summary>
        /// Null until SetForm is called, yet SetCaption, OpenProject, ExecuteFileNew, Dispose and
        /// the change handlers all dereference it.
        /// </summary>
        private Form form;

        private readonly Panel calculationPanel = new Panel();

        /// <summary>
        /// Nothing after initialization assigns this field. SaveFile offers it as the dialog's
        /// starting name only for a project that has never been saved.
        /// </summary>
        private readonly string currentProjectFileName = string.Empty;

        private readonly OpenFileDialog openDialog = new OpenFileDialog();

        private readonly SaveFileDialog saveDialog = new SaveFileDialog();

        /// <summary>
        /// Keys are extensions without the dot. OpenProject looks them up using the text after the
        /// last '.' with no case change, so "plan.ABC" does not match a handler registered as
        /// "abc".
        /// </summary>
        private readonly Dictionary<string, OpenFile> openFileHandlers = new Dictionary<string, OpenFile>();

        /// <summary>
        /// SaveProject lowercases the extension before looking it up, so only save handlers
        /// registered under lower-case keys can ever be found.
        /// </summary>
        private readonly Dictionary<string, SaveFile> saveFileHandlers = new Dictionary<string, SaveFile>();

        /// <summary>
        /// Most recent first. Indexes 0 to 3 back the four MRU commands, and both opening and
        /// saving move a file to index 0.
        /// </summary>
        private readonly List<string> recentlyUsedFiles = new List<string>();

        /// <summary>
        /// Filled by ExecuteValidate, by the background validator's list event, or through
        /// AddValidationResult. ValidationResults and IsCalculationAllowed read it under
        /// lock(this).
        /// </summary>
        private readonly List<IValidationResult> validationResults = new List<IValidationResult>();

        /// <summary>
        /// ExecuteFileNew returns without doing anything while this is null.
        /// </summary>
        private NewFile newFileHandler;

        /// <summary>
        /// True only while SaveProject(string) runs. Save and SaveAs check it after raising
        /// OnBeginValidationOrSave, so a listener that triggers a save during that event does not
        /// start a second one.
        /// </summary>
        private bool isSaving;

        /// <summary>
        /// Set on every project assignment and on AllActivities changes, and cleared only by a
        /// foreground ExecuteValidate. In foreground mode it enables the Validate command and
        /// blocks calculation.
        /// </summary>
        private bool needsValidation = true;

        private ValidationType validationType;

        private object about;

        /// <summary>
        /// Raised at the start of Save and SaveAs, before the isSaving check, so listeners can push
        /// pending edits into the project first.
        /// </summary>
        public event UpdateToDataSourceEventHandler OnBeginValidationOrSave;

        public string HelpPath { get; set; } = "";


        public ProgramSettings ProgramSettings { get; } = new ProgramSettings();


        public ApplicationBase ApplicationTemplate { get; } = new ApplicationBase();


        public CalculationManager CalculationManager { get; } = CalculationManager.Instance;


        public Form AboutDialog { get; set; }

        public IDictionary<UserControl, Tuple<string, object>> AdditionalAboutTabPages { get; } = new Dictionary<UserControl, Tuple<string, object>>();


        public bool IsLastProjectLoaded { get; private set; }

        public ValidationType ValidationType
        {
            get
            {
                return validationType;
            }
            set
            {
                // The field is stored first because AssignToValidator reads it to choose between
                // registering the project and stopping the background validator.
                validationType = value;
                AssignToValidator(ApplicationTemplate.Project);
            }
        }

        [ReadOnly(true)]
        public List<VisualValidationResult> ValidationResults
        {
            get
            {
                // Each read builds a new list of VisualValidationResult wrappers, so callers get a
                // snapshot rather than the live list.
                lock (this)
                {
                    return validationResults.Select((IValidationResult vr) => new VisualValidationResult(vr as ValidationResult)).ToList();
                }
            }
        }

        public DialogType DialogType { get; set; }

        public object About
        {
            get
            {
                // Created on first access so that AboutText and ExecuteAbout always have an object
                // to work with, unless a caller explicitly sets null.
                if (about == null)
                {
                    about = new About();
                }

                return about;
            }
            set
            {
                about = value;
            }
        }

        public ISilentMainFormManager SilentManager { get; set; }

        public object ValidationObject { get; set; }

        public MainFormCore()
        {
            // OnAfterChange and OnChanged share one handler. Dispose removes exactly these four
            // subscriptions.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnChanged += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnActionCompleted += DataEventPublisher_OnActionCompleted;
            // ProgramSettings is already constructed here, because property initializers run
            // before the constructor body.
            InitRecentlyUsedFiles();
            // These are plain assignments on the shared CalculationManager instance, so they
            // replace any callbacks set earlier instead of adding to them.
            CalculationManager.IsUserRequestingAbort = RequestUserAbort;
            CalculationManager.OnBeforeCalculation = OnBeforeCalculation;
            CalculationManager.OnAfterCalculation = OnAfterCalculation;
            CalculationManager.IsCalculationAllowed = IsCalculationAllowed;
            BindSupport.Assign(calculationPanel, CalculationManager);
        }

        public void SetForm(Form form)
        {
            this.form = form;
            // Dispose unsubscribes through the same field, so SetForm must have run before
            // Dispose.
            form.FormClosing += OnFormClosing;
        }

        public void RegisterSaveFileHandler(string extension, string filter, SaveFile saveFileHandler)
        {
            // Registering the same extension again replaces its handler, but AddFilterToDialog
            // still appends the filter to the dialog a second time.
            saveFileHandlers[extension] = saveFileHandler;
            AddFilterToDialog(saveDialog, extension, filter);
        }

        public void ClearSaveFileHandlers()
        {
            saveFileHandlers.Clear();
            ClearFilterForDialog(saveDialog);
        }

        public void RegisterOpenFileHandler(string extension, string filter, OpenFile openFileHandler)
        {
            openFileHandlers[extension] = openFileHandler;
            AddFilterToDialog(openDialog, extension, filter);
        }

        public void ClearOpenFileHandlers()
        {
            openFileHandlers.Clear();
            ClearFilterForDialog(openDialog);
        }

        public void RegisterNewFileHandler(NewFile fileHandler)
        {
            newFileHandler = fileHandler;
        }

        public void ProjectIsSaved(string fileName)
        {
            ApplicationTemplate.FileName = fileName;
            ApplicationTemplate.HasBeenSavedPreviously = true;
            ApplicationTemplate.HasUnsavedChanges = false;
            SetCaption(ApplicationTemplate.FileName);
        }

        [Translation("Open")]
        public void ExecuteFileOpen()
        {
            openDialog.FileName = "";
            openDialog.CheckFileExists = true;
            openDialog.CheckPathExists = true;
            string aFileName = "";
            // Opening only goes ahead on OK. OpenProject then chooses the handler from the chosen
            // name's extension and may first prompt to save the current project.
            if (OpenFile(openDialog, ref aFileName) == DialogResult.OK)
            {
                OpenProject(aFileName);
            }
        }

        [Translation("Undo")]
        public void ExecuteUndo()
        {
            UndoRedoManager.Instance.Undo();
        }

        [Translation("Redo")]
        public void ExecuteRedo()
        {
            UndoRedoManager.Instance.Redo();
        }

        [Translation("Run")]
        public void ExecuteRun()
        {
            CalculationManager.Run();
        }

        [Translation("Abort")]
        public void ExecuteAbort()
        {
            CalculationManager.Abort();
        }

        [Translation("Validate")]
        public void ExecuteValidate()
        {
            // In background mode the command does nothing, because results arrive through
            // DataEventPublisher_OnDataListModified instead.
            if (validationType == ValidationType.Foreground)
            {
                validationResults.Clear();
                // ValidationObject, when it is set, is validated in place of the whole project.
                validationResults.AddRange((ValidationObject != null) ? Validator.Validate(ValidationObject) : Validator.Validate(ApplicationTemplate.Project));
                needsValidation = false;
                // Publishing a List<IValidationResult> does not mark the project dirty, because
                // its type argument is one of the two validation types excluded in
                // DataEventPublisher_OnDataListModified.
                DataEventPublisher.DataListModified(validationResults);
            }
        }

        [Translation("Help")]
        public void ExecuteHelp()
        {
            // When the help file is missing the command does nothing, and IsVisible hides it in
            // that same case.
            if (File.Exists(HelpPath))
            {
                Help.ShowHelp(form, HelpPath, HelpNavigator.TableOfContents);
            }
        }

        [Translation("New")]
        public void ExecuteFileNew()
        {
            // The refresh repaints the window before a possible save prompt.
            form.Refresh();
            if (!CanReplaceCurrentProject() || newFileHandler == null)
            {
                return;
            }
            // The caption is cleared before the new project exists, so an unsaved project shows
            // only the about text.
            SetCaption("");
            ApplicationTemplate.HasBeenSavedPreviously = false;
            ApplicationTemplate.HasUnsavedChanges = false;
            DataEventPublisher.SelectionChanged(null);
            // Undo history is cleared and the project created inside
            // InvokeWithoutPublishingEvents, so no change handler sets HasUnsavedChanges while the
            // project is being built.
            DataEventPublisher.InvokeWithoutPublishingEvents(delegate
            {
                UndoRedoManager.Instance.Clear();
                ApplicationTemplate.CreateNewProject(() => newFileHandler());
            });
            // This marks validation as needed and registers the new project with the background
            // validator or stops it, depending on the mode.
            AssignToValidator(ApplicationTemplate.Project);
            if (form is IMainForm)
            {
                ((IMainForm)(object)form).OpenProject(ApplicationTemplate.Project);
            }
            // Undo history is cleared again after the form has loaded the project, so the new
            // project starts with an empty history.
            UndoRedoManager.Instance.Clear();
            BindSupport.UpdateAll();
            if (form is IMainForm)
            {
                ((IMainForm)(object)form).UpdateForm();
            }
        }

        public void ExecuteFileMRU1()
        {
            // Index 0 is the most recent file. IsVisible hides this command unless the list has an
            // entry at that index.
            OpenRecentFile(recentlyUsedFiles[0]);
        }

        public void ExecuteFileMRU2()
        {
            OpenRecentFile(recentlyUsedFiles[1]);
        }

        public void ExecuteFileMRU3()
        {
            OpenRecentFile(recentlyUsedFiles[2]);
        }

        public void ExecuteFileMRU4()
        {
            OpenRecentFile(recentlyUsedFiles[3]);
        }

        [Translation("Save")]
        public void ExecuteFileSave()
        {
            // Listeners run before the isSaving check and before any file name is worked out.
            RaiseBeginValidationOrSave();
            if (!isSaving)
            {
                SaveProject(isSaveAs: false);
            }
        }

        [Translation("SaveAs")]
        public void ExecuteFileSaveAs()
        {
            RaiseBeginValidationOrSave();
            if (!isSaving)
            {
                SaveProject(isSaveAs: true);
            }
        }

        [Translation("Exit")]
        public void ExecuteExit()
        {
            // Application.Exit raises FormClosing, so OnFormClosing can still cancel the exit when
            // the user declines to discard changes.
            RealTimeBackgroundValidator.Instance.Stop();
            System.Windows.Forms.Application.Exit();
        }

        [Translation("About")]
        public void ExecuteAbout()
        {
            // In Title mode the About object is shown through a selection change instead of a
            // dialog. Otherwise a supplied AboutDialog wins over the built DialogTemplate.
            if (DialogType == DialogType.Title)
            {
                DataEventPublisher.SelectionChanged(About);
            }
            else if (AboutDialog != null)
            {
                AboutDialog.ShowDialog(form);
            }
            else
            {
                DialogTemplate dialog = new DialogTemplate("About")
                {
                    ShowOkButton = true
                };
                dialog.AddTabPage("About", new AboutControl(), About);
                foreach (KeyValuePair<UserControl, Tuple<string, object>> page in AdditionalAboutTabPages)
                {
                    // Each additional page is added with its title from Item1, the control as the
                    // dictionary key, and its data object from Item2.
                    dialog.AddTabPage(page.Value.Item1, page.Key, page.Value.Item2);
                }
                dialog.ShowDialog();
            }
        }

        public void Start()
        {
            // Each call copies the whole recent list into settings whenever the file's extension
            // has an open handler, so the loop leaves the same settings as a single call would.
            foreach (string item in recentlyUsedFiles.Where(File.Exists))
            {
                SaveRecentlyFiles(item);
            }

            // This always opens something: the preset FileName when it exists and has an open
            // handler, or otherwise a new project.
            OpenInitialProject();
            if (ProgramSettings.ProjectStartMode != ProjectStartMode.LastProject)
            {
                return;
            }

            ProgramSettings.SetStartUpFilePath();
            if (File.Exists(ProgramSettings.LastSavedProject))
            {
                // Clearing the flag stops CanReplaceCurrentProject inside OpenProject from
                // prompting to save the project that OpenInitialProject just created.
                ApplicationTemplate.HasUnsavedChanges = false;
                OpenProject(ProgramSettings.LastSavedProject);
                // The caption drops the extension when the path has one.
                form.Text = AboutText + "  " + (ProgramSettings.LastSavedProject.LastIndexOf('.') < 0 ? ProgramSettings.LastSavedProject : ProgramSettings.LastSavedProject.Substring(0, ProgramSettings.LastSavedProject.LastIndexOf('.')));
                // For example, LastSavedProject "C:\Work\beam.prj" gives the caption AboutText + "
                // " + "C:\Work\beam", replacing the full-path caption that OpenProject set.
                SaveRecentlyFiles(ProgramSettings.LastSavedProject);
                IsLastProjectLoaded = true;
            }
        }

        public void Dispose()
        {
            // Each removal mirrors a subscription made in the constructor or SetForm. The last
            // line needs the form to be set.
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnChanged -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnActionCompleted -= DataEventPublisher_OnActionCompleted;
            form.FormClosing -= OnFormClosing;
        }

        public void AddValidationResult(IValidationResult result)
        {
            validationResults.Add(result);
        }

        public void ClearValidationResults()
        {
            validationResults.Clear();
        }

        public string GetName(string property)
        {
            switch (property)
            {
                case "ExecuteFileMRU1":
                    // The full path is returned as the display name, so MRU menu items show the
                    // file path rather than the method name.
                    return recentlyUsedFiles[0];
                case "ExecuteFileMRU2":
                    return recentlyUsedFiles[1];
                case "ExecuteFileMRU3":
                    return recentlyUsedFiles[2];
                case "ExecuteFileMRU4":
                    return recentlyUsedFiles[3];
                default:
                    return null;
            }
        }

        public string GetDescription(string property)
        {
            // None of the IDescriptive queries supply a description, category, format, impact or
            // unit for any command; every one returns null.
            return null;
        }

        public string GetCategory(string property)
        {
            return null;
        }

        public string GetFormat(string property)
        {
            return null;
        }

        public Impact? GetImpact(string property)
        {
            return null;
        }

        public UnitType? GetUnit(string property)
        {
            return null;
        }

        public bool IsVisible(string property)
        {
            // Commands not listed here are visible. Run and Abort defer to CalculationManager's
            // own state for the matching action name.
            switch (property)
            {
                case "ExecuteRun":
                    return CalculationManager.IsVisible("Run");
                case "ExecuteAbort":
                    return CalculationManager.IsVisible("Abort");
                case "ExecuteValidate":
                    return validationType == ValidationType.Foreground;
                case "ExecuteHelp":
                    return File.Exists(HelpPath);
                case "ExecuteFileMRU1":
                    // Each MRU item is hidden when the list is too short or its entry is blank.
                    // For example, with two entries MRU3 and MRU4 stay hidden.
                    return recentlyUsedFiles.Count >= 1 && !string.IsNullOrWhiteSpace(recentlyUsedFiles[0]);
                case "ExecuteFileMRU2":
                    return recentlyUsedFiles.Count >= 2 && !string.IsNullOrWhiteSpace(recentlyUsedFiles[1]);
                case "ExecuteFileMRU3":
                    return recentlyUsedFiles.Count >= 3 && !string.IsNullOrWhiteSpace(recentlyUsedFiles[2]);
                case "ExecuteFileMRU4":
                    return recentlyUsedFiles.Count >= 4 && !string.IsNullOrWhiteSpace(recentlyUsedFiles[3]);
                default:
                    return true;
            }
        }

        public bool IsEnabled(string property)
        {
            // Commands not listed here are enabled.
            switch (property)
            {
                case "ExecuteUndo":
                    return UndoRedoManager.Instance.CanUndo();
                case "ExecuteRedo":
                    return UndoRedoManager.Instance.CanRedo();
                case "ExecuteRun":
                    return CalculationManager.IsEnabled("Run");
                case "ExecuteAbort":
                    return CalculationManager.IsEnabled("Abort");
                case "ExecuteValidate":
                    // Validate is enabled only in foreground mode and only while something has
                    // changed since the last foreground validation.
                    return needsValidation && validationType == ValidationType.Foreground;
                default:
                    return true;
            }
        }

        private string AboutText
        {
            get
            {
                // The default About type supplies a static product name. Any other object set
                // through About uses its ToString text in captions and message titles.
                if (About is global::Quarovan.Standard.About)
                {
                    return global::Quarovan.Standard.About.Product;
                }

                return About.ToString();
            }
        }

        private bool CanReplaceCurrentProject()
        {
            // True when there is nothing to save, when the user chose No, or when the save ran
            // without being cancelled.
            return !ApplicationTemplate.HasUnsavedChanges || PromptSaveChanges(isClosing: false);
        }

        private void SetCaption(string fileName)
        {
            form.Text = AboutText + "  " + fileName;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // The close is cancelled only when there are unsaved changes and the prompt, or the
            // silent manager, refuses.
            e.Cancel = ApplicationTemplate.HasUnsavedChanges && !PromptSaveChanges(isClosing: true);
            if (!e.Cancel)
            {
                // Settings are written and the background validator stopped only when the close
                // actually goes ahead.
                ProgramSettings.SaveUserUnitValues();
                ProgramSettings.UpdateSettingsFileOnClose();
                RealTimeBackgroundValidator.Instance.Stop();
                if (form is IMainForm)
                {
                    ((IMainForm)(object)form).SaveSettings();
                }
            }
        }

        private void AddFilterToDialog(System.Windows.Forms.FileDialog dialog, string extension, string filter)
        {
            // An empty DefaultExt means no filter has been added since construction or the last
            // clear. For example, adding "abc" with "A|*.abc" and then "xyz" with "X|*.xyz" gives
            // Filter "A|*.abc|X|*.xyz", DefaultExt "*.abc" and FilterIndex 1.
            if (dialog.DefaultExt == "")
            {
                dialog.DefaultExt = "*." + extension;
                dialog.Filter = filter;
                dialog.FilterIndex = 0;
            }
            else
            {
                dialog.Filter = dialog.Filter + "|" + filter;
                dialog.FilterIndex++;
            }
        }

        private void ClearFilterForDialog(System.Windows.Forms.FileDialog dialog)
        {
            // Resetting DefaultExt is what makes the next AddFilterToDialog start a fresh filter
            // string instead of appending.
            dialog.DefaultExt = "";
            dialog.Filter = "";
            dialog.FilterIndex = 0;
        }

        private void OpenProject(string fileName)
        {
            // The previous cursor is restored in finally, so early returns and failed loads also
            // restore it.
            Cursor cursor = form.Cursor;
            form.Cursor = Cursors.WaitCursor;
            try
            {
                // This may prompt the user. Declining leaves the current project untouched.
                if (!CanReplaceCurrentProject())
                {
                    return;
                }
                // The key is the text after the last '.'. For "C:\data\plan.abc" the key is "abc",
                // and when no handler matches, nothing happens and no message is shown.
                string key = fileName.Substring(fileName.LastIndexOf(".") + 1);
                if (openFileHandlers.ContainsKey(key))
                {
                    try
                    {
                        ApplicationTemplate.CreateNewProject(() => openFileHandlers[key](fileName));
                        ApplicationTemplate.FileName = fileName;
                        recentlyUsedFiles.Remove(fileName);
                        // Removing before inserting keeps each path at most once in the list, at
                        // the front.
                        recentlyUsedFiles.Insert(0, fileName);
                        if (form is IMainForm)
                        {
                            ((IMainForm)(object)form).OpenProject(ApplicationTemplate.Project);
                        }
                        SetCaption(ApplicationTemplate.FileName);
                        SaveRecentlyFiles(ApplicationTemplate.FileName);
                        // The flags are reset after the form has loaded the project, which clears
                        // any unsaved state the loading itself raised through change events.
                        ApplicationTemplate.HasBeenSavedPreviously = true;
                        ApplicationTemplate.HasUnsavedChanges = false;
                        AssignToValidator(ApplicationTemplate.Project);
                        UndoRedoManager.Instance.Clear();
                        BindSupport.UpdateAll();
                        if (form is IMainForm)
                        {
                            ((IMainForm)(object)form).UpdateForm();
                        }
                    }
                    catch (Exception arg)
                    {
                        // The message text is built from the translated "ErrorOpeningFile" format,
                        // filled with the path and the exception message.
                        Messenger.Show(string.Format(LocalizationManager.GetTranslatedText(this, "ErrorOpeningFile"), fileName + Environment.NewLine + " (" + arg.Message + ")"), AboutText, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        Delayed.ClearDelayed();
                        // Clearing the flag keeps ExecuteFileNew from asking to save the project
                        // that failed to load, before it falls back to an empty project.
                        ApplicationTemplate.HasUnsavedChanges = false;
                        ExecuteFileNew();
                    }
                }
            }
            finally
            {
                form.Cursor = cursor;
            }
        }

        private void AssignToValidator(object project)
        {
            // Any newly assigned project counts as unvalidated, whatever the validation mode.
            needsValidation = true;
            if (validationType == ValidationType.Background)
            {
                RealTimeBackgroundValidator.Instance.Register(project);
            }
            else
            {
                RealTimeBackgroundValidator.Instance.Stop();
            }
        }

        private bool PromptSaveChanges(bool isClosing)
        {
            // With a silent manager no dialog is shown: the manager decides whether to exit on
            // close, or whether to save before the project is replaced.
            if (SilentManager != null)
            {
                if (isClosing)
                {
                    return SilentManager.AllowExit();
                }

                return SilentManager.SaveModifiedProject();
            }
            // Cancel aborts the caller. No discards the changes. Yes saves, and cancelling that
            // save dialog also aborts.
            switch (Messenger.Show(TranslateHelper.Translate(this, "WishToChange"), TranslateHelper.Translate(this, "Save"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                case DialogResult.Cancel:
                    return false;
                case DialogResult.No:
                    return true;
                default:
                    return SaveProject(isSaveAs: false) != DialogResult.Cancel;
            }
        }

        private DialogResult OpenFile(OpenFileDialog aOpenFileDialog, ref string aFileName)
        {
            // The stored filter index is applied before the dialog opens and saved back
            // afterwards, even when the user cancels.
            aOpenFileDialog.FilterIndex = ProgramSettings.OpenFileFiterIndex;
            aOpenFileDialog.Title = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Open");
            bool isSilent = SilentManager != null && SilentManager.IsSilent();
            // In silent mode the dialog is never shown: OK is returned and the path comes from the
            // silent manager.
            DialogResult dialogResult = (isSilent ? DialogResult.OK : aOpenFileDialog.ShowDialog());
            ProgramSettings.OpenFileFiterIndex = aOpenFileDialog.FilterIndex;
            if (isSilent)
            {
                aFileName = SilentManager.GetOpenFile();
            }
            else if (dialogResult == DialogResult.OK && aOpenFileDialog.FileName.IndexOf(".") > 0)
            {
                aFileName = aOpenFileDialog.FileName;
            }

            form.Refresh();
            return dialogResult;
        }

        private DialogResult SaveFile(ref string fileName)
        {
            // A project saved before starts from its current name. Otherwise the dialog starts
            // from currentProjectFileName.
            saveDialog.FileName = (ApplicationTemplate.HasBeenSavedPreviously ? fileName : currentProjectFileName);
            saveDialog.Title = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Save");
            saveDialog.Title = LocalizationManager.GetTranslatedText(typeof(MainFormCore), "Save");
            bool isSilent = SilentManager != null && SilentManager.IsSilent();
            // Silent mode skips the dialog, returns OK and takes the path from the silent manager.
            DialogResult dialogResult = (isSilent ? DialogResult.OK : saveDialog.ShowDialog());
            if (isSilent)
            {
                fileName = SilentManager.GetSaveFile();
            }
            else if (dialogResult == DialogResult.OK)
            {
                // An existing file at the chosen path is left for the save handler to overwrite,
                // so a save that fails keeps it.
                fileName = saveDialog.FileName;
            }
            return dialogResult;
        }

        private bool IsFileValid(string fileName)
        {
            if (File.Exists(fileName))
            {
                return true;
            }

            // The silent manager can accept a missing file, in which case the caller goes on to
            // open it.
            if (SilentManager != null && SilentManager.IgnoreNonExistingFile())
            {
                return true;
            }

            // A missing file is dropped from the in-memory recent list, and the MRU command for it
            // disappears once IsVisible is queried again.
            recentlyUsedFiles.Remove(fileName);
            return false;
        }

        private void SaveRecentlyFiles(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                // The settings list is rewritten only when the file's extension has an open
                // handler. A file saved under a save-only extension still moves to the front of
                // the in-memory list, but the persisted list is left unchanged.
                string key = fileName.Substring(fileName.LastIndexOf(".") + 1);
                if (openFileHandlers.ContainsKey(key))
                {
                    ProgramSettings.MRUFilePathList.Clear();
                    for (int i = 0; i < recentlyUsedFiles.Count; i++)
                    {
                        ProgramSettings.MRUFilePathList.Add(recentlyUsedFiles[i]);
                    }
                }
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // The block can only set HasUnsavedChanges and needsValidation to true, so it is
            // skipped when both are already true.
            if (!ApplicationTemplate.HasUnsavedChanges || !needsValidation)
            {
                // UI senders (controls, forms, types and the calculation manager) default to no
                // impact, and every other sender defaults to Unknown.
                Impact impact = ((!(sender is UserControl) && !(sender is Form) && !(sender is Type) && !(sender is CalculationManager)) ? Impact.Unknown : Impact.None);
                Type type = sender.GetType();
                if (Attribute.IsDefined(type, typeof(ImpactAttribute)))
                {
                    impact = ((ImpactAttribute)Attribute.GetCustomAttribute(sender.GetType(), typeof(ImpactAttribute))).Impact;
                }

                if (e == null || e.Property == null)
                {
                    return;
                }
                PropertyInfo property = type.GetProperty(e.Property);
                if (property != null)
                {
                    // A property-level ImpactAttribute overrides the type-level one. For example,
                    // a change to a property marked AllActivities sets both HasUnsavedChanges and
                    // needsValidation, even when its class is marked None.
                    if (!string.IsNullOrEmpty(e.Property) && Attribute.IsDefined(property, typeof(ImpactAttribute)))
                    {
                        impact = ((ImpactAttribute)Attribute.GetCustomAttribute(sender.GetType().GetProperty(e.Property), typeof(ImpactAttribute))).Impact;
                    }
                    else if (Attribute.IsDefined(sender.GetType(), typeof(ImpactAttribute)))
                    {
                        impact = ((ImpactAttribute)Attribute.GetCustomAttribute(sender.GetType(), typeof(ImpactAttribute))).Impact;
                    }
                }

                // Any impact other than None dirties the project. Only AllActivities also requires
                // revalidation.
                if (impact != Impact.None)
                {
                    ApplicationTemplate.HasUnsavedChanges = true;
                    if (impact == Impact.AllActivities)
                    {
                        needsValidation = true;
                    }

                    DataEventPublisher.AfterChange(this);
                }
            }

            // The form refreshes on every change, including ones skipped above.
            if (form is IMainForm)
            {
                ((IMainForm)(object)form).UpdateForm();
            }

            // Changes from the calculation manager are published again with this object as the
            // sender.
            if (sender == CalculationManager)
            {
                DataEventPublisher.AfterChange(this);
            }
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // The background validator's result list is copied into the local list, and the change
            // is then announced for this object, the form and the calculation manager.
            if (sender == RealTimeBackgroundValidator.ValidationResults)
            {
                validationResults.Clear();
                validationResults.AddRange(RealTimeBackgroundValidator.ValidationResults);
                DataEventPublisher.AfterChange(this);
                DataEventPublisher.AfterChange(form);
                DataEventPublisher.AfterChange(CalculationManager);
            }

            // A generic list whose first type argument is not a validation result type counts as
            // an edit to project data. Non-generic senders and validation-result lists change
            // nothing here.
            if (sender.GetType().GetGenericArguments().Length != 0 && sender.GetType().GetGenericArguments()[0] != typeof(ValidationResult)
                && sender.GetType().GetGenericArguments()[0] != typeof(IValidationResult))
            {
                needsValidation = true;
                ApplicationTemplate.HasUnsavedChanges = true;
            }
        }

        private void DataEventPublisher_OnActionCompleted(object sender, PublishEventArgs e)
        {
            // Completed actions from other senders are passed on as changes to this object and the
            // form. Skipping this object's own actions avoids re-handling them.
            if (sender != this)
            {
                DataEventPublisher.AfterChange(this);
                DataEventPublisher.AfterChange(form);
            }
        }

        private void OpenRecentFile(string recentFile)
        {
            // The refresh repaints the window before a possible message box or save prompt.
            form.Refresh();
            if (!IsFileValid(recentFile))
            {
                // The path was already removed inside IsFileValid, so the Remove that follows
                // finds nothing for an ordinary missing file.
                Messenger.Show(LocalizationManager.GetTranslatedText(this, "FileDoesNotExist"), LocalizationManager.GetTranslatedText(this, "Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                recentlyUsedFiles.Remove(recentFile);
            }
            else
            {
                OpenProject(recentFile);
            }
        }

        private DialogResult SaveProject(bool isSaveAs)
        {
            saveDialog.RestoreDirectory = true;
            string value = ApplicationTemplate.FileName;
            if (!isSaveAs)
            {
                // If a plain Save has no handler for the current extension, the name is rewritten
                // and the Save As dialog is forced. For example, "C:\a\model.old" becomes
                // "C:\a\model." plus the first registered key, giving "C:\a\model.abc".
                string key = value.Substring(value.LastIndexOf(".") + 1).ToLower();
                if (!saveFileHandlers.ContainsKey(key))
                {
                    if (value.Length > 4)
                    {
                        value = value.Substring(0, value.Length - 3);
                    }

                    // With no save handlers, FirstOrDefault yields null and the concatenation adds
                    // nothing.
                    value += saveFileHandlers.Keys.FirstOrDefault();
                    isSaveAs = true;
                }
            }
            if (ApplicationTemplate.HasBeenSavedPreviously && !isSaveAs)
            {
                // The save is direct with no dialog, and OK is returned without checking whether a
                // handler wrote the file.
                SaveProject(value);
                return DialogResult.OK;
            }
            switch (SaveFile(ref value))
            {
                case DialogResult.OK:
                    SaveProject(value);
                    // A name that no save handler takes writes nothing; the changes stay unsaved.
                    return ApplicationTemplate.HasUnsavedChanges ? DialogResult.Cancel : DialogResult.OK;
                case DialogResult.Cancel:
                    return DialogResult.Cancel;
                // Any other dialog result is treated as a completed save.
                default:
                    return DialogResult.OK;
            }
        }

        /// <summary>
        /// The project is marked saved under fileName only when a handler matched and wrote it
        /// without throwing. isSaving guards Save against re-entry from OnBeginValidationOrSave
        /// handlers.
        /// </summary>
        private void SaveProject(string fileName)
        {
            try
            {
                isSaving = true;
                // For example, "Plan.ABC" gives the key "abc". With no match the method returns
                // without writing anything or changing any flag.
                string key = fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower();
                if (saveFileHandlers.ContainsKey(key))
                {
                    saveFileHandlers[key](fileName, ApplicationTemplate.Project);
                    SetCaption(fileName);
                    // The move to the front and the settings write are skipped when the file is
                    // already most recent.
                    if (recentlyUsedFiles.Count == 0 || recentlyUsedFiles[0] != fileName)
                    {
                        recentlyUsedFiles.Remove(fileName);
                        recentlyUsedFiles.Insert(0, fileName);
                        SaveRecentlyFiles(fileName);
                    }

                    ApplicationTemplate.HasUnsavedChanges = false;
                    ApplicationTemplate.HasBeenSavedPreviously = true;
                    ApplicationTemplate.FileName = fileName;
                }
            }
            finally
            {
                // This runs even when the handler throws. The exception still propagates, and the
                // project stays marked unsaved.
                isSaving = false;
            }
        }

        private void RaiseBeginValidationOrSave()
        {
            // Listeners run synchronously before any save or validation decision is made.
            if (this.OnBeginValidationOrSave != null)
            {
                this.OnBeginValidationOrSave();
            }
        }

        private void OpenInitialProject()
        {
            // FileName may already be set on ApplicationTemplate before Start. An unknown
            // extension or a missing file falls back to a new project.
            if (!string.IsNullOrWhiteSpace(ApplicationTemplate.FileName) && File.Exists(ApplicationTemplate.FileName))
            {
                string key = ApplicationTemplate.FileName.Substring(ApplicationTemplate.FileName.LastIndexOf(".") + 1);
                if (openFileHandlers.ContainsKey(key))
                {
                    OpenProject(ApplicationTemplate.FileName);
                }
                else
                {
                    ExecuteFileNew();
                }
            }
            else
            {
                ExecuteFileNew();
            }
        }

        private void InitRecentlyUsedFiles()
        {
            // The list read from settings is reversed before use.
            recentlyUsedFiles.Clear();
            recentlyUsedFiles.AddRange(ProgramSettings.GetSettingsOnLoad());
            recentlyUsedFiles.Reverse();
        }

        private bool RequestUserAbort()
        {
            // Only a Yes answer confirms the abort.
            return Messenger.Show(LocalizationManager.GetTranslatedText(this, "AbortCalculationQuestion"), AboutText, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private bool IsCalculationAllowed()
        {
            // In foreground mode the user must validate after every assignment or AllActivities
            // change before calculating.
            if (validationType == ValidationType.Foreground && needsValidation)
            {
                return false;
            }

            lock (this)
            {
                // An empty result list passes the check. A single Error result, or a background
                // validation still running, blocks the run.
                return validationResults.All((IValidationResult x) => x.MessageType != ValidationResultType.Error) && !RealTimeBackgroundValidator.IsValidating;
            }
        }

        private void OnBeforeCalculation()
        {
            // The background validator is stopped and bound controls disabled for the length of
            // the run. OnAfterCalculation undoes both.
            RealTimeBackgroundValidator.Instance.Stop();
            BindSupport.DisableAll();
        }

        private void OnAfterCalculation()
        {
            // The restart runs before the thread check, so when this method is called off the UI
            // thread the restart happens again in the marshalled call.
            if (validationType == ValidationType.Background)
            {
                RealTimeBackgroundValidator.Instance.Start();
            }

            if (BindSupport.InvokeControl.InvokeRequired)
            {
                // Invoke blocks the calling thread until the UI thread has run the method, and the
                // early return keeps the controls from being enabled from the wrong thread.
                BindSupport.InvokeControl.Invoke(new EmptyDelegate(OnAfterCalculation));
                return;
            }

            BindSupport.EnableAll();
            // The "AfterRunning" request goes out only after the controls are enabled again on the
            // UI thread.
            DataEventPublisher.Request("AfterRunning", this, new PublishEventArgs("AfterRunning"));
        }
    }
}
