/*
 * Hosts a DotSpatial map inside a user control with a DevExpress toolbar and status bar. It turns
 * generic lists of geographic objects, WKT shapes, shapefile background maps, text rasters and an
 * optional web tile layer into map layers. Dictionaries index each list against its layer and
 * feature set in both directions. DataEventPublisher notifications queue changed lists, and a 20
 * ms UI timer rebuilds their features and restores the layer order taken from data order.
 * Published selections are matched to features in selectable layers and handed to the map tools,
 * which get mouse and paint events while the cursor is over the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DotSpatial.Controls;
using DotSpatial.Controls.Docking;
using DotSpatial.Controls.Header;
using DotSpatial.Data;
using DotSpatial.Data.Rasters.GdalExtension;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using DotSpatial.Topology;
using Quarovan.Geographic;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Forms.Maps.BruTile;
using Quarovan.Standard.Forms.Maps.Forms;
using Quarovan.Standard.Forms.Maps.MapTools;
using Quarovan.Standard.Forms.Maps.WmtsLayer;
using Quarovan.Standard.Forms.Properties;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Maps;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using DotSpatialGeographicHelper = Quarovan.Standard.Maps.DotSpatialGeographicHelper;
using FeatureSupport = Quarovan.Standard.Maps.FeatureSupport;
using Point = System.Drawing.Point;

namespace Quarovan.Standard.Forms.Maps
{
    /// <summary>
    ///     Wraps a DotSpatial map control, adding many more features to it and allowing
    ///     users to make changes in the geometry.
    /// </summary>
    [HelpAttribute("kaart")]
    public partial class MapEditor : UserControl, IDisposable, IVisibleEnabled, IHasPropertyControl
    {
        #region Private fields

        /// <summary>
        /// Reverse index of layers: from each map layer built by CreateLayer back to the data list
        /// it shows. ZoomData, UpdateSelection and GetFeaturesAtMouse look a map layer up here and
        /// then read mapLayerDefinitions for that list. A layer missing from this map is treated as
        /// not built from data and is skipped.
        /// </summary>
        private readonly Dictionary<ILayer, IList> lists = new Dictionary<ILayer, IList>();
        /// <summary>
        /// Lists whose contents changed and whose map features must be rebuilt. The publisher
        /// handlers add to it, and HandleDirtyLists drains it from the 20 ms timer.
        /// OnDataListModified only queues lists that already have an entry in featureSets, so a
        /// list never passed to AddLayer is ignored. Each list is held at most once.
        /// </summary>
        private readonly List<IList> dirtyLists = new List<IList>();
        /// <summary>
        /// For each element type, the properties copied into attribute columns: the one called Name
        /// and every property marked with DataAttribute. FillDataSet fills an entry the first time
        /// it meets a type and reuses it afterwards, so the reflection runs once per type.
        /// </summary>
        private readonly Dictionary<Type, List<PropertyInfo>> properties = new Dictionary<Type, List<PropertyInfo>>();
        /// <summary>
        /// For each object passed to AddProperty, the SourceProperty entries read from it. When
        /// that object raises OnAfterChange, the entries are read again, and a property that now
        /// returns another list gets its layer replaced.
        /// </summary>
        private readonly Dictionary<object, List<SourceProperty>> sourceProperties = new Dictionary<object, List<SourceProperty>>();
        /// <summary>
        /// Maps each list value obtained through AddProperty to the SourceProperty that produced
        /// it. Its IsVisible is the data-driven visibility applied by HandleDirtyLists and
        /// UpdateAllLayers.
        /// </summary>
        private readonly Dictionary<IList, SourceProperty> sourcePropertiesForLists = new Dictionary<IList, SourceProperty>();
        /// <summary>
        /// The map layer built for each data list; together with lists it forms a two-way index. A
        /// list with no entry here was either never added or was empty when added, because
        /// CreateLayer returns no layer for an empty list.
        /// </summary>
        private readonly Dictionary<IList, IMapFeatureLayer> layers = new Dictionary<IList, IMapFeatureLayer>();
        /// <summary>
        /// The feature set AddLayer creates for each list. The entry is written before the layer is
        /// built, so an empty list still has one. That lets a later change to the list be queued
        /// and its layer be created on the next timer tick.
        /// </summary>
        private readonly Dictionary<IList, MyFeatureSet> featureSets = new Dictionary<IList, MyFeatureSet>();
        private readonly Dictionary<IHasRaster, IMapRasterLayer> rasterLayers = new Dictionary<IHasRaster, IMapRasterLayer>();
        private readonly Dictionary<BackgroundMap, IMapFeatureLayer> backgroundLayers = new Dictionary<BackgroundMap, IMapFeatureLayer>();
        /// <summary>
        /// Line colours keyed by the description text found in a shapefile's OMSCHRIJVI column;
        /// polygonColors does the same for polygons. Both are filled by InitializeColors.
        /// </summary>
        private readonly Dictionary<string, Color> lineColors = new Dictionary<string, Color>();
        /// <summary>
        /// Line definitions registered through RegisterLayer, keyed by element type; polygonSchemes
        /// and RegisteredLayers hold polygons and points. Lookups walk up the base classes, so a
        /// definition for a base type also covers its subclasses.
        /// </summary>
        private readonly Dictionary<Type, MapLayerDefinition> lineSchemes = new Dictionary<Type, MapLayerDefinition>();
        /// <summary>
        /// Cache of the definition GetMapLayerDefinition resolves for each list. Once a list is
        /// resolved the entry is reused. A later RegisterLayer therefore only restyles layers whose
        /// cached definition is the very object being registered.
        /// </summary>
        private readonly Dictionary<IList, MapLayerDefinition> mapLayerDefinitions = new Dictionary<IList, MapLayerDefinition>();
        private readonly Dictionary<string, Color> polygonColors = new Dictionary<string, Color>();
        private readonly Dictionary<Type, MapLayerDefinition> polygonSchemes = new Dictionary<Type, MapLayerDefinition>();
        /// <summary>
        /// Raster definitions keyed by the RasterDataType text of raster objects. The public
        /// AddRaster reads this with the indexer, so adding a raster whose type was never
        /// registered throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, RasterLayerDefinition> rasterLayerDefinitions = new Dictionary<string, RasterLayerDefinition>();
        /// <summary>
        /// Legend entries that MapControl_Paint draws over the map whenever the list is not empty.
        /// </summary>
        private readonly List<LegendItem> legendItems = new List<LegendItem>();
        private readonly RectangleZoomMapTool rectangleZoomMapTool = new RectangleZoomMapTool();
        private readonly SelectFeatureMapTool selectFeatureMapTool = new SelectFeatureMapTool();
        /// <summary>
        /// Each layer has two visibility flags. layerVisible holds what the code last set from the
        /// data source, and layerUserVisible what the user last set, for example through the
        /// legend. layer_VisibleChanged uses settingVisible to pick which one to write.
        /// IsLayerVisible reports a layer as shown only when both are true.
        /// </summary>
        private readonly Dictionary<ILayer, bool> layerUserVisible = new Dictionary<ILayer, bool>();
        private readonly Dictionary<ILayer, bool> layerVisible = new Dictionary<ILayer, bool>();
        /// <summary>
        /// Data lists and raster layers in the order they were first added.
        /// SortLayersConformDataOrder rebuilds the layer stack from this order and skips entries
        /// that no longer have a layer.
        /// </summary>
        private readonly IList<object> layerOrderBasedOnDataOrder = new List<object>();
        private readonly ExportLayersDialog exportLayersDialog = new ExportLayersDialog();
        /// <summary>
        /// Temporary raster files written by WriteFileIfNotExist; the public Dispose deletes each
        /// one.
        /// </summary>
        private readonly List<string> generatedFiles = new List<string>();
        /// <summary>
        /// For each raster object, its Raster text as it stood after the half-cell shift. AddRaster
        /// compares against it so the text is shifted only once, since a second shift would move
        /// the grid by another half cell.
        /// </summary>
        private readonly Dictionary<IHasRaster, string> translatedRasters = new Dictionary<IHasRaster, string>();
        private readonly BrtWmtsLayerConfigurationFactory brtWmtsLayerConfigurationFactory;
        private readonly AerialWmtsLayerConfigurationFactory aerialWmtsLayerConfigurationFactory;

        /// <summary>
        /// Polls dirtyLists every 20 ms on the UI thread. Each completed publisher action restarts
        /// it, so the next rebuild comes at least 20 ms after the last action.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Status bar feature-text timer, ticking every 200 ms. GeoMouseMove restarts it on every
        /// move, so the first tick, which runs the feature search, comes only after the mouse has
        /// rested that long.
        /// </summary>
        private readonly System.Windows.Forms.Timer moveTimer = new System.Windows.Forms.Timer();
        private readonly ExportLayersController exportLayersController;
        /// <summary>
        /// Always true here, so UpdateSelection pans the map to a single selected feature that lies
        /// outside the view.
        /// </summary>
        private readonly bool autoMakeFeatureVisible = true;

        private WebLayerTypes webLayerType = WebLayerTypes.NoWebLayer;
        /// <summary>
        /// The single tile background layer, or null. When present, AddBackgroundLayer and
        /// SortLayersConformDataOrder keep it at index 0 of the layer collection, and Clear leaves
        /// it on the map.
        /// </summary>
        private BruTileLayer webLayer;
        private List<Quarovan.Standard.Maps.BackgroundMap> backgroundMaps = new List<Quarovan.Standard.Maps.BackgroundMap>();
        /// <summary>
        /// The features the last UpdateSelection matched to SelectedObjects; ZoomTo zooms to their
        /// combined envelope.
        /// </summary>
        private List<IFeature> selectedFeatures;
        private List<object> selectedObjects;
        protected bool cursorOnMap;
        private IPropertyControl mapLegendPropertyControl;
        /// <summary>
        /// Set when the user reorders layers in the legend. While it is true,
        /// SortLayersConformDataOrder leaves the order alone. Only Clear resets it.
        /// </summary>
        private bool isLayerOrderChangedByUser;
        private Coordinate currentGeographicLocation;
        private Point currentMousePosition;
        /// <summary>
        /// Set by the first AddRaster, so the GDAL raster provider is added to the DotSpatial data
        /// providers only once per control.
        /// </summary>
        private bool enabledRasterSupport;
        /// <summary>
        /// Raised while SortLayersConformDataOrder replaces the layer collection. The legend
        /// OrderChanged event caused by that swap is then not taken for a user reorder.
        /// </summary>
        private bool isBusyOrderdeningLayers;
        /// <summary>
        /// True while the code itself changes layer visibility. layer_VisibleChanged then writes to
        /// layerVisible instead of layerUserVisible.
        /// </summary>
        private bool settingVisible;
        private bool showSelectWebLayer = false;

        #endregion

        #region Designer code

        private IContainer components = null;

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The publisher events are reached through the type name rather than an instance, so
            // their subscriber lists outlive this control. Removing the handlers here stops them
            // from calling into a disposed map and lets the control be collected. OnRequest is
            // removed by the Disposed handler set in the constructor.
            if (disposing)
            {
                DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
                DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
                DataEventPublisher.OnSelectionChanged -= DataEventPublisher_OnSelectionChanged;
                DataEventPublisher.OnActionCompleted -= DataEventPublisher_OnActionCompleted;

                // Stopping the timers keeps a pending tick from calling Invoke or updating the
                // status bar after the map is gone.
                timer.Stop();
                timer.Tick -= timer_Tick;
                moveTimer.Stop();
                moveTimer.Tick -= moveTimer_Tick;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        /// <summary>
        /// Public, so callers can reach the DotSpatial map directly. AddMapTools hands this same
        /// instance to each tool.
        /// </summary>
        public Map MapControl;
        private BarButtonItem ZoomExtentsBarButton;
        private BarButtonItem FileOpenBarButton;
        private OpenFileDialog OpenFileDialog;
        private BarButtonItem SaveFileBarButton;
        private BarButtonItem LegendBarButton;
        private ImageCollection imageCollection1;
        private BarButtonItem FileOpenButton;
        private BarButtonItem ExportLayersButton;
        private Bar StatusBar;
        private BarStaticItem ShapeInfoBarItem;
        private BarButtonItem ZoomDataBarButton;
        public Bar Toolbar;
        private AppManager AppManager;
        private BarButtonItem FileSaveImageButton;
        private BarButtonItem ShowWebLayerButton;
        private BarButtonItem ZoomToButton;
        private BarButtonItem ZoomRectangleBarButton;
        private BarEditItem SelectWebLayer;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private BarButtonItem SelectionBarButton;
        private BarButtonItem barButtonItem1;

        /// <summary>
        ///     Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapEditor));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.Toolbar = new DevExpress.XtraBars.Bar();
            this.SelectionBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.ZoomExtentsBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.ZoomDataBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.ZoomToButton = new DevExpress.XtraBars.BarButtonItem();
            this.ZoomRectangleBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.LegendBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.FileOpenButton = new DevExpress.XtraBars.BarButtonItem();
            this.ExportLayersButton = new DevExpress.XtraBars.BarButtonItem();
            this.FileSaveImageButton = new DevExpress.XtraBars.BarButtonItem();
            this.ShowWebLayerButton = new DevExpress.XtraBars.BarButtonItem();
            this.SelectWebLayer = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.StatusBar = new DevExpress.XtraBars.Bar();
            this.ShapeInfoBarItem = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(this.components);
            this.FileOpenBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.SaveFileBarButton = new DevExpress.XtraBars.BarButtonItem();
            this.MapControl = new DotSpatial.Controls.Map();
            this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.AppManager = new DotSpatial.Controls.AppManager();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.Toolbar,
            this.StatusBar});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.imageCollection1;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ZoomExtentsBarButton,
            this.FileOpenBarButton,
            this.SaveFileBarButton,
            this.LegendBarButton,
            this.FileOpenButton,
            this.ExportLayersButton,
            this.ShapeInfoBarItem,
            this.ZoomDataBarButton,
            this.FileSaveImageButton,
            this.ShowWebLayerButton,
            this.ZoomToButton,
            this.ZoomRectangleBarButton,
            this.SelectWebLayer,
            this.SelectionBarButton});
            this.barManager1.MaxItemId = 15;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
            // 
            // Toolbar
            // 
            this.Toolbar.BarName = "Toolbar";
            this.Toolbar.DockCol = 0;
            this.Toolbar.DockRow = 0;
            this.Toolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.Toolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.SelectionBarButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.ZoomExtentsBarButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.ZoomDataBarButton),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.ZoomToButton, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this.ZoomRectangleBarButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.LegendBarButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.FileOpenButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ExportLayersButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.FileSaveImageButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.ShowWebLayerButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.SelectWebLayer)});
            this.Toolbar.OptionsBar.AllowQuickCustomization = false;
            this.Toolbar.OptionsBar.DisableClose = true;
            this.Toolbar.OptionsBar.DisableCustomization = true;
            this.Toolbar.OptionsBar.DrawDragBorder = false;
            this.Toolbar.OptionsBar.MultiLine = true;
            this.Toolbar.OptionsBar.UseWholeRow = true;
            this.Toolbar.Text = "Toolbar";
            // 
            // SelectionBarButton
            // 
            this.SelectionBarButton.Caption = "Selection";
            this.SelectionBarButton.Id = 14;
            this.SelectionBarButton.ImageIndex = 9;
            this.SelectionBarButton.Name = "SelectionBarButton";
            // 
            // ZoomExtentsBarButton
            // 
            this.ZoomExtentsBarButton.Caption = "ZoomExtentsButton";
            this.ZoomExtentsBarButton.Id = 0;
            this.ZoomExtentsBarButton.ImageIndex = 3;
            this.ZoomExtentsBarButton.Name = "ZoomExtentsBarButton";
            // 
            // ZoomDataBarButton
            // 
            this.ZoomDataBarButton.Caption = "ZoomData";
            this.ZoomDataBarButton.Id = 7;
            this.ZoomDataBarButton.ImageIndex = 4;
            this.ZoomDataBarButton.Name = "ZoomDataBarButton";
            // 
            // ZoomToButton
            // 
            this.ZoomToButton.Caption = "Zoom To";
            this.ZoomToButton.Id = 10;
            this.ZoomToButton.ImageIndex = 5;
            this.ZoomToButton.Name = "ZoomToButton";
            // 
            // ZoomRectangleBarButton
            // 
            this.ZoomRectangleBarButton.Caption = "RectangleZoom";
            this.ZoomRectangleBarButton.Id = 11;
            this.ZoomRectangleBarButton.ImageIndex = 6;
            this.ZoomRectangleBarButton.Name = "ZoomRectangleBarButton";
            // 
            // LegendBarButton
            // 
            this.LegendBarButton.Caption = "LegendBarItem";
            this.LegendBarButton.Id = 3;
            this.LegendBarButton.ImageIndex = 2;
            this.LegendBarButton.Name = "LegendBarButton";
            // 
            // FileOpenButton
            // 
            this.FileOpenButton.Caption = "barButtonItem1";
            this.FileOpenButton.Id = 4;
            this.FileOpenButton.ImageIndex = 0;
            this.FileOpenButton.Name = "FileOpenButton";
            // 
            // ExportLayersButton
            // 
            this.ExportLayersButton.Caption = "FileSaveButton";
            this.ExportLayersButton.Id = 5;
            this.ExportLayersButton.ImageIndex = 1;
            this.ExportLayersButton.Name = "ExportLayersButton";
            // 
            // FileSaveImageButton
            // 
            this.FileSaveImageButton.Caption = "SaveImage";
            this.FileSaveImageButton.Id = 8;
            this.FileSaveImageButton.ImageIndex = 7;
            this.FileSaveImageButton.Name = "FileSaveImageButton";
            // 
            // ShowWebLayerButton
            // 
            this.ShowWebLayerButton.Caption = "ShowWebLayer";
            this.ShowWebLayerButton.Id = 9;
            this.ShowWebLayerButton.ImageIndex = 8;
            this.ShowWebLayerButton.Name = "ShowWebLayerButton";
            // 
            // SelectWebLayer
            // 
            this.SelectWebLayer.Caption = "SelectWebLayer";
            this.SelectWebLayer.Edit = this.repositoryItemComboBox1;
            this.SelectWebLayer.Id = 13;
            this.SelectWebLayer.Name = "SelectWebLayer";
            this.SelectWebLayer.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.SelectWebLayer.Width = 215;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // StatusBar
            // 
            this.StatusBar.BarName = "StatusBar";
            this.StatusBar.DockCol = 0;
            this.StatusBar.DockRow = 0;
            this.StatusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.StatusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.ShapeInfoBarItem)});
            this.StatusBar.OptionsBar.AllowQuickCustomization = false;
            this.StatusBar.OptionsBar.DisableClose = true;
            this.StatusBar.OptionsBar.DisableCustomization = true;
            this.StatusBar.OptionsBar.DrawDragBorder = false;
            this.StatusBar.OptionsBar.UseWholeRow = true;
            this.StatusBar.Text = "Status bar";
            // 
            // ShapeInfoBarItem
            // 
            this.ShapeInfoBarItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.ShapeInfoBarItem.Id = 6;
            this.ShapeInfoBarItem.Name = "ShapeInfoBarItem";
            this.ShapeInfoBarItem.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(655, 31);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 310);
            this.barDockControlBottom.Size = new System.Drawing.Size(655, 29);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 31);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 279);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(655, 31);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 279);
            // 
            // imageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection1.ImageStream")));
            this.imageCollection1.Images.SetKeyName(3, "ZoomExtents.png");
            this.imageCollection1.Images.SetKeyName(4, "ZoomFit.png");
            this.imageCollection1.Images.SetKeyName(5, "zoomselection.png");
            this.imageCollection1.Images.SetKeyName(6, "ZoomRectangle.png");
            this.imageCollection1.Images.SetKeyName(7, "SaveImage.png");
            this.imageCollection1.Images.SetKeyName(8, "Web.png");
            this.imageCollection1.Images.SetKeyName(9, "Select.png");
            // 
            // FileOpenBarButton
            // 
            this.FileOpenBarButton.Caption = "FileOpenButton";
            this.FileOpenBarButton.Id = 1;
            this.FileOpenBarButton.ImageIndex = 0;
            this.FileOpenBarButton.Name = "FileOpenBarButton";
            // 
            // SaveFileBarButton
            // 
            this.SaveFileBarButton.Caption = "SaveFileButton";
            this.SaveFileBarButton.Id = 2;
            this.SaveFileBarButton.ImageIndex = 1;
            this.SaveFileBarButton.Name = "SaveFileBarButton";
            // 
            // MapControl
            // 
            this.MapControl.AllowDrop = true;
            this.MapControl.BackColor = System.Drawing.Color.White;
            this.MapControl.CollectAfterDraw = false;
            this.MapControl.CollisionDetection = false;
            this.MapControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MapControl.ExtendBuffer = false;
            this.MapControl.FunctionMode = DotSpatial.Controls.FunctionMode.Info;
            this.MapControl.IsBusy = false;
            this.MapControl.IsZoomedToMaxExtent = false;
            this.MapControl.Legend = null;
            this.MapControl.Location = new System.Drawing.Point(0, 31);
            this.MapControl.Name = "MapControl";
            this.MapControl.ProgressHandler = null;
            this.MapControl.ProjectionModeDefine = DotSpatial.Controls.ActionMode.Prompt;
            this.MapControl.ProjectionModeReproject = DotSpatial.Controls.ActionMode.Prompt;
            this.MapControl.RedrawLayersWhileResizing = false;
            this.MapControl.SelectionEnabled = true;
            this.MapControl.Size = new System.Drawing.Size(655, 279);
            this.MapControl.TabIndex = 7;
            this.MapControl.ZoomOutFartherThanMaxExtent = false;
            // 
            // OpenFileDialog
            // 
            this.OpenFileDialog.Filter = "Vectors (*.shp)|*.shp";
            // 
            // AppManager
            // 
            this.AppManager.Directories = ((System.Collections.Generic.List<string>)(resources.GetObject("AppManager.Directories")));
            this.AppManager.DockManager = null;
            this.AppManager.HeaderControl = null;
            this.AppManager.Legend = null;
            this.AppManager.Map = this.MapControl;
            this.AppManager.ProgressHandler = null;
            this.AppManager.ShowExtensionsDialogMode = DotSpatial.Controls.ShowExtensionsDialogMode.Default;
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "ZoomExtentsButton";
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.ImageIndex = 3;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // MapEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MapControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "MapEditor";
            this.Size = new System.Drawing.Size(655, 339);
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Constructors and initializers

        public MapEditor()
        {
            // A geographic helper registered elsewhere is kept; the DotSpatial one is installed
            // only when none exists yet.
            if (Quarovan.Geographic.GeographicHelper.Instance == null)
            {
                GeographicHelper.Instance = new DotSpatialGeographicHelper();
            }

            LocalizationSupport.RegisterGetSetText(new DotSpatialGetSetText());
            GridViewControl.SetShapeFileExporter(new ShapeFileExporter());

            EmptySelection = null;

            StatusBarProjection = MapProjection.DutchRD;

            // InitializeComponent must run first, because it creates MapControl and the bar items.
            // InitializeContextMenu must run before SetContextMenuToContextMapTools, which inserts
            // into ContextMenuStrip.
            InitializeComponent();
            InitializeContextMenu();

            // The two WMTS factories are readonly, so they can only be built here. GetBruTileLayer
            // later probes their capabilities URLs before it creates a tile layer.
            var wmtsConfigurationSettings = new WmtsConfigurationSettings();
            brtWmtsLayerConfigurationFactory = new BrtWmtsLayerConfigurationFactory(wmtsConfigurationSettings.BrtWmtsCapabilityUrl);
            aerialWmtsLayerConfigurationFactory = new AerialWmtsLayerConfigurationFactory(wmtsConfigurationSettings.AerialWmtsCapabilityUrl);

            // These handlers forward mouse and paint events to every map tool, but only while
            // MouseEnter has set cursorOnMap.
            MapControl.MouseDown += MapControl_MouseDown;
            MapControl.MouseWheel += MapControl_MouseWheel;
            MapControl.GeoMouseMove += MapControl_GeoMouseMove;
            MapControl.MouseUp += MapControl_MouseUp;
            MapControl.MouseMove += MapControl_MouseMove;
            MapControl.MouseEnter += MapControl_MouseEnter;
            MapControl.MouseLeave += MapControl_MouseLeave;

            MapControl.Paint += MapControl_Paint;

            // OnDataListModified and OnAfterChange queue changed lists for the timer,
            // OnSelectionChanged feeds SelectedObjects, and OnActionCompleted restarts the timer.
            // Dispose(bool) removes all four.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
            DataEventPublisher.OnActionCompleted += DataEventPublisher_OnActionCompleted;
            DataEventPublisher.OnRequest += ZoomToSelection;

            // This handler runs on every disposal path, because Component raises Disposed from
            // Dispose(bool). It does not depend on which Dispose is called.
            Disposed += (sender, args) =>
            {
                DataEventPublisher.OnRequest -= ZoomToSelection;
            };

            // BindSupport ties each toolbar button and the web layer combo to a member of this
            // control. The glyphs set next replace the images the designer assigned.
            BindSupport.Bind<MapEditor>(this, SelectionBarButton, x => x.Selection());
            BindSupport.Bind<MapEditor>(this, ZoomToButton, x => x.ZoomTo());
            ZoomToButton.Glyph = Quarovan.Standard.Forms.Properties.Resources.ZoomSelection;

            BindSupport.Bind<MapEditor>(this, ZoomExtentsBarButton, x => x.ZoomExtents());
            ZoomExtentsBarButton.Glyph = Quarovan.Standard.Forms.Properties.Resources.ZoomExtents;

            BindSupport.Bind<MapEditor>(this, ZoomDataBarButton, x => x.ZoomData());
            ZoomDataBarButton.Glyph = Quarovan.Standard.Forms.Properties.Resources.ZoomAll;

            BindSupport.Bind<MapEditor>(this, ZoomRectangleBarButton, x => x.ZoomRectangle());
            ZoomRectangleBarButton.Glyph = Quarovan.Standard.Forms.Properties.Resources.ZoomRectangle;

            BindSupport.Bind<MapEditor>(this, FileOpenButton, x => x.FileOpenLayer());
            FileOpenButton.Glyph = Quarovan.Standard.Forms.Properties.Resources.OpenImage;

            BindSupport.Bind<MapEditor>(this, ExportLayersButton, x => x.ExportLayers());
            ExportLayersButton.Glyph = Quarovan.Standard.Forms.Properties.Resources.Export;

            BindSupport.Bind<MapEditor>(this, FileSaveImageButton, x => x.FileSaveImage());
            FileSaveImageButton.Glyph = Quarovan.Standard.Forms.Properties.Resources.SaveImage;

            BindSupport.Bind<MapEditor>(this, LegendBarButton, x => x.ShowLegend());

            BindSupport.Bind<MapEditor>(this, ShowWebLayerButton, x => x.ShowWebLayer);
            ShowWebLayerButton.Glyph = Quarovan.Standard.Forms.Properties.Resources.Web;

            BindSupport.Bind<MapEditor>(this, SelectWebLayer, x => x.WebLayerType);

            // The select and rectangle-zoom tools are kept in fields because Selection,
            // ZoomRectangle and UpdateSelection address them directly.
            // SetContextMenuToContextMapTools inserts each tool's menu item at index 0, so the
            // tool registered last appears at the top of the context menu.
            AddMapTools(selectFeatureMapTool);
            AddMapTools(rectangleZoomMapTool);
            AddMapTools(new MoveFeatureMapTool());
            AddMapTools(new AddFeatureMapTool());
            AddMapTools(new DeleteFeatureMapTool());
            AddMapTools(new ConnectFeaturesMapTool());
            SetContextMenuToContextMapTools();

            WebLayerType = WebLayerTypes.NoWebLayer;
            // The map starts in the active projection from MapProjectionManager. Every feature set
            // built later is created in that projection and reprojected to the map's projection
            // when the two differ.
            MapControl.Projection = GetActiveProjection();

            ShowSelectWebLayer = false;

            MapControl.FunctionMode = FunctionMode.Pan;
            MapControl.Cursor = Cursors.Arrow;

            BindSupport.Assign(this, this);

            InitializeColors();

            // The controller gets the live layer collection, so export sees layers added after
            // construction.
            exportLayersController = new ExportLayersController(MapControl.Layers, exportLayersDialog);
            ShowExportLayersButton = true;

            ShowFeatureTextInMapInfoBar = true;

            // The poll timer starts at once, but its tick does nothing until the control has a
            // handle and some list is dirty. The move timer is started only by the first geo mouse
            // move.
            timer.Interval = 20;
            timer.Tick += timer_Tick;
            timer.Start();

            moveTimer.Interval = 200;
            moveTimer.Tick += moveTimer_Tick;
        }

        #endregion

        #region Properties

        public WebLayerTypes WebLayerType
        {
            get
            {
                return webLayerType;
            }
            set
            {
                // Setting the current value returns before anything else, so no event is published
                // for it.
                if (value == webLayerType)
                {
                    return;
                }

                try
                {
                    webLayerType = value;

                    if (webLayer != null)
                    {
                        MapControl.Layers.Remove(webLayer);
                    }

                    // GetBruTileLayer returns null for values without a tile source and when the
                    // server cannot be reached. The type is then reset to NoWebLayer, so the
                    // property reports what the map really shows.
                    BruTileLayer newwebLayer = GetBruTileLayer(webLayerType);
                    if (newwebLayer == null)
                    {
                        webLayerType = WebLayerTypes.NoWebLayer;
                    }

                    webLayer = newwebLayer;

                    ProjectionInfo projection = webLayer != null
                        ? webLayer.Projection
                        : MapProjectionManager.Instance.GetActiveMapProjectionAsDotSpatial();
                    // The corners of the current view are reprojected from the map's current
                    // projection into the target one, so the same area stays in view after the
                    // switch. ReprojectPoints with start 0 and count 2 transforms the pairs (MinX,
                    // MinY) and (MaxX, MaxY) in place.
                    Extent viewExtents = MapControl.ViewExtents;
                    double[] coordinatesFromRD = new[]
                    {
                        viewExtents.MinX,
                        viewExtents.MinY,
                        viewExtents.MaxX,
                        viewExtents.MaxY
                    };
                    double[] zValues = new double[4];
                    Reproject.ReprojectPoints(coordinatesFromRD, zValues, MapControl.Projection, projection, 0,2);
                    viewExtents = new Extent(coordinatesFromRD);

                    // With a tile layer, AddBackgroundLayer sets the map projection and reprojects
                    // the other layers. Without one, the map returns to the active projection and
                    // the layers follow it.
                    if (webLayer != null)
                    {
                        AddBackgroundLayer(webLayer);
                    }
                    else
                    {
                        MapControl.Projection = projection;
                        UpdateLayersProjection();
                    }

                    // IsZoomedToMaxExtent is cleared before ViewExtents is assigned, so the map
                    // accepts the reprojected view.
                    MapControl.IsZoomedToMaxExtent = false;
                    MapControl.ViewExtents = viewExtents;
                }
                catch (Exception e)
                {
                    // On any failure the tile layer is taken off the map and the type falls back
                    // to NoWebLayer, leaving only local layers.
                    LogManager.Add(new LogMessage(LogMessageType.Warning, this, LocalizationManager.GetTranslatedText(this, "WebLayerError") + " : " + e.Message));
                    webLayerType = WebLayerTypes.NoWebLayer;
                    if (webLayer != null)
                    {
                        MapControl.Layers.Remove(webLayer);
                    }

                    webLayer = null;
                }
                finally
                {
                    // The change is published in every case, including early resets and failures,
                    // so the bound combo box shows the value actually in effect.
                    DataEventPublisher.AfterChange<MapEditor>(this, (x => x.WebLayerType));
                }
            }
        }

        public Dictionary<Type, MapLayerDefinition> RegisteredLayers { get; } = new Dictionary<Type, MapLayerDefinition>();
        
        public bool ShowSelectWebLayer
        {
            get
            {
                return showSelectWebLayer;
            }
            set
            {
                // IsVisible uses this flag to show either the ShowWebLayer button or the
                // WebLayerType combo, never both.
                showSelectWebLayer = value;
                DataEventPublisher.AfterChange<MapEditor>(this, (x => x.ShowSelectWebLayer));
            }
        }

        public MapProjection StatusBarProjection { get; set; }

        [Label("Show web layer")]
        [Description("Shows data from a web mapping server")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowWebLayer
        {
            get
            {
                return webLayer != null && webLayer.IsVisible;
            }
            set
            {
                // Without a tile layer the setter does nothing. Making the tile layer visible
                // switches the map to the layer's own projection when the two differ.
                if (webLayer != null)
                {
                    webLayer.IsVisible = value;
                    if (webLayer.IsVisible && !MapControl.Projection.Equals(webLayer.Projection))
                    {
                        MapControl.Projection = webLayer.Projection;
                    }

                    MapControl.Refresh();
                }
            }
        }

        public List<IMapTool> MapTools { get; } = new List<IMapTool>();

        public object EmptySelection { get; set; }

        public bool EnableZoomToData { get; set; }

        public bool EnableZoomRectangle { get; set; }

        public bool EnableZoomToSelection { get; set; }

        public bool EnableSelectButton { get; set; }

        public bool ShowFeatureTextInMapInfoBar { get; set; } = true;

        public bool SendLegendEvent { get; set; } = true;

        public bool CursorOnMap
        {
            get
            {
                return cursorOnMap;
            }
        }

        public Extent MapExtent { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Quarovan.Standard.Maps.BackgroundMap> BackgroundMaps
        {
            get
            {
                return backgroundMaps;
            }
            set
            {
                // Only a different list instance triggers work; each map in the new list is shown
                // through ShowBackgroundMap.
                if (backgroundMaps == value)
                {
                    return;
                }

                backgroundMaps = value;
                foreach (Quarovan.Standard.Maps.BackgroundMap backgroundMap in backgroundMaps)
                {
                    ShowBackgroundMap(backgroundMap);
                }
            }
        }

        public IMapFeatureLayer GetBackgroundLayer(Quarovan.Standard.Maps.BackgroundMap backgroundMap)
        {
            if (backgroundLayers.ContainsKey(backgroundMap))
            {
                return backgroundLayers[backgroundMap];
            }
            return null;
        }

        public bool LegendPropertyControlHasBeenSet { get; set; }

        public bool ShowExportLayersButton { get; set; }

        public List<object> SelectedObjects
        {
            get
            {
                return selectedObjects;
            }
            set
            {
                // Lists are compared by reference. Changing the contents of the current list and
                // assigning it again does not rerun UpdateSelection; assign a new list instead.
                if (selectedObjects == value)
                {
                    return;
                }

                selectedObjects = value;
                UpdateSelection();
                MapControl.Refresh();
            }
        }

        #endregion

        [Label("Zoom rectangle")]
        [Description("Drag a rectangle to zoom to" + "\n" + "Drag a rectangle from right to left to zoom out")]
        public void ZoomRectangle()
        {
            // Activating the tool is all this does. OnAfterChange turns the other tools off when
            // it receives an IsActive change from a tool.
            rectangleZoomMapTool.IsActive = true;
        }

        [Label("Zoom to extents")]
        [Description("Zoom to extents")]
        public void ZoomExtents()
        {
            Extent ext = null;

            // MapExtent is read as WGS 1984 longitude and latitude and reprojected into the map's
            // projection. When it is set, the layer extents are not consulted.
            if(MapExtent != null)
            {
                ProjectionInfo sourceprojection = KnownCoordinateSystems.Geographic.World.WGS1984;
                ProjectionInfo targetprojection = MapControl.Projection;
                double[] xys = new[]
                {
                    MapExtent.MinX,
                    MapExtent.MinY,
                    MapExtent.MaxX,
                    MapExtent.MaxY
                };
                double[] zValues = new double[4];
                Reproject.ReprojectPoints(xys, zValues, sourceprojection, targetprojection, 0, 2);
                ext = new Extent(xys);
            }

            if (ext == null)
            {
                // Without MapExtent, the extent is the union of all non-image layers. The 20-unit
                // widening sits inside the loop, so the margin grows by 20 map units per side for
                // each layer counted.
                foreach (IMapLayer layer in MapControl.Layers)
                {
                    if (layer is IMapImageLayer)
                    {
                        continue;
                    }

                    if (ext == null)
                    {
                        ext = (Extent)layer.Extent.Clone();
                    }
                    else
                    {
                        ext.ExpandToInclude(layer.Extent);
                    }

                    ext.ExpandBy(20);
                }
            }

            if (ext != null)
            {
                // Both the map frame and the control get the extent before the refresh.
                MapControl.MapFrame.ViewExtents = ext;
                MapControl.ViewExtents = ext;
                MapControl.Refresh();
            }
        }

        [Label("Zoom to data")]
        [Description("Zoom to data")]
        public void ZoomData()
        {
            Extent ext = null;

            foreach (IMapLayer layer in MapControl.Layers)
            {
                // Only layers built from data lists whose definition is Selectable count, so
                // background maps, rasters and the tile layer never affect the result.
                if (!(lists.ContainsKey(layer) && mapLayerDefinitions[lists[layer]].Selectable))
                {
                    continue;
                }

                Extent layerExtent = null;

                // Feature layers are measured from the envelopes of their features, skipping null
                // or empty envelopes; other layers use their own extent.
                IFeatureLayer featureLayer = layer as IFeatureLayer;
                if (featureLayer != null)
                {
                    foreach (IFeature feature in featureLayer.DataSet.Features)
                    {
                        IEnvelope envelope = feature.Envelope;

                        if (!(envelope == null || envelope.IsNull))
                        {
                            if (layerExtent == null)
                            {
                                layerExtent = new Extent(envelope);
                            }
                            else
                            {
                                layerExtent.ExpandToInclude(new Extent(envelope));
                            }
                        }
                    }
                }
                else
                {
                    layerExtent = layer.Extent;
                }

                // A point layer whose extent has zero size gets a further check. It is skipped
                // when its data source is empty, and also when its first object is a point at (0,
                // 0). A single point anywhere else is kept.
                bool isZeroSizePointLayer = layer.Extent.Width == 0.0 && layer.Extent.Height == 0 && layer is MyMapPointLayer;
                bool isFirstPointAtOrigin = false;
                if (isZeroSizePointLayer)
                {
                    IList dataSource = ((MyMapPointLayer)layer).DataSource;
                    if (dataSource == null || dataSource.Count == 0)
                    {
                        continue;
                    }
                    isFirstPointAtOrigin = dataSource[0] is Quarovan.Geographic.IGeographicPoint puntobject && puntobject.X == 0 && puntobject.Y == 0;
                }

                if (isZeroSizePointLayer && isFirstPointAtOrigin)
                {
                    continue;
                }

                if (layerExtent != null)
                {
                    if (ext == null)
                    {
                        ext = layerExtent;
                    }
                    else
                    {
                        ext.ExpandToInclude(layerExtent);
                    }
                }
            }

            if (ext != null)
            {
                MapControl.IsZoomedToMaxExtent = false;
                // Small extents are widened by minimumExtent on each side, then a margin of one
                // twentieth of width plus height is added. A single point goes from 0 × 0 to 200 ×
                // 200; the margin is (200 + 200) / 20 = 20, giving 240 × 240. A 1000 × 600 extent
                // skips the first step, gets a margin of 80 and ends at 1160 × 760.
                if (ext.Width < minimumExtent || ext.Height < minimumExtent)
                {
                    ext.ExpandBy(minimumExtent, minimumExtent);
                }

                ext.ExpandBy((ext.Width + ext.Height) / 20);
                MapControl.ViewExtents = ext;
            }
            else
            {
                // With no qualifying layer the method falls back to ZoomExtents.
                ZoomExtents();
            }
        }

        public void MoveToFront(IMapLayer layer)
        {
            if (MapControl.Layers.Count <= 0)
            {
                return;
            }

            // LockDispose keeps DotSpatial from disposing layers while the indexer assignments
            // briefly take them out of the collection. Every layer after the moved one shifts down
            // one place and the moved layer goes last. For example, [A, B, C, D] with B moved
            // becomes [A, C, D, B].
            MapLayerCollection list = MapControl.Layers as MapLayerCollection;
            list.LockDispose();
            for (int i = list.IndexOf(layer); i < list.Count - 1; i++)
            {
                list[i] = list[i + 1];
            }

            list[list.Count - 1] = layer;
            list.UnlockDispose();
        }

        public void Clear()
        {
            // Every data-tracking table is emptied and every map layer except the tile layer is
            // removed. The user's manual ordering is also forgotten, so the next sort follows data
            // order again.
            featureSets.Clear();
            lists.Clear();
            layers.Clear();
            layerVisible.Clear();
            layerUserVisible.Clear();
            rasterLayers.Clear();
            sourceProperties.Clear();
            layerOrderBasedOnDataOrder.Clear();

            List<IMapLayer> mapLayersToDelete = new List<IMapLayer>();
            mapLayersToDelete.AddRange(MapControl.Layers);
            foreach (IMapLayer mapLayer in mapLayersToDelete)
            {
                if (mapLayer != webLayer)
                {
                    MapControl.Layers.Remove(mapLayer);
                }
            }

            MapControl.ClearSelection();
            legendItems.Clear();
            isLayerOrderChangedByUser = false;
            DataEventPublisher.AfterChange(this);
        }

        public void RegisterLayer(string rasterType, RasterLayerDefinition scheme)
        {
            rasterLayerDefinitions[rasterType] = scheme;
        }

        public IMapRasterLayer AddRaster(IHasRaster rasterData)
        {
            // A raster object already on the map returns its existing layer rather than getting a
            // second one.
            if (!rasterLayers.ContainsKey(rasterData))
            {
                if (!enabledRasterSupport)
                {
                    // On the first raster only, the GDAL provider is appended to a copy of the
                    // default provider list, and the copy replaces the original.
                    enabledRasterSupport = true;
                    List<IDataProvider> newDataProviders = new List<IDataProvider>();
                    newDataProviders.AddRange(DataManager.DefaultDataManager.DataProviders);
                    newDataProviders.Add(new GdalRasterProvider());
                    DataManager.DefaultDataManager.DataProviders = newDataProviders;
                }

                IMapRasterLayer newLayer = AddRaster(rasterData, rasterLayerDefinitions[rasterData.RasterDataType]);

                // The new layer joins the data order, so SortLayersConformDataOrder places it
                // among the list layers.
                layerOrderBasedOnDataOrder.Add(newLayer);

                return newLayer;
            }

            return rasterLayers[rasterData];
        }

        public void RemoveRaster(IHasRaster rasterData)
        {
            // The entry in layerOrderBasedOnDataOrder stays, but SetZOrderLayersBasedOnDataOrder
            // skips raster layers that are no longer in rasterLayers.
            if (rasterLayers.ContainsKey(rasterData))
            {
                MapControl.Layers.Remove(rasterLayers[rasterData]);
                rasterLayers.Remove(rasterData);
                UpdateLegendItems();
            }
        }

        public void AddProperty(object source, params string[] properties)
        {
            // Layer events are suspended for the whole batch and resumed in finally, also when
            // reading a property throws.
            SuspendLayerEvents();
            try
            {
                foreach (string property in properties)
                {
                    if (sourceProperties.ContainsKey(source))
                    {
                        foreach (SourceProperty existingSourceProperty in sourceProperties[source])
                        {
                            if (existingSourceProperty.Source == source && existingSourceProperty.Property.Equals(property))
                            {
                                return;
                            }
                        }
                    }

                    SourceProperty sourceProp = new SourceProperty(source, property);
                    IList sourceObjectList = sourceProp.Value as IList;

                    // Only properties whose value is a list get a layer; other values are ignored
                    // and not recorded.
                    if (sourceObjectList != null)
                    {
                        if (!sourceProperties.ContainsKey(source))
                        {
                            sourceProperties[source] = new List<SourceProperty>();
                        }

                        sourceProperties[source].Add(sourceProp);
                        sourcePropertiesForLists[sourceObjectList] = sourceProp;
                        var layer = AddLayer((IList)sourceProp.Value);

                        if (layer != null)
                        {
                            // With settingVisible set, the resulting VisibleChanged updates
                            // layerVisible. layerUserVisible is already true from the new layer's
                            // creation, so the layer starts shown whenever the source says so. The
                            // legend entry follows the source flag alone.
                            settingVisible = true;
                            SetLayerVisible(layer, sourceProp.IsVisible && layerUserVisible[layer], sourceProp.IsVisible);
                            settingVisible = false;
                        }
                    }
                }
            }
            finally
            {
                ResumeLayerEvents();
            }
        }

        public void RegisterLayer(Type type, MapLayerDefinition scheme)
        {
            // Points and multipoints share RegisteredLayers, while lines and polygons have their
            // own tables. Any other feature type is not stored.
            switch (scheme.FeatureType)
            {
                case FeatureType.Line:
                    lineSchemes[type] = scheme;
                    break;
                case FeatureType.Polygon:
                    polygonSchemes[type] = scheme;
                    break;
                case FeatureType.Point:
                    RegisteredLayers[type] = scheme;
                    break;
                case FeatureType.MultiPoint:
                    RegisteredLayers[type] = scheme;
                    break;
            }

            // Layers already built whose resolved definition is this very object are restyled at
            // once.
            foreach (IList list in layers.Keys)
            {
                if (GetMapLayerDefinition(list) == scheme)
                {
                    ApplyLayerDefinition(layers[list], scheme);
                }
            }
        }

        public void RemoveLayer(IList list)
        {
            // Non-generic lists never get layers, so they are ignored here too.
            if (list.GetType().IsGenericType)
            {
                if (layers.ContainsKey(list))
                {
                    MapControl.Layers.Remove(layers[list]);
                    list.Remove(layers[list]);
                    layerUserVisible.Remove(layers[list]);
                    layers.Remove(list);
                    featureSets.Remove(list);
                }

                if (dirtyLists.Contains(list))
                {
                    dirtyLists.Remove(list);
                }
            }
        }

        public IMapFeatureLayer AddLayer(IList list, bool enableSelection = true)
        {
            // Only generic lists qualify. The element type taken from the generic argument decides
            // the geometry kind, the attribute columns and the definition.
            if (!list.GetType().IsGenericType)
            {
                return null;
            }

            try
            {
                var newFeatureSet =
                    new MyFeatureSet()
                    {
                        Projection = GetActiveProjection()
                    };
                MyFeatureSet featureSet = newFeatureSet;
                // The feature set is registered before the layer is built. An empty list that gets
                // no layer now is still queued by OnDataListModified and gets its layer once it
                // has items.
                featureSets[list] = featureSet;

                // The first add fixes the list's place in the data order; later adds of the same
                // list keep that place.
                if (!layerOrderBasedOnDataOrder.Contains(list))
                {
                    layerOrderBasedOnDataOrder.Add(list);
                }

                UpdateFeatureSet(list, featureSet);
                IMapFeatureLayer layer = CreateLayer(list, featureSet);

                if (layer != null)
                {
                    layer.SelectionEnabled = enableSelection;
                    // Layer classes that can map objects to features get the list as their data
                    // source; UpdateSelection and ZoomData rely on it.
                    if (layer is ISelectableLayer)
                    {
                        ((ISelectableLayer)layer).DataSource = list;
                    }
                }
                
                return layer;
            }
            finally
            {
                // Published even when no layer is created or building throws.
                DataEventPublisher.AfterChange(this);
            }
        }

        /// <summary>
        /// This method extracts a point from anything geographic, needed because IGeographic
        /// ditched the old GetGeographics that was included in IHasGeographics.
        /// </summary>
        /// <param name="geographic">the object to extract a point from</param>
        /// <returns>the geographic point on this object, if it is present, otherwise null.</returns>
        public IGeographicPoint GetPoint(Object geographic)
        {
            // A geographic that is not a point gives null, and so does an object that wraps a
            // non-point geographic.
            if (geographic is IGeographic)
            {
                return geographic as IGeographicPoint;
            }

            if (geographic is IHasGeographic)
            {
                return (geographic as IHasGeographic).Geographic as IGeographicPoint;
            }

            return null;
        }

        public IGeographicString GetString(Object geographic)
        {
            if (geographic is IGeographic)
            {
                return geographic as IGeographicString;
            }

            if (geographic is IHasGeographic)
            {
                return (geographic as IHasGeographic).Geographic as IGeographicString;
            }

            return null;
        }

        public void SuspendLayerEvents()
        {
            // Suspension is not counted: the first ResumeLayerEvents ends it, however many
            // SuspendLayerEvents calls came before.
            if (!MapControl.Layers.EventsSuspended)
            {
                MapControl.Layers.SuspendEvents();
            }
        }

        public void ResumeLayerEvents()
        {
            if (MapControl.Layers.EventsSuspended)
            {
                // Resuming raises the queued collection events. An exception from those handlers
                // is logged and not rethrown, so the caller's finally block completes.
                try
                {
                    MapControl.Layers.ResumeEvents();
                }
                catch (Exception e)
                {
                    LogManager.Add(new LogMessage(LogMessageType.Error, this, e.Message));
                }
            }
        }

        public void ShowBackgroundMap(Quarovan.Standard.Maps.BackgroundMap backgroundMap)
        {
            // A map with no projection text is taken to be in the active projection; otherwise its
            // Proj4 string is parsed. Each feature's WKT becomes one feature.
            var featureSet = new MyFeatureSet()
            {
                Projection = string.IsNullOrEmpty(backgroundMap.Projection)
                    ? GetActiveProjection()
                    : ProjectionInfo.FromProj4String(backgroundMap.Projection)
            };
            featureSet.Name = backgroundMap.Name;

            foreach (BackgroundFeature backgroundFeature in backgroundMap.Features)
            {
                IFeature feature = FeatureSupport.GetFeature(backgroundFeature.WKT);
                featureSet.AddFeature(feature);
            }

            // The map writes its attributes to the feature set's table, and FillAttributes ties
            // the rows to the features. SetShapeSymbolizer can then find columns such as
            // OMSCHRIJVI or HOLLAND_ID.
            backgroundMap.SaveToTable(featureSet.DataTable);
            featureSet.FillAttributes();

            // This is the feature-set overload, so the layer is not tracked as a data list. It
            // gets no definition, is left out of ZoomData and selection, and is styled from its
            // columns instead.
            IMapFeatureLayer layer = AddLayer(featureSet);
            if (layer == null)
            {
                return;
            }

            layer.LegendText = backgroundMap.Name;
            SetShapeSymbolizer(layer, backgroundMap.GetType());
            layer.SelectionEnabled = false;
            backgroundLayers[backgroundMap] = layer;
            UpdateLegendItems();
            // MoveToBack keeps background maps below the data layers but above the tile layer.
            MoveToBack(layer);
            // Invalidate followed by Update forces an immediate repaint.
            Invalidate();
            Update();
        }

        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(typeof(MapEditor), "Map");
        }

        /// <summary>
        /// This hides Component.Dispose instead of overriding it. It runs when called on a
        /// MapEditor reference or through the IDisposable listed on this class. Disposal through a
        /// Control or Component reference, as a parent container does, goes straight to
        /// Dispose(bool), which only releases the publisher handlers and timers; base.Dispose at
        /// the end runs it here too.
        /// </summary>
        public new void Dispose()
        {
            // Clear runs first, so the layers are off the map before the temporary raster files
            // behind them are deleted.
            Clear();
            foreach (string generatedFile in generatedFiles)
            {
                File.Delete(generatedFile);
            }

            exportLayersDialog.Dispose();

            MapControl.MouseDown -= MapControl_MouseDown;
            MapControl.MouseWheel -= MapControl_MouseWheel;
            MapControl.GeoMouseMove -= MapControl_GeoMouseMove;
            MapControl.MouseUp -= MapControl_MouseUp;
            MapControl.MouseMove -= MapControl_MouseMove;
            MapControl.MouseEnter -= MapControl_MouseEnter;
            MapControl.MouseLeave -= MapControl_MouseLeave;
            MapControl.Paint -= MapControl_Paint;

            // This runs after Clear, so it reaches only the layers still on the map, normally just
            // the tile layer.
            foreach (IMapLayer layer in MapControl.Layers)
            {
                layer.VisibleChanged -= layer_VisibleChanged;
            }

            base.Dispose();
        }

        #region IVisibleEnabled

        public bool IsEnabled(string property)
        {
            switch (property)
            {
                case "ExportLayersButton":
                    // Export is enabled only when the collection has a first layer and that layer
                    // is not an image layer.
                    return MapControl.Layers.Count > 0 && !(MapControl.Layers[0] is IMapImageLayer);
                case "ExecuteClearSelectionCommand":
                    // Clearing the selection is offered only when something is selected.
                    return selectedObjects != null && selectedObjects.Count > 0;
                case "ZoomTo":
                    return EnableZoomToData;
                default:
                    return true;
            }
        }

        public bool IsVisible(string property)
        {
            // ShowWebLayer and WebLayerType are shown in turn, depending on ShowSelectWebLayer.
            // Names not listed here are always visible.
            switch (property)
            {
                case "ExportLayersButton":
                    return ShowExportLayersButton;
                case "Selection":
                    return EnableSelectButton;
                case "ZoomExtents":
                    return true;
                case "ZoomData":
                    return EnableZoomToData;
                case "ZoomTo":
                    return EnableZoomToSelection;
                case "ZoomRectangle":
                    return EnableZoomRectangle;
                case "ShowWebLayer":
                    return !ShowSelectWebLayer;
                case "WebLayerType":
                    return ShowSelectWebLayer;
                case "ShowLegend":
                    return SendLegendEvent;

                default: return true;

            }
        }

        #endregion IVisibleEnabled

        #region IHasPropertyControl

        public IPropertyControl GetPropertyControl()
        {
            // Created on the first request and reused afterwards.
            return mapLegendPropertyControl ?? (mapLegendPropertyControl = new MapLegendPropertyControl());
        }

        #endregion IHasPropertyControl

        public bool IsLayerVisible(IList list)
        {
            if (layers.ContainsKey(list))
            {
                ILayer layer = layers[list];
                // A layer counts as visible only when both the data source and the user allow it.
                return layerVisible[layer] && layerUserVisible[layer];
            }

            return false;
        }

        public void UpdateAllLayers()
        {
            // Reapplies the source visibility of every list added through AddProperty, combined
            // with the user's choice; the legend entry follows the source flag. Lists added
            // directly keep their current visibility.
            foreach (KeyValuePair<IList, IMapFeatureLayer> layerForList in layers)
            {
                IMapFeatureLayer layer = layerForList.Value;
                if (layer != null)
                {
                    IList list = layerForList.Key;
                    if (sourcePropertiesForLists.ContainsKey(list))
                    {
                        bool visible = sourcePropertiesForLists[list].IsVisible;
                        SetLayerVisible(layer, visible && layerUserVisible[layer], visible);
                    }
                }
            }

            if (MapControl.Legend != null)
            {
                MapControl.Legend.RefreshNodes();
            }
        }

        /// <Quarovan.Standard.Remarks>Take contents of dirtyLists and update map</Quarovan.Standard.Remarks>
        protected void HandleDirtyLists()
        {
            if (dirtyLists.Count <= 0)
            {
                return;
            }

            // need to wait cursor
            Cursor currentCursor = Cursor.Current;
            // The wait cursor shows during the rebuild, and the finally block restores the
            // previous cursor.
            Cursor.Current = Cursors.WaitCursor;

            SuspendLayerEvents();
            try
            {
                // The queue is copied and cleared before work starts. A list dirtied while this
                // runs then waits for the next tick instead of being lost or handled twice.
                IList[] listsToHandle = dirtyLists.ToArray();
                dirtyLists.Clear();

                settingVisible = true;
                foreach (IList list in listsToHandle)
                {
                    // A list without a layer is one whose earlier AddLayer produced none, such as
                    // a list that was empty then. It gets a layer now, visible only if the source
                    // allows it and the list is no longer empty.
                    if (!layers.ContainsKey(list))
                    {
                        IMapFeatureLayer layer = AddLayer(list);
                        if (layer != null && sourcePropertiesForLists.ContainsKey(list))
                        {
                            bool visible = sourcePropertiesForLists[list].IsVisible && list.Count > 0;
                            SetLayerVisible(layer, visible && layerUserVisible[layer], visible);
                        }
                    }
                    else
                    {
                        // An existing layer keeps its map layer. Its features are rebuilt in
                        // place, its vertex arrays regenerated and its drawing states reassigned.
                        IMapFeatureLayer fasterLayerOne = layers[list];
                        UpdateFeatureSet(list, featureSets[list]);
                        fasterLayerOne.DataSet.InitializeVertices();
                        //// The following line is a work around to try to update the symbology colors.
                        //// Since at this point we're already on the map thread, it's okay to put this here.
                        fasterLayerOne.AssignFastDrawnStates();
                    }
                }

                // Once all lists are handled, the layer order is restored from data order, unless
                // the user has reordered the layers.
                SortLayersConformDataOrder();
                settingVisible = false;
            }
            finally
            {
                ResumeLayerEvents();

                // restore cursor
                Cursor.Current = currentCursor;
            }

            // Rebuilding creates new feature objects, so a standing selection is applied again to
            // the new ones.
            if (selectedObjects != null && selectedObjects.Count > 0)
            {
                UpdateSelection();
            }

            MapControl.Refresh();
        }

        #region Private methods

        private ProjectionInfo StatusBarDotSpatialProjection
        {
            // The DotSpatial projection for StatusBarProjection, in which the status bar shows
            // coordinates.
            get
            {
                return ConvertToDotSpatialProjection(StatusBarProjection);
            }
        }

        private BruTileLayer GetBruTileLayer(WebLayerTypes layerType)
        {
            BruTileLayer layer = null;

            try
            {
                switch (layerType)
                {
                    case WebLayerTypes.PdokAchtergrond:
                        // Each style is created only after the shared capabilities URL answers
                        // within 5 seconds. The checks run on the calling thread. An unreachable
                        // host can hold that thread for the TCP wait plus the HTTP timeout, about
                        // 10 seconds.
                        if (IsUrlAlive(brtWmtsLayerConfigurationFactory.CapabilitiesUrl, 5)) // check https connection
                        {
                            layer = new BruTileLayer(brtWmtsLayerConfigurationFactory.CreateStandardBackgroundWmtsLayerConfiguration()) { LegendItemVisible = false };
                        }
                        break;
                    case WebLayerTypes.PdokAchtergrondPastel:
                        if (IsUrlAlive(brtWmtsLayerConfigurationFactory.CapabilitiesUrl, 5)) // check https connection
                        {
                            layer = new BruTileLayer(brtWmtsLayerConfigurationFactory.CreatePastelBackgroundWmtsLayerConfiguration()) { LegendItemVisible = false };
                        }
                        break;
                    case WebLayerTypes.PdokAchtergrondGrijs:
                        if (IsUrlAlive(brtWmtsLayerConfigurationFactory.CapabilitiesUrl, 5)) // check https connection
                        {
                            layer = new BruTileLayer(brtWmtsLayerConfigurationFactory.CreateGrayBackgroundWmtsLayerConfiguration()) { LegendItemVisible = false };
                        }
                        break;
                }

                // Every tile layer built here gets the projection with EPSG code 28992, whatever
                // the tile source reports.
                if (layer != null)
                {
                    layer.Projection = ProjectionInfo.FromEpsgCode(28992);
                }
            }
            catch (Exception e)
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, this, LocalizationManager.GetTranslatedText(this, "WebLayerError") + " : " + e.Message));
                layer = null;
            }

            return layer;
        }

        private static bool IsUrlAlive(string url, int timeoutSeconds)
        {
            try
            {
                var uri = new Uri(url);
                // A TCP connection to port 80 of the host is tried first. Only when it opens is an
                // HTTP GET sent, and only status 200 counts as alive.
                if (IsDomainAlive(uri.Host, timeoutSeconds))
                {
                    // The OR adds TLS 1.0, 1.1 and 1.2 to the process-wide protocol set without
                    // removing any protocol already allowed.
                    ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                    using (var client = new HttpClient())
                    {
                        client.Timeout = TimeSpan.FromSeconds(timeoutSeconds);
                        // Result blocks the calling thread until the response arrives or the
                        // client timeout ends the request. A timeout surfaces as an exception and
                        // is logged below.
                        var response = client.GetAsync(url).Result;
                        return response.StatusCode == HttpStatusCode.OK;
                    }
                }
            }
            catch
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, typeof (MapEditor), LocalizationManager.GetTranslatedText(typeof(MapEditor), "WebLayerTimeOut") + " - " + url));
            }
            return false;
        }

        private void AddBackgroundLayer(Layer layer)
        {
            // The tile layer is made visible and placed first, under every other layer. The
            // existing layers are copied aside, the collection is cleared, the map switches to the
            // tile layer's projection, and the copies are added back and reprojected. Layer events
            // stay suspended, so the briefly empty collection is not reported.
            webLayer.IsVisible = true;
            MapLayerCollection normalLayers = new MapLayerCollection();
            normalLayers.AddRange(MapControl.Layers);
            try
            {
                SuspendLayerEvents();
                MapControl.Layers.Clear();
                MapControl.Projection = webLayer.Projection;
                MapControl.Layers.Add(webLayer);
                MapControl.Layers.AddRange(normalLayers);
                UpdateLayersProjection();
            }
            finally
            {
                ResumeLayerEvents();
            }
        }

        private static bool IsDomainAlive(string domain, int timeoutSeconds)
        {
            try
            {
                using (TcpClient tcpClient = new TcpClient())
                {
                    // BeginConnect with a bounded wait gives the connection attempt a timeout. A
                    // refused or failed connection makes EndConnect throw; that is logged and
                    // returns false.
                    var result = tcpClient.BeginConnect(domain, 80, null, null);

                    bool succes = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(timeoutSeconds));
                    if (!succes)
                    {
                        return false;
                    }
                    tcpClient.EndConnect(result);
                    return true;
                }
            }
            catch
            {
                LogManager.Add(new LogMessage(LogMessageType.Warning, typeof (MapEditor), LocalizationManager.GetTranslatedText(typeof(MapEditor), "WebLayerTimeOut") + " - " + domain));
            }

            return false;
        }

        private void Legend_OrderChanged(object sender, EventArgs e)
        {
            // Order changes raised while SortLayersConformDataOrder runs are ignored. Any other
            // change is taken as the user's and stops automatic ordering.
            if (!isBusyOrderdeningLayers)
            {
                isLayerOrderChangedByUser = true;
            }
        }

        private void ZoomToSelection(object sender, PublishEventArgs publishEventArgs)
        {
            // Only requests with the ZOOMTOSELECTION topic are handled. A request with exactly one
            // object replaces the selection first; otherwise the zoom uses the current selection.
            if (publishEventArgs == null || publishEventArgs.Topic != "ZOOMTOSELECTION")
            {
                return;
            }

            if (publishEventArgs.Objects != null && publishEventArgs.Objects.Length == 1)
            {
                SelectedObjects = publishEventArgs.Objects.ToList();
            }

            ZoomTo();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Invoke needs a window handle, so nothing runs before the map control is created. The
            // tick already runs on the UI thread, so Invoke executes HandleDirtyLists
            // synchronously.
            if (MapControl.IsHandleCreated && dirtyLists.Count > 0)
            {
                try
                {
                    MapControl.Invoke(new TimerDelegate(HandleDirtyLists));
                }
                catch (Exception ex)
                {
                    LogManager.Add(new LogMessage(LogMessageType.Warning, this, ex.Message));
                }
            }
        }

        private void DataEventPublisher_OnActionCompleted(object sender, EventArgs e)
        {
            // Stop followed by Start restarts the interval, so the dirty lists are handled a full
            // 20 ms after the last completed action.
            timer.Stop();
            timer.Start();
        }

        private void SetContextMenuToContextMapTools()
        {
            foreach (IMapTool mapTool in MapTools)
            {
                var mapToolWithContextMenu = mapTool as IContextMenuMapTool;
                if (mapToolWithContextMenu != null)
                {
                    // Inserting at index 0 puts the tool items above the legend and
                    // clear-selection items that InitializeContextMenu added.
                    ContextMenuStrip.Items.Insert(0, mapToolWithContextMenu.ToolStripMenuItem);
                }
            }
        }

        /// <summary>
        /// The keys are compared with the OMSCHRIJVI attribute of background shapes: polygon keys
        /// must match exactly, line keys only as a prefix. The entry under "other" colours the
        /// catch-all category.
        /// </summary>
        private void InitializeColors()
        {
            // Colors.
            polygonColors["other"] = Color.WhiteSmoke;
            polygonColors["bos"] = Color.ForestGreen;
            polygonColors["Loofbos"] = Color.ForestGreen;
            polygonColors["Overig bodemgebruik"] = Color.Wheat;
            polygonColors["Bebouwd Gebied/Huizenblok"] = Color.IndianRed;
            polygonColors["Oeverlijn / kleinwater"] = Color.LightBlue;
            polygonColors["Kleinwater / Oeverlijn"] = Color.LightBlue;
            polygonColors["Klein water / Oeverlijn"] = Color.LightBlue;
            polygonColors["Boomgaard"] = Color.LimeGreen;
            polygonColors["Warenhuizen"] = Color.RosyBrown;
            polygonColors["Zand"] = Color.Gold;
            polygonColors["Dras, moeras"] = Color.OliveDrab;
            polygonColors["Weiland / Grasland"] = Color.YellowGreen;
            polygonColors["Bouwland (incl. braakliggend"] = Color.Gray;
            polygonColors["Groot water / Zee"] = Color.LightBlue;

            // Line categories use these keys in a LIKE prefix filter, so a description that merely
            // begins with a key still gets that key's colour.
            lineColors["Hoofdweg"] = Color.DarkRed;
            lineColors["Provinciegrens"] = Color.Purple;
            lineColors["Autosnelweg"] = Color.DarkRed;
            lineColors["sloot"] = Color.LightBlue;
            lineColors["Waterloop"] = Color.LightBlue;
            lineColors["Dubbelspoor"] = Color.Black;
            lineColors["Enkelspoor"] = Color.Black;
            lineColors["Dijk"] = Color.SaddleBrown;
        }

        private void AddMapTools(IMapTool mapTool)
        {
            // Every tool shares this map control and is added to MapTools, which drives all mouse
            // and paint dispatch.
            mapTool.MapControl = MapControl;
            MapTools.Add(mapTool);
        }

        #region BarButtonHandling

        [Label("Open layer from file")]
        [Description("Opens a map layer from a file")]
        private void FileOpenLayer()
        {
            try
            {
                OpenFileDialog.FileName = "";
                DialogResult dr = OpenFileDialog.ShowDialog(this);
                
                if (dr == DialogResult.OK)
                {
                    // The culture is switched on the UI thread and not restored, so it stays
                    // invariant for the rest of that thread's life.
                    Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture; // always use the invariant culture to prevent sorting inconsistency
                    
                    BackgroundMap backgroundMap = FeatureSupport.GetBackgroundMap(OpenFileDialog.FileName);
                    ShowBackgroundMap(backgroundMap);
                    // The map is shown before it is added and published. When DataListModified
                    // reaches OnDataListModified, backgroundLayers already holds the map, so no
                    // second layer is created.
                    backgroundMaps.Add(backgroundMap);
                    DataEventPublisher.DataListModified(backgroundMaps, backgroundMap);
                }
            }
            catch (Exception e)
            {
                // Any failure while reading or showing the file is logged and reported to the
                // user. When ShowBackgroundMap throws, backgroundMaps is left unchanged.
                LogManager.Add(new LogMessage(LogMessageType.Error, OpenFileDialog.FileName, e.Message));
                MessageBox.Show(
                    string.Format(LocalizationManager.GetTranslatedText(this, "FileOpenLayerError"), OpenFileDialog.FileName), "", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void SetShapeSymbolizerFormOMSCHRIJVILayer(IMapFeatureLayer layer)
        {
            MapPolygonLayer polygonLayer = layer as MapPolygonLayer;
            MapLineLayer lineLayer = layer as MapLineLayer;

            if (polygonLayer == null && lineLayer == null)
            {
                return;
            }

            bool isPolygonLayer = polygonLayer != null;

            // One variable serves both cases: a polygon scheme for polygon layers and a line
            // scheme for line layers.
            IFeatureScheme polygonScheme = new PolygonScheme();

            if (!isPolygonLayer)
            {
                polygonScheme = new LineScheme();
            }

            polygonScheme.ClearCategories();

            // The first category has no filter and is the fallback for features that no later
            // filter matches.
            ICategory category;
            if (!isPolygonLayer)
            {
                category = new LineCategory(Color.Black, 1) { LegendText = "other" };
            }
            else
            {
                category = new PolygonCategory(polygonColors["other"], Color.Black, 1) { LegendText = "other" };
            }

            polygonScheme.AddCategory(category);

            foreach (String colorName in (isPolygonLayer ? polygonColors.Keys.Where((string t) => !t.Equals("others")) : lineColors.Keys.Where((string t) => !t.Equals("others"))))
            {
                ICategory cat;

                // The colour name is placed inside single quotes in the filter, so the names must
                // not contain a quote. Polygons use equality, lines a LIKE with a trailing
                // wildcard.
                if (isPolygonLayer)
                {
                    cat = new PolygonCategory(polygonColors[colorName], Color.Black, 1) { FilterExpression = "[OMSCHRIJVI] = '" + colorName + "'", LegendText = colorName };
                }
                else
                {
                    cat = new LineCategory(lineColors[colorName], 2) { FilterExpression = "[OMSCHRIJVI] like '" + colorName + "%'", LegendText = colorName };
                }

                polygonScheme.AddCategory(cat);
            }

            layer.Symbology = polygonScheme;
        }

        private static void SetShapeSymbolizerForHOLLAND_IDLayer(IMapFeatureLayer layer)
        {
            if (!(layer is MapPolygonLayer))
            {
                return;
            }

            // Three fixed categories on HOLLAND_ID: 1 for sea, 3 for land and 2 for abroad.
            // Features with any other value match no category.
            PolygonScheme polygonScheme = new PolygonScheme();
            polygonScheme.ClearCategories();
            PolygonCategory polygonCategory2 = new PolygonCategory(Color.LightBlue, Color.Black, 1);
            polygonCategory2.FilterExpression = "[HOLLAND_ID] = 1";
            polygonCategory2.LegendText = "Sea";
            PolygonCategory polygonCategory = polygonCategory2;
            polygonScheme.AddCategory(polygonCategory);

            PolygonCategory polygonCategory4 = new PolygonCategory(Color.LightYellow, Color.Black, 1);
            polygonCategory4.FilterExpression = "[HOLLAND_ID] = 3";
            polygonCategory4.LegendText = "Land";
            PolygonCategory polygonCategory3 = polygonCategory4;
            polygonScheme.AddCategory(polygonCategory3);

            PolygonCategory polygonCategory6 = new PolygonCategory(Color.YellowGreen, Color.Black, 1);
            polygonCategory6.FilterExpression = "[HOLLAND_ID] = 2";
            polygonCategory6.LegendText = "Abroad";
            PolygonCategory polygonCategory5 = polygonCategory6;
            polygonScheme.AddCategory(polygonCategory5);
            layer.Symbology = polygonScheme;
        }

        private void SetShapeSymbolizer(IMapFeatureLayer layer, Type dataType)
        {
            // Styling goes by first match: an OMSCHRIJVI column, then a HOLLAND_ID column, then
            // polygons of a background map type named MlvBackgroundMap, then plain polygon or line
            // defaults. Point layers that match neither column rule keep DotSpatial's default
            // symbolizer.
            if (layer.DataSet.GetColumn("OMSCHRIJVI") != null)
            {
                SetShapeSymbolizerFormOMSCHRIJVILayer(layer);
                return;
            }

            if (layer.DataSet.GetColumn("HOLLAND_ID") != null)
            {
                SetShapeSymbolizerForHOLLAND_IDLayer(layer);
                return;
            }

            if (dataType.Name == "MlvBackgroundMap" && layer is MapPolygonLayer)
            {
                string layername = layer.LegendText.ToLower();
                // Project-area polygons get a nearly transparent white fill with a thick black
                // outline; other polygons of that map type get a translucent orange-red fill. The
                // legend text is lower-cased first, so the comparison ignores case.
                layer.Symbolizer =
                    (layername == "mlv project area" || layername == "project area" || layername == "project gebied")
                        ? new PolygonSymbolizer(Color.FromArgb(50, Color.White), Color.Black, 3)
                        : new PolygonSymbolizer(Color.FromArgb(50, Color.OrangeRed), Color.OrangeRed, 2);
                // The selection symbolizer is the same object as the normal one, so selecting
                // features in these layers changes nothing on screen.
                layer.SelectionSymbolizer = layer.Symbolizer;
                return;
            }

            if (layer is MapPolygonLayer)
            {
                layer.Symbolizer = new PolygonSymbolizer(Color.FromArgb(128, Color.Gray), Color.Black, 1);
                layer.SelectionSymbolizer = layer.Symbolizer;
                return;
            }

            if (layer is MapLineLayer)
            {
                layer.Symbolizer = new LineSymbolizer(Color.DarkGray, 1);
                layer.SelectionSymbolizer = layer.Symbolizer;
            }
        }

        private void MoveToBack(IMapLayer layer)
        {
            // The target index counts the tile layer and, for line layers, every polygon layer.
            // With a tile layer and two polygon layers, a line layer goes to index 3, above the
            // polygons, and a polygon layer goes to index 1.
            int zOrder = 0;
            if (webLayer != null)
            {
                zOrder += 1;
            }

            if (layer is IMapLineLayer)
            {
                foreach (IMapLayer mapLayer in MapControl.Layers)
                {
                    if (mapLayer is IMapPolygonLayer)
                    {
                        zOrder += 1;
                    }
                }
            }

            MoveLayerToZOrder(zOrder, layer);
        }

        private void MoveLayerToZOrder(int zOrder, IMapLayer layer)
        {
            // When the collection has no more layers than the target index, nothing moves.
            if (MapControl.Layers.Count <= zOrder)
            {
                return;
            }

            MapLayerCollection list = MapControl.Layers as MapLayerCollection;
            list.LockDispose();
            // The layers from the target index up to just below the moved layer shift up one
            // place. For example, [W, P1, P2, X, L] with L moved to index 1 becomes [W, L, P1, P2,
            // X].
            for (int i = list.IndexOf(layer) - 1; i >= zOrder; i--)
            {
                list[i + 1] = list[i];
            }

            list[zOrder] = layer;
            list.UnlockDispose();
        }

        [Label("Export Layers")]
        [Description("Export layers of current map")]
        private void ExportLayers()
        {
            exportLayersController.ShowDialog();
        }

        [Label("Save map")]
        [Description("Saves the map as visible at the moment to an image file")]
        private void FileSaveImage()
        {
            // The filter lists the formats in SupportedExportedFileTypes. The format is then
            // chosen from the lower-cased extension of the file name.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = SupportedExportedFileTypes.ExportFileTypesToFilter();
            dialog.Title = "Save map";

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                Graphics g = MapControl.CreateGraphics();
                Bitmap bitmap = new Bitmap(MapControl.Width, MapControl.Height);
                // DrawToBitmap captures the control as it is displayed, at its current pixel size.
                MapControl.DrawToBitmap(bitmap, new Rectangle(0, 0, MapControl.Width, MapControl.Height));

                if (dialog.FileName.ToLower().EndsWith(".png"))
                {
                    bitmap.Save(dialog.FileName, ImageFormat.Png);
                }
                else if (dialog.FileName.ToLower().EndsWith(".bmp"))
                {
                    bitmap.Save(dialog.FileName, ImageFormat.Bmp);
                }
                else if (dialog.FileName.ToLower().EndsWith(".gif"))
                {
                    bitmap.Save(dialog.FileName, ImageFormat.Gif);
                }
                else if (dialog.FileName.ToLower().EndsWith(".jpeg"))
                {
                    bitmap.Save(dialog.FileName, ImageFormat.Jpeg);
                }
                else if (dialog.FileName.ToLower().EndsWith(".tiff"))
                {
                    bitmap.Save(dialog.FileName, ImageFormat.Tiff);
                }
                else if (dialog.FileName.ToLower().EndsWith(".wmf"))
                {
                    bitmap.Save(dialog.FileName, ImageFormat.Wmf);
                }
                else
                {
                    // Any other extension gets .png appended and is saved as PNG, so "map.jpg" is
                    // written as "map.jpg.png".
                    bitmap.Save(dialog.FileName + ".png", ImageFormat.Png);
                }

                bitmap.Dispose();
            }
        }

        [Label("Zoom to")]
        [Description("Zooms in to the selected data on the map")]
        private void ZoomTo()
        {
            // Nothing happens without selected features. The view becomes the union of their
            // envelopes, widened by minimumExtent on every side, so a single point gives a 200 ×
            // 200 view around it.
            if (selectedFeatures != null && selectedFeatures.Count > 0)
            {
                Extent ext = null;
                foreach (IFeature feature in selectedFeatures)
                {
                    if (ext == null)
                    {
                        ext = new Extent(feature.Envelope);
                    }
                    else
                    {
                        ext.ExpandToInclude(new Extent(feature.Envelope));
                    }
                }

                ext.ExpandBy(minimumExtent);
                MapControl.ViewExtents = ext;
            }
        }

        private void Selection()
        {
            // Only the select tool stays active, and the map switches to its Info function. The
            // selection is cleared unless Ctrl or Shift is held, so holding either key keeps the
            // current selection.
            foreach (IMapTool mapTool in MapTools)
            {
                mapTool.IsActive = (mapTool == selectFeatureMapTool);
            }

            MapControl.FunctionMode = FunctionMode.Info;

            if (!ModifierKeys.HasFlag(Keys.Control) && !ModifierKeys.HasFlag(Keys.Shift))
            {
                ExecuteClearSelectionCommand();
            }
        }

        [Label("Show legend")]
        private void ShowLegend()
        {
            // The first event carries reaction None, which this class's own OnSelectionChanged
            // ignores. The second selects this control with reaction Update.
            DataEventPublisher.SelectionChanged(null, PropertyEditorReactionType.None);
            DataEventPublisher.SelectionChanged(this, PropertyEditorReactionType.Update);
        }

        private void ExecuteClearSelectionCommand()
        {
            DataEventPublisher.SelectionChanged(null);
            DataEventPublisher.DoRefreshView(null);
        }

        #endregion BarButtonHandling

        private string WriteFileIfNotExist(IHasRaster rasterData)
        {
            // Raster holds either a file path or the grid text itself. An existing file is used as
            // is. Otherwise the text is written to the first free temporary name raster0, raster1
            // and so on, with RasterType trimmed of dots and spaces as the extension, so " .asc"
            // gives raster0.asc.
            string filename = rasterData.Raster;
            if (File.Exists(filename))
            {
                return filename;
            }

            int n = 0;
            filename = Path.GetTempPath() + "raster" + n + "." + rasterData.RasterType.Trim('.', ' ');
            while (File.Exists(filename))
            {
                n++;
                filename = Path.GetTempPath() + "raster" + n + "." + rasterData.RasterType.Trim('.', ' ');
            }

            // Only lines that IsValidLine accepts are written, and the file is recorded for
            // deletion in Dispose.
            var lines = from line in rasterData.Raster.Split('\n') where IsValidLine(line) select line;
            File.WriteAllLines(filename, lines.ToArray());
            generatedFiles.Add(filename);
            return filename;
        }

        private const string NumberGroup = "number";
        /// <summary>
        /// A number is an optional run of minus signs, then digits, then an optional decimal part
        /// after a comma or dot. NumberGroup names the capture that TryParseRasterNumber reads
        /// back.
        /// </summary>
        private const string DigitPattern = @"(?<number>[-]*\d+([,.]\d*)?)";
        private const string WhiteSpacePattern = @"\s+";

        private static bool TryParseRasterNumber(string raster, string numberID, out double value)
        {
            string pattern = numberID + WhiteSpacePattern + DigitPattern;
            // Only the first match is used. A comma decimal is turned into a dot before the
            // invariant parse, so "xllcorner  12,5" gives 12.5. With no match the group is empty
            // and the parse fails.
            string matchString = Regex.Match(raster, pattern).Groups[NumberGroup].Value.Replace(',', '.');
            return double.TryParse(matchString, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private const string xllcornerTag = "xllcorner";
        private const string yllcornerTag = "yllcorner";
        private const string cellsizeTag = "cellsize";

        /// <exception cref="ArgumentException">Thrown when a parameter is invalid or not correctly parsable.</exception>
        private static void TranslateRasterByHalfCellWidth(IHasRaster rasterData)
        {
            double xllcorner, yllcorner, cellsize;
            // All three header values must parse; otherwise the raster text is left untouched and
            // an ArgumentException is thrown.
            if (
                !TryParseRasterNumber(rasterData.Raster, xllcornerTag, out xllcorner) ||
                !TryParseRasterNumber(rasterData.Raster, yllcornerTag, out yllcorner) ||
                !TryParseRasterNumber(rasterData.Raster, cellsizeTag, out cellsize))
            {
                throw new ArgumentException("Could not parse number from raster data");
            }

            // The corner moves right and down by half a cell: xllcorner 1000, yllcorner 2000 and
            // cellsize 25 become 1012.50 and 1987.50.
            double halfCellWidth = cellsize / 2;

            double newXLLCorner = xllcorner + halfCellWidth;
            double newYLLCorner = yllcorner - halfCellWidth;

            var quantizationFormat = "f2"; //// some odd problems by not reducing the precision, so we reduce it for now

            // Format uses the current culture, so the decimal separator may be a comma;
            // TryParseRasterNumber accepts either when the text is read again.
            string xLLCornerLine = string.Format("{0} {1:" + quantizationFormat + "}", xllcornerTag, newXLLCorner);
            string yLLCornerLine = string.Format("{0} {1:" + quantizationFormat + "}", yllcornerTag, newYLLCorner);

            // Regex.Replace rewrites every match. The shift is applied to the stored Raster text
            // itself, so AddRaster skips it for raster text it has already shifted.
            rasterData.Raster = Regex.Replace(rasterData.Raster, xllcornerTag + WhiteSpacePattern + DigitPattern, xLLCornerLine);
            rasterData.Raster = Regex.Replace(rasterData.Raster, yllcornerTag + WhiteSpacePattern + DigitPattern, yLLCornerLine);
        }

        private IMapRasterLayer AddRaster(IHasRaster rasterData, RasterLayerDefinition rasterLayerDefinition)
        {
            // Empty or whitespace raster text is rejected before anything is written or shifted.
            if (string.IsNullOrWhiteSpace(rasterData.Raster))
            {
                throw new ArgumentException("No raster data available", "rasterData");
            }

            //// Move raster position data by half a cell size, to let idc begin to count at 1,1 instead of 0,0
            string translatedRaster;
            // The shift runs when this raster is new, or when its text differs from what was
            // stored after the last shift, so unchanged text is not moved twice.
            if (!translatedRasters.TryGetValue(rasterData, out translatedRaster) || translatedRaster != rasterData.Raster)
            {
                TranslateRasterByHalfCellWidth(rasterData);
                translatedRasters[rasterData] = rasterData.Raster;
            }

            IRaster raster = Raster.Open(WriteFileIfNotExist(rasterData));
            
            // The statistics supply the minimum and maximum that CreateColorScheme uses for equal
            // intervals.
            raster.GetStatistics(); 
            
            IMapRasterLayer layer = MapControl.Layers.Add(raster);
            layer.DataSet.Name = rasterData.RasterDataType;
            // The raster is declared to be in the DutchRD grid and is then reprojected when the
            // map uses another projection.
            layer.Projection = KnownCoordinateSystems.Projected.NationalGrids.DutchRD;
            ReprojectIfLayerHasAnotherProjection(layer);

            // A descriptive raster is labelled with its name for the Raster property, plus its
            // unit in brackets when one is defined, for example "Height [m]". Other rasters use
            // ToString.
            if (rasterData is IDescriptive)
            {
                layer.LegendText = ((IDescriptive) rasterData).GetName("Raster");
                UnitType? unit = ((IDescriptive) rasterData).GetUnit("Raster");
                if (unit != null)
                {
                    layer.LegendText += " [" + UnitsManager.GetUserUnitString((UnitType) unit) + "]";
                }
            }
            else
            {
                layer.LegendText = rasterData.ToString();
            }

            rasterLayers[rasterData] = layer;

            // A scheme from the definition is used as given; without one, a scheme is computed
            // from the raster's range.
            if (rasterLayerDefinition.Scheme != null)
            {
                layer.Symbolizer.Scheme = rasterLayerDefinition.Scheme;
            }
            else
            {
                IColorScheme colorScheme = CreateColorScheme(raster, rasterLayerDefinition);
                layer.Symbolizer.Scheme = colorScheme;
            }

            // WriteBitmap renders the raster with the scheme just assigned.
            layer.WriteBitmap();
                
            layer.VisibleChanged += layer_VisibleChanged;
            UpdateLegendItems();

            DataEventPublisher.AfterChange(this);
            return layer;
        }

        private void UpdateLayersProjection()
        {
            foreach (IMapLayer layer in MapControl.Layers)
            {
                // Tile layers keep their own projection; every other layer follows the map.
                if (layer is BruTileLayer)
                {
                    continue;
                }

                ReprojectIfLayerHasAnotherProjection(layer);
            }
        }

        private void ReprojectIfLayerHasAnotherProjection(ILayer layer)
        {
            // Only layers that can reproject and whose projection differs are changed.
            if (layer.CanReproject && layer.Projection != MapControl.Projection)
            {
                layer.Reproject(MapControl.Projection);
            }
        }

        private static IColorScheme CreateColorScheme(IRaster raster, RasterLayerDefinition rasterLayerDefinition)
        {
            double dataRange = GetDataRange(raster, rasterLayerDefinition);

            string format = GetFormatForRange(dataRange);

            List<ICategory> categories = new List<ICategory>();

            // Without boundaries, the raster range is split into Intervals equal parts. With
            // boundaries, each neighbouring pair forms one category, so N boundaries give N − 1
            // categories.
            if (rasterLayerDefinition.Boundaries.Length == 0)
            {
                for (int i = 0; i < rasterLayerDefinition.Intervals; i++)
                {
                    var category = ConstructEqualIntervalCategory(rasterLayerDefinition, format, raster.Minimum, raster.Maximum, i);
                    categories.Add(category);
                }
            }
            else
            {
                for (int i = 0; i < rasterLayerDefinition.Boundaries.Length - 1; i++)
                {
                    var category = ConstructBoundaryCategory(rasterLayerDefinition, format, dataRange, i);
                    categories.Add(category);
                }
            }

            ColorScheme colorScheme = new ColorScheme();
            foreach (ICategory category in categories)
            {
                colorScheme.AddCategory(category);
            }

            return colorScheme;
        }

        private static ICategory ConstructEqualIntervalCategory(RasterLayerDefinition rasterLayerDefinition, string format, double rasterMinimum, double rasterMaximum, int i)
        {
            // Category i starts at the fraction i / Intervals of the range. Minimum 0, maximum 10
            // and 4 intervals give 0–2.5, 2.5–5, 5–7.5 and 7.5–10. The colour fraction is 1 −
            // position, so the first category is exactly LowColor and the last, at position 0.75,
            // is a quarter low and three quarters high.
            double position = (double)i / rasterLayerDefinition.Intervals;
            Color color = GetIntermediateColor(rasterLayerDefinition.LowColor, rasterLayerDefinition.HighColor, 1 - position);
            double minimum = (1 - position) * rasterMinimum + position * rasterMaximum;
            double maximum = minimum + (rasterMaximum - rasterMinimum) / Convert.ToDouble(rasterLayerDefinition.Intervals);
            ColorCategory category = new ColorCategory() { LowColor = color, HighColor = color };
            category.Minimum = minimum;
            category.Maximum = maximum;
            category.Tag = position;
            // A fully transparent category colour hides the entry from the legend.
            category.LegendItemVisible = !(color.ToArgb().Equals(Color.Transparent.ToArgb()));
            category.LegendText = minimum.ToString(format) + " - " + maximum.ToString(format);
            return category;
        }

        private static ICategory ConstructBoundaryCategory(RasterLayerDefinition rasterLayerDefinition, string format, double totalDataRange, int i)
        {
            // The colour position is i divided by Intervals, not by the number of boundaries, so
            // Intervals controls the gradient here too.
            double position = (double)i / rasterLayerDefinition.Intervals;
            double minimum = rasterLayerDefinition.Boundaries[i];
            double maximum = rasterLayerDefinition.Boundaries[i + 1];
            double displayMaximum = maximum;
            double displayMinimum = minimum;
            // The display limits are lowered by 0.00001 times the data range. With range 100 and
            // boundaries 0, 10, 20, the first category becomes 0 to 9.999 and the second 9.999 to
            // 19.999. An infinite maximum is left unchanged.
            if (i != rasterLayerDefinition.Boundaries.Count() && !Double.IsInfinity(maximum))
            {
                displayMaximum -= 0.00001 * totalDataRange;
            }

            if (i > 0)
            {
                displayMinimum -= 0.00001 * totalDataRange;
            }

            // An explicit colour list is indexed by category, so it needs at least one colour per
            // category; without a list, the gradient is used.
            Color color = rasterLayerDefinition.Colors.Any()
                ? rasterLayerDefinition.Colors[i]
                : GetIntermediateColor(rasterLayerDefinition.LowColor, rasterLayerDefinition.HighColor, 1 - position);

            // The legend text uses the unshifted limits: "<" before the first finite boundary for
            // an open lower end, "≥" for an open upper end, and a range otherwise.
            String legendText = Double.IsNegativeInfinity(minimum)
                ? "< " + maximum.ToString(format)
                : (Double.IsPositiveInfinity(maximum)
                    ? "≥ " + minimum.ToString(format)
                    : minimum.ToString(format) + " - " + maximum.ToString(format));

            ColorCategory category = new ColorCategory() { LowColor = color, HighColor = color };
            category.Minimum = displayMinimum;
            category.Maximum = displayMaximum;
            category.LegendItemVisible = !(color.ToArgb().Equals(Color.Transparent.ToArgb()));
            category.Tag = i;
            category.LegendText = legendText;
            return category;
        }

        private static double GetDataRange(IRaster raster, RasterLayerDefinition rasterLayerDefinition)
        {
            // Infinite end boundaries are replaced by their finite neighbours, so boundaries −∞,
            // 0, 50, +∞ give 50 − 0 = 50.
            if (rasterLayerDefinition.Boundaries.Length == 0)
            {
                return raster.Maximum - raster.Minimum;
            }

            double min = rasterLayerDefinition.Boundaries[0];
            if (Double.IsNegativeInfinity(min))
            {
                min = rasterLayerDefinition.Boundaries[1];
            }

            double max = rasterLayerDefinition.Boundaries[rasterLayerDefinition.Boundaries.Length - 1];
            if (Double.IsPositiveInfinity(max))
            {
                max = rasterLayerDefinition.Boundaries[rasterLayerDefinition.Boundaries.Length - 2];
            }

            return max - min;
        }

        private static string GetFormatForRange(double range)
        {
            // Wider ranges get fewer decimals: none above 100, one above 10, two above 0.01, three
            // above 0.001, and two significant digits below that. A range of 50 gives F1.
            if (range > minimumExtent)
            {
                return "F0";
            }

            if (range > 10)
            {
                return "F1";
            }

            if (range > 0.01)
            {
                return "F2";
            }

            if (range > 0.001)
            {
                return "F3";
            }

            return "G2";
        }

        private static bool IsValidLine(string line)
        {
            // Drops empty lines and lines whose first character is not a letter, digit, minus or
            // space. Splitting CRLF text on '\n' leaves a blank line holding only '\r', so that
            // line is dropped too.
            if (line.Length == 0)
            {
                return false;
            }

            if ("abcdefghijklmnopqrstuvwzxyzABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890- ".IndexOf(line[0]) < 0)
            {
                return false;
            }

            return true;
        }

        private static Color GetIntermediateColor(Color lowColor, Color highColor, double fraction)
        {
            return
                Color.FromArgb(
                    InterpolateByte(fraction, lowColor.A, highColor.A),
                    InterpolateByte(fraction, lowColor.R, highColor.R),
                    InterpolateByte(fraction, lowColor.G, highColor.G),
                    InterpolateByte(fraction, lowColor.B, highColor.B));
        }

        private static int InterpolateByte(double fraction, byte low, byte high)
        {
            // The fraction weights the low value: 1 gives low and 0 gives high. Low 0, high 255
            // and fraction 0.25 give 0.75 × 255 = 191.25, rounded to 191.
            double clow = fraction * low;
            double chigh = (1 - fraction) * high;
            return Convert.ToInt32(clow + chigh);
        }

        private static ProjectionInfo ConvertToDotSpatialProjection(MapProjection projection)
        {
            return MapProjectionManager.Instance.GetMapProjectionAsDotSpatial(projection);
        }

        private static ProjectionInfo GetActiveProjection()
        {
            return MapProjectionManager.Instance.GetActiveMapProjectionAsDotSpatial();
        }

        private MapLayerDefinition GetMapLayerDefinition(IList list)
        {
            // Resolved once per list and cached. A lookup that throws NotSupportedException leaves
            // no cache entry.
            if (mapLayerDefinitions.ContainsKey(list))
            {
                return mapLayerDefinitions[list];
            }

            MapLayerDefinition mapLayerDefinition = TryGetMapLayerDefinition(list);
            mapLayerDefinitions[list] = mapLayerDefinition;
            return mapLayerDefinition;
        }

        private MapLayerDefinition TryGetMapLayerDefinition(IList list)
        {
            // The element type comes from the list's first generic base class. The tables searched
            // depend on the collection kind: WKT lists try points, lines, then polygons; point
            // lists try points then lines; string lists try lines then polygons. A list of none of
            // these kinds throws.
            Type type = list.GetType().GetGenericArgumentsFromFirstGenericSuperClass()[0];

            if (IsWKTCollection(list))
            {
                return GetMapLayerDefinition(type, RegisteredLayers) ??
                       GetMapLayerDefinition(type, lineSchemes) ??
                       GetMapLayerDefinition(type, polygonSchemes);
            }

            if (IsPointCollection(list))
            {
                return GetMapLayerDefinition(type, RegisteredLayers) ??
                       GetMapLayerDefinition(type, lineSchemes);
            }

            if (IsStringCollection(list))
            {
                return GetMapLayerDefinition(type, lineSchemes) ??
                       GetMapLayerDefinition(type, polygonSchemes);
            }
            throw new NotSupportedException("could not find map layer definition for specified list");
        }

        private MapLayerDefinition GetMapLayerDefinition(Type type, Dictionary<Type, MapLayerDefinition> definitions)
        {
            // Walks the base class chain until it finds a registered type. Interfaces are not
            // searched, and null means nothing was found.
            while (type != null && !definitions.ContainsKey(type))
            {
                type = type.BaseType;
            }

            if (type != null && definitions.ContainsKey(type))
            {
                return definitions[type];
            }

            return null;
        }

        private IMapFeatureLayer CreateLayer(IList list, IFeatureSet featureSet)
        {
            // An empty list gets no layer. AddLayer still keeps its feature set, so the layer is
            // made once items arrive.
            if (list.Count <= 0)
            {
                return null;
            }

            // When the map has no layers yet and the feature set's extent is a single point, the
            // extent is widened by 1000 map units on each side, so the map does not start from a
            // zero-size extent.
            if (MapControl.Layers.Count == 0 && featureSet.Extent.MinX == featureSet.Extent.MaxX && featureSet.Extent.MinY == featureSet.Extent.MaxY)
            {
                featureSet.Extent.MinX -= 1000;
                featureSet.Extent.MaxX += 1000;
                featureSet.Extent.MinY -= 1000;
                featureSet.Extent.MaxY += 1000;
            }

            Type dataType = null;
            if (list.GetType().IsGenericType)
            {
                dataType = list.GetType().GetGenericArgumentsFromFirstGenericSuperClass()[0];
                featureSet.TypeName = dataType.FullName;
            }

            IMapFeatureLayer layer = AddLayer(featureSet);
            if (layer == null)
            {
                return null;
            }

            // The definition is applied before the list is entered in layers and lists. Those two
            // dictionaries are filled only when a layer exists.
            ApplyLayerDefinition(layer, GetMapLayerDefinition(list));
            LocalizationSupport.RegisterAndTranslate(dataType, layer);
            layers[list] = layer;
            lists[layer] = list;
            return layer;
        }

        private IMapFeatureLayer AddLayer(IFeatureSet featureSet)
        {
            // reproject to our own projection, if necessary
            if (featureSet.Projection != MapControl.Projection && featureSet.CanReproject)
            {
                // When the feature set's projection has the same name as the active one but
                // different Proj4 text, it is first reprojected to the active definition and then
                // to the map's.
                ProjectionInfo dutchRDInfo = GetActiveProjection();
                if (featureSet.Projection.ToString() == dutchRDInfo.ToString() && featureSet.Projection.ToProj4String() != dutchRDInfo.ToProj4String())
                {
                    featureSet.Reproject(dutchRDInfo);
                }

                featureSet.Reproject(MapControl.Projection);
            }

            // add the new layer
            IMapFeatureLayer newLayer;
            // Points, lines and polygons get this control's own layer classes, which can select by
            // object. Any other feature type, such as multipoint, is left to DotSpatial's default
            // layer factory.
            if (featureSet.FeatureType == FeatureType.Point)
            {
                newLayer = new MyMapPointLayer(featureSet, this);
                MapControl.Layers.Add(newLayer);
            }
            else if (featureSet.FeatureType == FeatureType.Line)
            {
                newLayer = new MyMapLineLayer(featureSet, this);
                MapControl.Layers.Add(newLayer);
            }
            else if (featureSet.FeatureType == FeatureType.Polygon)
            {
                newLayer = new MyMapPolygonLayer(featureSet, this);
                MapControl.Layers.Add(newLayer);
            }
            else
            {
                newLayer = MapControl.Layers.Add(featureSet);
            }

            // Every new layer has its legend menu trimmed and its visibility tracked through
            // layer_VisibleChanged, and it starts as visible by the user.
            ModifyLayerContextMenuItems(newLayer);

            newLayer.VisibleChanged += layer_VisibleChanged;
            layerUserVisible[newLayer] = true;
            return newLayer;
        }

        private void ModifyLayerContextMenuItems(IMapFeatureLayer layer)
        {
            // Works on a snapshot of DotSpatial's default legend menu. Items 2 and 3 and every
            // item from index 5 on are removed, so the original items 0, 1 and 4 remain and become
            // 0, 1 and 2. The renames that follow depend on this default order.
            var contextMenuItems = layer.ContextMenuItems.ToArray();
            layer.ContextMenuItems.Remove(contextMenuItems[2]);    // edit map layer
            layer.ContextMenuItems.Remove(contextMenuItems[3]);    // layer properties

            for (var i = 5; i < contextMenuItems.Length; i++)
            {
                layer.ContextMenuItems.Remove(contextMenuItems[i]);    // all other defaults
            }

            layer.ContextMenuItems[0].Name = LocalizationManager.GetTranslatedText(this,"LegendRemoveLayer");

            layer.ContextMenuItems[1].Name = LocalizationManager.GetTranslatedText(this, "LegendZoomToLayer");

            layer.ContextMenuItems[2].Name = LocalizationManager.GetTranslatedText(this, "LegendLabeling");
            var children = layer.ContextMenuItems[2].MenuItems;
            // The labelling submenu is renamed only when it has at least two children.
            if (children != null && children.Count > 1)
            {
                children[0].Name = LocalizationManager.GetTranslatedText(this, "LegendLabelSetup");
                children[1].Name = LocalizationManager.GetTranslatedText(this, "LegendLabelVisibility");
            }
        }

        private void ApplyLayerDefinition(IMapFeatureLayer layer, MapLayerDefinition mapLayerDefinition)
        {
            if (layer != null)
            {
                // SelectionEnabled for the whole map follows the definition applied last.
                MapControl.SelectionEnabled = mapLayerDefinition.Selectable;
                if (mapLayerDefinition.Scheme != null)
                {
                    // A scheme with one category is applied as a plain symbolizer taken from that
                    // category. A scheme with several categories is set as the symbology and
                    // applied to the features.
                    if (mapLayerDefinition.Scheme.NumCategories == 1)
                    {
                        layer.Symbolizer = mapLayerDefinition.Scheme.GetCategories().First().Symbolizer;
                        layer.SelectionSymbolizer = mapLayerDefinition.Scheme.GetCategories().First().SelectionSymbolizer;
                    }
                    else
                    {
                        layer.Symbology = mapLayerDefinition.Scheme;
                        /// ApplyScheme is necessary to get the selection color to appear in the attribute table.
                        layer.ApplyScheme(mapLayerDefinition.Scheme);
                    }
                }
                else
                {
                    switch (mapLayerDefinition.FeatureType)
                    {
                        case FeatureType.Point:
                            layer.Symbolizer = new PointSymbolizer(mapLayerDefinition.Image, 16);
                            layer.SelectionSymbolizer = new PointSymbolizer(mapLayerDefinition.Image, 16);
                            break;
                        case FeatureType.Line:
                            layer.Symbolizer = new LineSymbolizer(mapLayerDefinition.Color, 3);
                            break;
                        case FeatureType.Polygon:
                            layer.Symbolizer = new PolygonSymbolizer(mapLayerDefinition.Color, Color.Black, 1);
                            break;
                    }

                    // For lines and polygons this changes the layer's existing selection
                    // symbolizer; for points it changes the new one set above.
                    layer.SelectionSymbolizer.SetOutline(Color.Black, 3);
                }

                if (mapLayerDefinition.UseDynamicVisibility)
                {
                    layer.UseDynamicVisibility = true;
                    layer.DynamicVisibilityWidth = mapLayerDefinition.DynamicVisibilityWidth;
                    layer.DynamicVisibilityMode = mapLayerDefinition.DynamicVisibilityMode;
                }

                layer.LegendText = mapLayerDefinition.Name;
                layer.DataSet.Name = mapLayerDefinition.Name;
                layer.SelectionEnabled = mapLayerDefinition.Selectable;

                // Marks the layer as shown by the data side; AddLayer sets the user flag
                // separately.
                layerVisible[layer] = true;
                UpdateLegendItems();
            }

            SetLayerToMapTools(layer, mapLayerDefinition);
        }

        private void SetLayerToMapTools(IMapFeatureLayer layer, MapLayerDefinition mapLayerDefinition)
        {
            // Each permission flag registers the layer and its definition with every tool of the
            // matching type, replacing any earlier entry for that layer.
            if (mapLayerDefinition.Selectable)
            {
                MapTools.OfType<SelectFeatureMapTool>().ToList().ForEach(
                    t =>
                    {
                        t.RegisteredLayers[layer] = mapLayerDefinition;
                    });
            }

            if (mapLayerDefinition.AllowAddNewFeature)
            {
                MapTools.OfType<AddFeatureMapTool>().ToList().ForEach(
                    t =>
                    {
                        t.RegisteredLayers[layer] = mapLayerDefinition;
                    });
            }

            if (mapLayerDefinition.AllowMoveFeature)
            {
                MapTools.OfType<MoveFeatureMapTool>().ToList().ForEach(
                    t =>
                    {
                        t.RegisteredLayers[layer] = mapLayerDefinition;
                    });
            }

            if (mapLayerDefinition.AllowDeleteFeature)
            {
                MapTools.OfType<DeleteFeatureMapTool>().ToList().ForEach(
                    t =>
                    {
                        t.RegisteredLayers[layer] = mapLayerDefinition;
                    });
            }

            if (mapLayerDefinition.AllowConnectingFeature)
            {
                MapTools.OfType<ConnectFeaturesMapTool>().ToList().ForEach(
                    t =>
                    {
                        t.RegisteredLayers[layer] = mapLayerDefinition;
                    });
            }
        }

        #region event handling

        private void layer_VisibleChanged(object sender, EventArgs e)
        {
            // Changes the code makes while settingVisible is set update layerVisible and the
            // legend. Any other change is taken as the user's.
            if (settingVisible)
            {
                layerVisible[(ILayer)sender] = ((ILayer)sender).IsVisible;
                UpdateLegendItems();
            }
            else
            {
                layerUserVisible[(ILayer)sender] = ((ILayer)sender).IsVisible;
            }
        }

        private void UpdateFeatureSet(IList list, MyFeatureSet featureSet)
        {
            // The feature set is marked dirty and emptied. It is then refilled from the list in
            // the active projection, before any reprojection.
            featureSet.Dirty = true;

            try
            {
                if (featureSet.Features.Count > 0)
                {
                    featureSet.Features.Clear();
                }

                featureSet.Projection = GetActiveProjection();

                // WKT items with blank text add no feature, while points and strings add one
                // feature per item.
                if (IsWKTCollection(list))
                {
                    foreach (IWKT wktContainer in list)
                    {
                        if (!wktContainer.WKT.Trim().Equals(""))
                        {
                            featureSet.AddFeature(FeatureSupport.GetFeature(wktContainer.WKT));
                        }
                    }
                }
                else if (IsPointCollection(list))
                {
                    foreach (object geographic in list)
                    {
                        IGeographicPoint geo = GetPoint(geographic);
                        featureSet.AddFeature(new DotSpatial.Topology.Point(new Coordinate(geo.X, geo.Y)));
                    }
                }
                else if (IsStringCollection(list))
                {
                    {
                        foreach (object geographic in list)
                        {
                            IGeographicString geo = GetString(geographic);
                            List<Coordinate> coordinates = new List<Coordinate>();
                            foreach (IGeographicPoint point in geo.Points)
                            {
                                coordinates.Add(new Coordinate(point.X, point.Y));
                            }

                            featureSet.AddFeature(new LineString(coordinates));
                        }
                    }
                }

                // Attributes are filled before reprojection. The feature set is reprojected to the
                // map only when the list has items and the projections differ.
                FillDataSet(featureSet, list);

                if (list.Count > 0 && !MapControl.Projection.Equals(featureSet.Projection))
                {
                    featureSet.Reproject(MapControl.Projection);
                }
            }
            catch (Exception e)
            {
                // A failure is logged, and the feature set keeps whatever was added before it.
                LogManager.Add(new LogMessage(LogMessageType.Error, this, e.Message));
            }
        }

        private void SortLayersConformDataOrder()
        {
            // A stack the user has ordered is left alone.
            if (isLayerOrderChangedByUser)
            {
                return;
            }

            isBusyOrderdeningLayers = true;

            // The new stack is built from the bottom up: the tile layer, then the background map
            // layers in their present order, then the data-order layers. A map layer in none of
            // these groups is not carried into the new collection.
            MapLayerCollection layerCollection = new MapLayerCollection();
            if (webLayer != null)
            {
                layerCollection.Add(webLayer);
            }

            foreach (IMapLayer layer in MapControl.Layers)
            {
                IMapFeatureLayer featurelayer = layer as IMapFeatureLayer;
                if (featurelayer != null && backgroundLayers.ContainsValue(featurelayer))
                {
                    layerCollection.Add(layer);
                }
            }

            SetZOrderLayersBasedOnDataOrder(layerCollection);
            // Replacing MapFrame.Layers is a single assignment. The flag set above keeps the
            // legend's resulting order event from counting as a user change.
            MapControl.MapFrame.Layers = layerCollection;

            isBusyOrderdeningLayers = false;
        }

        private void SetZOrderLayersBasedOnDataOrder(MapLayerCollection mapLayerCollection)
        {
            foreach (object zOrderedObject in layerOrderBasedOnDataOrder)
            {
                // Entries whose list or raster no longer has a layer are skipped.
                if (zOrderedObject is IList)
                {
                    IList myList = (IList)zOrderedObject;
                    if (layers.ContainsKey(myList))
                    {
                        mapLayerCollection.Add(layers[myList]);
                    }
                }

                if (zOrderedObject is IMapRasterLayer)
                {
                    IMapRasterLayer myLayer = (IMapRasterLayer)zOrderedObject;
                    if (rasterLayers.ContainsValue(myLayer))
                    {
                        mapLayerCollection.Add(myLayer);
                    }
                }
            }
        }

        private bool IsWKTCollection(IList list)
        {
            // True when the element type implements IWKT.
            return list.GetType().IsGenericType &&
                   typeof(IWKT).IsAssignableFrom(list.GetType().GetGenericArgumentsFromFirstGenericSuperClass()[0]);
        }

        private bool IsPointCollection(IList list)
        {
            if (list.GetType().IsGenericType)
            {
                Type type = list.GetType().GetGenericArgumentsFromFirstGenericSuperClass()[0];
                if (typeof(IGeographicPoint).IsAssignableFrom(type))
                {
                    return true;
                }

                // For element types that only wrap a geographic, the first item decides. An empty
                // list of such a type is neither a point nor a string collection.
                if (typeof(IHasGeographic).IsAssignableFrom(type) && list.Count > 0 &&
                    (list[0] as IHasGeographic).Geographic is IGeographicPoint)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsStringCollection(IList list)
        {
            if (list.GetType().IsGenericType)
            {
                Type type = list.GetType().GetGenericArgumentsFromFirstGenericSuperClass()[0];
                if (typeof(IGeographicString).IsAssignableFrom(type))
                {
                    return true;
                }

                if (typeof(IHasGeographic).IsAssignableFrom(type) && list.Count > 0 &&
                    (list[0] as IHasGeographic).Geographic is IGeographicString)
                {
                    return true;
                }
            }

            return false;
        }

        private void FillDataSet(FeatureSet featureSet, IList list)
        {
            if (list.GetType().IsGenericType)
            {
                Type type = list.GetType().GetGenericArgumentsFromFirstGenericSuperClass()[0];

                // Properties are gathered once per element type: the one named Name plus those
                // marked with DataAttribute, inherited attributes included.
                if (!properties.ContainsKey(type))
                {
                    properties[type] = new List<PropertyInfo>();
                    foreach (var property in type.GetProperties())
                    {
                        if (property.Name == "Name" || property.IsDefined(typeof(DataAttribute), true))
                        {
                            properties[type].Add(property);
                        }
                    }
                }

                // The columns are rebuilt on every call: FID, then Tag holding the source object,
                // then one column per gathered property. Row i belongs to list item i.
                featureSet.DataTable.Columns.Clear();
                featureSet.AddFid();
                featureSet.DataTable.Columns.Add("Tag", typeof(object));

                for (var i = 0; i < featureSet.Features.Count; i++)
                {
                    object item = list[i];
                    featureSet.Features[i].DataRow["Tag"] = item;
                }

                if (properties[type].Count > 0)
                {
                    foreach (var property in properties[type])
                    {
                        featureSet.DataTable.Columns.Add(property.Name, property.PropertyType);
                    }

                    for (var i = 0; i < featureSet.Features.Count; i++)
                    {
                        var item = list[i];

                        foreach (var property in properties[type])
                        {
                            var value = property.GetValue(item, null);
                            // Enum values are stored as their integers; GetFeatureText turns them
                            // back into enums.
                            if (value is Enum)
                            {
                                value = (int)value;
                            }

                            featureSet.Features[i].DataRow[property.Name] = value;
                        }
                    }

                    // The symbology is applied again because the category filters read the columns
                    // just rewritten.
                    if (layers.ContainsKey(list))
                    {
                        layers[list].ApplyScheme(layers[list].Symbology);
                    }
                }
            }
        }

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            SelectionEventArgs selectionEventArgs = e as SelectionEventArgs;
            // Events without selection arguments, or with reaction None, are ignored.
            if (selectionEventArgs == null || selectionEventArgs.PropertyEditorReactionType == PropertyEditorReactionType.None)
            {
                return;
            }

            // Several objects replace the selection with all of them. A single geographic sender
            // becomes the only selected object, and a null sender clears the selection. Any other
            // sender leaves the selection as it is, but Changed is still published.
            if (e.Objects != null && e.Objects.Length > 1)
            {
                SelectedObjects = e.Objects.ToList();
            }
            else if (sender is IGeographic || sender is IHasGeographic)
            {
                SelectedObjects = new List<object> { sender };
            }
            else if (sender == null)
            {
                SelectedObjects = null;
            }
            DataEventPublisher.Changed(this);
        }

        private void MakeFeatureVisible(IFeature feature)
        {
            if (feature == null)
            {
                return;
            }

            IEnvelope envelope = feature.Envelope;
            // The view moves without zooming. Each shift is the overhang past the far edge or, if
            // there is none, past the near edge; a tenth of the view size is then added in the
            // same direction. With view X 0–1000 and a feature reaching X 1100, the shift is 100 +
            // 100 = 200 and the view becomes 200–1200.
            if (!MapControl.ViewExtents.Contains(envelope))
            {
                double xShift = Math.Max(0, feature.Envelope.Maximum.X - MapControl.ViewExtents.MaxX);

                if (xShift == 0)
                {
                    xShift = Math.Min(0, feature.Envelope.Minimum.X - MapControl.ViewExtents.MinX);
                }

                double yShift = Math.Max(0, feature.Envelope.Maximum.Y - MapControl.ViewExtents.MaxY);

                if (yShift == 0)
                {
                    yShift = Math.Min(0, feature.Envelope.Minimum.Y - MapControl.ViewExtents.MinY);
                }

                if (xShift != 0 || yShift != 0)
                {
                    xShift += MapControl.ViewExtents.Width / 10 * Math.Sign(xShift);
                    yShift += MapControl.ViewExtents.Height / 10 * Math.Sign(yShift);

                    // make sure the feature is in the middle, if it not visible now
                    Extent newVisibleExtent =
                        new Extent(MapControl.ViewExtents.MinX + xShift, MapControl.ViewExtents.MinY + yShift,
                            MapControl.ViewExtents.MaxX + xShift, MapControl.ViewExtents.MaxY + yShift);
                    MapControl.ViewExtents = newVisibleExtent;
                }
            }
        }

        #region ContextMenu handling

        private void InitializeContextMenu()
        {
            // Items from the top: separator, legend, separator, clear selection. Map tool items
            // are inserted above them later.
            ContextMenuStrip = new ContextMenuStrip();

            ContextMenuStrip.Items.Add(new ToolStripSeparator());

            var toolStripLegend = new ToolStripMenuItem();
            ContextMenuStrip.Items.Add(toolStripLegend);
            BindSupport.Bind<MapEditor>(this, toolStripLegend, x => x.ShowLegend());

            ContextMenuStrip.Items.Add(new ToolStripSeparator());

            var toolStripClearSelection = new ToolStripMenuItem();
            ContextMenuStrip.Items.Add(toolStripClearSelection);
            BindSupport.Bind<MapEditor>(this, toolStripClearSelection, x => x.ExecuteClearSelectionCommand());
        }

        #endregion ContextMenu handling

        private IMapFunction GetMapFunction(FunctionMode functionMode)
        {
            // Returns the first map function of the matching class; None and Info both map to
            // identify. Null is returned when nothing matches, and callers call Deactivate on the
            // result directly.
            foreach (IMapFunction mapFunction in MapControl.MapFunctions)
            {
                if (functionMode == FunctionMode.Pan && mapFunction is MapFunctionPan)
                {
                    return mapFunction;
                }

                if (functionMode == FunctionMode.ZoomIn && mapFunction is MapFunctionZoom)
                {
                    return mapFunction;
                }

                if (functionMode == FunctionMode.ZoomOut && mapFunction is MapFunctionZoomOut)
                {
                    return mapFunction;
                }

                if (functionMode == FunctionMode.None && mapFunction is MapFunctionIdentify)
                {
                    return mapFunction;
                }

                if (functionMode == FunctionMode.Info && mapFunction is MapFunctionIdentify)
                {
                    return mapFunction;
                }

                if (functionMode == FunctionMode.Select && mapFunction is MapFunctionSelect)
                {
                    return mapFunction;
                }
            }

            return null;
        }

        #region DataEventPublisher events

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // For the background map list, missing layers are created and the layers of removed
            // maps are taken off. The keys are copied first so entries can be removed during the
            // loop.
            if (sender == backgroundMaps)
            {
                foreach (BackgroundMap backgroundMap in backgroundMaps)
                {
                    if (!backgroundLayers.ContainsKey(backgroundMap))
                    {
                        ShowBackgroundMap(backgroundMap);
                    }
                }

                foreach (BackgroundMap backgroundMap in new ArrayList(backgroundLayers.Keys))
                {
                    if (!backgroundMaps.Contains(backgroundMap))
                    {
                        MapControl.Layers.Remove(backgroundLayers[backgroundMap]);
                        backgroundLayers.Remove(backgroundMap);
                    }
                }

                // Assigning ShowWebLayer again runs its setter, which restores the tile layer's
                // projection and refreshes the map.
                if (ShowWebLayer)
                {
                    ShowWebLayer = true;
                }
            }
            else if (sender is IList)
            {
                // Other lists are queued once, and only when they already have a feature set.
                IList list = (IList)sender;
                if (!dirtyLists.Contains(list) && featureSets.ContainsKey(list))
                {
                    dirtyLists.Add(list);
                }
            }
        }

        private void SetLayerVisible(ILayer layer, bool visible, bool legendVisible)
        {
            // Failures while setting visibility are swallowed, so callers go on with the remaining
            // layers.
            try
            {
                layer.IsVisible = visible;
                layer.LegendItemVisible = legendVisible;
            }
            catch
            {
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // check whether the property belongs to one of the dirtyLists
            if (sender is IGeographic || sender is IWKT || sender is IHasGeographic)
            {
                // A changed point also dirties every list of strings that contains that point. Any
                // other geographic dirties the lists that contain it directly.
                foreach (IList list in featureSets.Keys)
                {
                    Type type = list.GetType().GetGenericArgumentsFromFirstGenericSuperClass()[0];
                    if (sender is IGeographicPoint && list.GetType().IsGenericType && typeof(IGeographicString).IsAssignableFrom(type))
                    {
                        foreach (IGeographicString str in list)
                        {
                            if (str != null && str.Points.Contains((IGeographicPoint)sender))
                            {
                                if (dirtyLists.Contains(list))
                                {
                                    break;
                                }

                                dirtyLists.Add(list);
                                break;
                            }
                        }
                    }
                    else if (!dirtyLists.Contains(list) && list.Contains(sender))
                    {
                        dirtyLists.Add(list);
                    }
                }
            }

            if (sourceProperties.ContainsKey(sender))
            {
                SuspendLayerEvents();
                try
                {
                    settingVisible = true;
                    foreach (SourceProperty sourceProperty in sourceProperties[sender])
                    {
                        // A null property name, or a change of CurrentFailureMechanism, re-reads
                        // every registered property of the source; otherwise only the named
                        // property is read.
                        if (e.Property == null || sourceProperty.Property == e.Property || (e.Property == "CurrentFailureMechanism"))
                        {
                            // this can happen especially in FailureMechanismSelector if the failuremechanism is changed
                            IList value1 = (IList)sourceProperty.Value;
                            sourceProperty.Update();
                            IList value2 = (IList)sourceProperty.Value;
                            // Lists are compared by reference. For the same list only its
                            // visibility is synced, and only when the user has not hidden the
                            // layer. A new list replaces the old layer and carries over the user's
                            // visibility choice, which defaults to shown.
                            if (value1 == value2)
                            {
                                if (layers.ContainsKey(value1))
                                {
                                    var layer = layers[value1];
                                    bool visible = sourceProperty.IsVisible;
                                    if (layer.IsVisible != visible && layerUserVisible[layer])
                                    {
                                        SetLayerVisible(layer, visible && layerUserVisible[layer], visible && layerUserVisible[layer]);
                                    }
                                }
                            }
                            else
                            {
                                bool layerVisible = layers.ContainsKey(value1) && layerUserVisible.ContainsKey(layers[value1]) ? layerUserVisible[layers[value1]] : true;
                                RemoveLayer(value1);
                                IMapFeatureLayer layer = AddLayer(value2);
                                if (layer != null)
                                {
                                    layerUserVisible[layer] = layerVisible;
                                    SetLayerVisible(layer, sourceProperty.IsVisible && layerUserVisible[layer], sourceProperty.IsVisible);
                                }
                            }
                        }
                    }
                    settingVisible = false;
                }
                finally
                {
                    ResumeLayerEvents();
                }
            }

            //// Ensure that only one map tool is active
            if (sender is IMapTool && e.Property == "IsActive")
            {
                IMapTool changedTool = (IMapTool)sender;

                // An activated tool turns off every other tool and ends any pan or select function
                // in progress. When a tool turns off and no tool is left active, the cursor goes
                // back to the arrow.
                if (changedTool.IsActive)
                {
                    foreach (IMapTool mapTool in MapTools.Where(t => t != changedTool))
                    {
                        mapTool.IsActive = false;
                    }

                    if (MapControl.FunctionMode == FunctionMode.Pan)
                    {
                        GetMapFunction(FunctionMode.Pan).Deactivate();
                    }
                    else if (MapControl.FunctionMode == FunctionMode.Select)
                    {
                        GetMapFunction(FunctionMode.Select).Deactivate();
                    }
                }
                else
                {
                    // Only if none of the maptools is active set the cursor back to pan
                    if (!MapTools.Any(t => t.IsActive))
                    {
                        MapControl.Cursor = Cursors.Arrow;
                    }
                }
            }

            //update right mouse functions of layer
            if (sender == this && e.Property == "LegendPropertyControlHasBeenSet")
            {
                // The legend order handler is attached when this control publishes a
                // LegendPropertyControlHasBeenSet change. MapControl.Legend is dereferenced here,
                // so it must be set by then.
                MapControl.Legend.OrderChanged += Legend_OrderChanged;
            }
        }

        private void UpdateSelection()
        {
            selectedFeatures = new List<IFeature>();

            // Each visible, selectable list layer that can map objects to features has its
            // selection cleared and is matched against the objects still unmatched, bottom layer
            // first. A matched object leaves the pending set, so it is selected in one layer only.
            IMapFeatureLayer selectedLayer = null;
            List<object> toSelect = new List<object>();

            if (selectedObjects != null)
            {
                toSelect.AddRange(selectedObjects);
            }

            foreach (IMapLayer mapLayer in MapControl.Layers)
            {
                if (!lists.ContainsKey(mapLayer))
                {
                    continue;
                }

                if (!mapLayer.IsVisible)
                {
                    continue;
                }

                if (!mapLayerDefinitions[lists[mapLayer]].Selectable)
                {
                    continue;
                }

                if (!(mapLayer is ISelectableLayer))
                {
                    continue;
                }

                ISelectableLayer selectableLayer = (ISelectableLayer)mapLayer;
                selectableLayer.SetSelected(null, false);
                foreach (object selectedObject in toSelect.ToArray())
                {
                    IFeature feature = selectableLayer.GetFeature(selectedObject);
                    if (feature != null)
                    {
                        selectedFeatures.Add(feature);
                        toSelect.Remove(selectedObject);
                        selectableLayer.SetSelected(selectedObject, true);
                        selectedLayer = (IMapFeatureLayer)mapLayer;
                    }
                }
            }

            // With exactly one matched feature, the map pans to it, and every tool receives that
            // feature, its layer and its list. Otherwise only inactive tools are cleared, and an
            // active tool keeps its own selection.
            if (selectedFeatures.Count == 1 && selectedLayer != null)
            {
                if (autoMakeFeatureVisible)
                {
                    MakeFeatureVisible(selectedFeatures.First());
                }

                foreach (IMapTool mapTool in MapTools)
                {
                    mapTool.SelectedFeature = selectedFeatures.First();
                    mapTool.SelectedLayer = selectedLayer;
                    mapTool.SelectedList = lists[selectedLayer];
                }
            }
            else
            {
                //// Set selection on map tools to null only if they are not active
                foreach (IMapTool mapTool in MapTools)
                {
                    if (!mapTool.IsActive)
                    {
                        mapTool.SelectedFeature = null;
                        mapTool.SelectedLayer = null;
                        mapTool.SelectedList = null;
                    }
                }
            }

            // The select tool always receives the object list, whatever was matched.
            selectFeatureMapTool.SelectedObjects = SelectedObjects;
        }

        #endregion DataEventPublisher events

        #region Map events

        public void MapControl_MouseDown(object sender, MouseEventArgs e)
        {
            ////If Alt key & left mouse button down, activate zoom box
            if (ModifierKeys == Keys.Alt && e.Button == MouseButtons.Left)
            {
                // Alt with the left button switches to rectangle zoom before the tools see the
                // press.
                ZoomRectangle();
            }

            if (!CursorOnMap)
            {
                return;
            }

            foreach (IMapTool mapTool in MapTools)
            {
                mapTool.MapControl_MouseDown(sender, e);
            }

            //// No active map tool, so reset the function mode to pan just like it was before.
            if (!MapTools.Any(t => t.IsActive) && e.Button == MouseButtons.Left)
            {
                // When no tool is active after the tools have had the press, a left press starts
                // panning. The pan and zoom functions are reset, pan mode is set, and the press is
                // passed to the pan function so the drag starts at once.
                GetMapFunction(FunctionMode.Pan).Deactivate();
                GetMapFunction(FunctionMode.ZoomIn).Deactivate();
                GetMapFunction(FunctionMode.ZoomOut).Deactivate();
                IMapFunction mapFunction = GetMapFunction(FunctionMode.Pan);
                MapControl.FunctionMode = FunctionMode.Pan;
                mapFunction.DoMouseDown(new GeoMouseArgs(e, MapControl));
                MapControl.Cursor = Cursors.Hand;
            }
        }

        public void MapControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (CursorOnMap)
            {
                foreach (IMapTool mapTool in MapTools)
                {
                    mapTool.MapControl_MouseUp(sender, e);
                }
            }

            //// un-check selectbutton, only necessary when map select function
            if (MapControl.FunctionMode == FunctionMode.Select)
            {
                // The select function ends after each release, and Info mode falls back to pan
                // when no tool is active.
                GetMapFunction(FunctionMode.Select).Deactivate();
            }

            if (MapControl.FunctionMode == FunctionMode.Info)
            {
                if (!MapTools.Any(t => t.IsActive))
                {
                    MapControl.FunctionMode = FunctionMode.Pan;
                    MapControl.Cursor = Cursors.Arrow;
                }
            }

            ////if right mouse button up, show map legend context menu
            if (e.Button == MouseButtons.Right)
            {
                // A right-button release shows this control's context menu at the mouse's screen
                // position.
                MapControl.Cursor = Cursors.Arrow;
                ContextMenuStrip.Show(MousePosition);
            }
        }

        /// <summary>
        /// Converts coordinates of selected object to geographic coordinates of actual coordinatesystem shown in map. Uses <see cref="StatusBarProjection"/>
        /// To detect the coordinate system for point.
        /// After conversion of coordinates it returns a formatted string
        /// </summary>
        /// <param name="x"></param> coordinate of map on x-axis
        /// <param name="y"></param> coordinate of map on y-axis
        /// <param name="projection"> <see cref="ProjectionInfo"/> Projection of view </param>
        /// <returns>"X=val, Y=val [Map projection name] as <see cref="string"/> </returns>
        protected string GetMouseGeoCoordinateText(double x, double y, ProjectionInfo projection)
        {
            // One point is reprojected in place from the given projection to the status bar
            // projection, using a one-element z array. The output reads like "X=1000.000,
            // Y=2000.000" followed by the translated projection name in brackets.
            var coordinates = new[] { x, y };
            
            Reproject.ReprojectPoints(coordinates, new double[1], projection, StatusBarDotSpatialProjection, 0, 1);
            return string.Format("X={0:F3}, Y={1:F3} [{2}]", coordinates[0], coordinates[1], GetProjectionString(StatusBarDotSpatialProjection));
        }

        private void MapControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (CursorOnMap)
            {
                foreach (IMapTool mapTool in MapTools)
                {
                    mapTool.MapControl_MouseMove(sender, e);
                }
            }
        }

        private void MapControl_GeoMouseMove(object sender, GeoMouseArgs e)
        {
            // Coordinates update on every move. The feature text is left to the move timer,
            // restarted here so the search runs only after the mouse pauses.
            ShapeInfoBarItem.Caption = cursorOnMap ? GetMouseGeoCoordinateText(e.GeographicLocation.X, e.GeographicLocation.Y, e.Map.Projection) : string.Empty;

            currentGeographicLocation = e.GeographicLocation;
            currentMousePosition = new Point(e.X, e.Y);

            if (!CursorOnMap || !ShowFeatureTextInMapInfoBar)
            {
                return;
            }

            moveTimer.Stop();
            moveTimer.Start();
        }

        private string GetStatusBarCaptionText(Point mousePoint, Coordinate geographicLocation)
        {
            var xyStatus = GetMouseGeoCoordinateText(geographicLocation.X, geographicLocation.Y, MapControl.Projection);
            if (ShowFeatureTextInMapInfoBar)
            {
                // Feature text, when found, comes before the coordinates, separated by a comma.
                var featureText = GetFeatureText(new Point(mousePoint.X, mousePoint.Y));
                if (!string.IsNullOrWhiteSpace(featureText))
                {
                    xyStatus = featureText + ", " + xyStatus;
                }
            }
            return xyStatus;
        }

        private void moveTimer_Tick(object sender, EventArgs e)
        {
            // Off the map the caption is cleared.
            ShapeInfoBarItem.Caption = !CursorOnMap
                    ? string.Empty
                    : GetStatusBarCaptionText(currentMousePosition, currentGeographicLocation);
        }

        private string GetProjectionString(ProjectionInfo projection)
        {
            return TranslateHelper.Translate(this, projection.ToString());
        }

        private void MapControl_Paint(object sender, PaintEventArgs e)
        {
            // The legend is drawn on every paint; map tool drawing happens only while the cursor
            // is over the map.
            if (legendItems.Count > 0)
            {
                DrawingSupport.DrawLegend(e.Graphics, MapControl.Width, MapControl.Height, legendItems);
            }

            if (!CursorOnMap)
            {
                return;
            }
            
            foreach (IMapTool mapTool in MapTools)
            {
                mapTool.MapControl_Paint(sender, e);
            }

                }

        private void MapControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!CursorOnMap)
            {
                return;
            }
            
            foreach (IMapTool mapTool in MapTools)
            {
                mapTool.MapControl_MouseWheel(sender, e);
            }
            }

        private void MapControl_MouseLeave(object sender, EventArgs e)
        {
            // Clearing the flag stops event forwarding to the tools and blanks the feature caption
            // on the next move-timer tick.
            cursorOnMap = false;

            //// Hack //// Force CoordinateBox , Location XY: , to show X=0 and Y=0 
            MapControl.Enabled = false;
            MapControl.Enabled = true;
        }

        private void MapControl_MouseEnter(object sender, EventArgs e)
        {
            // The map takes focus so that mouse wheel events reach it.
            cursorOnMap = true;
            MapControl.Enabled = true;

            MapControl.Focus();
        }

        #endregion Map events

        private List<IFeature> GetFeaturesAtMouse(Point mousePoint)
        {
            // The hit boxes are centred on the mouse and converted to map extents: 8 × 8 pixels
            // for points and lines, 2 × 2 for polygons. Layers are searched from the last in the
            // collection to the first, so the topmost layer's features come first.
            Rectangle mousePointerSquare = new Rectangle(mousePoint.X - 4, mousePoint.Y - 4, 8, 8);
            Rectangle mousePointerPunt = new Rectangle(mousePoint.X - 1, mousePoint.Y - 1, 2, 2);
            Extent mousePointerSquareExtent = MapControl.PixelToProj(mousePointerSquare);
            Extent mousePointerPuntExtent = MapControl.PixelToProj(mousePointerPunt);

            List<IFeature> features = new List<IFeature>();

            for (int i = MapControl.Layers.Count - 1; i >= 0; i--)
            {
                if (MapControl.Layers[i] is IMapFeatureLayer)
                {
                    IMapFeatureLayer layer = (IMapFeatureLayer)MapControl.Layers[i];
                    // Only visible layers built from selectable data lists are searched.
                    if (lists.ContainsKey(layer) && layer.IsVisible && mapLayerDefinitions[lists[layer]].Selectable)
                    {
                        if (layer is PolygonLayer)
                        {
                            features.AddRange(layer.DataSet.Select(mousePointerPuntExtent));
                        }
                        else
                        {
                            features.AddRange(layer.DataSet.Select(mousePointerSquareExtent));
                        }
                    }
                }
            }

            return features;
        }

        private String GetFeatureText(Point mousePoint)
        {
            StringBuilder sb = new StringBuilder();
            String separator = "";
            
            List<IFeature> features = GetFeaturesAtMouse(mousePoint);
            if (features.Count > 0)
            {
                DataRow dataRow = features[0].DataRow;
                object tag = null;

                if (dataRow.RowState == DataRowState.Detached)
                {
                    ////The row is probably accessed after deleting a point when resizing a polygon which is wrongly deleted through the deletion of the point
                    return sb.ToString();
                }
                // The Tag column holds the source object, and that object's property metadata
                // decides the labels, visibility and formatting of the other columns.
                if (dataRow.Table.Columns.Count > 0)
                {
                    tag = dataRow["Tag"];
                }
                if (tag != null)
                {
                    // FID and Tag are skipped. Only properties visible for this object and
                    // browsable are shown, under their labels: booleans by name alone when true,
                    // doubles as the formatted user value with unit, and blank strings not at all.
                    // Two shown values give, for example, "Name=A, Level=2.50 m".
                    for (int i = 0; i < dataRow.Table.Columns.Count; i++)
                    {
                        if (dataRow.Table.Columns[i].ColumnName.Equals("Tag") || dataRow.Table.Columns[i].ColumnName.Equals("FID"))
                        {
                            continue;
                        }
                        object value = dataRow.ItemArray[i];
                        string name = dataRow.Table.Columns[i].ColumnName;

                        BindPropertyInfo propertyInfo = PropertyInfoSupport.GetPropertyInfo(tag.GetType(), name);
                        if (propertyInfo != null && propertyInfo.IsVisible(tag) && propertyInfo.IsBrowsable())
                        {
                            name = propertyInfo.GetLabel(tag);
                            // FillDataSet stored enums as integers, and they are parsed back here.
                            if (value is Int32 && propertyInfo.PropertyType.IsSubclassOf(typeof(Enum)))
                            {
                                value = Enum.Parse(propertyInfo.PropertyType, value.ToString());
                            }
                            // A double is replaced by the property's user value, formatted when a
                            // format is given, and becomes a string with its unit appended. The
                            // double branch further down then no longer applies to it.
                            if (value is double)
                            {
                                string format = propertyInfo.GetFormat(tag);
                                value = propertyInfo.GetUserValue(tag);
                                if (!format.Equals(""))
                                {
                                    value = ((double)value).ToString(format);
                                }
                                value = value + " " + propertyInfo.GetUnitString(tag);
                            }

                            if (value != null)
                            {
                                if (value is bool)
                                {
                                    if (value.Equals(true))
                                    {
                                        sb.Append(separator + name);
                                    }
                                }
                                else if (value is Enum)
                                {
#pragma warning disable 162
                                    sb.Append(separator + new DisplayItem((Enum)value));
#pragma warning restore 162

                                }
                                else if (value is double)
                                {
                                    sb.Append(separator + name + "=" + ((double)value).ToString("F2"));
                                }
                                else if (value is String)
                                {
                                    if (!((String)value).Trim().Equals(""))
                                    {
                                        sb.Append(separator + name + "=" + value);
                                    }
                                }
                                else
                                {
                                    sb.Append(separator + name + "=" + value);
                                }

                                // The separator becomes a comma only after something has been
                                // appended.
                                if (sb.Length > 0)
                                {
                                    separator = ", ";
                                }
                            }
                        }
                    }
                }
            }

            return sb.ToString();
        }

        #endregion Event Handling


        #endregion Private methods

        #region Export

        /// <summary>
        /// The file types FileSaveImage offers; its extension check handles each of them.
        /// </summary>
        public static Quarovan.Standard.Forms.DExpress.ExportFileTypes[] SupportedExportedFileTypes =
            {
                Quarovan.Standard.Forms.DExpress.ExportFileTypes.png,
                Quarovan.Standard.Forms.DExpress.ExportFileTypes.bmp,
                Quarovan.Standard.Forms.DExpress.ExportFileTypes.gif,
                Quarovan.Standard.Forms.DExpress.ExportFileTypes.jpeg,
                Quarovan.Standard.Forms.DExpress.ExportFileTypes.tiff,
                Quarovan.Standard.Forms.DExpress.ExportFileTypes.wmf,
            };

        #endregion

        #region Extensions

        public static bool LoadExtensions;

        /// <summary>
        /// GetBruTileLayer creates a tile layer only for the three Pdok values; every other value
        /// leaves the map without a web layer. NoMapLayer shares 99 with NoWebLayer, so the two are
        /// the same value.
        /// </summary>
        public enum WebLayerTypes
        {
            PdokAchtergrond = 1,
            PdokAchtergrondPastel = 2,
            PdokAchtergrondGrijs = 3,
            /// <summary>
            /// A web background no tile source is configured for here: it shows no background.
            /// </summary>
            Google = 4,
            NoWebLayer = 99,
            /// <summary>
            /// The name some callers give NoWebLayer.
            /// </summary>
            NoMapLayer = NoWebLayer,
        }

        public const string ZOOMTOWEBLAYERNAME = "weblayer_extentlayer";
        public const string WEBLAYERNAME = "weblayer_extentlayer";

        /// <summary>
        /// Used in map units as the zoom margin in ZoomData and ZoomTo, and as the range above
        /// which GetFormatForRange shows no decimals.
        /// </summary>
        public const double minimumExtent = 100.0;

        #endregion
    }
}
