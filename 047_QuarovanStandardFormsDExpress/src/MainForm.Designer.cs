namespace Quarovan.Standard.Forms.DExpress
{
    partial class MainForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ToolsMenu = new DevExpress.XtraBars.BarSubItem();
            this.OptionsMenu = new DevExpress.XtraBars.BarButtonItem();
            this.UnitsBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.LicenseBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.CalculationMenu = new DevExpress.XtraBars.BarSubItem();
            this.RunMenu = new DevExpress.XtraBars.BarButtonItem();
            this.AbortMenu = new DevExpress.XtraBars.BarButtonItem();
            this.MainDockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.BarAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.PanelContainer = new DevExpress.XtraBars.Docking.DockPanel();
            this.PropertiesDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer1 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.dynamicPropertyControl = new Quarovan.Standard.Forms.DExpress.DynamicPropertyControl();
            this.SoilsDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer3 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.graphicalAssignForm = new Quarovan.Standard.Forms.DExpress.DynamicResourcesControl();
            this.BottomPanelContainer = new DevExpress.XtraBars.Docking.DockPanel();
            this.TableDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.dynamicTableControl = new DynamicTableControl();
            this.ChartsDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer8 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.DynamicChartControl = new DynamicChartControl();
            this.MessagesDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel2_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.MessagesControl = new DynamicMessagesControl();
            this.OutputDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer7 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.dynamicOutputControl = new DynamicOutputControl();
            this.NavigatorDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer2 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.NavigatorControl = new DynamicNavigatorControl();
            this.MainPanelContainer = new DevExpress.XtraBars.Docking.DockPanel();
            this.GeometryDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer4 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.geometryEditor = new GeometryEditor();
            this.ImageDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer9 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.DynamicImageControl = new DynamicImageControl();
            this.ReportDockPanel = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer5 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.dynamicReportControl = new Quarovan.Standard.Forms.DExpress.ReportDlg();
            this.DockPanel1 = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer11 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.DockPanel5 = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel5_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.DockPanel4 = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel4_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.DockPanel3 = new DevExpress.XtraBars.Docking.DockPanel();
            this.dockPanel3_Container = new DevExpress.XtraBars.Docking.ControlContainer();
            this.DockPanel2 = new DevExpress.XtraBars.Docking.DockPanel();
            this.controlContainer12 = new DevExpress.XtraBars.Docking.ControlContainer();
            this.TemplateBarManager = new DevExpress.XtraBars.BarManager(this.components);
            this.MenuBar = new DevExpress.XtraBars.Bar();
            this.FileMenu = new DevExpress.XtraBars.BarSubItem();
            this.NewMenu = new DevExpress.XtraBars.BarButtonItem();
            this.OpenMenu = new DevExpress.XtraBars.BarButtonItem();
            this.SaveMenu = new DevExpress.XtraBars.BarButtonItem();
            this.SaveAsMenu = new DevExpress.XtraBars.BarButtonItem();
            this.ImportMenu = new DevExpress.XtraBars.BarSubItem();
            this.ExportMenu = new DevExpress.XtraBars.BarSubItem();
            this.ExitMenu = new DevExpress.XtraBars.BarButtonItem();
            this.EditMenu = new DevExpress.XtraBars.BarSubItem();
            this.MainFormTemplateEditUndoItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateEditRedoItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateEditCutItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateEditCopyItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateEditPasteItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateEditDeleteItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateEditClearItem = new DevExpress.XtraBars.BarButtonItem();
            this.ViewMenu = new DevExpress.XtraBars.BarSubItem();
            this.ResetMenu = new DevExpress.XtraBars.BarButtonItem();
            this.GeometryMenu = new DevExpress.XtraBars.BarButtonItem();
            this.ImageMenu = new DevExpress.XtraBars.BarButtonItem();
            this.ReportMenu = new DevExpress.XtraBars.BarButtonItem();
            this.DockPanel1Menu = new DevExpress.XtraBars.BarButtonItem();
            this.DockPanel2Menu = new DevExpress.XtraBars.BarButtonItem();
            this.DockPanel3Menu = new DevExpress.XtraBars.BarButtonItem();
            this.DockPanel4Menu = new DevExpress.XtraBars.BarButtonItem();
            this.DockPanel5Menu = new DevExpress.XtraBars.BarButtonItem();
            this.NavigatorMenu = new DevExpress.XtraBars.BarButtonItem();
            this.PropertiesMenu = new DevExpress.XtraBars.BarButtonItem();
            this.ResourcesMenu = new DevExpress.XtraBars.BarButtonItem();
            this.MessagesMenu = new DevExpress.XtraBars.BarButtonItem();
            this.OutputMenu = new DevExpress.XtraBars.BarButtonItem();
            this.TablesMenu = new DevExpress.XtraBars.BarSubItem();
            this.ChartsMenu = new DevExpress.XtraBars.BarSubItem();
            this.ProjectMenu = new DevExpress.XtraBars.BarSubItem();
            this.HelpMenu = new DevExpress.XtraBars.BarSubItem();
            this.HelpHelpItem = new DevExpress.XtraBars.BarButtonItem();
            this.HelpManualItem = new DevExpress.XtraBars.BarButtonItem();
            this.HelpWebsiteItem = new DevExpress.XtraBars.BarButtonItem();
            this.HelpSupportItem = new DevExpress.XtraBars.BarButtonItem();
            this.HelpAboutItem = new DevExpress.XtraBars.BarButtonItem();
            this.ToolBar = new DevExpress.XtraBars.Bar();
            this.NewToolBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.OpenToolBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.SaveToolBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.UndoButton = new DevExpress.XtraBars.BarButtonItem();
            this.RedoButton = new DevExpress.XtraBars.BarButtonItem();
            this.CutButton = new DevExpress.XtraBars.BarButtonItem();
            this.CopyButton = new DevExpress.XtraBars.BarButtonItem();
            this.PasteButton = new DevExpress.XtraBars.BarButtonItem();
            this.RunBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.AbortBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.HelpToolBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.ResetToolbarItem = new DevExpress.XtraBars.BarButtonItem();
            this.barApplicationTypeEditItem = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.MStabMainFormImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.NewWindowItem = new DevExpress.XtraBars.BarButtonItem();
            this.NewMStabWindowItem = new DevExpress.XtraBars.BarButtonItem();
            this.CloseWindowItem = new DevExpress.XtraBars.BarButtonItem();
            this.NewHorizontalTabGroupItem = new DevExpress.XtraBars.BarButtonItem();
            this.NewVerticalTabGroupItem = new DevExpress.XtraBars.BarButtonItem();
            this.MoveToNextTabGroupItem = new DevExpress.XtraBars.BarButtonItem();
            this.MoveToPreviousTabGroupItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateWindowTilesItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateWindowCascadeItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateWindowArrangeAllItem = new DevExpress.XtraBars.BarButtonItem();
            this.Licensebutton = new DevExpress.XtraBars.BarButtonItem();
            this.ServerButton = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.FileNewMenu = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateFileCloseItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateFileImportItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormTemplateFileImportFileItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateFileImportDatabaseItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormTemplateFileExportItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormTemplateFileExitItem = new DevExpress.XtraBars.BarButtonItem();
            this.TitlePanelLabel = new DevExpress.XtraBars.BarStaticItem();
            this.ReportSelectionMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.ReportPreviewMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.ReportPrintMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.OpenItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormFileMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormFileImportItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormFileExportItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormFilePrintItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormFileSendToItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormViewMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormProjectMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormToolsMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormWindowsMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormWindowNewWindowItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormHelpMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormHelpMStabHelpItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormHelpManualItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormHelpErrorMessageItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormHelpSupportItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormHelpWebsiteItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormHelpAboutItem = new DevExpress.XtraBars.BarButtonItem();
            this.StatusBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormCalCulationMenuItem = new DevExpress.XtraBars.BarSubItem();
            this.MainFormCalCulationStartItem = new DevExpress.XtraBars.BarButtonItem();
            this.DemoLabel = new DevExpress.XtraEditors.LabelControl();
            this.MainFormPropertiesToolBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.MainFormCalculateToolBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.MStabTitlePanelStaticItem = new DevExpress.XtraBars.BarStaticItem();
            this.NavigatorProjectInputDiagramItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorSoilSigmaItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorSoilMaterialItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorSoilModelFactorItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorGeometryLayersItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorGeometryWaternetItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorGeometryCheckGeometryAndWaternetItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorDefinitionsSlipCircleItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorDefinitionsSlipPlaneItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorDefinitionsForbiddenLinesItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorDefinitionsReferenceLevelItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorReinforcementsGeotextilesItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorGeometryExternalWaterItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorGeometryDegreeOfConsolidationItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorLoadsLineLoadItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorLoadsUniformLoadItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorLoadsEarthquakeItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorLoadsTreeOnSlopeItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorCalculationOptionsItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorResultsReportSelectionItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorResultsReportItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorResultsStressInGeometryItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorResultsStressDiagramItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorResultsFminGridDiagramItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorResultsSafetyOverviewItem = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorDefinitionsCalculationArea = new DevExpress.XtraNavBar.NavBarItem();
            this.NavigatorCalculationStartItem = new DevExpress.XtraNavBar.NavBarItem();
            this.DockPanelPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.MStabDockPanelPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.MStabMainLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.MStabNavigatorPopUpMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.FormLoaderWorker = new System.ComponentModel.BackgroundWorker();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.MainDockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarAndDockingController)).BeginInit();
            this.PanelContainer.SuspendLayout();
            this.PropertiesDockPanel.SuspendLayout();
            this.controlContainer1.SuspendLayout();
            this.SoilsDockPanel.SuspendLayout();
            this.controlContainer3.SuspendLayout();
            this.BottomPanelContainer.SuspendLayout();
            this.TableDockPanel.SuspendLayout();
            this.dockPanel1_Container.SuspendLayout();
            this.ChartsDockPanel.SuspendLayout();
            this.controlContainer8.SuspendLayout();
            this.MessagesDockPanel.SuspendLayout();
            this.dockPanel2_Container.SuspendLayout();
            this.OutputDockPanel.SuspendLayout();
            this.controlContainer7.SuspendLayout();
            this.NavigatorDockPanel.SuspendLayout();
            this.controlContainer2.SuspendLayout();
            this.MainPanelContainer.SuspendLayout();
            this.GeometryDockPanel.SuspendLayout();
            this.controlContainer4.SuspendLayout();
            this.ImageDockPanel.SuspendLayout();
            this.controlContainer9.SuspendLayout();
            this.ReportDockPanel.SuspendLayout();
            this.controlContainer5.SuspendLayout();
            this.DockPanel1.SuspendLayout();
            this.DockPanel5.SuspendLayout();
            this.DockPanel4.SuspendLayout();
            this.DockPanel3.SuspendLayout();
            this.DockPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TemplateBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MStabMainFormImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockPanelPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MStabDockPanelPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MStabNavigatorPopUpMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // ToolsMenu
            // 
            this.ToolsMenu.Caption = "Tools";
            this.ToolsMenu.Id = 11;
            this.ToolsMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.OptionsMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.UnitsBarButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.LicenseBarButton)});
            this.ToolsMenu.Name = "ToolsMenu";
            this.ToolsMenu.Tag = "MainFormTemplateToolsMenuItem";
            // 
            // OptionsMenu
            // 
            this.OptionsMenu.Caption = "Options";
            this.OptionsMenu.Id = 41;
            this.OptionsMenu.ImageIndex = 48;
            this.OptionsMenu.Name = "OptionsMenu";
            // 
            // UnitsBarButton
            // 
            this.UnitsBarButton.Caption = "Units";
            this.UnitsBarButton.Id = 24;
            this.UnitsBarButton.ImageIndex = 54;
            this.UnitsBarButton.Name = "UnitsBarButton";
            // 
            // LicenseBarButton
            // 
            this.LicenseBarButton.Caption = "License";
            this.LicenseBarButton.Id = 32;
            this.LicenseBarButton.ImageIndex = 55;
            this.LicenseBarButton.Name = "LicenseBarButton";
            // 
            // CalculationMenu
            // 
            this.CalculationMenu.Caption = "Calculation";
            this.CalculationMenu.Id = 43;
            this.CalculationMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.RunMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.AbortMenu)});
            this.CalculationMenu.Name = "CalculationMenu";
            // 
            // RunMenu
            // 
            this.RunMenu.Caption = "Run";
            this.RunMenu.Id = 27;
            this.RunMenu.ImageIndex = 29;
            this.RunMenu.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F9);
            this.RunMenu.Name = "RunMenu";
            // 
            // AbortMenu
            // 
            this.AbortMenu.Caption = "Abort";
            this.AbortMenu.Id = 28;
            this.AbortMenu.ImageIndex = 30;
            this.AbortMenu.Name = "AbortMenu";
            // 
            // MainDockManager
            // 
            this.MainDockManager.Controller = this.BarAndDockingController;
            this.MainDockManager.Form = this;
            this.MainDockManager.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.PanelContainer,
            this.BottomPanelContainer,
            this.NavigatorDockPanel,
            this.MainPanelContainer});
            this.MainDockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            this.MainDockManager.EndDocking += new DevExpress.XtraBars.Docking.EndDockingEventHandler(this.MainDockManager_EndDocking);
            // 
            // BarAndDockingController
            // 
            this.BarAndDockingController.LookAndFeel.SkinName = "Office 2007 Silver";
            this.BarAndDockingController.PropertiesBar.AllowLinkLighting = false;
            this.BarAndDockingController.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            this.BarAndDockingController.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            // 
            // PanelContainer
            // 
            this.PanelContainer.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.PanelContainer.Appearance.Options.UseBackColor = true;
            this.PanelContainer.Controls.Add(this.PropertiesDockPanel);
            this.PanelContainer.Controls.Add(this.SoilsDockPanel);
            this.PanelContainer.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
            this.PanelContainer.ID = new System.Guid("d487bb66-6067-4669-bcf0-084dea19f566");
            this.PanelContainer.Location = new System.Drawing.Point(465, 63);
            this.PanelContainer.Name = "PanelContainer";
            this.PanelContainer.OriginalSize = new System.Drawing.Size(478, 200);
            this.PanelContainer.Size = new System.Drawing.Size(478, 468);
            // 
            // PropertiesDockPanel
            // 
            this.PropertiesDockPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.PropertiesDockPanel.Appearance.Options.UseBackColor = true;
            this.PropertiesDockPanel.Controls.Add(this.controlContainer1);
            this.PropertiesDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.PropertiesDockPanel.ID = new System.Guid("358464db-7764-4f89-97a3-1548678ac745");
            this.PropertiesDockPanel.Location = new System.Drawing.Point(0, 0);
            this.PropertiesDockPanel.Name = "PropertiesDockPanel";
            this.PropertiesDockPanel.Options.FloatOnDblClick = false;
            this.PropertiesDockPanel.OriginalSize = new System.Drawing.Size(478, 328);
            this.PropertiesDockPanel.Size = new System.Drawing.Size(478, 328);
            this.PropertiesDockPanel.Text = "Properties";
            // 
            // controlContainer1
            // 
            this.controlContainer1.Controls.Add(this.dynamicPropertyControl);
            this.controlContainer1.Location = new System.Drawing.Point(4, 23);
            this.controlContainer1.Name = "controlContainer1";
            this.controlContainer1.Size = new System.Drawing.Size(470, 301);
            this.controlContainer1.TabIndex = 0;
            // 
            // dynamicPropertyControl
            // 
            this.dynamicPropertyControl.BackColor = System.Drawing.Color.Transparent;
            this.dynamicPropertyControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dynamicPropertyControl.Location = new System.Drawing.Point(0, 0);
            this.dynamicPropertyControl.Margin = new System.Windows.Forms.Padding(4);
            this.dynamicPropertyControl.MinimumSize = new System.Drawing.Size(100, 100);
            this.dynamicPropertyControl.Name = "dynamicPropertyControl";
            this.dynamicPropertyControl.SelectedObject = typeof(Quarovan.Standard.Forms.DExpress.ReportDlg);
            this.dynamicPropertyControl.Size = new System.Drawing.Size(470, 301);
            this.dynamicPropertyControl.TabIndex = 0;
            // 
            // SoilsDockPanel
            // 
            this.SoilsDockPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.SoilsDockPanel.Appearance.Options.UseBackColor = true;
            this.SoilsDockPanel.Controls.Add(this.controlContainer3);
            this.SoilsDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.SoilsDockPanel.ID = new System.Guid("c838d6f6-1745-4101-9894-e38018c28650");
            this.SoilsDockPanel.Location = new System.Drawing.Point(0, 328);
            this.SoilsDockPanel.Name = "SoilsDockPanel";
            this.SoilsDockPanel.Options.FloatOnDblClick = false;
            this.SoilsDockPanel.OriginalSize = new System.Drawing.Size(478, 140);
            this.SoilsDockPanel.Size = new System.Drawing.Size(478, 140);
            this.SoilsDockPanel.Text = "Resources";
            // 
            // controlContainer3
            // 
            this.controlContainer3.Controls.Add(this.graphicalAssignForm);
            this.controlContainer3.Location = new System.Drawing.Point(4, 23);
            this.controlContainer3.Name = "controlContainer3";
            this.controlContainer3.Size = new System.Drawing.Size(470, 113);
            this.controlContainer3.TabIndex = 0;
            // 
            // graphicalAssignForm
            // 
            this.graphicalAssignForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graphicalAssignForm.Location = new System.Drawing.Point(0, 0);
            this.graphicalAssignForm.Margin = new System.Windows.Forms.Padding(4);
            this.graphicalAssignForm.MinimumSize = new System.Drawing.Size(100, 100);
            this.graphicalAssignForm.Name = "graphicalAssignForm";
            this.graphicalAssignForm.Size = new System.Drawing.Size(470, 113);
            this.graphicalAssignForm.TabIndex = 0;
            // 
            // BottomPanelContainer
            // 
            this.BottomPanelContainer.ActiveChild = this.TableDockPanel;
            this.BottomPanelContainer.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.BottomPanelContainer.Appearance.Options.UseBackColor = true;
            this.BottomPanelContainer.Controls.Add(this.TableDockPanel);
            this.BottomPanelContainer.Controls.Add(this.ChartsDockPanel);
            this.BottomPanelContainer.Controls.Add(this.MessagesDockPanel);
            this.BottomPanelContainer.Controls.Add(this.OutputDockPanel);
            this.BottomPanelContainer.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
            this.BottomPanelContainer.FloatVertical = true;
            this.BottomPanelContainer.ID = new System.Guid("1bc4fbce-6dde-4d37-ac09-115eef3d2311");
            this.BottomPanelContainer.Location = new System.Drawing.Point(0, 331);
            this.BottomPanelContainer.Name = "BottomPanelContainer";
            this.BottomPanelContainer.OriginalSize = new System.Drawing.Size(200, 200);
            this.BottomPanelContainer.Size = new System.Drawing.Size(465, 200);
            this.BottomPanelContainer.Tabbed = true;
            this.BottomPanelContainer.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Bottom;
            // 
            // TableDockPanel
            // 
            this.TableDockPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.TableDockPanel.Appearance.Options.UseBackColor = true;
            this.TableDockPanel.Controls.Add(this.dockPanel1_Container);
            this.TableDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.TableDockPanel.FloatVertical = true;
            this.TableDockPanel.ID = new System.Guid("17b34e58-d847-4664-b470-e4fdfc305a9e");
            this.TableDockPanel.Location = new System.Drawing.Point(4, 50);
            this.TableDockPanel.Name = "TableDockPanel";
            this.TableDockPanel.OriginalSize = new System.Drawing.Size(526, 115);
            this.TableDockPanel.Size = new System.Drawing.Size(457, 146);
            this.TableDockPanel.Text = "Tables";
            // 
            // dockPanel1_Container
            // 
            this.dockPanel1_Container.Controls.Add(this.dynamicTableControl);
            this.dockPanel1_Container.Location = new System.Drawing.Point(0, 0);
            this.dockPanel1_Container.Name = "dockPanel1_Container";
            this.dockPanel1_Container.Size = new System.Drawing.Size(457, 146);
            this.dockPanel1_Container.TabIndex = 0;
            // 
            // dynamicTableControl
            // 
            this.dynamicTableControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dynamicTableControl.Location = new System.Drawing.Point(0, 0);
            this.dynamicTableControl.Margin = new System.Windows.Forms.Padding(4);
            this.dynamicTableControl.MinimumSize = new System.Drawing.Size(100, 100);
            this.dynamicTableControl.Name = "dynamicTableControl";
            this.dynamicTableControl.Size = new System.Drawing.Size(457, 146);
            this.dynamicTableControl.TabIndex = 0;
            // 
            // ChartsDockPanel
            // 
            this.ChartsDockPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.ChartsDockPanel.Appearance.Options.UseBackColor = true;
            this.ChartsDockPanel.Controls.Add(this.controlContainer8);
            this.ChartsDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.ChartsDockPanel.ID = new System.Guid("e42e74c9-7139-4e86-a491-fc97e422b93f");
            this.ChartsDockPanel.Location = new System.Drawing.Point(4, 50);
            this.ChartsDockPanel.Name = "ChartsDockPanel";
            this.ChartsDockPanel.OriginalSize = new System.Drawing.Size(526, 115);
            this.ChartsDockPanel.Size = new System.Drawing.Size(457, 146);
            this.ChartsDockPanel.Text = "Charts";
            // 
            // controlContainer8
            // 
            this.controlContainer8.Controls.Add(this.DynamicChartControl);
            this.controlContainer8.Location = new System.Drawing.Point(0, 0);
            this.controlContainer8.Name = "controlContainer8";
            this.controlContainer8.Size = new System.Drawing.Size(457, 146);
            this.controlContainer8.TabIndex = 0;
            // 
            // DynamicChartControl
            // 
            this.DynamicChartControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DynamicChartControl.Location = new System.Drawing.Point(0, 0);
            this.DynamicChartControl.Margin = new System.Windows.Forms.Padding(4);
            this.DynamicChartControl.Name = "DynamicChartControl";
            this.DynamicChartControl.Size = new System.Drawing.Size(457, 146);
            this.DynamicChartControl.TabIndex = 8;
            // 
            // MessagesDockPanel
            // 
            this.MessagesDockPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.MessagesDockPanel.Appearance.Options.UseBackColor = true;
            this.MessagesDockPanel.Controls.Add(this.dockPanel2_Container);
            this.MessagesDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.MessagesDockPanel.ID = new System.Guid("f9b1f184-7766-4fe6-b2b9-3ef23a254877");
            this.MessagesDockPanel.Location = new System.Drawing.Point(4, 50);
            this.MessagesDockPanel.Name = "MessagesDockPanel";
            this.MessagesDockPanel.OriginalSize = new System.Drawing.Size(526, 115);
            this.MessagesDockPanel.Size = new System.Drawing.Size(457, 146);
            this.MessagesDockPanel.Text = "Messages";
            // 
            // dockPanel2_Container
            // 
            this.dockPanel2_Container.Controls.Add(this.MessagesControl);
            this.dockPanel2_Container.Location = new System.Drawing.Point(0, 0);
            this.dockPanel2_Container.Name = "dockPanel2_Container";
            this.dockPanel2_Container.Size = new System.Drawing.Size(457, 146);
            this.dockPanel2_Container.TabIndex = 0;
            // 
            // MessagesControl
            // 
            this.MessagesControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MessagesControl.Location = new System.Drawing.Point(0, 0);
            this.MessagesControl.Margin = new System.Windows.Forms.Padding(4);
            this.MessagesControl.Name = "MessagesControl";
            this.MessagesControl.Size = new System.Drawing.Size(457, 146);
            this.MessagesControl.TabIndex = 0;
            // 
            // OutputDockPanel
            // 
            this.OutputDockPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.OutputDockPanel.Appearance.Options.UseBackColor = true;
            this.OutputDockPanel.Controls.Add(this.controlContainer7);
            this.OutputDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.OutputDockPanel.ID = new System.Guid("049953aa-5bc3-428c-b090-d7c07ec6297c");
            this.OutputDockPanel.Location = new System.Drawing.Point(4, 50);
            this.OutputDockPanel.Name = "OutputDockPanel";
            this.OutputDockPanel.OriginalSize = new System.Drawing.Size(526, 115);
            this.OutputDockPanel.Size = new System.Drawing.Size(457, 146);
            this.OutputDockPanel.Text = "Output";
            // 
            // controlContainer7
            // 
            this.controlContainer7.Controls.Add(this.dynamicOutputControl);
            this.controlContainer7.Location = new System.Drawing.Point(0, 0);
            this.controlContainer7.Name = "controlContainer7";
            this.controlContainer7.Size = new System.Drawing.Size(457, 146);
            this.controlContainer7.TabIndex = 0;
            // 
            // dynamicOutputControl
            // 
            this.dynamicOutputControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dynamicOutputControl.Location = new System.Drawing.Point(0, 0);
            this.dynamicOutputControl.Margin = new System.Windows.Forms.Padding(4);
            this.dynamicOutputControl.Name = "dynamicOutputControl";
            this.dynamicOutputControl.Size = new System.Drawing.Size(457, 146);
            this.dynamicOutputControl.TabIndex = 0;
            // 
            // NavigatorDockPanel
            // 
            this.NavigatorDockPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.NavigatorDockPanel.Appearance.Options.UseBackColor = true;
            this.NavigatorDockPanel.Controls.Add(this.controlContainer2);
            this.NavigatorDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
            this.NavigatorDockPanel.ID = new System.Guid("ed69a01e-006f-4a59-9d3c-3c2dba60d587");
            this.NavigatorDockPanel.Location = new System.Drawing.Point(0, 63);
            this.NavigatorDockPanel.Name = "NavigatorDockPanel";
            this.NavigatorDockPanel.Options.ShowMaximizeButton = false;
            this.NavigatorDockPanel.OriginalSize = new System.Drawing.Size(200, 200);
            this.NavigatorDockPanel.Size = new System.Drawing.Size(200, 268);
            this.NavigatorDockPanel.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Bottom;
            this.NavigatorDockPanel.Text = "Navigator";
            // 
            // controlContainer2
            // 
            this.controlContainer2.Controls.Add(this.NavigatorControl);
            this.controlContainer2.Location = new System.Drawing.Point(4, 23);
            this.controlContainer2.Name = "controlContainer2";
            this.controlContainer2.Size = new System.Drawing.Size(192, 241);
            this.controlContainer2.TabIndex = 0;
            // 
            // NavigatorControl
            // 
            this.NavigatorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NavigatorControl.Location = new System.Drawing.Point(0, 0);
            this.NavigatorControl.Margin = new System.Windows.Forms.Padding(4);
            this.NavigatorControl.Name = "NavigatorControl";
            this.NavigatorControl.Size = new System.Drawing.Size(192, 241);
            this.NavigatorControl.TabIndex = 0;
            // 
            // MainPanelContainer
            // 
            this.MainPanelContainer.ActiveChild = this.GeometryDockPanel;
            this.MainPanelContainer.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.MainPanelContainer.Appearance.Options.UseBackColor = true;
            this.MainPanelContainer.Controls.Add(this.GeometryDockPanel);
            this.MainPanelContainer.Controls.Add(this.ImageDockPanel);
            this.MainPanelContainer.Controls.Add(this.ReportDockPanel);
            this.MainPanelContainer.Controls.Add(this.DockPanel1);
            this.MainPanelContainer.Controls.Add(this.DockPanel5);
            this.MainPanelContainer.Controls.Add(this.DockPanel4);
            this.MainPanelContainer.Controls.Add(this.DockPanel3);
            this.MainPanelContainer.Controls.Add(this.DockPanel2);
            this.MainPanelContainer.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.MainPanelContainer.FloatVertical = true;
            this.MainPanelContainer.ID = new System.Guid("1a52b342-8502-4cfc-bd46-02ae577bf47e");
            this.MainPanelContainer.Location = new System.Drawing.Point(200, 63);
            this.MainPanelContainer.Name = "MainPanelContainer";
            this.MainPanelContainer.Options.AllowFloating = false;
            this.MainPanelContainer.Options.FloatOnDblClick = false;
            this.MainPanelContainer.Options.ShowAutoHideButton = false;
            this.MainPanelContainer.Options.ShowCloseButton = false;
            this.MainPanelContainer.Options.ShowMaximizeButton = false;
            this.MainPanelContainer.OriginalSize = new System.Drawing.Size(200, 200);
            this.MainPanelContainer.Size = new System.Drawing.Size(265, 268);
            this.MainPanelContainer.Tabbed = true;
            this.MainPanelContainer.TabsPosition = DevExpress.XtraBars.Docking.TabsPosition.Bottom;
            // 
            // GeometryDockPanel
            // 
            this.GeometryDockPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.GeometryDockPanel.Appearance.Options.UseBackColor = true;
            this.GeometryDockPanel.Controls.Add(this.controlContainer4);
            this.GeometryDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.GeometryDockPanel.FloatVertical = true;
            this.GeometryDockPanel.ID = new System.Guid("3b24728f-54d2-446f-8163-054d002c71ae");
            this.GeometryDockPanel.Location = new System.Drawing.Point(4, 50);
            this.GeometryDockPanel.Name = "GeometryDockPanel";
            this.GeometryDockPanel.Options.FloatOnDblClick = false;
            this.GeometryDockPanel.OriginalSize = new System.Drawing.Size(257, 214);
            this.GeometryDockPanel.Size = new System.Drawing.Size(257, 214);
            this.GeometryDockPanel.Text = "Geometry";
            // 
            // controlContainer4
            // 
            this.controlContainer4.Controls.Add(this.geometryEditor);
            this.controlContainer4.Location = new System.Drawing.Point(0, 0);
            this.controlContainer4.Name = "controlContainer4";
            this.controlContainer4.Size = new System.Drawing.Size(257, 214);
            this.controlContainer4.TabIndex = 0;
            // 
            // geometryEditor
            // 
            this.geometryEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.geometryEditor.GridVisible = true;
            this.geometryEditor.IsNonEditableMode = false;
            this.geometryEditor.Location = new System.Drawing.Point(0, 0);
            this.geometryEditor.MinimumSize = new System.Drawing.Size(100, 100);
            this.geometryEditor.Name = "geometryEditor";
            this.geometryEditor.Size = new System.Drawing.Size(257, 214);
            this.geometryEditor.SurpressSpatialSelection = false;
            this.geometryEditor.TabIndex = 0;
            this.geometryEditor.Title = "";
            // 
            // ImageDockPanel
            // 
            this.ImageDockPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.ImageDockPanel.Appearance.Options.UseBackColor = true;
            this.ImageDockPanel.Controls.Add(this.controlContainer9);
            this.ImageDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.ImageDockPanel.ID = new System.Guid("396be3cb-df59-47ed-b47d-ff6105a6a7f4");
            this.ImageDockPanel.Location = new System.Drawing.Point(4, 50);
            this.ImageDockPanel.Name = "ImageDockPanel";
            this.ImageDockPanel.OriginalSize = new System.Drawing.Size(257, 214);
            this.ImageDockPanel.Size = new System.Drawing.Size(257, 214);
            this.ImageDockPanel.Text = "Image";
            // 
            // controlContainer9
            // 
            this.controlContainer9.Controls.Add(this.DynamicImageControl);
            this.controlContainer9.Location = new System.Drawing.Point(0, 0);
            this.controlContainer9.Name = "controlContainer9";
            this.controlContainer9.Size = new System.Drawing.Size(257, 214);
            this.controlContainer9.TabIndex = 0;
            // 
            // DynamicImageControl
            // 
            this.DynamicImageControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DynamicImageControl.Location = new System.Drawing.Point(0, 0);
            this.DynamicImageControl.Margin = new System.Windows.Forms.Padding(4);
            this.DynamicImageControl.Name = "DynamicImageControl";
            this.DynamicImageControl.Size = new System.Drawing.Size(257, 214);
            this.DynamicImageControl.TabIndex = 0;
            // 
            // ReportDockPanel
            // 
            this.ReportDockPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
            this.ReportDockPanel.Appearance.Options.UseBackColor = true;
            this.ReportDockPanel.Controls.Add(this.controlContainer5);
            this.ReportDockPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.ReportDockPanel.ID = new System.Guid("8a048bc8-718a-4bfe-8def-040b8dbd2fd9");
            this.ReportDockPanel.Location = new System.Drawing.Point(4, 50);
            this.ReportDockPanel.Name = "ReportDockPanel";
            this.ReportDockPanel.Options.FloatOnDblClick = false;
            this.ReportDockPanel.OriginalSize = new System.Drawing.Size(257, 214);
            this.ReportDockPanel.Size = new System.Drawing.Size(257, 214);
            this.ReportDockPanel.Text = "Report";
            // 
            // controlContainer5
            // 
            this.controlContainer5.Controls.Add(this.dynamicReportControl);
            this.controlContainer5.Location = new System.Drawing.Point(0, 0);
            this.controlContainer5.Name = "controlContainer5";
            this.controlContainer5.Size = new System.Drawing.Size(257, 214);
            this.controlContainer5.TabIndex = 0;
            // 
            // dynamicReportControl
            // 
            this.dynamicReportControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dynamicReportControl.Location = new System.Drawing.Point(0, 0);
            this.dynamicReportControl.Margin = new System.Windows.Forms.Padding(4);
            this.dynamicReportControl.MinimumSize = new System.Drawing.Size(100, 100);
            this.dynamicReportControl.Name = "dynamicReportControl";
            this.dynamicReportControl.ReportDefinition = null;
            this.dynamicReportControl.Size = new System.Drawing.Size(257, 214);
            this.dynamicReportControl.TabIndex = 0;
            // 
            // DockPanel1
            // 
            this.DockPanel1.Controls.Add(this.controlContainer11);
            this.DockPanel1.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.DockPanel1.ID = new System.Guid("6e91a01c-eac0-445b-b5e4-9b96ad64d8dc");
            this.DockPanel1.Location = new System.Drawing.Point(4, 50);
            this.DockPanel1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.DockPanel1.Name = "DockPanel1";
            this.DockPanel1.OriginalSize = new System.Drawing.Size(257, 214);
            this.DockPanel1.Size = new System.Drawing.Size(257, 214);
            this.DockPanel1.Text = "DockPanel1";
            // 
            // controlContainer11
            // 
            this.controlContainer11.Location = new System.Drawing.Point(0, 0);
            this.controlContainer11.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.controlContainer11.Name = "controlContainer11";
            this.controlContainer11.Size = new System.Drawing.Size(257, 214);
            this.controlContainer11.TabIndex = 0;
            // 
            // DockPanel5
            // 
            this.DockPanel5.Controls.Add(this.dockPanel5_Container);
            this.DockPanel5.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.DockPanel5.ID = new System.Guid("d860cccd-29dd-4c68-a26f-8f2e4403bfe8");
            this.DockPanel5.Location = new System.Drawing.Point(4, 50);
            this.DockPanel5.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.DockPanel5.Name = "DockPanel5";
            this.DockPanel5.OriginalSize = new System.Drawing.Size(257, 214);
            this.DockPanel5.Size = new System.Drawing.Size(257, 214);
            this.DockPanel5.Text = "DockPanel5";
            // 
            // dockPanel5_Container
            // 
            this.dockPanel5_Container.Location = new System.Drawing.Point(0, 0);
            this.dockPanel5_Container.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dockPanel5_Container.Name = "dockPanel5_Container";
            this.dockPanel5_Container.Size = new System.Drawing.Size(257, 214);
            this.dockPanel5_Container.TabIndex = 0;
            // 
            // DockPanel4
            // 
            this.DockPanel4.Controls.Add(this.dockPanel4_Container);
            this.DockPanel4.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.DockPanel4.ID = new System.Guid("747d8963-d823-48c6-9cea-cddbb71b738c");
            this.DockPanel4.Location = new System.Drawing.Point(4, 50);
            this.DockPanel4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.DockPanel4.Name = "DockPanel4";
            this.DockPanel4.OriginalSize = new System.Drawing.Size(257, 214);
            this.DockPanel4.Size = new System.Drawing.Size(257, 214);
            this.DockPanel4.Text = "DockPanel4";
            // 
            // dockPanel4_Container
            // 
            this.dockPanel4_Container.Location = new System.Drawing.Point(0, 0);
            this.dockPanel4_Container.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dockPanel4_Container.Name = "dockPanel4_Container";
            this.dockPanel4_Container.Size = new System.Drawing.Size(257, 214);
            this.dockPanel4_Container.TabIndex = 0;
            // 
            // DockPanel3
            // 
            this.DockPanel3.Controls.Add(this.dockPanel3_Container);
            this.DockPanel3.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.DockPanel3.ID = new System.Guid("a909c31f-b9dd-48a5-a535-4344e0a48a73");
            this.DockPanel3.Location = new System.Drawing.Point(4, 50);
            this.DockPanel3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.DockPanel3.Name = "DockPanel3";
            this.DockPanel3.OriginalSize = new System.Drawing.Size(257, 214);
            this.DockPanel3.Size = new System.Drawing.Size(257, 214);
            this.DockPanel3.Text = "DockPanel3";
            // 
            // dockPanel3_Container
            // 
            this.dockPanel3_Container.Location = new System.Drawing.Point(0, 0);
            this.dockPanel3_Container.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dockPanel3_Container.Name = "dockPanel3_Container";
            this.dockPanel3_Container.Size = new System.Drawing.Size(257, 214);
            this.dockPanel3_Container.TabIndex = 0;
            // 
            // DockPanel2
            // 
            this.DockPanel2.Controls.Add(this.controlContainer12);
            this.DockPanel2.Dock = DevExpress.XtraBars.Docking.DockingStyle.Fill;
            this.DockPanel2.ID = new System.Guid("d5c0beae-ccf8-4bbb-b237-eecc9e413b86");
            this.DockPanel2.Location = new System.Drawing.Point(4, 50);
            this.DockPanel2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.DockPanel2.Name = "DockPanel2";
            this.DockPanel2.OriginalSize = new System.Drawing.Size(257, 214);
            this.DockPanel2.Size = new System.Drawing.Size(257, 214);
            this.DockPanel2.Text = "DockPanel2";
            // 
            // controlContainer12
            // 
            this.controlContainer12.Location = new System.Drawing.Point(0, 0);
            this.controlContainer12.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.controlContainer12.Name = "controlContainer12";
            this.controlContainer12.Size = new System.Drawing.Size(257, 214);
            this.controlContainer12.TabIndex = 0;
            // 
            // TemplateBarManager
            // 
            this.TemplateBarManager.AllowShowToolbarsPopup = false;
            this.TemplateBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.MenuBar,
            this.ToolBar});
            this.TemplateBarManager.Controller = this.BarAndDockingController;
            this.TemplateBarManager.DockControls.Add(this.barDockControlTop);
            this.TemplateBarManager.DockControls.Add(this.barDockControlBottom);
            this.TemplateBarManager.DockControls.Add(this.barDockControlLeft);
            this.TemplateBarManager.DockControls.Add(this.barDockControlRight);
            this.TemplateBarManager.Form = this;
            this.TemplateBarManager.Images = this.MStabMainFormImageCollection;
            this.TemplateBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.NewToolBarItem,
            this.OpenToolBarItem,
            this.SaveToolBarItem,
            this.UndoButton,
            this.RedoButton,
            this.CutButton,
            this.CopyButton,
            this.PasteButton,
            this.HelpToolBarItem,
            this.ResetToolbarItem,
            this.NewWindowItem,
            this.NewMStabWindowItem,
            this.CloseWindowItem,
            this.NewHorizontalTabGroupItem,
            this.NewVerticalTabGroupItem,
            this.MoveToNextTabGroupItem,
            this.MoveToPreviousTabGroupItem,
            this.barButtonItem3,
            this.FileMenu,
            this.NewMenu,
            this.OpenMenu,
            this.SaveMenu,
            this.SaveAsMenu,
            this.EditMenu,
            this.MainFormTemplateEditUndoItem,
            this.MainFormTemplateEditRedoItem,
            this.MainFormTemplateEditCutItem,
            this.MainFormTemplateEditCopyItem,
            this.MainFormTemplateEditPasteItem,
            this.ViewMenu,
            this.PropertiesMenu,
            this.MessagesMenu,
            this.NavigatorMenu,
            this.ToolsMenu,
            this.OptionsMenu,
            this.CalculationMenu,
            this.MainFormTemplateWindowTilesItem,
            this.MainFormTemplateWindowCascadeItem,
            this.MainFormTemplateWindowArrangeAllItem,
            this.Licensebutton,
            this.ServerButton,
            this.HelpMenu,
            this.HelpHelpItem,
            this.HelpManualItem,
            this.HelpWebsiteItem,
            this.HelpSupportItem,
            this.HelpAboutItem,
            this.ExitMenu,
            this.ExportMenu,
            this.barButtonItem2,
            this.GeometryMenu,
            this.ImageMenu,
            this.ReportMenu,
            this.OutputMenu,
            this.TablesMenu,
            this.ChartsMenu,
            this.ImportMenu,
            this.ResetMenu,
            this.ResourcesMenu,
            this.UnitsBarButton,
            this.RunBarButton,
            this.AbortBarButton,
            this.RunMenu,
            this.AbortMenu,
            this.ProjectMenu,
            this.barButtonItem4,
            this.MainFormTemplateEditDeleteItem,
            this.LicenseBarButton,
            this.DockPanel1Menu,
            this.DockPanel2Menu,
            this.DockPanel3Menu,
            this.DockPanel4Menu,
            this.DockPanel5Menu,
            this.MainFormTemplateEditClearItem,
            this.barApplicationTypeEditItem});
            this.TemplateBarManager.MainMenu = this.MenuBar;
            this.TemplateBarManager.MaxItemId = 42;
            this.TemplateBarManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            // 
            // MenuBar
            // 
            this.MenuBar.BarName = "MainMenu";
            this.MenuBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.MenuBar.DockCol = 0;
            this.MenuBar.DockRow = 0;
            this.MenuBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.MenuBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.FileMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.EditMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.ViewMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.ProjectMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.CalculationMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.ToolsMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.HelpMenu)});
            this.MenuBar.OptionsBar.AllowQuickCustomization = false;
            this.MenuBar.OptionsBar.DrawDragBorder = false;
            this.MenuBar.OptionsBar.MultiLine = true;
            this.MenuBar.OptionsBar.RotateWhenVertical = false;
            this.MenuBar.OptionsBar.UseWholeRow = true;
            this.MenuBar.Text = "Main Menu";
            // 
            // FileMenu
            // 
            this.FileMenu.Caption = "File";
            this.FileMenu.Id = 8;
            this.FileMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.NewMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.OpenMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.SaveMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.SaveAsMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.ImportMenu, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ExportMenu, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ExitMenu, true)});
            this.FileMenu.Name = "FileMenu";
            this.FileMenu.Tag = "MainFormTemplateFileMenuItem";
            // 
            // NewMenu
            // 
            this.NewMenu.Caption = "New";
            this.NewMenu.Id = 14;
            this.NewMenu.ImageIndex = 6;
            this.NewMenu.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.NewMenu.Name = "NewMenu";
            // 
            // OpenMenu
            // 
            this.OpenMenu.Caption = "Open";
            this.OpenMenu.Id = 15;
            this.OpenMenu.ImageIndex = 12;
            this.OpenMenu.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.OpenMenu.Name = "OpenMenu";
            // 
            // SaveMenu
            // 
            this.SaveMenu.Caption = "Save";
            this.SaveMenu.Id = 16;
            this.SaveMenu.ImageIndex = 10;
            this.SaveMenu.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.SaveMenu.Name = "SaveMenu";
            // 
            // SaveAsMenu
            // 
            this.SaveAsMenu.Caption = "Save As";
            this.SaveAsMenu.Id = 17;
            this.SaveAsMenu.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F12);
            this.SaveAsMenu.Name = "SaveAsMenu";
            // 
            // ImportMenu
            // 
            this.ImportMenu.Caption = "Import";
            this.ImportMenu.Id = 21;
            this.ImportMenu.Name = "ImportMenu";
            // 
            // ExportMenu
            // 
            this.ExportMenu.Caption = "Export";
            this.ExportMenu.Id = 5;
            this.ExportMenu.Name = "ExportMenu";
            // 
            // ExitMenu
            // 
            this.ExitMenu.Caption = "Exit";
            this.ExitMenu.Id = 4;
            this.ExitMenu.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.ExitMenu.Name = "ExitMenu";
            // 
            // EditMenu
            // 
            this.EditMenu.Caption = "Edit";
            this.EditMenu.Id = 60;
            this.EditMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormTemplateEditUndoItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormTemplateEditRedoItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormTemplateEditCutItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormTemplateEditCopyItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormTemplateEditPasteItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormTemplateEditDeleteItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormTemplateEditClearItem, true)});
            this.EditMenu.Name = "EditMenu";
            this.EditMenu.Tag = "MainFormTemplateEditMenuItem";
            // 
            // MainFormTemplateEditUndoItem
            // 
            this.MainFormTemplateEditUndoItem.Caption = "Undo";
            this.MainFormTemplateEditUndoItem.Id = 61;
            this.MainFormTemplateEditUndoItem.ImageIndex = 11;
            this.MainFormTemplateEditUndoItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MainFormTemplateEditUndoItem.Name = "MainFormTemplateEditUndoItem";
            // 
            // MainFormTemplateEditRedoItem
            // 
            this.MainFormTemplateEditRedoItem.Caption = "Redo";
            this.MainFormTemplateEditRedoItem.Id = 62;
            this.MainFormTemplateEditRedoItem.ImageIndex = 23;
            this.MainFormTemplateEditRedoItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MainFormTemplateEditRedoItem.Name = "MainFormTemplateEditRedoItem";
            // 
            // MainFormTemplateEditCutItem
            // 
            this.MainFormTemplateEditCutItem.Caption = "Cut";
            this.MainFormTemplateEditCutItem.Id = 63;
            this.MainFormTemplateEditCutItem.ImageIndex = 2;
            this.MainFormTemplateEditCutItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.MainFormTemplateEditCutItem.Name = "MainFormTemplateEditCutItem";
            this.MainFormTemplateEditCutItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // MainFormTemplateEditCopyItem
            // 
            this.MainFormTemplateEditCopyItem.Caption = "Copy";
            this.MainFormTemplateEditCopyItem.Id = 64;
            this.MainFormTemplateEditCopyItem.ImageIndex = 1;
            this.MainFormTemplateEditCopyItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.MainFormTemplateEditCopyItem.Name = "MainFormTemplateEditCopyItem";
            this.MainFormTemplateEditCopyItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // MainFormTemplateEditPasteItem
            // 
            this.MainFormTemplateEditPasteItem.Caption = "Paste";
            this.MainFormTemplateEditPasteItem.Id = 65;
            this.MainFormTemplateEditPasteItem.ImageIndex = 8;
            this.MainFormTemplateEditPasteItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.MainFormTemplateEditPasteItem.Name = "MainFormTemplateEditPasteItem";
            this.MainFormTemplateEditPasteItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // MainFormTemplateEditDeleteItem
            // 
            this.MainFormTemplateEditDeleteItem.Caption = "Delete";
            this.MainFormTemplateEditDeleteItem.Id = 31;
            this.MainFormTemplateEditDeleteItem.ImageIndex = 40;
            this.MainFormTemplateEditDeleteItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Delete);
            this.MainFormTemplateEditDeleteItem.Name = "MainFormTemplateEditDeleteItem";
            // 
            // MainFormTemplateEditClearItem
            // 
            this.MainFormTemplateEditClearItem.Caption = "Clear Selection";
            this.MainFormTemplateEditClearItem.Id = 40;
            this.MainFormTemplateEditClearItem.Name = "MainFormTemplateEditClearItem";
            // 
            // ViewMenu
            // 
            this.ViewMenu.Caption = "View";
            this.ViewMenu.Id = 9;
            this.ViewMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ResetMenu, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.GeometryMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.ImageMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.ReportMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.DockPanel1Menu),
            new DevExpress.XtraBars.LinkPersistInfo(this.DockPanel2Menu),
            new DevExpress.XtraBars.LinkPersistInfo(this.DockPanel3Menu),
            new DevExpress.XtraBars.LinkPersistInfo(this.DockPanel4Menu),
            new DevExpress.XtraBars.LinkPersistInfo(this.DockPanel5Menu),
            new DevExpress.XtraBars.LinkPersistInfo(this.NavigatorMenu, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.PropertiesMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.ResourcesMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.MessagesMenu, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.OutputMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.TablesMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.ChartsMenu)});
            this.ViewMenu.Name = "ViewMenu";
            this.ViewMenu.Tag = "MainFormTemplateViewMenuItem";
            // 
            // ResetMenu
            // 
            this.ResetMenu.Caption = "Reset";
            this.ResetMenu.Id = 22;
            this.ResetMenu.ImageIndex = 34;
            this.ResetMenu.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.R)));
            this.ResetMenu.Name = "ResetMenu";
            // 
            // GeometryMenu
            // 
            this.GeometryMenu.Caption = "Geometry";
            this.GeometryMenu.Id = 15;
            this.GeometryMenu.Name = "GeometryMenu";
            // 
            // ImageMenu
            // 
            this.ImageMenu.Caption = "Image";
            this.ImageMenu.Id = 17;
            this.ImageMenu.Name = "ImageMenu";
            // 
            // ReportMenu
            // 
            this.ReportMenu.Caption = "Report";
            this.ReportMenu.Id = 18;
            this.ReportMenu.ImageIndex = 50;
            this.ReportMenu.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.ReportMenu.Name = "ReportMenu";
            // 
            // DockPanel1Menu
            // 
            this.DockPanel1Menu.Caption = "DockPanel1";
            this.DockPanel1Menu.Id = 35;
            this.DockPanel1Menu.Name = "DockPanel1Menu";
            // 
            // DockPanel2Menu
            // 
            this.DockPanel2Menu.Caption = "DockPanel2";
            this.DockPanel2Menu.Id = 36;
            this.DockPanel2Menu.Name = "DockPanel2Menu";
            // 
            // DockPanel3Menu
            // 
            this.DockPanel3Menu.Caption = "DockPanel3";
            this.DockPanel3Menu.Id = 37;
            this.DockPanel3Menu.Name = "DockPanel3Menu";
            // 
            // DockPanel4Menu
            // 
            this.DockPanel4Menu.Caption = "DockPanel4";
            this.DockPanel4Menu.Id = 38;
            this.DockPanel4Menu.Name = "DockPanel4Menu";
            // 
            // DockPanel5Menu
            // 
            this.DockPanel5Menu.Caption = "DockPanel5";
            this.DockPanel5Menu.Id = 39;
            this.DockPanel5Menu.Name = "DockPanel5Menu";
            // 
            // NavigatorMenu
            // 
            this.NavigatorMenu.Caption = "Navigator";
            this.NavigatorMenu.Id = 73;
            this.NavigatorMenu.ImageIndex = 53;
            this.NavigatorMenu.Name = "NavigatorMenu";
            // 
            // PropertiesMenu
            // 
            this.PropertiesMenu.Caption = "Properties";
            this.PropertiesMenu.Id = 35;
            this.PropertiesMenu.ImageIndex = 49;
            this.PropertiesMenu.Name = "PropertiesMenu";
            // 
            // ResourcesMenu
            // 
            this.ResourcesMenu.Caption = "Resources";
            this.ResourcesMenu.Id = 23;
            this.ResourcesMenu.ImageIndex = 52;
            this.ResourcesMenu.Name = "ResourcesMenu";
            // 
            // MessagesMenu
            // 
            this.MessagesMenu.Caption = "Messages";
            this.MessagesMenu.Id = 37;
            this.MessagesMenu.ImageIndex = 51;
            this.MessagesMenu.Name = "MessagesMenu";
            // 
            // OutputMenu
            // 
            this.OutputMenu.Caption = "Output";
            this.OutputMenu.Id = 18;
            this.OutputMenu.Name = "OutputMenu";
            // 
            // TablesMenu
            // 
            this.TablesMenu.Caption = "Tables";
            this.TablesMenu.Id = 19;
            this.TablesMenu.Name = "TablesMenu";
            // 
            // ChartsMenu
            // 
            this.ChartsMenu.Caption = "Charts";
            this.ChartsMenu.Id = 20;
            this.ChartsMenu.Name = "ChartsMenu";
            // 
            // ProjectMenu
            // 
            this.ProjectMenu.Caption = "Project";
            this.ProjectMenu.Id = 29;
            this.ProjectMenu.Name = "ProjectMenu";
            // 
            // HelpMenu
            // 
            this.HelpMenu.Caption = "Help";
            this.HelpMenu.Id = 13;
            this.HelpMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.HelpHelpItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.HelpManualItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.HelpWebsiteItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.HelpSupportItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.HelpAboutItem, true)});
            this.HelpMenu.Name = "HelpMenu";
            this.HelpMenu.Tag = "MainFormTemplateHelpMenuItem";
            // 
            // HelpHelpItem
            // 
            this.HelpHelpItem.Caption = "Help";
            this.HelpHelpItem.Id = 47;
            this.HelpHelpItem.ImageIndex = 33;
            this.HelpHelpItem.Name = "HelpHelpItem";
            // 
            // HelpManualItem
            // 
            this.HelpManualItem.Caption = "Manual";
            this.HelpManualItem.Id = 48;
            this.HelpManualItem.Name = "HelpManualItem";
            this.HelpManualItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // HelpWebsiteItem
            // 
            this.HelpWebsiteItem.Caption = "Website";
            this.HelpWebsiteItem.Id = 49;
            this.HelpWebsiteItem.Name = "HelpWebsiteItem";
            this.HelpWebsiteItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // HelpSupportItem
            // 
            this.HelpSupportItem.Caption = "Support";
            this.HelpSupportItem.Id = 50;
            this.HelpSupportItem.Name = "HelpSupportItem";
            this.HelpSupportItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // HelpAboutItem
            // 
            this.HelpAboutItem.Caption = "About";
            this.HelpAboutItem.Id = 51;
            this.HelpAboutItem.ImageIndex = 41;
            this.HelpAboutItem.Name = "HelpAboutItem";
            // 
            // ToolBar
            // 
            this.ToolBar.BarName = "ToolBar";
            this.ToolBar.DockCol = 0;
            this.ToolBar.DockRow = 1;
            this.ToolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.ToolBar.FloatLocation = new System.Drawing.Point(128, 97);
            this.ToolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.NewToolBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.OpenToolBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.SaveToolBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.UndoButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.RedoButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.CutButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.CopyButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.PasteButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.RunBarButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.AbortBarButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.HelpToolBarItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ResetToolbarItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barApplicationTypeEditItem)});
            this.ToolBar.OptionsBar.AllowQuickCustomization = false;
            this.ToolBar.OptionsBar.DrawDragBorder = false;
            this.ToolBar.OptionsBar.UseWholeRow = true;
            this.ToolBar.Text = "ToolBar";
            // 
            // NewToolBarItem
            // 
            this.NewToolBarItem.Caption = "New";
            this.NewToolBarItem.Id = 0;
            this.NewToolBarItem.ImageIndex = 6;
            this.NewToolBarItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.NewToolBarItem.Name = "NewToolBarItem";
            // 
            // OpenToolBarItem
            // 
            this.OpenToolBarItem.Caption = "Open";
            this.OpenToolBarItem.Id = 1;
            this.OpenToolBarItem.ImageIndex = 12;
            this.OpenToolBarItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.OpenToolBarItem.Name = "OpenToolBarItem";
            // 
            // SaveToolBarItem
            // 
            this.SaveToolBarItem.Caption = "Save";
            this.SaveToolBarItem.Hint = "Save current project";
            this.SaveToolBarItem.Id = 2;
            this.SaveToolBarItem.ImageIndex = 21;
            this.SaveToolBarItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.SaveToolBarItem.Name = "SaveToolBarItem";
            // 
            // UndoButton
            // 
            this.UndoButton.Caption = "Undo";
            this.UndoButton.Hint = "Undo last action";
            this.UndoButton.Id = 74;
            this.UndoButton.ImageIndex = 11;
            this.UndoButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.UndoButton.Name = "UndoButton";
            // 
            // RedoButton
            // 
            this.RedoButton.Caption = "Redo";
            this.RedoButton.Hint = "Redo last action";
            this.RedoButton.Id = 75;
            this.RedoButton.ImageIndex = 23;
            this.RedoButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.RedoButton.Name = "RedoButton";
            // 
            // CutButton
            // 
            this.CutButton.Caption = "Cut (Ctrl + X) (not implemented)";
            this.CutButton.Hint = "Cut geometry objects";
            this.CutButton.Id = 70;
            this.CutButton.ImageIndex = 2;
            this.CutButton.Name = "CutButton";
            this.CutButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // CopyButton
            // 
            this.CopyButton.Caption = "Copy (Ctrl + C) (not implemented)";
            this.CopyButton.Hint = "Copy geometry objects";
            this.CopyButton.Id = 71;
            this.CopyButton.ImageIndex = 1;
            this.CopyButton.Name = "CopyButton";
            this.CopyButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // PasteButton
            // 
            this.PasteButton.Caption = "Paste (Ctrl + V) (not implemented)";
            this.PasteButton.Hint = "Paste geometry objects";
            this.PasteButton.Id = 72;
            this.PasteButton.ImageIndex = 8;
            this.PasteButton.Name = "PasteButton";
            this.PasteButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // RunBarButton
            // 
            this.RunBarButton.Caption = "RunBarButton";
            this.RunBarButton.Id = 25;
            this.RunBarButton.ImageIndex = 29;
            this.RunBarButton.Name = "RunBarButton";
            // 
            // AbortBarButton
            // 
            this.AbortBarButton.Caption = "AbortBarButton";
            this.AbortBarButton.Id = 26;
            this.AbortBarButton.ImageIndex = 30;
            this.AbortBarButton.Name = "AbortBarButton";
            // 
            // HelpToolBarItem
            // 
            this.HelpToolBarItem.Caption = "Help";
            this.HelpToolBarItem.Hint = "Help";
            this.HelpToolBarItem.Id = 13;
            this.HelpToolBarItem.ImageIndex = 33;
            this.HelpToolBarItem.Name = "HelpToolBarItem";
            // 
            // ResetToolbarItem
            // 
            this.ResetToolbarItem.Caption = "Reset";
            this.ResetToolbarItem.Hint = "Restore layout";
            this.ResetToolbarItem.Id = 64;
            this.ResetToolbarItem.ImageIndex = 34;
            this.ResetToolbarItem.Name = "ResetToolbarItem";
            // 
            // barApplicationTypeEditItem
            // 
            this.barApplicationTypeEditItem.Edit = this.repositoryItemTextEdit1;
            this.barApplicationTypeEditItem.Enabled = false;
            this.barApplicationTypeEditItem.Id = 41;
            this.barApplicationTypeEditItem.Name = "barApplicationTypeEditItem";
            this.barApplicationTypeEditItem.Width = 262;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.repositoryItemTextEdit1.Appearance.BorderColor = System.Drawing.Color.Transparent;
            this.repositoryItemTextEdit1.Appearance.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.repositoryItemTextEdit1.Appearance.Options.UseBackColor = true;
            this.repositoryItemTextEdit1.Appearance.Options.UseBorderColor = true;
            this.repositoryItemTextEdit1.Appearance.Options.UseFont = true;
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(943, 63);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 531);
            this.barDockControlBottom.Size = new System.Drawing.Size(943, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 63);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 468);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(943, 63);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 468);
            // 
            // MStabMainFormImageCollection
            // 
            this.MStabMainFormImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("MStabMainFormImageCollection.ImageStream")));
            this.MStabMainFormImageCollection.TransparentColor = System.Drawing.Color.Transparent;
            this.MStabMainFormImageCollection.Images.SetKeyName(56, "clipboard-task.png");
            this.MStabMainFormImageCollection.Images.SetKeyName(57, "Error.png");
            this.MStabMainFormImageCollection.Images.SetKeyName(58, "Warning.png");
            this.MStabMainFormImageCollection.Images.SetKeyName(59, "accept.png");
            // 
            // NewWindowItem
            // 
            this.NewWindowItem.Caption = "New Window";
            this.NewWindowItem.Id = 65;
            this.NewWindowItem.ItemAppearance.Normal.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
            this.NewWindowItem.ItemAppearance.Normal.Options.UseFont = true;
            this.NewWindowItem.Name = "NewWindowItem";
            this.NewWindowItem.Tag = "NewWindowCaption";
            // 
            // NewMStabWindowItem
            // 
            this.NewMStabWindowItem.Id = 65;
            this.NewMStabWindowItem.Name = "NewMStabWindowItem";
            // 
            // CloseWindowItem
            // 
            this.CloseWindowItem.Id = 66;
            this.CloseWindowItem.Name = "CloseWindowItem";
            // 
            // NewHorizontalTabGroupItem
            // 
            this.NewHorizontalTabGroupItem.Id = 84;
            this.NewHorizontalTabGroupItem.Name = "NewHorizontalTabGroupItem";
            // 
            // NewVerticalTabGroupItem
            // 
            this.NewVerticalTabGroupItem.Id = 85;
            this.NewVerticalTabGroupItem.Name = "NewVerticalTabGroupItem";
            // 
            // MoveToNextTabGroupItem
            // 
            this.MoveToNextTabGroupItem.Id = 86;
            this.MoveToNextTabGroupItem.Name = "MoveToNextTabGroupItem";
            // 
            // MoveToPreviousTabGroupItem
            // 
            this.MoveToPreviousTabGroupItem.Id = 87;
            this.MoveToPreviousTabGroupItem.Name = "MoveToPreviousTabGroupItem";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "File";
            this.barButtonItem3.Id = 0;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // MainFormTemplateWindowTilesItem
            // 
            this.MainFormTemplateWindowTilesItem.Caption = "Tile";
            this.MainFormTemplateWindowTilesItem.Id = 42;
            this.MainFormTemplateWindowTilesItem.Name = "MainFormTemplateWindowTilesItem";
            // 
            // MainFormTemplateWindowCascadeItem
            // 
            this.MainFormTemplateWindowCascadeItem.Caption = "Cascade";
            this.MainFormTemplateWindowCascadeItem.Id = 45;
            this.MainFormTemplateWindowCascadeItem.Name = "MainFormTemplateWindowCascadeItem";
            // 
            // MainFormTemplateWindowArrangeAllItem
            // 
            this.MainFormTemplateWindowArrangeAllItem.Caption = "Arrange All";
            this.MainFormTemplateWindowArrangeAllItem.Id = 46;
            this.MainFormTemplateWindowArrangeAllItem.Name = "MainFormTemplateWindowArrangeAllItem";
            // 
            // Licensebutton
            // 
            this.Licensebutton.Caption = "Demo-License";
            this.Licensebutton.Id = 52;
            this.Licensebutton.Name = "Licensebutton";
            // 
            // ServerButton
            // 
            this.ServerButton.Caption = "Demo-License Server";
            this.ServerButton.Id = 59;
            this.ServerButton.Name = "ServerButton";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "barButtonItem2";
            this.barButtonItem2.Id = 9;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barButtonItem4
            // 
            this.barButtonItem4.Caption = "-";
            this.barButtonItem4.Id = 30;
            this.barButtonItem4.Name = "barButtonItem4";
            // 
            // repositoryItemProgressBar1
            // 
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            // 
            // FileNewMenu
            // 
            this.FileNewMenu.Caption = "New";
            this.FileNewMenu.Id = 3;
            this.FileNewMenu.ImageIndex = 6;
            this.FileNewMenu.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.FileNewMenu.Name = "FileNewMenu";
            // 
            // MainFormTemplateFileCloseItem
            // 
            this.MainFormTemplateFileCloseItem.Caption = "Close";
            this.MainFormTemplateFileCloseItem.Id = 18;
            this.MainFormTemplateFileCloseItem.Name = "MainFormTemplateFileCloseItem";
            // 
            // MainFormTemplateFileImportItem
            // 
            this.MainFormTemplateFileImportItem.Caption = "Import";
            this.MainFormTemplateFileImportItem.Id = 19;
            this.MainFormTemplateFileImportItem.ImageIndex = 13;
            this.MainFormTemplateFileImportItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormTemplateFileImportFileItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormTemplateFileImportDatabaseItem)});
            this.MainFormTemplateFileImportItem.Name = "MainFormTemplateFileImportItem";
            // 
            // MainFormTemplateFileImportFileItem
            // 
            this.MainFormTemplateFileImportFileItem.Caption = "Geometry from file";
            this.MainFormTemplateFileImportFileItem.Id = 20;
            this.MainFormTemplateFileImportFileItem.Name = "MainFormTemplateFileImportFileItem";
            // 
            // MainFormTemplateFileImportDatabaseItem
            // 
            this.MainFormTemplateFileImportDatabaseItem.Caption = "Geometry from database";
            this.MainFormTemplateFileImportDatabaseItem.Id = 21;
            this.MainFormTemplateFileImportDatabaseItem.Name = "MainFormTemplateFileImportDatabaseItem";
            // 
            // MainFormTemplateFileExportItem
            // 
            this.MainFormTemplateFileExportItem.Caption = "Export";
            this.MainFormTemplateFileExportItem.Id = -1;
            this.MainFormTemplateFileExportItem.Name = "MainFormTemplateFileExportItem";
            // 
            // MainFormTemplateFileExitItem
            // 
            this.MainFormTemplateFileExitItem.Caption = "Exit";
            this.MainFormTemplateFileExitItem.Id = 34;
            this.MainFormTemplateFileExitItem.Name = "MainFormTemplateFileExitItem";
            // 
            // TitlePanelLabel
            // 
            this.TitlePanelLabel.Border = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.TitlePanelLabel.Id = 6;
            this.TitlePanelLabel.Name = "TitlePanelLabel";
            this.TitlePanelLabel.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // ReportSelectionMenuItem
            // 
            this.ReportSelectionMenuItem.Caption = "Selection";
            this.ReportSelectionMenuItem.Id = 55;
            this.ReportSelectionMenuItem.Name = "ReportSelectionMenuItem";
            // 
            // ReportPreviewMenuItem
            // 
            this.ReportPreviewMenuItem.Caption = "Preview";
            this.ReportPreviewMenuItem.Id = 56;
            this.ReportPreviewMenuItem.Name = "ReportPreviewMenuItem";
            // 
            // ReportPrintMenuItem
            // 
            this.ReportPrintMenuItem.Caption = "Print";
            this.ReportPrintMenuItem.Id = 57;
            this.ReportPrintMenuItem.Name = "ReportPrintMenuItem";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Abort";
            this.barButtonItem1.Id = 60;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // OpenItem
            // 
            this.OpenItem.Id = -1;
            this.OpenItem.Name = "OpenItem";
            // 
            // MainFormFileMenuItem
            // 
            this.MainFormFileMenuItem.Id = 0;
            this.MainFormFileMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormFileImportItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormFileExportItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormFilePrintItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormFileSendToItem)});
            this.MainFormFileMenuItem.Name = "MainFormFileMenuItem";
            // 
            // MainFormFileImportItem
            // 
            this.MainFormFileImportItem.Id = 12;
            this.MainFormFileImportItem.ImageIndex = 13;
            this.MainFormFileImportItem.Name = "MainFormFileImportItem";
            // 
            // MainFormFileExportItem
            // 
            this.MainFormFileExportItem.Id = 13;
            this.MainFormFileExportItem.Name = "MainFormFileExportItem";
            // 
            // MainFormFilePrintItem
            // 
            this.MainFormFilePrintItem.Id = 15;
            this.MainFormFilePrintItem.ImageIndex = 9;
            this.MainFormFilePrintItem.Name = "MainFormFilePrintItem";
            // 
            // MainFormFileSendToItem
            // 
            this.MainFormFileSendToItem.Id = 16;
            this.MainFormFileSendToItem.ImageIndex = 13;
            this.MainFormFileSendToItem.Name = "MainFormFileSendToItem";
            // 
            // MainFormViewMenuItem
            // 
            this.MainFormViewMenuItem.Id = 58;
            this.MainFormViewMenuItem.Name = "MainFormViewMenuItem";
            // 
            // MainFormProjectMenuItem
            // 
            this.MainFormProjectMenuItem.Id = 1;
            this.MainFormProjectMenuItem.Name = "MainFormProjectMenuItem";
            // 
            // MainFormToolsMenuItem
            // 
            this.MainFormToolsMenuItem.Id = 3;
            this.MainFormToolsMenuItem.Name = "MainFormToolsMenuItem";
            // 
            // MainFormWindowsMenuItem
            // 
            this.MainFormWindowsMenuItem.Id = 4;
            this.MainFormWindowsMenuItem.ImageIndex = 13;
            this.MainFormWindowsMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormWindowNewWindowItem, true)});
            this.MainFormWindowsMenuItem.Name = "MainFormWindowsMenuItem";
            // 
            // MainFormWindowNewWindowItem
            // 
            this.MainFormWindowNewWindowItem.Id = 52;
            this.MainFormWindowNewWindowItem.ImageIndex = 13;
            this.MainFormWindowNewWindowItem.Name = "MainFormWindowNewWindowItem";
            // 
            // MainFormHelpMenuItem
            // 
            this.MainFormHelpMenuItem.Id = 5;
            this.MainFormHelpMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormHelpMStabHelpItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormHelpManualItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormHelpErrorMessageItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormHelpSupportItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormHelpWebsiteItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormHelpAboutItem, true)});
            this.MainFormHelpMenuItem.Name = "MainFormHelpMenuItem";
            // 
            // MainFormHelpMStabHelpItem
            // 
            this.MainFormHelpMStabHelpItem.Id = 35;
            this.MainFormHelpMStabHelpItem.Name = "MainFormHelpMStabHelpItem";
            // 
            // MainFormHelpManualItem
            // 
            this.MainFormHelpManualItem.Id = 36;
            this.MainFormHelpManualItem.ImageIndex = 13;
            this.MainFormHelpManualItem.Name = "MainFormHelpManualItem";
            // 
            // MainFormHelpErrorMessageItem
            // 
            this.MainFormHelpErrorMessageItem.Id = 37;
            this.MainFormHelpErrorMessageItem.ImageIndex = 13;
            this.MainFormHelpErrorMessageItem.Name = "MainFormHelpErrorMessageItem";
            // 
            // MainFormHelpSupportItem
            // 
            this.MainFormHelpSupportItem.Id = 38;
            this.MainFormHelpSupportItem.ImageIndex = 13;
            this.MainFormHelpSupportItem.Name = "MainFormHelpSupportItem";
            // 
            // MainFormHelpWebsiteItem
            // 
            this.MainFormHelpWebsiteItem.Id = 39;
            this.MainFormHelpWebsiteItem.ImageIndex = 13;
            this.MainFormHelpWebsiteItem.Name = "MainFormHelpWebsiteItem";
            // 
            // MainFormHelpAboutItem
            // 
            this.MainFormHelpAboutItem.Id = 40;
            this.MainFormHelpAboutItem.ImageIndex = 13;
            this.MainFormHelpAboutItem.Name = "MainFormHelpAboutItem";
            // 
            // StatusBarButtonItem
            // 
            this.StatusBarButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.StatusBarButtonItem.Down = true;
            this.StatusBarButtonItem.Id = 90;
            this.StatusBarButtonItem.Name = "StatusBarButtonItem";
            // 
            // MainFormCalCulationMenuItem
            // 
            this.MainFormCalCulationMenuItem.Id = 2;
            this.MainFormCalCulationMenuItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.MainFormCalCulationStartItem)});
            this.MainFormCalCulationMenuItem.Name = "MainFormCalCulationMenuItem";
            // 
            // MainFormCalCulationStartItem
            // 
            this.MainFormCalCulationStartItem.Id = 33;
            this.MainFormCalCulationStartItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F9);
            this.MainFormCalCulationStartItem.Name = "MainFormCalCulationStartItem";
            // 
            // DemoLabel
            // 
            this.DemoLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.DemoLabel.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.DemoLabel.Location = new System.Drawing.Point(0, 0);
            this.DemoLabel.Name = "DemoLabel";
            this.DemoLabel.Size = new System.Drawing.Size(75, 14);
            this.DemoLabel.TabIndex = 0;
            // 
            // MainFormPropertiesToolBarItem
            // 
            this.MainFormPropertiesToolBarItem.Id = 6;
            this.MainFormPropertiesToolBarItem.Name = "MainFormPropertiesToolBarItem";
            // 
            // MainFormCalculateToolBarItem
            // 
            this.MainFormCalculateToolBarItem.Id = 7;
            this.MainFormCalculateToolBarItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F9);
            this.MainFormCalculateToolBarItem.Name = "MainFormCalculateToolBarItem";
            // 
            // MStabTitlePanelStaticItem
            // 
            this.MStabTitlePanelStaticItem.Border = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.MStabTitlePanelStaticItem.Id = 76;
            this.MStabTitlePanelStaticItem.Name = "MStabTitlePanelStaticItem";
            this.MStabTitlePanelStaticItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // NavigatorProjectInputDiagramItem
            // 
            this.NavigatorProjectInputDiagramItem.Name = "NavigatorProjectInputDiagramItem";
            // 
            // NavigatorSoilSigmaItem
            // 
            this.NavigatorSoilSigmaItem.Name = "NavigatorSoilSigmaItem";
            // 
            // NavigatorSoilMaterialItem
            // 
            this.NavigatorSoilMaterialItem.Name = "NavigatorSoilMaterialItem";
            // 
            // NavigatorSoilModelFactorItem
            // 
            this.NavigatorSoilModelFactorItem.Name = "NavigatorSoilModelFactorItem";
            // 
            // NavigatorGeometryLayersItem
            // 
            this.NavigatorGeometryLayersItem.Name = "NavigatorGeometryLayersItem";
            // 
            // NavigatorGeometryWaternetItem
            // 
            this.NavigatorGeometryWaternetItem.Name = "NavigatorGeometryWaternetItem";
            // 
            // NavigatorGeometryCheckGeometryAndWaternetItem
            // 
            this.NavigatorGeometryCheckGeometryAndWaternetItem.Name = "NavigatorGeometryCheckGeometryAndWaternetItem";
            // 
            // NavigatorDefinitionsSlipCircleItem
            // 
            this.NavigatorDefinitionsSlipCircleItem.Name = "NavigatorDefinitionsSlipCircleItem";
            // 
            // NavigatorDefinitionsSlipPlaneItem
            // 
            this.NavigatorDefinitionsSlipPlaneItem.Name = "NavigatorDefinitionsSlipPlaneItem";
            // 
            // NavigatorDefinitionsForbiddenLinesItem
            // 
            this.NavigatorDefinitionsForbiddenLinesItem.Name = "NavigatorDefinitionsForbiddenLinesItem";
            // 
            // NavigatorDefinitionsReferenceLevelItem
            // 
            this.NavigatorDefinitionsReferenceLevelItem.Name = "NavigatorDefinitionsReferenceLevelItem";
            // 
            // NavigatorReinforcementsGeotextilesItem
            // 
            this.NavigatorReinforcementsGeotextilesItem.Name = "NavigatorReinforcementsGeotextilesItem";
            // 
            // NavigatorGeometryExternalWaterItem
            // 
            this.NavigatorGeometryExternalWaterItem.Name = "NavigatorGeometryExternalWaterItem";
            // 
            // NavigatorGeometryDegreeOfConsolidationItem
            // 
            this.NavigatorGeometryDegreeOfConsolidationItem.Name = "NavigatorGeometryDegreeOfConsolidationItem";
            // 
            // NavigatorLoadsLineLoadItem
            // 
            this.NavigatorLoadsLineLoadItem.Name = "NavigatorLoadsLineLoadItem";
            // 
            // NavigatorLoadsUniformLoadItem
            // 
            this.NavigatorLoadsUniformLoadItem.Name = "NavigatorLoadsUniformLoadItem";
            // 
            // NavigatorLoadsEarthquakeItem
            // 
            this.NavigatorLoadsEarthquakeItem.Name = "NavigatorLoadsEarthquakeItem";
            // 
            // NavigatorLoadsTreeOnSlopeItem
            // 
            this.NavigatorLoadsTreeOnSlopeItem.Name = "NavigatorLoadsTreeOnSlopeItem";
            // 
            // NavigatorCalculationOptionsItem
            // 
            this.NavigatorCalculationOptionsItem.Name = "NavigatorCalculationOptionsItem";
            // 
            // NavigatorResultsReportSelectionItem
            // 
            this.NavigatorResultsReportSelectionItem.Name = "NavigatorResultsReportSelectionItem";
            // 
            // NavigatorResultsReportItem
            // 
            this.NavigatorResultsReportItem.Name = "NavigatorResultsReportItem";
            // 
            // NavigatorResultsStressInGeometryItem
            // 
            this.NavigatorResultsStressInGeometryItem.Name = "NavigatorResultsStressInGeometryItem";
            // 
            // NavigatorResultsStressDiagramItem
            // 
            this.NavigatorResultsStressDiagramItem.Name = "NavigatorResultsStressDiagramItem";
            // 
            // NavigatorResultsFminGridDiagramItem
            // 
            this.NavigatorResultsFminGridDiagramItem.Name = "NavigatorResultsFminGridDiagramItem";
            // 
            // NavigatorResultsSafetyOverviewItem
            // 
            this.NavigatorResultsSafetyOverviewItem.Name = "NavigatorResultsSafetyOverviewItem";
            // 
            // NavigatorDefinitionsCalculationArea
            // 
            this.NavigatorDefinitionsCalculationArea.Name = "NavigatorDefinitionsCalculationArea";
            // 
            // NavigatorCalculationStartItem
            // 
            this.NavigatorCalculationStartItem.Name = "NavigatorCalculationStartItem";
            // 
            // DockPanelPopupMenu
            // 
            this.DockPanelPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.NewWindowItem)});
            this.DockPanelPopupMenu.Manager = this.TemplateBarManager;
            this.DockPanelPopupMenu.Name = "DockPanelPopupMenu";
            // 
            // MStabDockPanelPopupMenu
            // 
            this.MStabDockPanelPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.NewMStabWindowItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.CloseWindowItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.NewHorizontalTabGroupItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.NewVerticalTabGroupItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.MoveToNextTabGroupItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.MoveToPreviousTabGroupItem)});
            this.MStabDockPanelPopupMenu.Manager = this.TemplateBarManager;
            this.MStabDockPanelPopupMenu.Name = "MStabDockPanelPopupMenu";
            // 
            // MStabNavigatorPopUpMenu
            // 
            this.MStabNavigatorPopUpMenu.Name = "MStabNavigatorPopUpMenu";
            // 
            // FormLoaderWorker
            // 
            this.FormLoaderWorker.WorkerReportsProgress = true;
            this.FormLoaderWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.FormLoaderWorker_DoWork);
            this.FormLoaderWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.FormLoaderWorker_ProgressChanged);
            this.FormLoaderWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.FormLoaderWorker_RunWorkerCompleted);
            // 
            // barButtonItem5
            // 
            this.barButtonItem5.Caption = "Geometry";
            this.barButtonItem5.Id = 15;
            this.barButtonItem5.Name = "barButtonItem5";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(943, 531);
            this.Controls.Add(this.MainPanelContainer);
            this.Controls.Add(this.NavigatorDockPanel);
            this.Controls.Add(this.BottomPanelContainer);
            this.Controls.Add(this.PanelContainer);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ((System.ComponentModel.ISupportInitialize)(this.MainDockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BarAndDockingController)).EndInit();
            this.PanelContainer.ResumeLayout(false);
            this.PropertiesDockPanel.ResumeLayout(false);
            this.controlContainer1.ResumeLayout(false);
            this.SoilsDockPanel.ResumeLayout(false);
            this.controlContainer3.ResumeLayout(false);
            this.BottomPanelContainer.ResumeLayout(false);
            this.TableDockPanel.ResumeLayout(false);
            this.dockPanel1_Container.ResumeLayout(false);
            this.ChartsDockPanel.ResumeLayout(false);
            this.controlContainer8.ResumeLayout(false);
            this.MessagesDockPanel.ResumeLayout(false);
            this.dockPanel2_Container.ResumeLayout(false);
            this.OutputDockPanel.ResumeLayout(false);
            this.controlContainer7.ResumeLayout(false);
            this.NavigatorDockPanel.ResumeLayout(false);
            this.controlContainer2.ResumeLayout(false);
            this.MainPanelContainer.ResumeLayout(false);
            this.GeometryDockPanel.ResumeLayout(false);
            this.controlContainer4.ResumeLayout(false);
            this.ImageDockPanel.ResumeLayout(false);
            this.controlContainer9.ResumeLayout(false);
            this.ReportDockPanel.ResumeLayout(false);
            this.controlContainer5.ResumeLayout(false);
            this.DockPanel1.ResumeLayout(false);
            this.DockPanel5.ResumeLayout(false);
            this.DockPanel4.ResumeLayout(false);
            this.DockPanel3.ResumeLayout(false);
            this.DockPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TemplateBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MStabMainFormImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockPanelPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MStabDockPanelPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MStabNavigatorPopUpMenu)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
