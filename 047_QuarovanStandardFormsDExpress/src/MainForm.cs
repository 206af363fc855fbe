/*
 * Hosts the main window of a desktop application built on DevExpress bars and docking, holding its
 * menus, toolbars, dock panels and hosted editors as fields. The constructor installs custom
 * localizers, advances the splash progress, plugs the form's callbacks into the shared calculation
 * manager and subscribes to the static data-event publisher, and it builds the designer layout
 * before touching any designer control. The Use... methods only record in the useControl
 * dictionary which hosted controls the application wants, while AddControl places a caller's
 * control into the first empty generic dock panel. The project file-name helpers pick a folder and
 * pass it, with the template's base name, to GetNextFileName. PopulateMRUList keeps the
 * recent-files list in ProgramSettings newest-first, and MRUFileOpen prunes entries whose file has
 * gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using Quarovan.Standard.Validation;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Quarovan.Standard.Calculate;
using Quarovan.Standard.Logging;
using DevExpress.XtraPrinting;
using Quarovan.Standard.Forms.DExpress.Interfaces;
using DevExpress.XtraEditors;
using DevExpress.Utils.Localization;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Language;

namespace Quarovan.Standard.Forms.DExpress
{
    public partial class MainForm : XtraForm, IReloadableUI, IVisibleEnabled, IDescriptive
    {
        protected bool IsMergedTab;
        private bool allowLanguageSelection;
        private bool allowMultiCoreSelection;
        private bool arePluginsAssigned;
        private bool isLastProjectLoaded;
        private bool isSaving;
        private bool loaded;
        private NewFile newFileHandler;
        private Control programOptionsTabPage;
        private Control unitsTabPage;
        private List<object> selectedObjects;
        private string applicationVersionTypeText;
        private IContainer components;
        private ControlContainer controlContainer2;
        private BarAndDockingController BarAndDockingController;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlTop;
        public BarManager TemplateBarManager;
        public BarButtonItem NewWindowItem;
        private BarStaticItem TitlePanelLabel;
        protected BarButtonItem OpenItem;
        protected BarButtonItem OpeninNewWindowItem;
        protected BarButtonItem MainFormTemplateFileCloseItem;
        protected BarSubItem MainFormTemplateFileImportItem;
        protected BarButtonItem MainFormTemplateFileImportFileItem;
        protected BarButtonItem MainFormTemplateFileImportDatabaseItem;
        protected BarSubItem MainFormTemplateFileExportItem;
        protected BarButtonItem MainFormTemplateFileExitItem;
        protected BarButtonItem MainFormTemplateWindowTilesItem;
        protected BarButtonItem MainFormTemplateWindowCascadeItem;
        protected BarButtonItem MainFormTemplateWindowArrangeAllItem;
        protected BarButtonItem HelpAboutItem;
        public BarButtonItem Licensebutton;
        protected BarButtonItem ReportSelectionMenuItem;
        protected BarButtonItem ReportPreviewMenuItem;
        protected BarButtonItem ReportPrintMenuItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        public Bar ToolBar;
        protected BarButtonItem MStabToolBarValidateButton;
        protected DevExpress.Utils.ImageCollection MStabMainFormImageCollection;
        public BarButtonItem ServerButton;
        protected BarButtonItem abortButton;
        protected BarButtonItem calculationBarItem;
        private BarButtonItem barButtonItem1;
        protected BarButtonItem MainFormTemplateEditUndoItem;
        protected BarButtonItem MainFormTemplateEditRedoItem;
        protected BarButtonItem MainFormTemplateEditCutItem;
        protected BarButtonItem MainFormTemplateToolsRenumberItem;
        protected BarButtonItem MStabToolBarRenumberButton;
        protected DockPanel TableDockPanel;
        protected ControlContainer dockPanel1_Container;
        protected DynamicTableControl dynamicTableControl;
        protected ControlContainer dockPanel2_Container;
        protected ControlContainer controlContainer1;
        protected ControlContainer controlContainer3;
        protected ControlContainer controlContainer5;
        protected ControlContainer controlContainer4;
        public DockManager MainDockManager;
        private BarSubItem MainFormFileMenuItem;
        private BarSubItem MainFormFileImportItem;
        private BarSubItem MainFormFileExportItem;
        private BarSubItem MainFormFilePrintItem;
        private BarButtonItem MainFormFileSendToItem;
        private BarSubItem MainFormProjectMenuItem;
        private BarSubItem MainFormCalCulationMenuItem;
        private BarButtonItem MainFormCalCulationStartItem;
        private BarSubItem MainFormToolsMenuItem;
        private BarSubItem MainFormWindowsMenuItem;
        private BarSubItem MainFormHelpMenuItem;
        private BarButtonItem MainFormHelpMStabHelpItem;
        private BarButtonItem MainFormHelpManualItem;
        private BarButtonItem MainFormHelpErrorMessageItem;
        private BarButtonItem MainFormHelpSupportItem;
        private BarButtonItem MainFormHelpWebsiteItem;
        private BarButtonItem MainFormHelpAboutItem;
        public LabelControl DemoLabel;
        private BarButtonItem MainFormPropertiesToolBarItem;
        private BarButtonItem MainFormCalculateToolBarItem;
        private BarButtonItem MainFormWindowNewWindowItem;
        public DevExpress.LookAndFeel.DefaultLookAndFeel MStabMainLookAndFeel;
        private BarSubItem MainFormViewMenuItem;
        private BarButtonItem NewMStabWindowItem;
        private BarButtonItem CloseWindowItem;
        private PopupMenu MStabDockPanelPopupMenu;
        private PopupMenu MStabNavigatorPopUpMenu;
        private DevExpress.XtraNavBar.NavBarItem NavigatorProjectInputDiagramItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorSoilSigmaItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorSoilMaterialItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorSoilModelFactorItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorGeometryLayersItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorGeometryWaternetItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorGeometryCheckGeometryAndWaternetItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorDefinitionsSlipCircleItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorDefinitionsSlipPlaneItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorDefinitionsForbiddenLinesItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorDefinitionsReferenceLevelItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorReinforcementsGeotextilesItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorGeometryExternalWaterItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorGeometryDegreeOfConsolidationItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorLoadsLineLoadItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorLoadsUniformLoadItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorLoadsEarthquakeItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorLoadsTreeOnSlopeItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorCalculationOptionsItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorResultsReportSelectionItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorResultsReportItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorResultsStressInGeometryItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorResultsStressDiagramItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorResultsFminGridDiagramItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorResultsSafetyOverviewItem;
        private DevExpress.XtraNavBar.NavBarItem NavigatorDefinitionsCalculationArea;
        private DevExpress.XtraNavBar.NavBarItem NavigatorCalculationStartItem;
        private BarStaticItem MStabTitlePanelStaticItem;
        private BarButtonItem NewHorizontalTabGroupItem;
        private BarButtonItem NewVerticalTabGroupItem;
        private BarButtonItem MoveToNextTabGroupItem;
        private BarButtonItem MoveToPreviousTabGroupItem;
        private BarButtonItem StatusBarButtonItem;
        private DockPanel BottomPanelContainer;
        private BarButtonItem barButtonItem3;
        private BarButtonItem FileNewMenu;
        protected DynamicPropertyControl dynamicPropertyControl;
        protected DynamicOutputControl dynamicOutputControl;
        protected GeometryEditor geometryEditor;
        public DynamicResourcesControl graphicalAssignForm;
        protected ReportDlg dynamicReportControl;
        private DockPanel NavigatorDockPanel;
        private DockPanel SoilsDockPanel;
        private DockPanel MainPanelContainer;
        private DockPanel PropertiesDockPanel;
        private DockPanel OutputDockPanel;
        private ControlContainer controlContainer7;
        private DockPanel ChartsDockPanel;
        private ControlContainer controlContainer8;
        public DynamicChartControl DynamicChartControl;
        public BarSubItem ExportMenu;
        public BarSubItem FileMenu;
        public Bar MenuBar;
        public BarSubItem EditMenu;
        public BarSubItem ViewMenu;
        public BarSubItem HelpMenu;
        private BarButtonItem NewToolBarItem;
        private BarButtonItem OpenToolBarItem;
        private BarButtonItem SaveToolBarItem;
        private BarButtonItem UndoButton;
        private BarButtonItem RedoButton;
        private BarButtonItem CutButton;
        private BarButtonItem CopyButton;
        private BarButtonItem PasteButton;
        private BarButtonItem HelpToolBarItem;
        private PopupMenu DockPanelPopupMenu;
        private BarButtonItem barButtonItem2;
        public BarSubItem ToolsMenu;
        public BarSubItem CalculationMenu;
        private DockPanel ImageDockPanel;
        private ControlContainer controlContainer9;
        private DockPanel ReportDockPanel;
        public DockPanel GeometryDockPanel;
        public DynamicImageControl DynamicImageControl;
        private BarButtonItem MessagesMenu;
        private BarButtonItem SaveAsMenu;
        private BarButtonItem SaveMenu;
        private BarButtonItem OpenMenu;
        private BarButtonItem NewMenu;
        private BarButtonItem GeometryMenu;
        private BarButtonItem ImageMenu;
        private BarButtonItem ReportMenu;
        private BarButtonItem PropertiesMenu;
        private BarButtonItem OutputMenu;
        private BarSubItem TablesMenu;
        private BarSubItem ChartsMenu;
        public BarSubItem ImportMenu;
        private BarButtonItem OptionsMenu;
        private BarButtonItem NavigatorMenu;
        private BarButtonItem ResetToolbarItem;
        private BarButtonItem ResetMenu;
        private DockPanel PanelContainer;
        private BarButtonItem ResourcesMenu;
        public DynamicMessagesControl MessagesControl;
        private BarButtonItem UnitsBarButton;
        private BarButtonItem RunMenu;
        private BarButtonItem AbortMenu;
        private BarButtonItem RunBarButton;
        private BarButtonItem AbortBarButton;
        public BarSubItem ProjectMenu;
        private BarButtonItem HelpHelpItem;
        private BarButtonItem HelpManualItem;
        private BarButtonItem HelpSupportItem;
        private BarButtonItem MainFormTemplateEditPasteItem;
        private BarButtonItem MainFormTemplateEditCopyItem;
        private BarButtonItem MainFormTemplateEditDeleteItem;
        private BarButtonItem barButtonItem4;
        private BarButtonItem LicenseBarButton;
        private BackgroundWorker FormLoaderWorker;
        public BarButtonItem ExitMenu;
        public BarButtonItem HelpWebsiteItem;
        public DockPanel MessagesDockPanel;
        private ControlContainer controlContainer11;
        public DockPanel DockPanel2;
        private ControlContainer controlContainer12;
        public DockPanel DockPanel3;
        private ControlContainer dockPanel3_Container;
        public DockPanel DockPanel4;
        private ControlContainer dockPanel4_Container;
        public DockPanel DockPanel5;
        private ControlContainer dockPanel5_Container;
        public DockPanel DockPanel1;
        private BarButtonItem DockPanel1Menu;
        private BarButtonItem DockPanel2Menu;
        private BarButtonItem DockPanel3Menu;
        private BarButtonItem DockPanel4Menu;
        private BarButtonItem DockPanel5Menu;
        private BarButtonItem barButtonItem5;
        private BarButtonItem MainFormTemplateEditClearItem;
        private BarEditItem barApplicationTypeEditItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

        private readonly About about = new About();
        private readonly IDictionary<UserControl, Tuple<string, object>> additionalAboutTabPages = new Dictionary<UserControl, Tuple<string, object>>();
        private readonly Standard.Application.ApplicationBase applicationTemplate = new Standard.Application.ApplicationBase();
        private readonly Panel calculationPanel = new Panel();
        private readonly string currentProjectFileName = string.Empty;
        /// <summary>
        /// Readonly, but assigned once more in the constructor, where it becomes the path of a .chm
        /// help file in the application's startup folder.
        /// </summary>
        private readonly string helpNamspacePath = "";
        private readonly OpenFileDialog openDialog = new OpenFileDialog();
        /// <summary>
        /// Keyed by the lower-case file extension without its dot, which is how PopulateMRUList
        /// looks it up; a file whose extension has no handler here never enters the recent-files
        /// list.
        /// </summary>
        private readonly Dictionary<string, OpenFile> openFileHandlers = new Dictionary<string, OpenFile>();
        private readonly List<IMainFormPlugin> plugins = new List<IMainFormPlugin>();
        private readonly List<ISettingsFormPlugin> pluginsSettings = new List<ISettingsFormPlugin>();
        /// <summary>
        /// Guarded by a lock in the PreviousMRUList getter, which hands callers a new list rather
        /// than this instance.
        /// </summary>
        private readonly List<string> previousMRUList = new List<string>();
        private readonly SaveFileDialog saveDialog = new SaveFileDialog();
        private readonly Dictionary<string, SaveFile> saveFileHandlers = new Dictionary<string, SaveFile>();
        private readonly DialogTemplate settingsDialogTemplate = new DialogTemplate("Settings") {ResizeDialog = true};
        /// <summary>
        /// Records, per control, whether the application wants it shown; the Use... methods key it
        /// by the hosted control itself, while AddControl keys it by the dock panel that received
        /// the control.
        /// </summary>
        private readonly Dictionary<Control, bool> useControl = new Dictionary<Control, bool>();
        /// <summary>
        /// Resolved once, when the form is constructed, to the current user's My Documents folder.
        /// </summary>
        public string DefaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        public List<BarButtonItem> NewMRUbuttonList = new List<BarButtonItem>();

        public event UpdateToDataSourceEventHandler OnBeginValidationOrSave;

        /// <summary>
        /// Created together with the form; it backs MaxCalculationCores, the last saved project
        /// used by GetProjectFileName, and the recent-files path list.
        /// </summary>
        public ProgramSettings ProgramSettings { get; } = new ProgramSettings();

        public StatusBar StatusBar { get; } = new StatusBar();

        /// <summary>
        /// Chains to the full constructor with no splash type or image, splash demo mode on, no
        /// custom splash dialog, language selection allowed and English as the language.
        /// </summary>
        public MainForm():this(null, null, true, null, true, LanguageType.English)
        {
        }

        public MainForm(Type splashAssemblyType, Image splashImage, bool splashDemoMode = false, SplashDialog customSplashDialog = null,
                bool allowLanguageSelection = true, LanguageType selectedLanguage = LanguageType.English)
        {
            // Both localizers are static and process-wide, and they are set before any control
            // exists, so built-in editor and docking texts fetched afterwards come from the custom
            // localizers.
            Localizer.Active = new CustomLocalizer();
            DevExpress.XtraBars.Docking.DockManagerResXLocalizer.Active = new CustomDockManagerResXLocalizer();

            // Initialize the Splash dialog
            InitSplash(splashAssemblyType, splashImage, splashDemoMode, customSplashDialog);

            // Hookup Windows Forms event handlers
            HookUpWinFormsEvents();

            // The manager is a shared singleton, and its four callbacks are assigned, not added
            // to, so a second form built this way would replace the delegates that point at this
            // one.
            CalculationManager = CalculationManager.Instance;
            CalculationManager.IsUserRequestingAbort = RequestUserAbort;
            CalculationManager.OnBeforeCalculation = OnBeforeCalculation;
            CalculationManager.OnAfterCalculation = OnAfterCalculation;
            CalculationManager.IsCalculationAllowed = IsCalculationAllowed;

            HelpFile = "";

            // Other inits
            ReloadManager = new ReloadManager();
            // Starts false; nothing in this constructor sets it to true.
            IsMainFormLoaded = false;

            // Designer controls such as TemplateBarManager, MainDockManager and HelpHelpItem are
            // only created here, so every later step that reads them must stay below this call.
            InitializeComponent();
            InitializeStatusBar();

            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetDefaultStyle();

            // Splash progress is advanced in three steps through the constructor, and only when
            // the splash screen is shown.
            if (ShowSplashScreen)
            {
                SplashDialog.IncrementProgress();
            }

            this.AllowLanguageSelection = allowLanguageSelection;
            this.UseSelectedLanguage = selectedLanguage;

            // Put the valid main form theme in the dock manager to be used by any new panels added dynamically.
            MainDockManager.Controller.PaintStyleName = TemplateBarManager.GetController().PaintStyleName;

            // Allow it to be skinned.
            this.AllowFormSkin = true;

            if (ShowSplashScreen)
            {
                SplashDialog.IncrementProgress();
            }

            this.WindowState = FormWindowState.Minimized;

            // do not set the title caption until the product information has been retrieved
            HelpHelpItem.Caption = About.Product + " Help";
            helpNamspacePath = System.Windows.Forms.Application.StartupPath + "\\MStab.chm";

            if (ShowSplashScreen)
            {
                SplashDialog.IncrementProgress();
            }

            UniqueNameProvider.Clear();
            // OnAfterChange and OnChanged go to the same handler, so either notification triggers
            // the same update; because the publisher is static, it keeps a reference to this form
            // for as long as these handlers stay attached.
            Standard.EventPublisher.DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            Standard.EventPublisher.DataEventPublisher.OnChanged += DataEventPublisher_OnAfterChange;
            Standard.EventPublisher.DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            Standard.EventPublisher.DataEventPublisher.OnActionCompleted += DataEventPublisher_OnActionCompleted;
            Standard.EventPublisher.DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;

            // Whenever the UI culture changes, the tab captions are rebuilt through
            // UpdateTabCaptions.
            LocalizationManager.CultureChanged += UpdateTabCaptions;
            UpdateApplicationTypeText();
        }

        public bool UseTemplateDialog { get; set; }

        /// <summary>
        /// Has no storage of its own; reads and writes go straight to ProgramSettings.
        /// </summary>
        public int MaxCalculationCores
        {
            get { return ProgramSettings.MaxCalculationCores; }
            set { ProgramSettings.MaxCalculationCores = value; }
        }

        /// <summary>
        /// Gets or sets the preferred user-specified language.
        /// </summary>
        public LanguageType UseSelectedLanguage { get; set; }

        public bool PluginSetDescriptionDialog { get; set; }

        /// <summary>
        /// Returns a snapshot taken under the lock, so callers may change or enumerate the copy
        /// without affecting the stored list or racing with other users of the lock.
        /// </summary>
        public List<string> PreviousMRUList
        {
            get
            {
                lock (previousMRUList)
                {
                    return new List<string>(previousMRUList);
                }
            }
        }

        /// <summary>
        /// Forwards to the application template; the getter returns an empty string if no template
        /// exists.
        /// </summary>
        public string FileName
        {
            get
            {
                if (applicationTemplate == null)
                {
                    return "";
                }
                return applicationTemplate.FileName;
            }
            set { applicationTemplate.FileName = value; }
        }

        public bool IsMainFormLoaded { get; set; }

        /// <summary>
        /// Builds a new list on every read by wrapping each result of the background validator; an
        /// item that is not a Standard.Validation.ValidationResult reaches the wrapper as null
        /// because of the as-cast.
        /// </summary>
        [ReadOnly(true)]
        public List<VisualValidationResult> ValidationResults
        {
            get
            {
                return
                    RealTimeBackgroundValidator.ValidationResults.Select(vr =>
                        new VisualValidationResult(vr as Standard.Validation.ValidationResult)).
                    ToList();
            }
        }

        [ReadOnly(true)]
        public List<LogMessage> LogMessages
        {
            get
            {
                return LogManager.Messages;
            }
        }

        public IHelpFileManager HelpFileManager { get; set; }

        /// <summary>
        /// Per-user data folder named "Quarovan" under My Documents. The path is only built here;
        /// the folder is not created.
        /// </summary>
        public string GetLocalUserQuarovanDirectoryPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Quarovan");
        }

        /// <summary>
        /// creates a filename of the current user prefered project File
        /// directory ... set by the user in settings or the folder of the latest project or the
        /// My Documents folder
        /// </summary>
        /// <param name="aDirectoryName">defines the directory to check for existing file names</param>
        /// <param name="aFileExtension">defined the fileextension of projectfiles</param>
        /// <returns>returns a complete filename with prepended path</returns>
        public string GetProjectFileName(string aDirectoryName, string aFileExtension)
        {
            if (!Directory.Exists(aDirectoryName) && aDirectoryName != "")
            {
                Directory.CreateDirectory(aDirectoryName);
            }

            // The final name comes from GetNextFileName, built from the template's base project
            // file name, the folder and the extension.
            return GetNextFileName(applicationTemplate.BaseProjectFileName, aDirectoryName, aFileExtension);
        }

        /// <summary>
        /// creates a filename of the current user prefered project file
        /// directory ... set by the user in settings or the folder of the latest project or the
        /// My Documents folder
        /// </summary>
        /// <param name="aFileExtension">defined the fileextension of projectfiles</param>
        /// <returns>returns a complete filename with prepended path</returns>
        public string GetProjectFileName(string aFileExtension)
        {
            string projectsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string lastSavedProject = ProgramSettings.LastSavedProject;

            if (!lastSavedProject.Equals(""))
            {
                projectsFolder = Directory.GetParent(lastSavedProject).ToString();
            }

            // If the folder cannot be created and it came from the last saved project, the method
            // falls back to My Documents; if it was My Documents itself, the error is rethrown to
            // the caller.
            try
            {
                if (!Directory.Exists(projectsFolder) && projectsFolder != "")
                {
                    Directory.CreateDirectory(projectsFolder);
                }
            }
            catch (Exception)
            {
                if (!lastSavedProject.Equals(""))
                {
                    projectsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                }
                else
                {
                    throw;
                }
            }

            return GetNextFileName(applicationTemplate.BaseProjectFileName, projectsFolder, aFileExtension);
        }

        /// <summary>
        /// Only checks that the file exists and opens nothing; as a side effect, a missing file is
        /// removed from the stored recent-files list and false is returned.
        /// </summary>
        public bool MRUFileOpen(string aFileName)
        {
            if (!File.Exists(aFileName))
            {
                ProgramSettings.MRUFilePathList.Remove(aFileName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Recreates the MRU list including the new file
        /// </summary>
        /// <param name="fileName"></param>
        public void PopulateMRUList(string fileName)
        {
            if (String.IsNullOrEmpty(fileName)) return;

            // Takes the text after the last dot, lower-cased: "C:\p\Plan.PRJ" gives "prj"; a name
            // with no dot makes LastIndexOf return -1, so the whole name becomes the key.
            string ext = fileName.Substring(fileName.LastIndexOf(".") + 1).ToLower();
            if (!openFileHandlers.ContainsKey(ext))
            {
                return;
            }

            // A file that is already listed is removed first, so reopening it moves it to the
            // front instead of duplicating it.
            if (ProgramSettings.MRUFilePathList.Contains(fileName))
            {
                ProgramSettings.MRUFilePathList.Remove(fileName);
            }

            // With exactly four entries the oldest is dropped before inserting: [A,B,C,D] plus E
            // gives [E,A,B,C], and [A,B,C,D] plus B gives [B,A,C,D]; a list already longer than
            // four is not trimmed.
            if (ProgramSettings.MRUFilePathList.Count == 4)
            {
                ProgramSettings.MRUFilePathList.RemoveAt(3);
                ProgramSettings.MRUFilePathList.Insert(0, fileName);
            }
            else
            {
                ProgramSettings.MRUFilePathList.Insert(0, fileName);
            }

            CreateRecentlyUsedFilesButton(fileName);
        }

        /// <summary>
        /// Update the bar menus associated with the XtraTabControl tabControl
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="tabControl"></param>
        public void UpdateMenuTablesView(BarSubItem menu, DevExpress.XtraTab.XtraTabControl tabControl)
        {
            bool visible = false;
            foreach (BarItemLink link in menu.ItemLinks)
            {
                //hide all link items by default
                link.Visible = false;
                foreach (DevExpress.XtraTab.XtraTabPage page in tabControl.TabPages)
                {
                    // The Tag is compared with Equals, so an item without a Tag throws here; a page
                    // without controls (yet) is no page of the item.
                    if (page.Controls.Count > 0 && (link.Item.Tag).Equals(page.Controls[0]))
                    {
                        // A matching but hidden page leaves the link hidden and stops the search
                        // for that link; the menu-level flag is set only for visible matches.
                        link.Visible = (page.PageVisible);
                        if (!page.PageVisible)
                        {
                            break;
                        }
                        visible = true;
                        break;
                    }
                }
            }
            //Show the menu if its items are visible
            menu.Visibility = (visible) ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        /// <summary>
        /// Fills the five generic dock panels in order, using the first one whose contents control
        /// is null; each panel must already hold a container as its first child, because the
        /// control is added there, docked to Fill, and titled with its ToString text.
        /// </summary>
        public void AddControl(Control control)
        {
            DockPanel[] dockPanels = {DockPanel1, DockPanel2, DockPanel3, DockPanel4, DockPanel5};
            foreach (DockPanel dockPanel in dockPanels)
            {
                if (GetContentsControl(dockPanel) == null)
                {
                    dockPanel.Controls[0].Controls.Add(control);
                    control.Dock = DockStyle.Fill;
                    dockPanel.Text = control.ToString();

                    // Marks the dock panel, not the control, as in use.
                    useControl[dockPanel] = true;

                    if (control is IHasPropertyControl)
                    {
                        // Registers a builder keyed by the control's type; the delegate captures
                        // this instance, so its property control is only requested when that
                        // builder is invoked.
                        DynamicPropertyControl.BuildDelayedPropertyControlsForType(control.GetType(), new CreatePropertyControlDelegate(() => ((IHasPropertyControl)control).GetPropertyControl()));
                    }

                    return;
                }
            }
            // Reached when all five panels already hold content, so a sixth call throws.
            throw new Exception("No more dock panels available");
        }

        /// <summary>
        /// Each parameterless Use... method is shorthand for its bool overload called with true.
        /// </summary>
        public void UseNavigation()
        {
            UseNavigation(true);
        }

        public void UseStatusBar()
        {
            UseStatusBar(true);
        }

        public void UseSpatialEditor()
        {
            UseSpatialEditor(true);
        }

        public void UseImage()
        {
            UseImage(true);
        }

        public void UseReport()
        {
            UseReport(true);
        }

        public void UseProperties()
        {
            UseProperties(true);
        }

        public void UseTables()
        {
            UseTables(true);
        }

        /// <summary>
        /// Unlike most other Use... methods, charts, output and validation have no bool overload
        /// and can only be switched on.
        /// </summary>
        public void UseCharts()
        {
            useControl[DynamicChartControl] = true;
        }

        /// <summary>
        /// These overloads write into useControl keyed by the control returned by the property, so
        /// that control must already exist; a null key makes the dictionary indexer throw.
        /// </summary>
        public void UseNavigation(bool use)
        {
            useControl[NavigatorControl] = use;
        }

        /// <summary>
        /// The status bar is not tracked in useControl; its visibility is set directly.
        /// </summary>
        public void UseStatusBar(bool use)
        {
            StatusBar.Visible = use;
        }

        public void UseSpatialEditor(bool use)
        {
            useControl[GeometryEditor] = use;
        }

        public void UseImage(bool use)
        {
            useControl[DynamicImageControl] = use;
        }

        public void UseReport(bool use)
        {
            useControl[DynamicReportControl] = use;
        }

        public void UseProperties(bool use)
        {
            useControl[DynamicPropertyControl] = use;
        }

        /// <summary>
        /// The caption is applied and registered for translation only when tables are being enabled
        /// and both a type and a non-empty caption are given; in every case the flag is then set
        /// through the single-argument overload.
        /// </summary>
        public void UseTables(bool use, Type type, string caption)
        {
            if (use && type != null && !String.IsNullOrEmpty(caption))
            {
                TableDockPanel.Text = caption;
                LocalizationSupport.RegisterAndTranslate(type, new object[] {TableDockPanel});
            }

            UseTables(use);
        }

        public void UseTables(bool use)
        {
            useControl[dynamicTableControl] = use;
        }

        /// <summary>
        /// Shows the chart panel at once, whatever UseCharts has recorded.
        /// </summary>
        public void ShowCharts()
        {
            ChartsDockPanel.Show();
        }

        public void UseOutput()
        {
            useControl[DynamicOutputControl] = true;
        }

        public void UseValidation()
        {
            useControl[MessagesControl] = true;
        }
    }
}
