using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using Quarovan.Standard.Language;
using Quarovan.Standard.Attributes;
using DevExpress.Utils.Localization;
using DevExpress.XtraGauges.Win;
using Quarovan.Standard.Forms.DExpress.Interfaces;
using DevExpress.XtraPrinting;
using Quarovan.Standard.Forms.DExpress;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Units;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using DevExpress.XtraBars.Docking;


namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// MainForm for DevExpress Applications
    /// </summary>
    public partial class MainForm : XtraForm, IReloadableUI, IVisibleEnabled, IDescriptive
    {

        /// <summary>
        /// Marks the graphical assign form as a control in use.
        /// </summary>
        public void UseResources()
        {
            useControl[graphicalAssignForm] = true;
        }


        /// <summary>
        /// Sets the Icon of both the MainForm and the SplashDialog    
        /// </summary>
        /// <param name="aIcon">The Icon to set</param>
        public void UseIcon(Icon aIcon)
        {
            Icon = aIcon;
            if (SplashDialog != null)
            {
                SplashDialog.Icon = aIcon;
            }
        }

        /// <summary>
        /// Creates MRU button and updates menu items
        /// </summary>
        /// <param name="aSavedFilePath">full path  + filename</param>
        public void CreateRecentlyUsedFilesButton(string aSavedFilePath)
        {
            BarButtonItem sameFileButton = null;

            // If the same path appears more than once, the last matching button wins;
            // sameFileButton stays null when the path is not listed.
            foreach (var button in NewMRUbuttonList.Where(button => button.Caption == aSavedFilePath))
            {
                sameFileButton = button;
            }

            // At most four MRU buttons are created, matching the ExecuteMRU1 to ExecuteMRU4 cases
            // in GetName. A null sameFileButton is not in the list, so a new path adds a button
            // while there is room.
            if ((NewMRUbuttonList.Count < 4) && !NewMRUbuttonList.Contains(sameFileButton))
            {
                // room for more buttons and the file is not listed yet - add new mru button
                var newMRUbutton = new BarButtonItem();
                NewMRUbuttonList.Add(newMRUbutton);

                // The exit menu item needs at least one link, because the new button is inserted
                // before ExitMenu.Links[0].
                if (MainFormTemplateFileExitItem.Links.Count == 0)
                {
                    MainFormTemplateFileExitItem.Links.Add(new BarLinkContainerItem());
                }
                FileMenu.InsertItem(ExitMenu.Links[0], newMRUbutton);

                // Only the first MRU button starts a menu group, which draws a separator above the
                // recent-files block.
                if (NewMRUbuttonList.Count == 1)
                {
                    newMRUbutton.Links[0].BeginGroup = true;
                }
                // The command name carries the button's 1-based position, e.g. the third button
                // binds to "ExecuteMRU3".
                BindSupport.Bind(this, newMRUbutton, typeof(MainForm), "ExecuteMRU" + Convert.ToString(NewMRUbuttonList.Count));
                BindSupport.Assign(this, this);
            }

            // update captions and file path
            for (var i = 0; i < NewMRUbuttonList.Count; i++)
            {
                NewMRUbuttonList[i].Caption = ProgramSettings.MRUFilePathList[i];
            }
        }

        /// <summary>
        /// Raises the begin validation or save event.
        /// </summary>
        public void RaiseBeginValidationOrSave()
        {
            if (OnBeginValidationOrSave != null)
            {
                OnBeginValidationOrSave();
            }
        }

        /// <summary>
        /// Adds the tab page to about dialog.
        /// </summary>
        /// <param name="tabHeader">The Tab Header.</param>
        /// <param name="propertyControl">The tabs content.</param>
        /// <param name="data">The tab's data model.</param>
        public void AddTabPageToAboutDialog(string tabHeader, UserControl propertyControl, object data)
        {
            // Controls for the About dialog must implement IPropertyControl; each control keys one
            // tab, so adding it again replaces its header and data.
            if (!(propertyControl is IPropertyControl))
            {
                throw new ArgumentException("Must implement IPropertyControl", "propertyControl");
            }
            additionalAboutTabPages[propertyControl] = new Tuple<string, object>(tabHeader, data);
        }

        /// <summary>
        /// Removes the tab from the about dialog.
        /// </summary>
        /// <param name="propertyControl">The control for ehich the tab appears.</param>
        public void RemoveTabFromAboutDialog(UserControl propertyControl)
        {
            additionalAboutTabPages.Remove(propertyControl);
        }

        #region RegisterFileHandling

        /// <summary>
        /// Registers a handler to be called when a new file is to be created
        /// </summary>
        /// <param name="fileHandler">The file handler to be registered.</param>
        public void RegisterNewFileHandler(NewFile fileHandler)
        {
            newFileHandler = fileHandler;
        }

        /// <summary>
        /// Registers the open file handlers.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="openFileHandler">The open file handler.</param>
        public void RegisterOpenFileHandler(string extension, string filter, OpenFile openFileHandler)
        {
            // Open handler keys are lower-cased so that OpenProject, which lower-cases the
            // extension of the file name, finds them whatever the case of the extension.
            var key = extension.ToLower();
            openFileHandlers[key] = openFileHandler;
            AddFilterToDialog(openDialog, key, filter);
        }

        /// <summary>
        /// Clears the registered open file handlers.
        /// </summary>
        public void ClearOpenFileHandlers()
        {
            openFileHandlers.Clear();
            ClearFilterForDialog(openDialog);
        }

        /// <summary>
        /// Registers the save file handlers.
        /// </summary>
        /// <param name="extension">The extension.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="saveFileHandler">The save file handler.</param>
        public void RegisterSaveFileHandler(string extension, string filter, SaveFile saveFileHandler)
        {
            // Save handler keys are stored exactly as given and are not lower-cased like the open
            // handler keys.
            saveFileHandlers[extension] = saveFileHandler;
            AddFilterToDialog(saveDialog, extension, filter);
        }

        /// <summary>
        /// Clears the registered save file handlers.
        /// </summary>
        public void ClearSaveFileHandlers()
        {
            saveFileHandlers.Clear();
            ClearFilterForDialog(saveDialog);
        }

        #endregion

        #region handle project save and close

        /// <summary>
        /// Syncronizes the template file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void ProjectIsSaved(string fileName)
        {
            applicationTemplate.FileName = fileName;
            applicationTemplate.HasBeenSavedPreviously = true;
            applicationTemplate.HasUnsavedChanges = false;
            SetMainWindowCaption(applicationTemplate.FileName);
        }

        /// <summary>
        /// Initializes the user interface before new and open.
        /// </summary>
        /// <returns><c>true</c> if the initialization is successful, otherwise <c>false</c></returns>
        public bool InitializeUIBeforeNewAndOpen()
        {
            if (applicationTemplate.HasUnsavedChanges)
            {
                return PromptSaveChanges();
            }
            return true;
        }

        #endregion

        #region Manage settings and property editing
        /// <summary>
        /// Selects the units for editing.
        /// </summary>
        [LabelAttribute("Units")]
        public void SelectUnits()
        {
            if (UseTemplateDialog)
            {
                 // The settings dialog is built on first use; CreateSettingsDialog creates both
                 // the units and the program options tab pages.
                 if (unitsTabPage == null)
                {
                    CreateSettingsDialog();
                }
                ShowSettingsDialog(unitsTabPage);
                return;

            }
            if (!PropertiesDockPanel.Visible)
            {
                PropertiesDockPanel.Visible = true;
            }

            EventPublisher.DataEventPublisher.SelectionChanged(KnownUnits.Units);
        }

        /// <summary>
        /// Selects the program options for editing.
        /// </summary>
        [LabelAttribute("Options")]
        public void SelectProgramOptions()
        {
            if (UseTemplateDialog)
            {
                if (programOptionsTabPage == null)
                {
                    CreateSettingsDialog();
                }
                ShowSettingsDialog(programOptionsTabPage);
                return;
            }
            if (!PropertiesDockPanel.Visible)
            {
                PropertiesDockPanel.Visible = true;
            }
            EventPublisher.DataEventPublisher.SelectionChanged(ProgramSettings);
            UpdateUIFromData();
            // The dock manager takes the bar manager's paint style so that panels and bars look
            // alike.
            MainDockManager.Controller.PaintStyleName = TemplateBarManager.GetController().PaintStyleName;
            AllowFormSkin = true;
        }

        /// <summary>
        /// Selects license editing control
        /// </summary>
        [LabelAttribute("License")]
        public void SelectLicense()
        {
        }

        /// <summary>
        /// Creates the settings dialog.
        /// </summary>
        /// <param name="withProgramSettings">if set to <c>true</c> [with program settings].</param>
        /// <param name="withUnitSettings">if set to <c>true</c> [with unit settings].</param>
        public void CreateSettingsDialog(bool withProgramSettings = true, bool withUnitSettings = true)
        {
            LocalizationSupport.Register(GetType(), settingsDialogTemplate);
            if (withProgramSettings)
            {
                AddProgramSettingsToSettingsDialog();
            }
            if (withUnitSettings)
            {
                AddUnitsSettingsToSettingsDialog();
            }
        }

        /// <summary>
        /// Adds the program settings to settings dialog.
        /// </summary>
        public void AddProgramSettingsToSettingsDialog()
        {
            programOptionsTabPage = AddTabPageToSettingsDialog("ProgramSettings", new ProgramOptionsControl(), ProgramSettings);
            LocalizationSupport.RegisterAndTranslate(GetType(), programOptionsTabPage);
        }

        /// <summary>
        /// Adds the units settings to settings dialog.
        /// </summary>
        public void AddUnitsSettingsToSettingsDialog()
        {
            unitsTabPage = AddTabPageToSettingsDialog("UnitSettings", CreateUnitsPropertyControl(), KnownUnits.Units);
            LocalizationSupport.RegisterAndTranslate(GetType(), unitsTabPage);
        }

        /// <summary>
        /// Adds the tab page to settings dialog.
        /// </summary>
        /// <param name="settingsTitle">The settings title.</param>
        /// <param name="settingsControl">The settings control.</param>
        /// <param name="settingsObject">The settings object.</param>
        /// <returns>the created tab page.</returns>
        public Control AddTabPageToSettingsDialog(string settingsTitle, UserControl settingsControl, object settingsObject)
        {
            return settingsDialogTemplate.AddTabPage(settingsTitle, settingsControl, settingsObject);
        }

        /// <summary>
        /// Shows the settings dialog.
        /// </summary>
        /// <param name="tabPage">The tab page.</param>
        public void ShowSettingsDialog(Control tabPage)
        {
            settingsDialogTemplate.SelectTabPage(tabPage);
            if (settingsDialogTemplate.ShowDialog() == DialogResult.OK)
            {
                UpdateUIFromData();
                // Labels and column headers show the units chosen.
                BindSupport.UpdateAll();
                MainDockManager.Controller.PaintStyleName = TemplateBarManager.GetController().PaintStyleName;
                AllowFormSkin = true;
            }
        }
        #endregion

        /// <summary>
        /// Sets the title on the main window
        /// </summary>
        /// <param name="aFileName">name to be use (ex: Application name + filename)</param>
        public void SetMainWindowCaption(string aFileName)
        {
            Text = Quarovan.Standard.About.Product + "  " + aFileName;
        }


        /// <summary>
        /// Show form in a DevExpress form.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>the window form</returns>
        public object ShowForm(Control control)
        {
            // The form is returned without being shown; the caller decides whether to show it and
            // owns it. Its size is taken from the control's size before the control is docked to
            // fill it.
            var form = new XtraForm();
            form.SuspendLayout();
            form.Controls.Add(control);
            form.Height = control.Height;
            form.Width = control.Width;
            control.Dock = DockStyle.Fill;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            form.MaximizeBox = false;
            form.Text = control.Text;
            form.ResumeLayout();
            return form;
        }

        /// <summary>
        /// Registers a plugin.
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        public void Register(object plugin)
        {
            if (plugin is IMainFormPlugin)
            {
                plugins.Add((IMainFormPlugin)plugin);
            }

            if (plugin is Interfaces.ISettingsFormPlugin)
            {
                pluginsSettings.Add((Interfaces.ISettingsFormPlugin)plugin);
            }
        }

        /// <summary>
        /// Sets the default width of the property window.
        /// </summary>
        /// <param name="useWidth">Width to use.</param>
        public void SetDefaultWidthPropertyWindow(int useWidth)
        {
            PanelContainer.Width = useWidth;
        }

        /// <summary>
        /// Creates a PropertyControl for the given type with the given property use set
        /// and registers it in the right place
        /// </summary>
        /// <typeparam name="T">Datatype for which to build a property control</typeparam>
        /// <param name="propertyIncludeSet">Expression describing the property use set</param>
        /// <param name="additionalTypes">The additional types.</param>
        public void CreateAndRegisterPropertyFormFor<T>(IEnumerable<Expression<Func<T, object>>> propertyIncludeSet, params Type[] additionalTypes)
        {
            PropertyControl propertyControl = PropertyControlFactory<T>.GetPropertyControl(propertyIncludeSet.ToArray());
            // The property control's own type is added after the additional types.
            Type[] allPropertyControlTypes = additionalTypes.Concat(new[] { typeof(T) }).ToArray();

            DynamicPropertyControl.BuildPropertyControlTabForTypes(propertyControl, allPropertyControlTypes);
        }


        /// <summary>
        /// Creates a GridViewControl for the given list (or rather: ObservableList) and registers it in the main frame
        /// </summary>
        /// <typeparam name="ContainerType">The type of the container.</typeparam>
        /// <typeparam name="ObjectType">The type of the data.</typeparam>
        /// <param name="listProperty">An expression expected to return an enumerable within ContainerType, representing the data formatted and shown in the resulting grid control.</param>
        /// <param name="onlyShowDuringSelection">if set to <c>true</c> [only visible during selection].</param>
        /// <returns>
        /// The (UI) control created by DevExpress' runtime code generation.
        /// </returns>
        /// <remarks>The type of the data inside this enumerable is used to decide for which selected items the control will show up as a tab.</remarks>
        public GridViewControl RegisterTable<ContainerType, ObjectType>(Expression<Func<ContainerType, IEnumerable<ObjectType>>> listProperty, bool onlyShowDuringSelection = false)
        {
            return dynamicTableControl.RegisterTable(listProperty, onlyShowDuringSelection);

        }

        /// <summary>
        /// Registers multiple tables and shows them within the main frame on screen.
        /// </summary>
        /// <typeparam name="ContainerType">The type of the container.</typeparam>
        /// <param name="onlyShowDuringSelection">if set to <c>true</c> only shown during selection.</param>
        /// <param name="listProperties">The list of lists (or List-ObservableLists) that act as the tables' data sources.</param>
        /// <returns>
        /// An enumerable listing the UI controls created by DevExpress' runtime code generation.
        /// </returns>
        public IEnumerable<GridViewControl> RegisterTables<ContainerType>(bool onlyShowDuringSelection = false, params Expression<Func<ContainerType, IEnumerable<object>>>[] listProperties)
        {
            return dynamicTableControl.RegisterTables(onlyShowDuringSelection, listProperties);
        }

        /// <summary>
        /// Registers a control as to be shown as a tab when the table is selected
        /// </summary>
        /// <param name="type">The type of the selection for which the control is shown</param>
        /// <param name="control">The control.</param>
        /// <param name="caption">The caption of the control.</param>
        public void RegisterTableControl(Type type, Control control, string caption)
        {

            var reloadableUI = control as IReloadableUI;

            if (reloadableUI != null)
            {
                reloadableUI.RegisterUIComponent(ReloadManager);
            }
            dynamicTableControl.RegisterTable(type, control, caption);
            // Each registered table control advances the splash progress when a splash dialog
            // exists.
            if (SplashDialog != null)
            {
                SplashDialog.IncrementProgress();
            }
        }

        /// <summary>
        /// Creates a PropertyControl for the given type with the given property use set
        /// and registers it in the right place
        /// </summary>
        /// <typeparam name="T">Datatype for which to build a property control</typeparam>
        /// <param name="propertyIncludeSet">Expression describing the property use set</param>
        public void CreateAndRegisterPropertyFormFor<T>(params Expression<Func<T, object>>[] propertyIncludeSet)
        {
            PropertyControl propertyControl = PropertyControlFactory<T>.GetPropertyControl(propertyIncludeSet);
            this.DynamicPropertyControl.BuildPropertyControlTabsForType(typeof(T), propertyControl);
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <param name="property">The property name.</param>
        /// <returns>The name.</returns>
        public string GetName(string property)
        {
            switch (property)
            {
                case "ExecuteMRU1":
                    return NewMRUbuttonList[0].Caption;
                case "ExecuteMRU2":
                    return NewMRUbuttonList[1].Caption;
                case "ExecuteMRU3":
                    return NewMRUbuttonList[2].Caption;
                case "ExecuteMRU4":
                    return NewMRUbuttonList[3].Caption;
                case "ShowDockPanel1":
                    // A dock panel with no content returns null from GetContentsControl, so
                    // the name is null then.
                    return GetContentsControl(DockPanel1)?.ToString();
                case "ShowDockPanel2":
                    return GetContentsControl(DockPanel2)?.ToString();
                case "ShowDockPanel3":
                    return GetContentsControl(DockPanel3)?.ToString();
                case "ShowDockPanel4":
                    return GetContentsControl(DockPanel4)?.ToString();
                case "ShowDockPanel5":
                    return GetContentsControl(DockPanel5)?.ToString();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>The description.</returns>
        public string GetDescription(string property)
        {
            return null;
        }

        /// <summary>
        /// Gets the category.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>The category.</returns>
        public string GetCategory(string property)
        {
            return null;
        }

        /// <summary>
        /// Gets the format of a given property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>the format.</returns>
        public string GetFormat(string property)
        {
            return null;
        }

        /// <summary>
        /// Gets the impact of the given property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>The impact.</returns>
        public Impact? GetImpact(string property)
        {
            return null;
        }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>the unit.</returns>
        public UnitType? GetUnit(string property)
        {
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether the splash screen is shown.
        /// </summary>
        protected virtual bool ShowSplashScreen
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Hooks up the windows forms events.
        /// </summary>
        protected virtual void HookUpWinFormsEvents()
        {
            Load += OnLoadMainForm;
            HelpRequested += OnMainFormHelpRequested;
            FormClosing += OnFormClosing;
        }

        /// <summary>
        /// Handles the closing of the form: prompts for unsaved changes and stores settings and layout.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FormClosingEventArgs"/> instance containing the event data.</param>
        protected void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is cancelled only when there are unsaved changes and PromptSaveChanges
            // returns false; everything below runs only for a close that goes ahead.
            e.Cancel = applicationTemplate.HasUnsavedChanges && !PromptSaveChanges();
            if (e.Cancel)
            {
                return;
            }

            var commandLineArgs = Environment.GetCommandLineArgs();
            // The "/Layout" and "/Translate" switches must match the command-line argument
            // exactly, including case.
            if (commandLineArgs.Any(arg => arg.Equals("/Layout")))
            {
                var layoutDialog = new SaveFileDialog();
                layoutDialog.Filter = "*.xml|*.xml";
                layoutDialog.Title = "Layout file (must be named Layout.xml)";
                if (layoutDialog.ShowDialog(this) == DialogResult.OK)
                {
                    SaveLayout(layoutDialog.FileName);
                }
            }

            // The folder dialog appears only when the switch is given and new translations exist;
            // the chosen folder becomes the default for the next time.
            if (commandLineArgs.Any(arg => arg.Equals("/Translate")) && LocalizationManager.HasNewTranslations)
            {
                var folderDialog = new FolderBrowserDialog
                {
                    ShowNewFolderButton = true,
                    SelectedPath = ProgramSettings.TranslationsDirectory,
                    Description = LocalizationManager.GetTranslatedText(GetType(), "SelectTranslationFolder")
                };
                if (folderDialog.ShowDialog(this) == DialogResult.OK)
                {
                    LocalizationManager.SaveTranslationFiles(folderDialog.SelectedPath);
                    ProgramSettings.TranslationsDirectory = folderDialog.SelectedPath;
                }
            }

            Quarovan.Standard.Forms.ProgramSettings.SaveUserUnitValues();
            geometryEditor.SpatialEditor.SaveUserValues();
            // Geometry editors hosted in the extra dock panels keep their own user values, so each
            // is saved in addition to the main geometry editor.
            foreach (var control in DynamicControls)
            {
                var dockPanel = control as DockPanel;
                if (dockPanel != null && GetContentsControl(dockPanel) is GeometryEditor dockedGeometryEditor)
                {
                    dockedGeometryEditor.SpatialEditor.SaveUserValues();
                }
            }
            ProgramSettings.UpdateSettingsFileOnClose();
            SaveLayout();

            // Plugin settings are saved after the main settings and layout, each through Invoke on
            // this form's thread.
            foreach (var saveSettings in pluginsSettings.Select(plugin => new Del(plugin.SaveSettings)))
            {
                Invoke(saveSettings);
            }
            // The validator is stopped last so it does not run against a form that is closing;
            // Dispose stops it again, so a second call must do no harm.
            RealTimeBackgroundValidator.Instance.Stop();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Event handlers are removed before disposal so the publisher no longer holds and
            // calls into a disposed form.
            RealTimeBackgroundValidator.Instance.Stop();
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            // OnChanged was bound to the same handler as OnAfterChange, so the same method is
            // removed from both.
            DataEventPublisher.OnChanged -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnActionCompleted -= DataEventPublisher_OnActionCompleted;
            DataEventPublisher.OnSelectionChanged -= DataEventPublisher_OnSelectionChanged;
            LocalizationManager.CultureChanged -= UpdateTabCaptions;
            // The DevExpress editor localizer is reset to its default and the dock manager
            // localizer cleared, since both are static and would outlive this form.
            DevExpress.XtraEditors.Controls.Localizer.Active = DevExpress.XtraEditors.Controls.Localizer.CreateDefaultLocalizer();
            XtraResXLocalizer<DockManagerStringId>.Active = null;

            foreach (var disposablePlugin in plugins.OfType<IDisposable>())
            {
                disposablePlugin.Dispose();
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the program status, when a status file is present.
        /// </summary>
        protected virtual void ShowProgramStatus()
        {
            // The status file is looked up relative to the current working directory.
            if (File.Exists("Status.rtf"))
            {
                using (var statusDialog = new StatusDialog("Status.rtf"))
                {
                    statusDialog.ShowDialog();
                }
            }
        }

        private IEnumerable<Control> DynamicControls
        {
            get
            {
                var controls = new List<Control>();
                controls.AddRange(new Control[]
                {
                    NavigatorControl, GeometryEditor, DynamicImageControl, DynamicReportControl, MessagesControl,
                    DynamicTableControl, DynamicChartControl, DynamicOutputControl, DynamicPropertyControl,
                    graphicalAssignForm, DockPanel1, DockPanel2, DockPanel3, DockPanel4, DockPanel5
                });
                return controls;
            }
        }

        private void OpenProject(string fileName)
        {
            var previousCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                if (InitializeUIBeforeNewAndOpen())
                {
                    // The extension is the text after the last dot, lower-cased, e.g.
                    // "Plan.V2.PRJ" gives "prj"; a name without a dot yields the whole name. Files
                    // without a registered handler are ignored silently.
                    var extension = fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower();
                    if (openFileHandlers.ContainsKey(extension))
                    {
                        try
                        {
                            // The project is created through the handler first; if it throws, the
                            // catch below reports the error and starts a new empty project
                            // instead.
                            applicationTemplate.CreateNewProject(new Func<object>(() => openFileHandlers[extension](fileName)));
                            applicationTemplate.FileName = fileName;
                            // Unique names and geometry from the previous project are cleared
                            // before the loaded project is announced.
                            UniqueNameProvider.Clear();
                            GeometryEditor.Clear();
                            // The selection is set only when the property control is marked as in
                            // use.
                            if (useControl.ContainsKey(DynamicPropertyControl) && useControl[DynamicPropertyControl])
                            {
                                DataEventPublisher.SelectionChanged(applicationTemplate.Project);
                            }
                            DataEventPublisher.Loaded(applicationTemplate.Project);

                            var descriptionDialogSet = false;
                            foreach (var plugin in plugins)
                            {
                                plugin.Assign(applicationTemplate.Project);
                                // Any plugin that sets PluginSetDescriptionDialog suppresses the
                                // About dialog that would otherwise open after loading.
                                descriptionDialogSet |= PluginSetDescriptionDialog;
                            }
                            if (!descriptionDialogSet && !UseTemplateDialog)
                            {
                                AboutCommand();
                            }

                            SetMainWindowCaption(applicationTemplate.FileName);
                            PopulateMRUList(applicationTemplate.FileName);
                            // A freshly opened project counts as saved with no changes, and its
                            // undo history starts empty.
                            applicationTemplate.HasBeenSavedPreviously = true;
                            applicationTemplate.HasUnsavedChanges = false;
                            UndoRedoManager.Instance.Clear();
                            BindSupport.UpdateAll();
                            UpdateMenus();
                        }
                        catch (Exception exception)
                        {
                            Messenger.Show(string.Format(LocalizationManager.GetTranslatedText(this, "ErrorOpeningFile"),
                                                         fileName + Environment.NewLine + " (" + exception.Message + ")"),
                                           Quarovan.Standard.About.Product, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            // Pending delayed work is cleared and the change flag reset so that
                            // ExecuteNewCommand does not prompt to save the failed project.
                            Delayed.ClearDelayed();
                            applicationTemplate.HasUnsavedChanges = false;
                            ExecuteNewCommand();
                        }
                    }
                }
            }
            finally
            {
                Cursor = previousCursor;
            }
            // This runs after the cursor is restored, even when no project was opened.
            GeometryEditor.DeselectAllObjects();
        }

        private Control GetContentsControl(DockPanel dockPanel)
        {
            // A dock panel's content is the first child of its first child container; an empty
            // container gives null.
            if (dockPanel.Controls[0].Controls.Count <= 0)
            {
                return null;
            }
            return dockPanel.Controls[0].Controls[0];
        }

        private void InitializeStatusBar()
        {
            StatusBar.Visible = false;
            TemplateBarManager.Bars.Add(StatusBar);
            TemplateBarManager.StatusBar = StatusBar;
            StatusBar.BindWarningButtonClick(StatusBarButtonHandler);
            StatusBar.BindErrorButtonClick(StatusBarButtonHandler);
            StatusBar.BindSuccessButtonClick(StatusBarButtonHandler);
        }

        private void StatusBarButtonHandler(object sender, ItemClickEventArgs itemClickEventArgs)
        {
            FormsSupport.MakeTreeVisible(MessagesControl);
        }

        private void InitSplash(Type splashAssemblyType, Image splashImage, bool splashDemoMode, SplashDialog customSplashDialog)
        {
            // When the splash screen is turned off, SplashDialog is not set by this method.
            if (!ShowSplashScreen)
            {
                return;
            }

            if (customSplashDialog != null)
            {
                SplashDialog = customSplashDialog;
            }
            else
            {
                SplashDialog = new SplashDialog { DemoMode = splashDemoMode };
            }

            if (splashAssemblyType != null)
            {
                SplashDialog.SetAssemblyInfo(splashAssemblyType, "support@vendor.example", "+00 (0)00 000 00 00");
            }
            if (splashImage != null)
            {
                SplashDialog.Splash = splashImage;
            }
            SplashDialog.Show();
        }

        private void UpdateTabCaptions(object sender, EventArgs eventArgs)
        {
            var reportCaption = LocalizationManager.GetTranslatedText(typeof(MainForm), "Report");
            var tablesCaption = LocalizationManager.GetTranslatedText(typeof(MainForm), "Tables");
            var chartsCaption = LocalizationManager.GetTranslatedText(typeof(MainForm), "Charts");
            ReportDockPanel.Text = reportCaption;
            TableDockPanel.Text = tablesCaption;
            ChartsDockPanel.Text = chartsCaption;
            UpdateApplicationTypeText();
        }

        private void UpdateApplicationTypeText()
        {
            if (RetrieveProductInformation)
            {
                // The third part of the product version is the build number, e.g. "8.1.1234.0"
                // gives 1234; fewer than three parts or a non-number throws.
                var buildNumber = int.Parse(System.Windows.Forms.Application.ProductVersion.Split('.')[2]);
                ApplicationVersionTypeText = new ApplicationTypeDeterminator().DetermineApplicationTypeName(buildNumber);
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Only the first change decides whether the project becomes dirty; once
            // HasUnsavedChanges is set, the impact check is skipped.
            if (!applicationTemplate.HasUnsavedChanges)
            {
                // Changes raised by forms, controls or types count as no impact by default; any
                // other sender counts as descriptive unless an ImpactAttribute says otherwise.
                var impact = sender is UserControl || sender is XtraForm || sender is Form || sender is Type
                                 ? Impact.None
                                 : Impact.Descriptive;
                var senderType = sender.GetType();
                // The null check comes after sender.GetType(), so a null sender throws here before
                // reaching it.
                if (e == null || e.Property == null)
                {
                    return;
                }

                var propertyInfo = senderType.GetProperty(e.Property);
                if (propertyInfo != null)
                {
                    // An ImpactAttribute on the property takes precedence over one on the sender's
                    // type; the type's attribute is used only when the property exists and has
                    // none.
                    if (!string.IsNullOrEmpty(e.Property) && Attribute.IsDefined(propertyInfo, typeof(ImpactAttribute)))
                    {
                        impact = ((ImpactAttribute) Attribute.GetCustomAttribute(propertyInfo, typeof(ImpactAttribute))).Impact;
                    }
                    else if (Attribute.IsDefined(senderType, typeof(ImpactAttribute)))
                    {
                        impact = ((ImpactAttribute) Attribute.GetCustomAttribute(senderType, typeof(ImpactAttribute))).Impact;
                    }
                }

                if (impact != Impact.None)
                {
                    applicationTemplate.HasUnsavedChanges = true;
                }
            }

            if (sender is ProgramSettings)
            {
                UpdateUIFromData();
            }

            foreach (var control in DynamicControls)
            {
                var dockPanel = control as DockPanel;
                // A change raised by the content of a dock panel is passed on as a change of this
                // form.
                if (dockPanel != null && sender != null && GetContentsControl(dockPanel) == sender)
                {
                    DataEventPublisher.AfterChange(this);
                }
            }
            UpdateMenus();
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Only changes to the validation results list are turned into a change of this form.
            if (sender == RealTimeBackgroundValidator.ValidationResults)
            {
                DataEventPublisher.AfterChange(this);
            }
        }

        private void DataEventPublisher_OnActionCompleted(object sender, PublishEventArgs e)
        {
            // Completed actions raised by this form itself are skipped so the AfterChange raised
            // here does not feed back into this handler.
            if (sender != this)
            {
                DataEventPublisher.AfterChange(this);
            }
        }

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            var selectionEventArgs = e as SelectionEventArgs;
            // Selections that ask for no property-editor reaction leave the current selection
            // unchanged.
            if (selectionEventArgs != null && selectionEventArgs.PropertyEditorReactionType != PropertyEditorReactionType.None)
            {
                // A multi-object selection uses the objects from the event; otherwise the sender
                // alone is selected, or nothing when the sender is null.
                if (e.Objects != null && e.Objects.Length > 1)
                {
                    selectedObjects = e.Objects.ToList();
                }
                else if (sender != null)
                {
                    selectedObjects = new List<object> { sender };
                }
                else
                {
                    selectedObjects = null;
                }
                DataEventPublisher.Changed(this);
            }
        }

        private void SaveLayout()
        {
            SaveLayout(GetLayoutFile());
        }

        private void SaveLayout(string fileName)
        {
            // Panel captions are reset to fixed English names before saving so the stored layout
            // does not depend on the current culture; UpdateTabCaptions translates some of them
            // again.
            GeometryDockPanel.Text = "Geometry";
            ImageDockPanel.Text = "Image";
            PropertiesDockPanel.Text = "Properties";
            NavigatorDockPanel.Text = "Navigator";
            MessagesDockPanel.Text = "Messages";
            TableDockPanel.Text = "Tables";
            ChartsDockPanel.Text = "Charts";
            OutputDockPanel.Text = "Output";
            DockPanel1.Text = "DockPanel1";
            DockPanel2.Text = "DockPanel2";
            DockPanel3.Text = "DockPanel3";
            DockPanel4.Text = "DockPanel4";
            DockPanel5.Text = "DockPanel5";
            try
            {
                CreateDirectoryIfNotExists(Path.GetDirectoryName(fileName));
                // The version stamped here is the one LoadLayout compares against on the next
                // start.
                MainDockManager.LayoutVersion = System.Windows.Forms.Application.ProductVersion;
                MainDockManager.SaveToXml(fileName);
                // The temporary layout file from LoadLayout is removed only after the new layout
                // was written; if SaveToXml throws, the empty catch leaves it in place.
                if (File.Exists(GetTemporaryLayoutFile()))
                {
                    File.Delete(GetTemporaryLayoutFile());
                }
            }
            catch
            {
            }
        }

        private void LoadLayout()
        {
            var layoutFile = GetLayoutFile();
            if (File.Exists(layoutFile))
            {
                try
                {
                    // The current layout is first written to the temporary layout file; SaveLayout
                    // deletes that file after a successful save.
                    MainDockManager.SaveLayoutToXml(GetTemporaryLayoutFile());
                    var serializer = new CustomXmlXtraSerializer();
                    // Only a layout saved by the same product version is restored; SaveLayout
                    // stamps LayoutVersion with Application.ProductVersion, so after an update the
                    // saved layout is dropped and the designer layout stays.
                    if (serializer.GetLayoutVersion(MainDockManager, layoutFile) == System.Windows.Forms.Application.ProductVersion)
                    {
                        MainDockManager.RestoreFromXml(layoutFile);
                    }
                    // The layout file is deleted after every load attempt, whether or not it was
                    // restored, so a stale or unmatched layout is never read twice; SaveLayout
                    // writes it again on close.
                    File.Delete(layoutFile);
                }
                catch
                {
                    // A layout that cannot be read is deleted so the next start does not fail on
                    // it again.
                    File.Delete(layoutFile);
                }
            }
        }
    }
}
