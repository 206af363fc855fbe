/*
 * Builds and runs the main window. OnLoadMainForm starts FormLoaderWorker once. Its DoWork handler
 * runs on a worker thread and pushes every UI step through Invoke, so the steps run one by one on
 * the UI thread in a fixed order. It also reports progress to the splash dialog, which
 * RunWorkerCompleted then closes to reveal the form. The rest of the file answers command queries
 * by string name (IsVisible, IsEnabled), selects chart and table tabs from any thread, routes F1
 * help and gates calculations on the background validator.
 */
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using Quarovan.Standard.Application;
using Quarovan.Standard.Calculate;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress.Interfaces;
using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using ProgressChangedEventArgs = System.ComponentModel.ProgressChangedEventArgs;
using DevExpress.XtraTab;
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Forms.DExpress
{
	/// <summary> Main form for the application. </summary>
	public partial class MainForm : XtraForm, IReloadableUI, IVisibleEnabled, IDescriptive
	{
		#region Field definitions

		public Form AboutDialog { get; set; }

		#endregion

		// *************************************************************
		// *************************************************************
		// Public implementations: START
		// *************************************************************
		// *************************************************************
		#region Public implementations

		public DynamicNavigatorControl NavigatorControl { get; private set; }
		public DynamicTableControl DynamicTableControl
		{
			get { return dynamicTableControl; }
		}
		public GeometryEditor GeometryEditor
		{
			get { return geometryEditor; }
		}
		public ReportDlg DynamicReportControl
		{
			get { return dynamicReportControl; }
		}
		public DynamicPropertyControl DynamicPropertyControl
		{
			get { return dynamicPropertyControl; }
		}
		public DynamicOutputControl DynamicOutputControl
		{
			get { return dynamicOutputControl; }
		}

		/// <summary>
		/// Registers the form with a null second argument; the loader calls this at startup, and
		/// since Reload and UpdateData have empty bodies a reload does nothing to this form.
		/// </summary>
		public void RegisterUIComponent(IReloadManager aReloadManager)
		{
			aReloadManager.AddComponent(this, null);
		}

		public void Reload()
		{
		}

		public void UpdateData(params object[] models)
		{
		}

		/// <summary>
		/// Finds the chart tab page whose chart control is myChart and selects it; a call from a
		/// worker thread re-invokes itself through Invoke, and the UI-thread call then does the
		/// selection.
		/// </summary>
		public void SetAsActiveChart(Control myChart)
		{
			var dynamicCharts = DynamicChartControl.TabControl.Controls;
			foreach (var t in dynamicCharts)
			{
                // Every child of the tab control is cast to XtraTabPage, so any other kind of
                // child throws InvalidCastException.
                var page = (XtraTabPage)t;
				if (GetChartControl(page) != myChart) continue;

				if (dynamicTableControl.TabControl.InvokeRequired)
				{
					Invoke(new SetTableCallback(SetAsActiveChart), new object[] {myChart});
				}
				else
				{
					DynamicChartControl.TabControl.SelectedTabPage = page;
					// Set the chart panel visible!
					FormsSupport.MakeTreeVisible(DynamicChartControl);
				}
				// Only the first matching page is handled.
				break;
			}
		}
		/// <summary>
		/// Same pattern as SetAsActiveChart, but for the grid pages of the table control, matched
		/// through GetGridViewControl.
		/// </summary>
		public void SetAsActiveTable(Control table)
		{
			var dynamicTables = dynamicTableControl.TabControl.Controls;
			for (var i = 0; i < dynamicTables.Count; i++)
			{
				var page = (XtraTabPage) dynamicTables[i];
				if (GetGridViewControl(page) != table) continue;

				if (dynamicTableControl.TabControl.InvokeRequired)
				{
					Invoke(new SetTableCallback(SetAsActiveTable), new object[] {table});
				}
				else
				{
                    dynamicTableControl.TabControl.SelectedTabPage = page;
					FormsSupport.MakeTreeVisible(dynamicTableControl);
				}
				break;
			}
		}

		/// <summary>
		/// Marshals to the thread that owns dynamicControl before handing it to
		/// FormsSupport.MakeTreeVisible.
		/// </summary>
		public void SetAsActiveTabOnMainPanel(Control dynamicControl)
		{
			if (dynamicControl.InvokeRequired)
			{
				Invoke(new SetPropertyCallback(SetAsActiveTabOnMainPanel), new object[] { dynamicControl});
			}
			else
			{
				FormsSupport.MakeTreeVisible(dynamicControl);
			}
		}

		public void SetAsActivePropertyEditor(Control propertyControl)
		{
			if (dynamicPropertyControl.InvokeRequired)
			{
				Invoke(new SetPropertyCallback(SetAsActivePropertyEditor), new object[] { propertyControl});
			}
			else
			{
				FormsSupport.MakeTreeVisible(propertyControl);
			}
		}

		/// <summary>
		/// Command visibility is keyed by command name, and any name not listed is visible. Help
		/// shows only when HelpFile exists on disk, and each ShowDockPanelN item only when that
		/// panel has a contents control.
		/// </summary>
		public bool IsVisible(string property)
		{
			switch (property)
			{
				case "ExecuteHelpCommand":
					return File.Exists(HelpFile);
				case "ExecuteDeleteCommand":
					return GeometryEditor != null;
				case "ShowDockPanel1":
					return (GetContentsControl(DockPanel1) != null);
                case "ShowDockPanel2":
					return (GetContentsControl(DockPanel2) != null);
                case "ShowDockPanel3":
					return (GetContentsControl(DockPanel3) != null);
                case "ShowDockPanel4":
					return (GetContentsControl(DockPanel4) != null);
                case "ShowDockPanel5":
					return (GetContentsControl(DockPanel5) != null);
				default:
					return true;
			}
		}

		/// <summary>
		/// Unknown command names are enabled. Clear selection falls through the break to return
		/// false when selectedObjects is null, and it is also false for an empty list, so it needs
		/// at least one selected object. Delete calls GeometryEditor directly, so it needs a
		/// non-null editor.
		/// </summary>
		public bool IsEnabled(string property)
		{
			switch (property)
			{
				case "ExecuteUndoCommand":
                    return UndoRedoManager.Instance.CanUndo();
				case "ExecuteRedoCommand":
                    return UndoRedoManager.Instance.CanRedo();
				case "ExecuteDeleteCommand":
					return GeometryEditor.IsEnabled("DeleteSelectedObjects");
				case "ExecuteClearSelectionCommand":
					if (selectedObjects != null) return selectedObjects.Count > 0;
					break;
				default:
					return true;
			}
			return false;
		}

		// 4.5
		public IReloadManager ReloadManager { get; }

		public SplashDialog SplashDialog { get; private set; }

		public CalculationManager CalculationManager { get; }

		public string HelpFile { get; }

		/// <summary>
		/// The setter keeps the field and ProgramSettings in step; the loader reads this value to
		/// decide whether to force the program language.
		/// </summary>
		public bool AllowLanguageSelection
		{
			get { return allowLanguageSelection; }
			set 
			{
				allowLanguageSelection = value;
				ProgramSettings.AllowLanguageSelection = value;
			}
		}

		public bool AllowMultiCoreSelection
		{
			get { return allowMultiCoreSelection; }
			set 
			{
				allowMultiCoreSelection = value;
				ProgramSettings.AllowMultiCoreSelection = value;
			}
		}

		/// <summary>
		/// A null value hides the status bar item; any non-null value is shown in it.
		/// </summary>
		public string ApplicationVersionTypeText
		{
			get
			{
				return applicationVersionTypeText;
			}
			set
			{
				applicationVersionTypeText = value;
				barApplicationTypeEditItem.EditValue = value;
				barApplicationTypeEditItem.Visibility = value == null ? BarItemVisibility.Never : BarItemVisibility.Always;
			}
		}
		#endregion
		// *************************************************************
		// Public implementations: END
		// *************************************************************

		#region Initialize the form and the UI controls
		private void StartUpWithPreviousSettings()
		{
			// Use MRU list
			foreach (var pathName in PreviousMRUList.Where(pathName => File.Exists(pathName)))
			{
				// Only MRU entries whose file still exists are added.
				PopulateMRUList(pathName);
			}

			// 1. Open the project from the start-up.
			OpenInitialProject();
			// 2. Open the last saved project, if and only if
			// the mode is set to LastSavedProject
			if (ProgramSettings.ProjectStartMode != ProjectStartMode.LastProject) return;

			// If the Last saved project still exist then open it.

			ProgramSettings.SetStartUpFilePath();
			if (!File.Exists(ProgramSettings.LastSavedProject)) return;
			// The unsaved flag is cleared before the last saved project replaces the one opened in
			// step 1.
			applicationTemplate.HasUnsavedChanges = false;
			// For a LastSavedProject of "proj.v1.xml" the caption gets "proj.v1"; a name with no
			// dot is shown whole.
			OpenProject(ProgramSettings.LastSavedProject);
			// The caption shows the path without its extension when it has one.
			Text = "" + About.Product + "  " +
				   (ProgramSettings.LastSavedProject.LastIndexOf('.') < 0 ? ProgramSettings.LastSavedProject : ProgramSettings.LastSavedProject.Substring(0, ProgramSettings.LastSavedProject.LastIndexOf('.')));
			PopulateMRUList(ProgramSettings.LastSavedProject);
			// The loader reads this later to skip the About dialog when a previous project was
			// reopened.
			isLastProjectLoaded = true;
		}

		/// <summary>
		/// When a HelpFileManager exists it picks the target in this order: the control with an
		/// open tooltip, then the focused control of the first visible owned form, then the focused
		/// control of this form. Without one, help falls back to keyword lookups in
		/// helpNamspacePath built from control Tags.
		/// </summary>
		private void OnMainFormHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			string internalLink;
			if (HelpFileManager != null)
			{
				var control = BindSupport.ControlWithOpenToolTip;
				if (control != null)
				{
					HelpFileManager.OpenHelp(control);
					return;
				}
				control = OwnedForms.FirstOrDefault(f => f.Visible);
				if (control != null)
				{
					HelpFileManager.OpenHelp(FindFocusedControl(control));
					return;
				}
				HelpFileManager.OpenHelp(FindFocusedControl(this));
				return;
			}
			internalLink = null;
			// Non-modal forms are matched through this form's docked panels (root panel, then
			// active child panel); modal forms use their own active control's Tag.
			foreach (Form form in System.Windows.Forms.Application.OpenForms)
			{
				if (!form.Modal)
				{
					if (ActiveControl is DockPanel parentPanel
					    && MainDockManager.RootPanels.Contains(parentPanel)
					    && parentPanel.ActiveControl is DockPanel childPanel 
					    && childPanel.ActiveControl?.Tag != null)
					{
						//Help Navigation Model: normally, a tab has only one not-null control)
						internalLink = childPanel.ActiveControl.Tag.ToString();
						//Open help on assigned internal link:
						Help.ShowHelp(this, helpNamspacePath, HelpNavigator.KeywordIndex, internalLink);
					}
				}
				else if (form.ActiveControl?.Tag != null)
				{
					internalLink = form.ActiveControl.Tag.ToString();
					Help.ShowHelp(this, helpNamspacePath, HelpNavigator.KeywordIndex, internalLink);
				}
			}

			// The table of contents opens only when no Tag gave a keyword.
			if (internalLink == null)
			{
				// 4.0 Just open the help file
				if (File.Exists(helpNamspacePath))
					Help.ShowHelp(this, helpNamspacePath, HelpNavigator.TableOfContents);
			}
		}

		/// <summary>
		/// Registers the menus, menu items and dock panels under this form's type for translation;
		/// the loader calls it twice, the second time after plugins have configured the form and
		/// created their settings.
		/// </summary>
		private void RegisterLocalizableControls()
		{
			LocalizationSupport.RegisterAndTranslate(
				GetType(),
				new Object[]
					{
						CalculationMenu,
						MainFormTemplateFileCloseItem,
						MainFormTemplateFileExitItem,
						MainFormTemplateFileExportItem,
						MainFormTemplateFileImportDatabaseItem,
						MainFormTemplateFileImportFileItem,
						MainFormTemplateFileImportItem,
						FileMenu,
						NewMenu,
						OpenMenu,
						SaveAsMenu,
						SaveMenu,
						ImportMenu,
						ExportMenu,
						HelpAboutItem,
						HelpManualItem,
						HelpMenu,
						HelpHelpItem,
						HelpSupportItem,
						HelpWebsiteItem,			
						ToolsMenu,
						OptionsMenu,
						ViewMenu,
						PropertiesMenu,
						NavigatorMenu,
						MainFormTemplateWindowArrangeAllItem,
						MainFormTemplateWindowCascadeItem,
						MainFormTemplateWindowTilesItem,
						MainFormTemplateEditCutItem,
						MainFormTemplateEditCopyItem,
						MainFormTemplateEditPasteItem,
						MainFormTemplateEditUndoItem,
						MainFormTemplateEditRedoItem,
						EditMenu,
						MessagesDockPanel,
						GeometryDockPanel,
                        TableDockPanel,
						ImageDockPanel,
						NavigatorDockPanel,
						PropertiesDockPanel,
						OutputDockPanel,
						ChartsDockPanel,
						MainFormTemplateEditDeleteItem
					});
		}
		
		/// <summary>
		/// After any docking drag, every panel gets its tabs on top, and a collapsed side is
		/// restored to half its parent's size or, with no parent, to its original size. Example: a
		/// width of 0 inside an 800-pixel parent becomes 400.
		/// </summary>
		private void MainDockManager_EndDocking(object sender, EndDockingEventArgs e)
		{
			foreach (DockPanel panelC in MainDockManager.Panels)
			{
				panelC.TabsPosition = TabsPosition.Top;
				
				if (panelC.Width == 0 || panelC.Height == 0)
				{
					var parentControl = panelC.Parent;
					if (panelC.Width == 0)
						panelC.Width = parentControl != null ? parentControl.Width / 2 : panelC.OriginalSize.Width;
					if (panelC.Height == 0)
						panelC.Height = parentControl != null ? parentControl.Height / 2 : panelC.OriginalSize.Height;
				}
			}
		}

		/// <summary>
		/// The lock covers both the clear and the refill from the saved settings.
		/// </summary>
		private void initPreviousMRUList()
		{
			lock (previousMRUList)
			{
				previousMRUList.Clear();
				previousMRUList.AddRange(ProgramSettings.GetSettingsOnLoad());
			}
		}

		/// <summary>
		/// The loaded flag keeps a second Load event from calling RunWorkerAsync again, which would
		/// throw while the worker is busy.
		/// </summary>
		private void OnLoadMainForm(object sender, EventArgs e)
		{
			if (!loaded)
			{
				loaded = true;
				FormLoaderWorker.RunWorkerAsync();
			}
		}

		// Background worker for loading the main form.
		private void FormLoaderWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Each Invoke blocks until its delegate finishes on the UI thread, which keeps the
			// steps in order. Progress is reported five times (1 to 4 through progress++, then 5
			// again at the end).
			try
			{
				int progress = 1;
				// The publishing flag is saved here and restored after the projects are opened.
				var stopPublishData = DataEventPublisher.IsDataEventPublishStopped;

				Del action = () =>
								 {
									 foreach(Control control in DynamicControls)
									 {
										 control.SuspendLayout();
									 }
								 };

				// Layout of all dynamic controls stays suspended until the matching ResumeLayout
				// loop near the end.
				Invoke(action);

				foreach (var del in pluginsSettings.Select(plugin => new Del(plugin.LoadSettings)))
				{
					Invoke(del);
				}

				action = () =>
				{
					// The form stays invisible while it is built; RunWorkerCompleted restores its
					// opacity.
					Opacity = 0;
					WindowState = FormWindowState.Maximized;
				};
				Invoke(action);
				FormLoaderWorker.ReportProgress(progress++);

				// The known units are registered first (KnownUnits' first use does it; Mono does not
				// run its initializer earlier), so that there are units to load.
				_ = KnownUnits.Units;
				action = () => DataEventPublisher.InvokeWithoutPublishingEvents(ProgramSettings.LoadUserUnitValues);
				Invoke(action);

				action = RegisterLocalizableControls;
				Invoke(action);

				action = initPreviousMRUList;
				Invoke(action);

				// Without language selection, the program language is forced to
				// UseSelectedLanguage; later steps copy ProgramSettings.Language into
				// LocalizationManager and back into UseSelectedLanguage.
				if (!AllowLanguageSelection)
				{
					action = () => ProgramSettings.Language = UseSelectedLanguage;
					Invoke(action);
				}

				// OnAfterCalculation marshals through BindSupport.InvokeControl, so this form is
				// set as that control during startup.
				action = () => BindSupport.InvokeControl = this;
				Invoke(action);

				action = ConfigurePropertyGrid;
				Invoke(action);

				FormLoaderWorker.ReportProgress(progress++);
				foreach (var plugin in plugins)
				{
					var plugIn = plugin;
					action = () => plugIn.Configure(this);
					Invoke(action);
				}
				action = InitSpatialEditor;
				Invoke(action);

				action = HideUnusedControls;
				Invoke(action);

				FormLoaderWorker.ReportProgress(progress++);

				// ReloadManager
				action = () => GeometryEditor.RegisterComponentsToReloadUI(ReloadManager);
				// Components are registered with the ReloadManager before the layout is loaded and
				// before ApplyCurrentUiCultureToAll runs.
				Invoke(action);
				action = () => RegisterUIComponent(ReloadManager);
				Invoke(action);

				action = LoadLayout;
				Invoke(action);

				// Create the Settings object; this application it's childform.
				// Create the childform.
				foreach (var del in pluginsSettings.Select(plugin => new Del(plugin.CreateSettings)))
				{
					Invoke(del);
				}

                // 4.6
                action = RegisterLocalizableControls;
                Invoke(action);

				action = SetCommandsForUIElements;
				Invoke(action);

				action = () => LocalizationManager.CurrentLanguage = ProgramSettings.Language;
				Invoke(action);
				
				action = () => UseSelectedLanguage = ProgramSettings.Language;
				Invoke(action);

				action = () => SetMainWindowCaption(GetProjectFileName("xml"));
				Invoke(action);

				action = () => MainDockManager.DockingOptions.ShowCaptionOnMouseHover = true;
				Invoke(action);

				action = UpdateUIFromData;
				Invoke(action);

				action = () => MainDockManager.DockingOptions.ShowCaptionOnMouseHover = false;
				Invoke(action);

				FormLoaderWorker.ReportProgress(progress++);

				// Projects are opened only after the UI, commands and language are set up.
				action = StartUpWithPreviousSettings;
				Invoke(action);

				action = () => DataEventPublisher.IsDataEventPublishStopped = stopPublishData;
				Invoke(action);

				// The arePluginsAssigned guard makes plugins receive the project, and the Loaded
				// event fire, once.
				if (!arePluginsAssigned)
				{
					arePluginsAssigned = true;
					foreach (var plugin in plugins)
					{
						var plugIn = plugin;
						action = () => plugIn.Assign(applicationTemplate.Project);
						Invoke(action);
					}
					action = () => DataEventPublisher.Loaded(applicationTemplate.Project);
					Invoke(action);
				}

				// The About dialog appears only when no last project was reopened and the template
				// dialog is not used.
				if (!isLastProjectLoaded && !UseTemplateDialog)
				{
					action = AboutCommand;
					Invoke(action);
				}

				action = () => ReloadManager.ApplyCurrentUiCultureToAll();
				Invoke(action);

				FormLoaderWorker.ReportProgress(progress);
				action = () =>
				{
					foreach (var control in DynamicControls)
					{
						control.ResumeLayout();
					}
				};
				Invoke(action);

                // Zoom to fit the contents of the map:
				action = () => GeometryEditor.SpatialEditor.ZoomToExtents();
				Invoke(action);
			}
			catch (Exception ex)
			{
				Messenger.Show(ex.Message + "\n" + ex.StackTrace, About.Product, MessageBoxButtons.OK,
							   MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Opens FileName only when it exists and its extension has an open handler; otherwise a
		/// new project is created. The extension is the text after the last dot, lower-cased, so
		/// "Site.XML" gives "xml" and a name with no dot is used whole.
		/// </summary>
		private void OpenInitialProject()
		{
			if (!String.IsNullOrWhiteSpace(FileName) && File.Exists(FileName))
			{
				var extension = FileName.Substring(FileName.LastIndexOf(".") + 1).ToLower();
				if (openFileHandlers.ContainsKey(extension))
				{
					OpenProject(FileName);
					return;
				}
			}
			ExecuteNewCommand();
		}

		/// <summary>
		/// Each progress report advances the splash dialog by one step.
		/// </summary>
		private void FormLoaderWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			SplashDialog.IncrementProgress();
		}

		/// <summary>
		/// Fills and disposes the splash and shows the maximized form. It clears the unsaved flag
		/// so the work done while loading does not count as a user change, and marks the main form
		/// as loaded.
		/// </summary>
		private void FormLoaderWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			SplashDialog.IncrementToMaximum();
			Opacity = 100;
			WindowState = FormWindowState.Maximized;

			Refresh();
			SplashDialog.Close();
			SplashDialog.Dispose();
			applicationTemplate.HasUnsavedChanges = false;
			IsMainFormLoaded = true;
			BringToFront();

			ShowProgramStatus();
		}

		#endregion

		#region Private implementation details used by this class only
		/// <summary>
		/// Walks down nested ContainerControl.ActiveControl links to the innermost control. For a
		/// form holding a UserControl holding a TextBox, it returns the TextBox; it returns null if
		/// a container has no active control.
		/// </summary>
		private static Control FindFocusedControl(Control control)
		{
			var container = control as ContainerControl;
			while (container != null)
			{
				control = container.ActiveControl;
				container = control as ContainerControl;
			}
			return control;
		}

		private static void CreateDirectoryIfNotExists(string pathName)
		{
			if (!Directory.Exists(pathName))
			{
				Directory.CreateDirectory(pathName);
			}
		}

		#endregion
		#region Command handling interface functions, requested from the menu command items

        /// <summary>
        /// True only when the user answers Yes.
        /// </summary>
        private bool RequestUserAbort()
        {
            var noMacroString = LocalizationManager.GetTranslatedText(this, "AbortCalculationQuestion");
			var result = Messenger.Show(noMacroString, About.Product, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			return (result == DialogResult.Yes);
        }
        #endregion

		#region Before Calculation - After Calculation - IsCalculationAllowed 

        private bool IsCalculationAllowed()
        {
            // hasErrors is true when no validation result is an Error; calculation also waits
            // until validation has finished.
            var hasErrors = RealTimeBackgroundValidator.ValidationResults.All(x => x.MessageType != ValidationResultType.Error);
            return hasErrors && !RealTimeBackgroundValidator.IsValidating;
        }
		/// <summary>
		/// The validator is stopped and bound controls are disabled during a run;
		/// OnAfterCalculation restarts and re-enables them.
		/// </summary>
		private void OnBeforeCalculation()
		{
			RealTimeBackgroundValidator.Instance.Stop();
			BindSupport.DisableAll();
		}

		private void OnAfterCalculation()
		{
			// Start runs before the thread check, so a call from a worker thread reaches it once
			// there and again on the UI thread.
			RealTimeBackgroundValidator.Instance.Start();
            if (BindSupport.InvokeControl.InvokeRequired)
            {
                var d = new EmptyDelegate(OnAfterCalculation);
                BindSupport.InvokeControl.Invoke(d);
                return;
            }
			BindSupport.EnableAll();
			// AfterRunning is published only after the controls are enabled again.
			DataEventPublisher.Request("AfterRunning", this, new PublishEventArgs("AfterRunning"));
		}



		#endregion
	}
}
