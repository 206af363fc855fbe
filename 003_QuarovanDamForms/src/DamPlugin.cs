/*
 * Connects the DAM project model to the host main window. It registers file handlers, controls,
 * tables, menus and the calculation, then keeps them in step with the loaded project data.
 * Configure must run once before anything else, because it stores the main form, builds the
 * editors and navigator, and sets the progress delegate that import and calculation use. Assign
 * pushes a loaded or new DamProjectData into the panels, data sources, editors and validator;
 * NewProject, ClearResults and the import call it again to refresh the UI. Two DataEventPublisher
 * handlers map a selected dike job, location, sensor location, location job or design result onto
 * the matching job and result, tracked in currentLocationJob and lastDesignResult. Calculation and
 * import write into the project, save it and its log, then reselect items so tables and property
 * panels show the outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Quarovan.Standard.Forms.DExpress;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors.Repository;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.DamEngineIo;
using Quarovan.Dam.Data.DataPlugins.Configuration;
using Quarovan.Dam.Data.License;
using Quarovan.Dam.Data.Sensors;
using Quarovan.Dam.Data.UISupport;
using Quarovan.DamEngine.Data.Standard;
using Quarovan.DamEngine.Interface;
using Quarovan.DamEngine.Io;
using Quarovan.DamEngine.Io.XmlInput;
using Quarovan.DamEngine.Io.XmlOutput;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Calculate;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.Maps;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using BindingType = Quarovan.Standard.Forms.DExpress.BindingType;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using DataGridView = System.Windows.Forms.DataGridView;
using Input = Quarovan.DamEngine.Io.XmlInput.Input;
using Location = Quarovan.Dam.Data.Location;
using ConversionHelper = Quarovan.Dam.Data.DamEngineIo.ConversionHelper;
using Soil = Quarovan.Geotechnics.Soils.Soil;
using ProgressDelegate = Quarovan.DamEngine.Data.Standard.Calculation.ProgressDelegate;
using PropertyGrid = System.Windows.Forms.PropertyGrid;
using Timer = System.Threading.Timer;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// Acts as the host's main-form plugin and also as a visible/enabled provider. Assign hands
    /// this instance to the calculation specification as its provider, and IsEnabled decides when
    /// the export, clear-results and options commands can be used.
    /// </summary>
    public class DamPlugin : IMainFormPlugin, IVisibleEnabled, IVisibleEnabledProvider, IDisposable
    {
        /// <summary>
        /// One project wrapper for the plugin's lifetime. Assign replaces its DamProjectData, and
        /// Configure makes it the domain provider for soils and soil layers.
        /// </summary>
        private readonly DamProject damProject = new DamProject();
        /// <summary>
        /// Shared with the map editor. SelectDesignResult writes the current profile, scenario and
        /// calculation into it, and DataEventPublisher_OnAfterChange forwards its
        /// CurrentScenarioType changes.
        /// </summary>
        private readonly LocationJobSymbol locationJobSymbol = new LocationJobSymbol();
        /// <summary>
        /// Binding panels, each with its own source. panel is assigned the plugin itself for the
        /// menu commands. The others are assigned in Assign to the project data, the dike, the
        /// calculation specification, the current location job or the project data for sensors, so
        /// each bound control follows that source.
        /// </summary>
        private readonly Panel panel = new Panel();
        private readonly Panel projectPanel = new Panel();
        private readonly Panel materialPanel = new Panel();
        private readonly Panel locationJobPanel = new Panel();
        private readonly Panel calculationSpecificationPanel = new Panel();
        private readonly Panel sensorPanel = new Panel();
        /// <summary>
        /// These grids are created here but registered and bound in ConfigureTable. The design
        /// calculations and sensor locations grids publish selection changes; the sensor and sensor
        /// group grids do not.
        /// </summary>
        private readonly GridViewControl locationsControl = new GridViewControl{ Name = "Locations", ShowToolbar = true, HideUnusedColumns = true };
        private readonly GridViewControl designCalculationsControl = new GridViewControl {Name = "DesignCalculations", ShowToolbar = true, HideUnusedColumns = true, SendSelectionChanged = true};
        private readonly GridViewControl sensorControl = new GridViewControl{ Name = "Sensors", ShowToolbar = true, HideUnusedColumns = true, SendSelectionChanged = false};
        private readonly GridViewControl sensorGroupControl = new GridViewControl{ Name = "SensorGroups", ShowToolbar = true, HideUnusedColumns = true, SendSelectionChanged = false};
        private readonly GridViewControl sensorProfileControl = new GridViewControl{ Name = "SensorLocations", ShowToolbar = true, HideUnusedColumns = true, SendSelectionChanged = true};
        private readonly DesignCalculationPropertyControl designCalculationPropertyControl = new DesignCalculationPropertyControl();
        private readonly LocationPropertyControl locationPropertyControl = new LocationPropertyControl();
        private readonly DamSurfaceLineControl damSurfaceLineControl = new DamSurfaceLineControl(); 
        private readonly DamProjectCalculationSpecificationPropertyControl damProjectCalculationSpecificationPropertyControl = new DamProjectCalculationSpecificationPropertyControl();
        private readonly DikePropertyControl dikePropertyControl = new DikePropertyControl();
                
        /// <summary>
        /// Kept as a field because ConfigureMenu both adds it to the calculation menu and binds it
        /// to ShowCalculationOptions.
        /// </summary>
        private readonly BarButtonItem showCalculationOptionsItem = new BarButtonItem();
        private readonly MapEditor mapControl = new MapEditor(); 
        /// <summary>
        /// Stays true until the first Assign or NewProject. This lets the first NewProject call, at
        /// startup, return empty data without showing the new-project dialog.
        /// </summary>
        private bool initial = true;
        private MainForm mainForm;
        private SpatialEditor spatialEditor;

        private TreeViewControl damNavigator;

        private DamMapEditor mapEditor;

        private DamGeometryEditor geometryEditor;

        private GridViewControl materialsTable;
        /// <summary>
        /// Set in ConfigurePropertyGrid to the dike property control's progress method. Import
        /// calls it directly and ExecuteCalculation hands it to the engine interface, so both
        /// depend on Configure having run first.
        /// </summary>
        private ProgressDelegate progressDelegate;
        /// <summary>
        /// Filled by the new-project dialog in NewProject. Import and ShowImportErrorMessage read
        /// it afterwards.
        /// </summary>
        private DAMNewProjectData damNewProjectData;
        /// <summary>
        /// Design result that was last selected, or that was chosen for the current location.
        /// Assign and ClearResults set it to null, and IsEnabled allows the surface-line export
        /// only while it is set.
        /// </summary>
        private CsvExportData lastDesignResult;
        /// <summary>
        /// Location job from the latest selection event. Assign sets it back to null.
        /// </summary>
        private LocationJob currentLocationJob;
        
        /// <summary>
        /// The core count lives on the main form, and the project data keeps a copy. Before
        /// Configure there is no main form, and the getter returns 1. Otherwise every read also
        /// copies the form's value into the project data, so reading the property has a side
        /// effect.
        /// </summary>
        public int MaxCalculationCores 
        {
            get  
            {
                if (this.mainForm == null)
                {
                    return 1;
                }

                if (this.damProject != null && this.damProject.DamProjectData != null)
                {
                    this.damProject.DamProjectData.MaxCalculationCores = this.mainForm.MaxCalculationCores;
                }

                return this.mainForm.MaxCalculationCores;
            }
            set {
                // The project copy is written only when it differs from the new value. The value
                // is then always passed on to the form, if there is one.
                if (this.damProject != null && this.damProject.DamProjectData != null &&
                    this.damProject.DamProjectData.MaxCalculationCores != value)
                {
                    this.damProject.DamProjectData.MaxCalculationCores = value;
                }
                if (this.mainForm != null)
                {
                    this.mainForm.MaxCalculationCores = value;
                }
            }
        }

        /// <summary>
        /// Selecting the dike job brings the dike job's property tabs into view, and the
        /// calculation specification control is then made visible in the property tree. Its menu
        /// item is enabled only under the ShowCalculationOptions case of IsEnabled.
        /// </summary>
        [Label("Options")]
        public void ShowCalculationOptions()
        {
            DataEventPublisher.SelectionChanged(damProject.DamProjectData.DikeJob);
            FormsSupport.MakeTreeVisible(damProjectCalculationSpecificationPropertyControl);
        }

        /// <summary>
        /// Disposes only the project. The controls built and the event subscriptions made in
        /// Configure are left as they are.
        /// </summary>
        public void Dispose()
        {
            damProject.Dispose();
        }

        /// <summary>
        /// Order matters here. The soil filters must exist before ConfigureTable copies them into
        /// the materials grid. mainForm must be stored before any handler or control registration
        /// uses it. The controls must be built before ConfigureMenu and the event handlers refer to
        /// them.
        /// </summary>
        public void Configure(MainForm mainForm)
        {
            ConfigureSoilUserFilters();

            this.mainForm = mainForm;

            spatialEditor = mainForm.GeometryEditor.SpatialEditor;

            mainForm.UseTemplateDialog = true;
            mainForm.AllowMultiCoreSelection = true;

            // Set through the type name, so this setting is shared by every DamProject.
            DamProject.ProjectWorkingPathLocation = ProjectPathLocation.Sql;

            // The soil lists of the soil layers and soils shown are the project's soils.
            Soil.DomainProvider = damProject;
            SoilLayer.DomainProvider = damProject;

            RegisterFileHandlers();

            RegisterUsedControls();

            SetApplicationIcon();

            ConfigureControls();

            RegisterCalculation();

            ConfigureMenu();

            // Assigning the plugin to panel lets the menu items that ConfigureMenu binds to
            // DamPlugin methods act on this instance.
            panel.Assign(this);

            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;

            // When the UI language changes, the navigator's top node is rewritten with the dike
            // job's name.
            LocalizationManager.CultureChanged +=
                (sender, args) => { UpdateNavigatorTopItem(); };

            mainForm.ReloadManager.ApplyCurrentUiCultureToAll();

            // Multi-core selection was allowed just above, so this normally reads the form's value
            // through the getter, which also copies it into the project data. If multi-core were
            // not allowed, the count would be forced to 1.
            MaxCalculationCores = mainForm.AllowMultiCoreSelection ? MaxCalculationCores : 1;

            mainForm.ProgramSettings.AllowMultiCoreSelection = mainForm.AllowMultiCoreSelection;
        }

        /// <summary>
        /// Any source other than DamProjectData is ignored and all state stays untouched. Otherwise
        /// it resets the per-project selection state and feeds the data to data sources, navigator,
        /// panels, sensor grids, map and background validator. It then shows or hides the
        /// calculation UI according to the project type.
        /// </summary>
        public void Assign(object source)
        {
            var damProjectData = source as DamProjectData;
            if (damProjectData == null)
            {
                return;
            }

            // From here on, NewProject shows the dialog instead of returning empty data.
            initial = false;
            damProjectData.DamProjectCalculationSpecification.VisibleEnabledProvider = this;

            // A fresh context and cleared selections stop jobs or results from the previous
            // project from being reused.
            Context.CurrentContext = new DamContext();
            lastDesignResult = null;
            currentLocationJob = null;

            // The project's data sources become the manager's list, and FromFile is the current
            // source while it listens.
            DataSourceManager.DataSources = damProjectData.DataSources;
            DataSourceManager.Active = true;
            DataSourceManager.CurrentSource = DataSourceSystemType.FromFile;
            DataSourceManager.StartListening();

            damNavigator.Assign(damProjectData);
            projectPanel.Assign(damProjectData);
            var dike = damProjectData.Dike;
            damProjectData.Dike = dike;
            materialPanel.Assign(damProjectData.Dike);
            sensorPanel.Assign(damProjectData);
            sensorControl.Assign(damProjectData.SensorData);
            sensorGroupControl.Assign(damProjectData.SensorData);
            sensorProfileControl.Assign(damProjectData.SensorData);

            calculationSpecificationPanel.Assign(damProjectData.DamProjectCalculationSpecification);
            // currentLocationJob was set to null above, so the location job panel starts without a
            // job until a selection event assigns one.
            locationJobPanel.Assign(currentLocationJob);

            if (damProjectData.SensorData != null)
            {
              // This is a static hook, so sensor locations look up groups in this project's sensor
              // data. When the project has no sensor data, the previous hook stays in place.
              SensorLocation.GetGroups = damProjectData.SensorData.GetGroups;
            }
              
            locationJobSymbol.DamProjectData = damProjectData;

            damProject.DamProjectData = damProjectData;

            mapEditor.Project = damProjectData;

            // Publishing the log list makes its views reload, for example to show warnings
            // gathered while the project was opened.
            DataEventPublisher.DataListModified(LogManager.Messages);

            RealTimeBackgroundValidator.Instance.Register(new object[] { damProjectData});
            lastDesignResult = null;

            // First throws InvalidOperationException when no item has the given name, so the main
            // form must contain these three items.
            var dmItemLink = mainForm.ViewMenu.ItemLinks.First(bi => bi.Item.Name.Equals("ImageMenu"));
            var runItemLink = mainForm.ToolBar.ItemLinks.First(bi => bi.Item.Name.Equals("RunBarButton"));
            var abortItemLink = mainForm.ToolBar.ItemLinks.First(bi => bi.Item.Name.Equals("AbortBarButton"));


            // Model chain projects hide the image dock panel, the calculation menu, the run and
            // abort buttons and the run column. Design calculation projects show them again. Any
            // other project type leaves visibility as it was.
            if (damProjectData.DamProjectType == DamProjectType.ModelChain)
            {
                dmItemLink.Item.Visibility = BarItemVisibility.Never;
                var dockPanelContainer = mainForm.DynamicImageControl.Parent.Parent as DockPanel;
                dockPanelContainer.Visibility = DockVisibility.Hidden;
                mainForm.CalculationMenu.Visibility = BarItemVisibility.Never;
                runItemLink.Visible = false;
                abortItemLink.Visible = false;
                damProjectData.RunColumnVisible = false;
                if (damProjectData.SensorData != null)
                {
                    damProjectData.SensorData.UpdatePickSensorsForGroups();
                }
            }

            if (damProjectData.DamProjectType == DamProjectType.DesignCalculation)
            {
                dmItemLink.Item.Visibility = BarItemVisibility.Always;
                var dockPanelContainer = mainForm.DynamicImageControl.Parent.Parent as DockPanel;
                dockPanelContainer.Visibility = DockVisibility.Visible;
                mainForm.CalculationMenu.Visibility = BarItemVisibility.Always;
                runItemLink.Visible = true;
                abortItemLink.Visible = true;
                damProjectData.RunColumnVisible = true;
                
            }
        }

        /// <summary>
        /// Every property name, including null, falls to the default case and is visible.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                default:
                    return true;
            }
        }

        /// <summary>
        /// Property names are matched through nameof to the plugin's command methods. For example,
        /// a design calculation project with two location jobs and no selected design result gets
        /// false for the export and true for the options. Any name not listed is enabled.
        /// </summary>
        public bool IsEnabled(string property)
        {
            switch (property)
            {
                case nameof(ExecuteSurfacelinesExport):
                    return damProject != null && damProject.DamProjectData != null &&
                           damProject.DamProjectData.DamProjectType == DamProjectType.DesignCalculation &&
                           damProject.DamProjectData.LocationJobs != null && damProject.DamProjectData.LocationJobs.Count > 0 &&
                           this.lastDesignResult != null;
                case nameof(ClearResults):
                    // Clearing results depends only on whether the project has results, whatever
                    // the project type.
                    return damProject != null && damProject.DamProjectData != null && damProject.DamProjectData.HasResults();
                case nameof(ShowCalculationOptions):
                    return damProject != null && damProject.DamProjectData != null &&
                           damProject.DamProjectData.LocationJobs != null &&
                           damProject.DamProjectData.DamProjectType == DamProjectType.DesignCalculation &&
                           damProject.DamProjectData.LocationJobs.Count > 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// The object-specific overloads show and enable every property of every object.
        /// </summary>
        public bool IsVisible(object source, string property)
        {
            return true;
        }

        public bool IsEnabled(object source, string property)
        {
            return true;
        }

        /// <summary>
        /// Only a top node whose inner data object is a DikeJob gets its first column reset to the
        /// job name. An empty tree, or a top node holding another object, is left alone.
        /// </summary>
        private void UpdateNavigatorTopItem()
        {
            var topNode = damNavigator.TreeList.Nodes.FirstNode;
            if (topNode == null)
            {
                return;
            }

            var damJob = TreeViewControl.GetInnerDataObject(topNode.Tag) as DikeJob;
            if (damJob != null)
            {
                topNode.SetValue(0, damJob.Name);
            }
        }

        /// <summary>
        /// Any failure while loading or applying the embedded icon is swallowed, so the form keeps
        /// whatever icon it already had.
        /// </summary>
        private void SetApplicationIcon()
        {
            try
            {
                var icon = new Icon(typeof (DamPlugin).Assembly.GetManifestResourceStream("Quarovan.Dam.Forms.Resources.DAM_icon.ico"));
                mainForm.UseIcon(icon);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Turns on the host's standard panes and adds the map control as one more.
        /// ConfigureMapEditor later wraps this same control in the DAM map editor.
        /// </summary>
        private void RegisterUsedControls()
        {
            mainForm.UseNavigation();
            mainForm.UseSpatialEditor();
            mainForm.UseProperties();
            mainForm.UseOutput();
            mainForm.UseImage();
            mainForm.UseTables();
            mainForm.UseValidation();

            //mapEditor
            mainForm.AddControl(mapControl);
        }

        /// <summary>
        /// Builds the editors, the navigator, the property tabs and the tables that Assign later
        /// fills. Each result is stored in a field that other methods use.
        /// </summary>
        private void ConfigureControls()
        {
            ConfigureMapEditor();

            geometryEditor = new DamGeometryEditor(mainForm.GeometryEditor);

            ConfigureNavigation();

            ConfigurePropertyGrid();

            ConfigureTable();

            ConfigureSoilMechanisms();
        }

        /// <summary>
        /// The DAM map editor draws onto the shared locationJobSymbol, so the map follows the
        /// values that SelectDesignResult writes into it.
        /// </summary>
        private void ConfigureMapEditor()
        {
            mapEditor = new DamMapEditor(mapControl, locationJobSymbol);

            // Set the MapEditor properties
            mapControl.EnableSelectButton = true;
            mapControl.EnableZoomToData = true;
            mapControl.EnableZoomToSelection = true;
            mapControl.EnableZoomRectangle = true;
        }

        private void RegisterCalculation()
        {
            // Registers ExecuteCalculation under the name DAM, so the host's calculation manager
            // runs it when a calculation is started.
            CalculationManager.Instance.Register("DAM", ExecuteCalculation);
        }

        private void RegisterFileHandlers()
        {
            // Open and save both use the damx extension. Saving goes straight to the project's own
            // save method.
            mainForm.RegisterNewFileHandler(NewProject);
            mainForm.RegisterOpenFileHandler("damx", "DAMX Files (*.damx)|*.damx", OpenProject);
            mainForm.RegisterSaveFileHandler("damx", "DAMX Files (*.damx)|*.damx", damProject.SaveXMLProject);
        }

        /// <summary>
        /// Returns whatever OpenXMLProject produced. If opening left any messages in the log, the
        /// user is warned once with a translated text, but the opened project is still returned.
        /// </summary>
        private object OpenProject(string fileName)
        {
            var damProject = this.damProject.OpenXMLProject(fileName);
            if (LogManager.Messages.Count > 0)
            {
                var result = LocalizationManager.GetTranslatedText(this, "OpenProjectWarnings");
                LocalizedMessageBox.ShowTranslatedText(mainForm, result);
            }
            return damProject;
        }

        /// <summary>
        /// Registers property tabs by the type of the selected object. DamSoil gets a control that
        /// is built lazily. LocationJob maps to four tabs (location, scenarios, surface line and
        /// design calculation), so selecting a job shows all four. DamProjectData maps to the dike
        /// and calculation specification controls.
        /// </summary>
        private void ConfigurePropertyGrid()
        {
            var dynamicPropertyControl = mainForm.DynamicPropertyControl;

            // Existing registrations for DamSoil are cleared first, so this plugin's delayed
            // control replaces them instead of adding a second one.
            dynamicPropertyControl.ClearRegistrationsForType(typeof (DamSoil));
            dynamicPropertyControl.BuildDelayedPropertyControlForTypes(() => PropertyControlFactory<DamSoil>.GetPropertyControl(), typeof (DamSoil));

            dynamicPropertyControl.BuildPropertyControlTabForTypes(locationPropertyControl, typeof (Location), typeof(LocationJob));
            dynamicPropertyControl.BuildPropertyControlTabForTypes(new LocationScenariosControl(), typeof(Location), typeof(LocationJob));
            dynamicPropertyControl.BuildPropertyControlTabForTypes(damSurfaceLineControl, typeof(SurfaceLine2), typeof (CharacteristicPoint), typeof(LocationJob));
            // The progress callback is taken from the dike property control, so progress from both
            // import and calculation is shown there.
            progressDelegate = dikePropertyControl.DoProgress;
            dynamicPropertyControl.BuildPropertyControlTabForTypes(dikePropertyControl, typeof (Dike), typeof (DikeJob), typeof (DamProjectData));
            dynamicPropertyControl.BuildPropertyControlTabForTypes(damProjectCalculationSpecificationPropertyControl, typeof (DamProjectData));
            dynamicPropertyControl.BuildPropertyControlTabForTypes(designCalculationPropertyControl, typeof (CsvExportData), typeof(LocationJob));

        }

        /// <summary>
        /// The materials grid takes the soil filters set in ConfigureSoilUserFilters, so that
        /// method must run first. Each grid is registered with the host and bound to a list on its
        /// panel's source. The bindings with BindingType.Visible tie the visibility of the grid's
        /// container to the same property.
        /// </summary>
        private void ConfigureTable()
        {
            materialsTable = new GridViewControl {Name = "MaterialsGridViewControl", CurrentContext = Context.CurrentContext, AllowedUserColumnFilters = Soil.AllowedUserColumnFilters, AllowInserts = true, HideUnusedColumns = true, AllowUserColumnFilterEdit = true};
            
            mainForm.RegisterTableControl(typeof (DamSoil), materialsTable, "Materials");

            materialPanel.Bind(materialsTable, typeof (Dike), "DamSoils");
            materialPanel.Bind(materialsTable.Parent, typeof (Dike), "DamSoils", BindingType.Visible);

            mainForm.DynamicTableControl.RegisterTable(typeof (Location), locationsControl, "Locations");
            projectPanel.Bind<DamProjectData>(locationsControl, p => p.Locations);

            mainForm.DynamicTableControl.RegisterTable(typeof(CsvExportData), designCalculationsControl, "Design calculations");
            projectPanel.Bind<DamProjectData>(designCalculationsControl, p => p.DesignCalculations);
            projectPanel.Bind<DamProjectData>(designCalculationsControl.Parent, p => p.DesignCalculations);

            // Sensors
            mainForm.DynamicTableControl.RegisterTable(typeof(Sensor), sensorControl, "Sensor Configuration");
            // The sensor grids take their rows from lists of the SensorData they receive in
            // Assign. The sensor panel makes them read-only and sets their containers' visibility
            // from the project's SensorData.
            sensorControl.Bind<SensorData>(sensorControl, p => p.Sensors);
            sensorPanel.Bind<DamProjectData>(sensorControl, p => p.SensorData, BindingType.ReadOnly);
            sensorPanel.Bind<DamProjectData>(sensorControl.Parent, p => p.SensorData, BindingType.Visible);

            mainForm.DynamicTableControl.RegisterTable(typeof(Group), sensorGroupControl, "Sensor Group Configuration");
            sensorGroupControl.Bind<SensorData>(sensorGroupControl, p => p.SensorGroups);
            sensorPanel.Bind<DamProjectData>(sensorGroupControl, p => p.SensorData, BindingType.ReadOnly);
            sensorPanel.Bind<DamProjectData>(sensorGroupControl.Parent, p => p.SensorData, BindingType.Visible);

            mainForm.DynamicTableControl.RegisterTable(typeof(SensorLocation), sensorProfileControl, "Sensor Location Data");
            sensorProfileControl.Bind<SensorData>(sensorProfileControl, p => p.SensorLocations);
            sensorPanel.Bind<DamProjectData>(sensorProfileControl, p => p.SensorData, BindingType.ReadOnly);
            sensorPanel.Bind<DamProjectData>(sensorProfileControl.Parent, p => p.SensorData, BindingType.Visible);

        }

        /// <summary>
        /// Limits the soil column filters a user may choose to the two listed. ConfigureTable
        /// passes this static array on to the materials grid.
        /// </summary>
        private void ConfigureSoilUserFilters()
        {
            //Setting the static variables in the Soil class
             Soil.AllowedUserColumnFilters = new []
            {
                UserColumnFilters.ShansepVariables, 
                UserColumnFilters.StabilizingPressureVariables
            };
        }

        /// <summary>
        /// Soil properties and characteristic points are those of the DAM mechanism.
        /// </summary>
        private void ConfigureSoilMechanisms()
        {
            Quarovan.Geotechnics.Mechanisms.MechanismSupport.Mechanisms = new[] { Quarovan.Geotechnics.Mechanisms.Mechanism.DAM };
        }

        /// <summary>
        /// Adds clear results and options to the calculation menu, two combo boxes to the toolbar,
        /// and export and manual items, and removes the license button. Commands are bound through
        /// panel to plugin methods. The first combo box edits the project type through
        /// projectPanel; the second edits the static SelectedAnalysisType through
        /// calculationSpecificationPanel.
        /// </summary>
        private void ConfigureMenu()
        {
            var clearResultsSubMenuItem = new BarButtonItem
            {
                Caption = "Clear Results",
                Name = "ClearResultsMenuItem"
            };

            mainForm.CalculationMenu.AddItem(clearResultsSubMenuItem);
            mainForm.CalculationMenu.AddItem(showCalculationOptionsItem);

            // DisableTextEditor means both combo boxes accept only choices from their lists, never
            // typed text.
            var repositoryItemCBox =
                new RepositoryItemComboBox {TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor };

            var barEditItemCBox = new BarEditItem {Width = 100, Edit = repositoryItemCBox, PaintStyle = BarItemPaintStyle.CaptionInMenu};

            var repositoryItemCBox2 =
                new RepositoryItemComboBox {TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor};

            var barEditItemCBox2 = new BarEditItem { Width = 130, Edit = repositoryItemCBox2, PaintStyle = BarItemPaintStyle.CaptionInMenu};

            mainForm.ToolBar.AddItems(new BarItem[] { barEditItemCBox, barEditItemCBox2 });

            var exportSurfaceLinesMenuItem = new BarButtonItem
            {
                Caption = "Surfacelines",
                Hint = "Export surfacelines's to CSV files",
                Name = "exportSurfaceLineBarItem"
            };

            mainForm.ExportMenu.AddItem(exportSurfaceLinesMenuItem);

            mainForm.ExportMenu.Enabled = true;

            var manualItem = new BarButtonItem
            {
                Caption = "Manual",
                Name = "manualItem"
            };

            // The manual item is inserted at the position of the About item, found by name. First
            // throws if the help menu has no such item, and the same holds for the license button
            // below.
            BarItemLink helpAboutItem = mainForm.HelpMenu.ItemLinks.First(bi => bi.Item.Name.Equals("HelpAboutItem"));
            mainForm.HelpMenu.InsertItem(helpAboutItem, manualItem);

            //Remove Licence buttons in Tools menu
            BarItemLink il = mainForm.ToolsMenu.ItemLinks.First(bi => bi.Item.Name.Equals("LicenseBarButton"));
            mainForm.ToolsMenu.ItemLinks.Remove(il);

            panel.Bind<DamPlugin>(exportSurfaceLinesMenuItem, x => x.ExecuteSurfacelinesExport());
            panel.Bind<DamPlugin>(clearResultsSubMenuItem, x => x.ClearResults());
            panel.Bind<DamPlugin>(showCalculationOptionsItem, dp => dp.ShowCalculationOptions());
            panel.Bind<DamPlugin>(manualItem, dp => GetUserManual());

            projectPanel.Bind<DamProjectData>(barEditItemCBox, x => x.DamProjectType, BindingType.Edit);
            calculationSpecificationPanel.Bind<DamProjectCalculationSpecification>(barEditItemCBox2, x => DamProjectCalculationSpecification.SelectedAnalysisType, BindingType.Edit);
        }

        /// <summary>
        /// Opens the manual through the shell using a relative path, so the path resolves against
        /// the process's working directory and the file opens in the program associated with PDF
        /// files. A Win32Exception shows its message only for the one error code tested; other
        /// Win32 errors end quietly. Any other exception is shown.
        /// </summary>
        private static void GetUserManual()
        {
            try
            {
                using (var process = new Process())
                {
                    process.StartInfo.FileName = "Manual\\DAM UI - User manual.pdf";
                    process.StartInfo.UseShellExecute = true;
                    process.Start();
                }
            }
            catch (Win32Exception exception)
            {
                if (exception.ErrorCode == -2147467259)
                {
                    MessageBox.Show(exception.Message);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// The folder dialog starts in the project file's folder, or in My Documents when that
        /// folder comes back null or empty. Cancelling the dialog exports nothing.
        /// </summary>
        [Label("Surfacelines")]
        private void ExecuteSurfacelinesExport()
        {
            var f = new FolderBrowserDialog();
            // Set the folder path.
            f.SelectedPath = Path.GetDirectoryName(damProject.ProjectFileName);
            // Select your directory when the dialog opens.
            if (string.IsNullOrEmpty(f.SelectedPath))
                f.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            if (f.ShowDialog() == DialogResult.OK)
            {
                ExportRedesignedSurfacelines(f.SelectedPath);
            }
        }


        /// <summary>
        /// Runs under the host's calculation manager. It checks the licence, clears the log and
        /// results, converts the project data into engine input, validates it, runs the engine and
        /// merges the output back. It then saves the project and the log, whether the run succeeded
        /// or failed, and updates the controls.
        /// </summary>
        [Label("Run")]
        private void ExecuteCalculation()
        {
            if (DamLicense.DamLicenseType == DamLicenseType.None)
            {
                LocalizedMessageBox.ShowError(this, "NoLicenseGranted");
                return;
            }

            // The clearing runs without publishing events, so views are not refreshed item by
            // item. The selection of the dike is instead sent explicitly through the main form.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                mainForm.Invoke(new TaskDelegate(DataEventPublisher.SelectionChanged), damProject.DamProjectData.Dike);
                LogManager.Clear();
                damProject.DamProjectData.ClearResults();
            });

            var start = DateTime.Now;
            // Copies the form's core count into the project data before the engine input is built
            // from that data.
            damProject.DamProjectData.MaxCalculationCores = MaxCalculationCores;
            TimeSpan ts;
            var result = LocalizationManager.GetTranslatedText(this, "CalculationFinished");
            var extraSpace = Environment.NewLine + Environment.NewLine;
            string time;
            try
            {
                Input localInput = null;
                // The input is built with events suppressed, so the conversion publishes no
                // changes.
                DataEventPublisher.InvokeWithoutPublishingEvents(() => localInput = FillXmlInputFromDamUi.CreateInput(damProject.DamProjectData));
                var damEngineInterface = new EngineInterface(localInput);
                damEngineInterface.ProgressDelegate = progressDelegate;
                // An empty string from Validate means there is nothing to report. Otherwise the
                // string is parsed as engine output XML, and both its validation messages and its
                // calculation messages are copied into the log.
                var validationResult = damEngineInterface.Validate();
                if (!string.IsNullOrEmpty(validationResult))
                {
                    var valOutput = DamXmlSerialization.LoadOutputFromXmlString(validationResult);
                    foreach (var message in valOutput.ValidationResults)
                    {
                        LogManager.Add(new LogMessage(ConversionHelper.ConvertToMessageType(message.MessageType), typeof (EngineInterface), message.Message1));
                    }
                    foreach (var message in valOutput.Results.CalculationMessages)
                    {
                        LogManager.Add(new LogMessage(ConversionHelper.ConvertToMessageType(message.MessageType), typeof (EngineInterface), message.Message1));
                    }

                    // The log was cleared at the start, so only errors from this run can stop it
                    // here; warnings alone let it continue. The exception thrown here is caught
                    // below and reported as a failed calculation.
                    if (LogManager.Messages.Any(m => m.MessageType == LogMessageType.Error))
                        throw new Exception(LocalizationManager.GetTranslatedText(this, "ValidationErrorsOccurred"));
                }

                // When the form does not allow multi-core, a core count above 1 in the engine's
                // project data raises a ValidationException. The same catch block handles it.
                if (!this.mainForm.AllowMultiCoreSelection)
                {
                    ThrowHelper.ThrowWhenConditionIsTrue<ValidationException>(LocalizationManager.GetTranslatedText(this, "MultiCoreNotSupported"),
                        () => damEngineInterface.DamProjectData.MaxCalculationCores > 1);
                }

                // Run returns the output as an XML string, which is parsed and merged into the
                // project's results.
                var damOutput = DamXmlSerialization.LoadOutputFromXmlString(damEngineInterface.Run());
                FillDamUiFromXmlOutput.AddOutputToDamProjectData(damProject.DamProjectData, damOutput);

                ts = DateTime.Now - start;
                // Elapsed time is shown as days.hours:minutes:seconds. For example, 1 hour 2
                // minutes 3 seconds is shown as 00.01:02:03.
                time = String.Format(LocalizationManager.GetTranslatedText(this, "CalculationTime"), ts.ToString(@"dd\.hh\:mm\:ss"));
                LocalizedMessageBox.ShowTranslatedText(mainForm, result + extraSpace + time);
            }
            catch (Exception exception)
            {
                // On failure the exception message is logged as a fatal error. The user sees the
                // failure text, the elapsed time and the exception message.
                ts = DateTime.Now - start;
                time = String.Format(LocalizationManager.GetTranslatedText(this, "CalculationTime"), ts.ToString(@"dd\.hh\:mm\:ss"));
                LogManager.Add(new LogMessage(LogMessageType.FatalError, typeof (EngineInterface), string.Format("{0}", exception.Message)));
                result = LocalizationManager.GetTranslatedText(this, "CalculationFailed");
                LocalizedMessageBox.ShowTranslatedText(mainForm, result + extraSpace + time + extraSpace + exception.Message);
            }

            // These steps run after success and after failure alike, so the project and its
            // calculation log are saved after every run that passed the licence check.
            damProject.SaveXMLProject(damProject.ProjectFileName, damProject);
            damProject.SaveCalculationLogToTextFile(damProject.DamProjectData.CalculationMessages, damProject.ProjectFileName);

            SetProperControlsAfterCalculation();

            DataEventPublisher.DataListModified(damProject.DamProjectData.DesignCalculations);
        }

        /// <summary>
        /// Engine calculation messages are appended to the log, and the log views are refreshed.
        /// Design calculation projects then also get their first design result selected.
        /// </summary>
        private void SetProperControlsAfterCalculation()
        {
            if (damProject.DamProjectData.CalculationMessages != null && damProject.DamProjectData.CalculationMessages.Count > 0)
            {
                LogManager.Messages.AddRange(damProject.DamProjectData.CalculationMessages);
                mainForm.Invoke(new PublisherDelegate(DataEventPublisher.DataListModified), LogManager.Messages, null);
            }
            if (damProject.DamProjectData.DamProjectType == DamProjectType.DesignCalculation)
            {
                SetProperControlsAfterDesignCalculation();
            }
        }

        /// <summary>
        /// Finds the first location job that has design results and selects its first result in the
        /// design calculations table. If there is no such job or result, nothing changes. Errors
        /// raised by the selection are swallowed.
        /// </summary>
        private void SetProperControlsAfterDesignCalculation()
        {
            var firstJobWithDesignResult = damProject.DamProjectData.GetFirstLocationJobWithDesignResults();
            if (firstJobWithDesignResult != null)
            {
                var firstDesignResult = firstJobWithDesignResult.GetFirstDesignResult();
                if (firstDesignResult != null)
                {
                    mainForm.SetAsActiveTable(designCalculationsControl);

                    try
                    {
                        mainForm.Invoke(new TaskDelegate(DataEventPublisher.SelectionChanged), firstDesignResult);
                    }
                    catch (Exception ) {}
                }
            }
        }

        /// <summary>
        /// Asks for confirmation first; clearing happens only on Yes while project data is loaded.
        /// Whatever happens in DeleteResults, the finally block reruns Assign through
        /// UpdateForDamApplicationType and resets the selections, so the UI matches the data even
        /// after an error.
        /// </summary>
        [Label("Clear Results")]
        private void ClearResults()
        {
            if (LocalizedMessageBox.Show(this, "ClearResultsQuestion", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes &&
                damProject != null && damProject.DamProjectData != null)
            {
                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    try
                    {
                        damProject.DeleteResults();

                        lastDesignResult = null;

                    }
                    catch (Exception exception)
                    {
                        // The error is shown through the main form. The finally block still runs
                        // afterwards.
                        mainForm.Invoke(new ExceptionDelegate(ShowErrorMessageBox), exception);
                    }
                    finally
                    {
                        UpdateForDamApplicationType();

                        SetProperControlsAfterClearResults();
                    }
                });
            }
        }

        /// <summary>
        /// Refreshes the log, selects the first location job and then the dike's first location,
        /// and finally switches to the map tab and the locations table. FirstOrDefault returns null
        /// for an empty list, and null is then what gets selected.
        /// </summary>
        private void SetProperControlsAfterClearResults()
        {
            mainForm.Invoke(new PublisherDelegate(DataEventPublisher.DataListModified), LogManager.Messages, null);
            mainForm.Invoke(new TaskDelegate(DataEventPublisher.SelectionChanged), damProject.DamProjectData.LocationJobs.FirstOrDefault());
            mainForm.Invoke(new PublisherDelegate(DataEventPublisher.DataListModified), damProject.DamProjectData.LocationJobs, null);
            mainForm.Invoke(new TaskDelegate(DataEventPublisher.SelectionChanged), damProject.DamProjectData.Dike.Locations.FirstOrDefault());

            if (damProject.DamProjectData.DamProjectType == DamProjectType.DesignCalculation)
            {
                SetProperControlsAfterClearDesignResults();
            }

            mainForm.SetAsActiveTabOnMainPanel(this.mapControl);
            mainForm.SetAsActiveTable(locationsControl);
        }

        /// <summary>
        /// Publishes a change on the first location job, or on null when there are no jobs.
        /// </summary>
        private void SetProperControlsAfterClearDesignResults()
        {
            mainForm.Invoke(new PublisherDelegate(DataEventPublisher.AfterChange), damProject.DamProjectData.LocationJobs.FirstOrDefault(), null);
        }

        /// <summary>
        /// The navigator shows the project's DikeJob. Its second column's visibility follows
        /// RunColumnVisible, which Assign sets according to the project type.
        /// </summary>
        private void ConfigureNavigation()
        {
            damNavigator = new DikeTreeView();
            mainForm.NavigatorControl.RegisterResource(typeof (Dike), damNavigator, "Dike");

            projectPanel.Bind(damNavigator, typeof(DamProjectData), "DikeJob");
            projectPanel.Bind(damNavigator.TreeList.Columns[1], typeof(DamProjectData), "RunColumnVisible",BindingType.Visible);
        }

        /// <summary>
        /// Branches are tested in order, and only the first match runs. Changes on objects the
        /// plugin owns are turned into follow-up events. For example, a DamProjectType change on
        /// the project data republishes the dike and refreshes the locations list.
        /// </summary>
        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (sender is CsvExportData)
            {
                var exportData = (CsvExportData) sender;
                // A design result that reports a changed ExceptionMessage has that message shown
                // as an error.
                if (e.Property != null && e.Property.Equals("ExceptionMessage"))
                {
                    var message = exportData.ExceptionMessage;
                    LocalizedMessageBox.ShowError(this, message);
                }
            }
            else if (sender == locationJobSymbol)
            {
                // A scenario type change on the map symbol is republished as a change of the
                // plugin itself.
                if (e.Property != null && e.Property.Equals("CurrentScenarioType"))
                {
                    DataEventPublisher.AfterChange(this);
                }
            }
            else if (sender == damProject.DamProjectData)
            {
                if (e.Property != null && e.Property.Equals("DamProjectType") && damProject.DamProjectData.Dike != null)
                {
                    DataEventPublisher.AfterChange(damProject.DamProjectData.Dike);
                    DataEventPublisher.DataListModified(damProject.DamProjectData.Locations);
                }
            }
            else if (sender == currentLocationJob)
            {
                // currentLocationJob may be null, and then so is the sender that matched it. A
                // null sender is not republished.
                if (sender != null)
                {
                    DataEventPublisher.AfterChange(this, "CurrentLocationJob");
                }
            }
            else if (sender == materialsTable && e.Property.Equals("SelectedFilter"))
            {
                // A filter chosen in the materials grid is stored on the DAM context. The object
                // selected in the property control is then republished.
                var context = Context.CurrentContext as DamContext;
                if (context != null)
                {
                    context.SoilUserFilter = GetSoilUserFilterFromMaterialTable();
                    UpdatePropertyControl();
                }
            }
          
        }

        private void UpdatePropertyControl()
        {
            if (mainForm.DynamicPropertyControl != null && mainForm.DynamicPropertyControl.SelectedObject != null)
            {
                DataEventPublisher.AfterChange(mainForm.DynamicPropertyControl.SelectedObject);
            }
        }

        /// <summary>
        /// Reads the selected filter's display text as the name of a UserColumnFilters member. For
        /// example, the text ShansepVariables gives that member. Text that names no member makes
        /// Enum.Parse throw ArgumentException, and the result is null.
        /// </summary>
        private UserColumnFilters? GetSoilUserFilterFromMaterialTable()
        {
            var userFilterDisplayText = ((ComboBoxDisplayItem)materialsTable.SelectedFilter).Text;

            UserColumnFilters? returnValue;

            try
            {
                returnValue = (UserColumnFilters)Enum.Parse(typeof(UserColumnFilters), userFilterDisplayText);
            }
            catch (ArgumentException)
            {
                returnValue = null;
            }
            return returnValue;
        }

        /// <summary>
        /// The job argument is not used. Selecting the project data brings up the project-level
        /// property tabs.
        /// </summary>
        private void SelectDikeJob(DikeJob job)
        {
            DataEventPublisher.SelectionChanged(damProject.DamProjectData);
        }

        /// <summary>
        /// Selects the job's location with reaction None, which
        /// DataEventPublisher_OnSelectionChanged ignores, so this does not loop back through
        /// SelectLocation. For design calculations, the previous design result is kept only if it
        /// belongs to this job's location.
        /// </summary>
        private void SelectLocationJob(LocationJob locationJob)
        {
            var location = locationJob.Location;
            DataEventPublisher.SelectionChanged(location, PropertyEditorReactionType.None);
            if (damProject.DamProjectData.DamProjectType == DamProjectType.DesignCalculation)
            {
                var locationOfLastSelectedDesignResult = location;
                if (lastDesignResult != null)
                {
                    locationOfLastSelectedDesignResult = damProject.DamProjectData.Locations.Find(
                        x => x.Name == lastDesignResult.LocationName);
                }
                // Example: the last result belongs to location A, and a job for B is now selected.
                // The location found for A differs from B, so the first design result of B's job
                // replaces it; if B's job has no results, lastDesignResult becomes null.
                if (lastDesignResult == null || locationOfLastSelectedDesignResult != location)
                {
                    lastDesignResult = locationJob.GetFirstDesignResult();
                    // Without results nothing is selected, so the property panel keeps the location.
                    if (lastDesignResult != null)
                    {
                        DataEventPublisher.SelectionChanged(lastDesignResult, PropertyEditorReactionType.None);
                    }
                }
            }
            // lastDesignResult, which IsEnabled reads for the export, may have changed here. A
            // change of the plugin itself is published afterwards.
            DataEventPublisher.AfterChange(this);
        }

        /// <summary>
        /// Several jobs can share a location. Only the first in list order whose Location equals
        /// the given one under == is returned, or null if there is none.
        /// </summary>
        private LocationJob FirstMatchingLocationJob(Location location)
        {
            return damProject.DamProjectData.LocationJobs.FirstOrDefault(job => job.Location == location);
        }

        private void SelectFirstMatchingLocationJobIfAny(Location location)
        {
            var job = FirstMatchingLocationJob(location);
            if (job != null)
            {
                DataEventPublisher.SelectionChanged(job);
            }
        }

        /// <summary>
        /// A selected location is shown through its first job. If no job uses the location, nothing
        /// more happens here.
        /// </summary>
        private void SelectLocation(Location location)
        {
            SelectFirstMatchingLocationJobIfAny(location);
        }

        /// <summary>
        /// Stores the result and points the map symbol at its profile, scenario and stability
        /// model. The location is looked up by name. Selecting its first job re-enters the
        /// selection handler, where SelectLocationJob keeps this result because the result's
        /// location matches the job's.
        /// </summary>
        private void SelectDesignResult(CsvExportData result)
        {
            lastDesignResult = result;
            locationJobSymbol.CurrentProfileName = result.ProfileName;
            locationJobSymbol.CurrentScenarioName = result.ScenarioName;
            locationJobSymbol.CurrentCalculation = result.StabilityModel.ToString();
            var location = damProject.DamProjectData.Locations.Find(x => x.Name == lastDesignResult.LocationName);
            if (location != null)
            {
                SelectFirstMatchingLocationJobIfAny(location);
            }
            DataEventPublisher.AfterChange(this);
        }

        /// <summary>
        /// Events sent with reaction None are ignored; this is how the plugin's own follow-up
        /// selections avoid recursion. Type checks run in order. A sensor location is handled as
        /// the location it refers to.
        /// </summary>
        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            if (((SelectionEventArgs) e).PropertyEditorReactionType == PropertyEditorReactionType.None)
            {
                return;
            }
            if (sender is DikeJob)
            {
                SelectDikeJob((DikeJob) sender);
            }
            else if (sender is LocationJob)
            {
                // The job is stored before SelectLocationJob runs and before the panel is
                // assigned. It is then announced as a CurrentLocationJob change of the plugin.
                currentLocationJob = (LocationJob) sender;
                SelectLocationJob(currentLocationJob);
                locationJobPanel.Assign(currentLocationJob);
                DataEventPublisher.AfterChange(this, "CurrentLocationJob");
            }
            else if (sender is Location)
            {
                SelectLocation((Location) sender);
            }
            else if (sender is SensorLocation)
            {
                var sensorLocation = (SensorLocation) sender;
                SelectLocation(sensorLocation.Location);
            }
            else if (sender is CsvExportData)
            {
                SelectDesignResult((CsvExportData) sender);
            }
        }

        /// <summary>
        /// A null or empty path, or a path to a file that does not exist, clears the picture.
        /// Otherwise the image is loaded from the file.
        /// </summary>
        private void ShowImage(string file)
        {
            if (!String.IsNullOrEmpty(file))
            {
                mainForm.DynamicImageControl.ZoomablePictureBox.Image = File.Exists(file) ? Image.FromFile(file) : null;
            }
            else
            {
                mainForm.DynamicImageControl.ZoomablePictureBox.Image = null;
            }
        }

        /// <summary>
        /// Rerunning Assign on the current data refreshes every panel and every visibility setting
        /// that depends on the project type.
        /// </summary>
        private void UpdateForDamApplicationType()
        {
            Assign(damProject.DamProjectData);
        }

        /// <summary>
        /// The first call, at startup, returns bare DamProjectData. Later calls show the dialog,
        /// preset to a design calculation and the current data source file. On OK the project is
        /// cleared and filled by Import through the calculation manager. After either OK or Cancel,
        /// the DamProject wrapper is returned, not its data.
        /// </summary>
        private object NewProject()
        {
            if (initial)
            {
                initial = false;
                return new DamProjectData();
            }
            damNewProjectData = new DAMNewProjectData
                                   {
                                       DamProjectType = DamProjectType.DesignCalculation,
                                       DamDataSourceFileName = damProject.DamProjectData.DamDataSourceFileName
                                   };

            var damNewProjectDialog = new DamNewProjectDialog {DamNewProjectData = damNewProjectData}; 
            damNewProjectDialog.Visible=false;
            if (damNewProjectDialog.ShowDialog() == DialogResult.OK)
            {

                damProject.ClearProject();
                damProject.ProjectFileName = damNewProjectDialog.DamNewProjectData.DamProjectFileName;
                damProject.DamProjectData.DataSourceEsriProjection = damNewProjectDialog.DamNewProjectData.DataSourceEsriProjection;
                // Import reads damNewProjectData, which was set above before the dialog opened.
                // The field must keep these values until Import has finished.
                CalculationManager.Instance.RunCalculation(Import);
                mainForm.FileName = damProject.ProjectFileName;
                mainForm.SetMainWindowCaption(damProject.ProjectFileName);

            }
            return damProject;
        }

        /// <summary>
        /// Needs damNewProjectData from NewProject and progressDelegate from Configure. Calls that
        /// touch the UI go through mainForm.Invoke. Progress is reported as 0 at the start and as
        /// 1.0 once the project has been saved.
        /// </summary>
        private void Import()
        {
            // All that the import changes is published on this thread's own publisher, from the
            // first change on, so the main window's undo history (on the UI thread) records none
            // of it.
            DataEventPublisher.ThreadPublisher = new ThreadPublisher();
            LogManager.Clear();
            damProject.DamProjectData.Dike = new Dike();
            mainForm.Invoke(new TaskDelegate(DataEventPublisher.SelectionChanged), damProject.DamProjectData.Dike);
            progressDelegate(0);

            Application.UseWaitCursor = true;
            try
            {
                LogManager.Clear();

                var damProjectType = this.damNewProjectData.DamProjectType;
                var dataSourceFileName = this.damNewProjectData.DamDataSourceFileName;
                var dataSourceContainer = DataSourceContainer.Deserialize(dataSourceFileName);
                var path = Path.GetDirectoryName(dataSourceFileName);
                // A projection stored in the data source file wins. The dialog's value is used
                // only when the file has none.
                dataSourceContainer.DataSourceEsriProjection = dataSourceContainer.DataSourceEsriProjection ?? this.damNewProjectData.DataSourceEsriProjection;
                DataSourceManager.DataSources = damProject.DamProjectData.DataSources;
                DataSourceManager.StartListening();
                damProject.Import(path, dataSourceContainer, this.damNewProjectData.DamProjectType, progressDelegate);
                // The project type and data source file name are set after the import, so they end
                // up as chosen in the dialog whatever the import left in place.
                damProject.DamProjectData.DamProjectType = damProjectType;
                damProject.DamProjectData.DamDataSourceFileName = dataSourceFileName;
                if (dataSourceContainer.MapSoilProfile2D != null)
                {
                    damProject.AssignGeometry2DMapnameIfNotAssigned(Path.Combine(path, dataSourceContainer.MapSoilProfile2D));
                }
                // Apply relative input
                if (dataSourceContainer.IsImportAsRelativeProfiles)
                {
                    // Relative profiles are turned into absolute ones, using the characteristic
                    // point reference from the data source file.
                    DikePostProcessRelativeProfiles.CreateAbsoluteProfiles(damProject.DamProjectData.Dike, dataSourceContainer.SoilProfileCharacteristicPointReference);
                }

                damProject.DamProjectData.DataSources = DataSourceManager.DataSources;

                //Get the sensor data (if it exists)
                if (damNewProjectData.DamProjectType == DamProjectType.ModelChain )
                {
                    var dike = damProject.DamProjectData.Dike;
                    // Sensor data is read only for model chain projects, and only when the
                    // configured file exists. Messages from the Excel import go into the project's
                    // calculation messages.
                    var sensorDataFilename = Path.GetFullPath(damNewProjectData.SensorConfigurationFileName);
                    if (File.Exists(sensorDataFilename))
                    {
                        SensorImportFromExcelSheet.ReadSensorDataFromExcel(sensorDataFilename, dike, damProject.DamProjectData.CalculationMessages);
                        damProject.DamProjectData.FillOverallSensorData();
                    }
                }
                // after succesful import, save the data
                damProject.SaveXMLProject(damProject.ProjectFileName, damProject);
                damProject.SaveCalculationLogToTextFile(damProject.DamProjectData.CalculationMessages, damProject.ProjectFileName);

                progressDelegate(1.0);
                // Assign is rerun and the first job selected only after the save, so the UI shows
                // the state that was saved.
                mainForm.Invoke(new EmptyDelegate(UpdateForDamApplicationType));
                mainForm.Invoke(new TaskDelegate(DataEventPublisher.SelectionChanged), damProject.DamProjectData.LocationJobs.FirstOrDefault());

                // Bindings made on the import thread's publisher are handed over to the default
                // publisher once the import has succeeded.
                DataEventPublisher.TransferBindingsToDefaultPublisher();

            }
            catch (Exception exception)
            {
                // The wait cursor is reset before the error box appears. The finally block resets
                // it again on the success path.
                Application.UseWaitCursor = false;
                mainForm.Invoke(new ExceptionDelegate(ShowImportErrorMessage), exception);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Collects the message of the exception and of each inner exception. For example, an outer
        /// A with an inner B gives A, then B, then an empty line, because AppendLine adds a second
        /// line break after B's own.
        /// </summary>
        private void ShowErrorMessageBox(Exception e)
        {
            var messageText = new StringBuilder(e.Message + Environment.NewLine);
            for (var excep = e.InnerException; excep != null; excep = excep.InnerException)
            {
                messageText.AppendLine(excep.Message + Environment.NewLine);
            }

            var messageParameter = new[] { messageText.ToString() };
            LocalizedMessageBox.ShowError(this, "ErrorMessage", messageParameter);
        }

        /// <summary>
        /// Builds the same chain as ShowErrorMessageBox, but with Append, so each message ends with
        /// exactly one line break. The data source file name and the line breaks fill the
        /// translated template's placeholders in the order given.
        /// </summary>
        private void ShowImportErrorMessage(Exception e)
        {
            var messageText = new StringBuilder(e.Message + Environment.NewLine);
            for (var excep = e.InnerException; excep != null; excep = excep.InnerException)
            {
                messageText.Append(excep.Message + Environment.NewLine);
            }

            var messageParameter = new[] { Environment.NewLine, damNewProjectData.DamDataSourceFileName, Environment.NewLine + Environment.NewLine, Environment.NewLine, messageText.ToString() };
            LocalizedMessageBox.ShowError(this, "ErrorImportingDataSourceFile", messageParameter);
        }

        /// <summary>
        /// Runs with events suppressed. The design results are walked twice. Each pass creates the
        /// redesigned surface lines, writes them under the project name with _Piping or _Stability
        /// appended, and then disposes them. A pass that finds no redesigned line writes no files.
        /// </summary>
        private void ExportRedesignedSurfacelines(string path)
        {
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                // The base name is the chosen folder plus the project file name without its
                // extension. For example, folder Out and project Dike.damx give Out/Dike.
                var fileNameBase = Path.Combine(path, Path.GetFileNameWithoutExtension(damProject.ProjectFileName));
                
                var exportListCharacteristicPoints = new List<CsvExportCharacteristicPoints>();
                var exportListSurfaceLines = new List<CsvExportSurfaceLine>();
                var itemsToBeDisposed = new List<SurfaceLine2>();
                
                foreach (CsvExportData designResult in damProject.DamProjectData.DesignCalculations)
                {
                    // Results without a redesigned surface line return null and are skipped, so
                    // they get no export rows.
                    SurfaceLine2 redesignedSurfaceLine = designResult.CreateRedesignedSurfaceLineGlobal();
                    if (redesignedSurfaceLine != null)
                    {
                        itemsToBeDisposed.Add(redesignedSurfaceLine);

                        var ids = CreateCsvExportSurfaceLineIdentifiers(designResult);
                        exportListCharacteristicPoints.Add(new CsvExportCharacteristicPoints(ids, redesignedSurfaceLine));
                        exportListSurfaceLines.Add(new CsvExportSurfaceLine(ids, redesignedSurfaceLine));
                    }
                }

                if (exportListCharacteristicPoints.Count > 0)
                {
                    WriteSurfacelines(fileNameBase + "_Piping", exportListSurfaceLines, exportListCharacteristicPoints);
                }

                // The surface lines created above are disposed once the files have been written.
                foreach (var itemToBeDisposed in itemsToBeDisposed)
                {
                    itemToBeDisposed.Dispose();
                }
                itemsToBeDisposed.Clear();
                
                exportListCharacteristicPoints = new List<CsvExportCharacteristicPoints>();
                exportListSurfaceLines = new List<CsvExportSurfaceLine>();
                foreach (CsvExportData designResult in damProject.DamProjectData.DesignCalculations)
                {
                    var redesignedSurfaceLine = designResult.CreateRedesignedSurfaceLineGlobal();
                    if (redesignedSurfaceLine != null)
                    {
                        itemsToBeDisposed.Add(redesignedSurfaceLine);
                        var ids = CreateCsvExportSurfaceLineIdentifiers(designResult);
                        exportListCharacteristicPoints.Add(new CsvExportCharacteristicPoints(ids,
                                                                                             redesignedSurfaceLine));
                        exportListSurfaceLines.Add(new CsvExportSurfaceLine(ids, redesignedSurfaceLine));
                    }
                }

                if (exportListCharacteristicPoints.Count > 0)
                {
                    WriteSurfacelines(fileNameBase + "_Stability", exportListSurfaceLines, exportListCharacteristicPoints);
                }

                foreach (var itemToBeDisposed in itemsToBeDisposed)
                {
                    itemToBeDisposed.Dispose();
                }
                itemsToBeDisposed.Clear();
            });
        }

        /// <summary>
        /// The model text follows the failure mechanism. Stability and StabilityInside use the
        /// stability model type, Piping uses the piping model type, and any other mechanism keeps
        /// an empty model.
        /// </summary>
        private static CsvExportSurfaceLineIdentifiers CreateCsvExportSurfaceLineIdentifiers(CsvExportData designResult)        
        {
            CsvExportSurfaceLineIdentifiers returnValue = new CsvExportSurfaceLineIdentifiers
            {
                LocationId = designResult.LocationName,
                SoilProfileId = designResult.ProfileName,
                Scenario = designResult.LocationScenarioId,
                CalculationMechanism = designResult.DamProjectCalculationSpecification.FailureMechanismSystemType.ToString(),
                CalculationModel = ""
            };
            switch (designResult.DamProjectCalculationSpecification.FailureMechanismSystemType)
            {
                case FailureMechanismSystemType.Stability:
                    returnValue.CalculationModel = designResult.DamProjectCalculationSpecification.StabilityModelType.ToString();
                    break;
                case FailureMechanismSystemType.StabilityInside:
                    returnValue.CalculationModel = designResult.DamProjectCalculationSpecification.StabilityModelType.ToString();
                    break;
                case FailureMechanismSystemType.Piping:
                    returnValue.CalculationModel = designResult.DamProjectCalculationSpecification.PipingModelType.ToString();
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Writes two CSV files with headers, characteristic points first and then surface lines.
        /// For example, the base Out/Dike_Piping gives Out/Dike_Piping_CharacteristicPoints.csv and
        /// Out/Dike_Piping_Surfacelines.csv. With an absolute base, as the folder dialog supplies,
        /// the second argument is rooted, so Path.Combine returns it unchanged.
        /// </summary>
        private void WriteSurfacelines(string baseFilename, List<CsvExportSurfaceLine> exportListSurfaceLines, List<CsvExportCharacteristicPoints> exportListCharacteristicPoints)
        {
            // Export characteristic points first
            var characteristicPointsSaveFile = baseFilename + @"_CharacteristicPoints.csv";
            var exprt = new CsvExporter<CsvExportCharacteristicPoints>(
                Path.Combine(baseFilename, characteristicPointsSaveFile), exportListCharacteristicPoints)
            { WriteHeaderInFirstLine = true };
            exprt.WriteFile();

            var surfaceLinesSaveFile = baseFilename + @"_Surfacelines.csv";

            var exprt2 = new CsvExporter<CsvExportSurfaceLine>(
                Path.Combine(baseFilename, surfaceLinesSaveFile), exportListSurfaceLines)
            { WriteHeaderInFirstLine = true };
            exprt2.WriteFile();
        }

    }
}
