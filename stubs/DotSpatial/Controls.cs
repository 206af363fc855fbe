// Stand-in for DotSpatial.Controls: the map control (draws its point, line and polygon layers and
// rasters in the current view extent, pans, zooms, selects and identifies features, converts
// pixels to map coordinates), its layer collection, legend and the application manager.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Controls.Docking;
using DotSpatial.Controls.Header;
using DotSpatial.Data;
using DotSpatial.Projections;
using DotSpatial.Symbology;
using DotSpatial.Topology;
using Point = System.Drawing.Point;

namespace DotSpatial.Controls
{
    /// <summary>
    /// Imitates the DotSpatial map control with GDI+ drawing, in which every pixel/map conversion
    /// uses one scale, MapUnitsPerPixel, measured from the centre of the stored view extent. The
    /// layer collection raises Changed on each add, remove, replace, clear or layer invalidation,
    /// which makes the map refresh its Legend and repaint. While events are suspended, paints draw
    /// nothing. Mouse moves and releases go to the enabled map functions, chosen through
    /// FunctionMode.
    /// </summary>
    public enum FunctionMode { None, Pan, ZoomIn, ZoomOut, Info, Select, Label }
    public enum ActionMode { Prompt, PromptOnce, Always, Never }
    public enum ShowExtensionsDialogMode { Default, Never }

    public interface IProgressHandler { void Progress(string key, int percent, string message); }

    /// <summary>What a layer needs to draw itself: the graphics and the map's pixel/map conversion.</summary>
    public class MapArgs
    {
        public MapArgs(Graphics device, Map map) { Device = device; Map = map; }
        public Graphics Device { get; }
        public Map Map { get; }
        public Extent GeographicExtents => Map.ViewExtents;
    }

    public interface IMapLayer : ILayer
    {
        void DrawRegions(MapArgs args, List<Extent> regions);
    }

    public interface IMapFeatureLayer : IMapLayer, IFeatureLayer { }
    public interface IMapPointLayer : IMapFeatureLayer { }
    public interface IMapLineLayer : IMapFeatureLayer { }
    public interface IMapPolygonLayer : IMapFeatureLayer { }
    public interface IMapRasterLayer : IMapLayer, IRasterLayer { }
    public interface IMapImageLayer : IMapLayer { }

    /// <summary>Draws the features of a feature layer that fall in the view, with category, selection and labels.</summary>
    internal static class FeatureDrawing
    {
        public static void Draw(FeatureLayer layer, MapArgs args)
        {
            Map map = args.Map;
            Extent view = map.ViewExtents;
            if (!layer.IsVisibleAtWidth(view.Width)) return;
            Graphics g = args.Device;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var states = layer.DrawingFilter.DrawnStates;
            foreach (IFeature feature in layer.DataSet.Select(view))
            {
                FeatureLayerDrawnState state = states[feature];
                if (!state.IsVisible) continue;
                IFeatureSymbolizer symbolizer = state.IsSelected
                    ? state.SchemeCategory?.SelectionSymbolizer ?? layer.SelectionSymbolizer
                    : state.SchemeCategory?.Symbolizer ?? layer.Symbolizer;
                DrawGeometry(g, map, feature.BasicGeometry, symbolizer);
            }
            if (layer.ShowLabels && layer.LabelLayer != null && ((Layer)layer.LabelLayer).IsVisibleAtWidth(view.Width))
            {
                LabelSymbolizer label = layer.LabelLayer.Symbolizer;
                using (var brush = new SolidBrush(label.FontColor))
                {
                    foreach (IFeature feature in layer.DataSet.Select(view))
                    {
                        IList<Coordinate> cs = feature.Coordinates;
                        Coordinate at = cs.Count == 2 || layer.DataSet.FeatureType == FeatureType.Line
                            ? new Coordinate((cs[cs.Count / 2 - (cs.Count > 1 ? 1 : 0)].X + cs[cs.Count / 2].X) / 2, (cs[cs.Count / 2 - (cs.Count > 1 ? 1 : 0)].Y + cs[cs.Count / 2].Y) / 2)
                            : cs[0];
                        Point p = map.ProjToPixel(at);
                        string text = layer.LabelLayer.GetText(feature);
                        SizeF size = g.MeasureString(text, label.Font);
                        float x = p.X + label.OffsetX - (label.Orientation.ToString().EndsWith("Center") ? size.Width / 2 : 0);
                        float y = p.Y - label.OffsetY - (label.Orientation.ToString().StartsWith("Top") ? size.Height : 0);
                        g.DrawString(text, label.Font, brush, x, y);
                    }
                }
            }
        }

        private static void DrawGeometry(Graphics g, Map map, IBasicGeometry geometry, IFeatureSymbolizer symbolizer)
        {
            switch (geometry)
            {
                case IGeometryCollection collection:
                    foreach (IGeometry part in collection.Geometries) DrawGeometry(g, map, part, symbolizer);
                    break;
                case IPoint point:
                    var pointSymbolizer = symbolizer as PointSymbolizer ?? new PointSymbolizer();
                    Point center = map.ProjToPixel(new Coordinate(point.X, point.Y));
                    int size = (int)Math.Max(pointSymbolizer.Size, 1);
                    pointSymbolizer.Draw(g, new Rectangle(center.X - size / 2, center.Y - size / 2, size, size));
                    break;
                case IPolygon polygon:
                    var polygonSymbolizer = symbolizer as PolygonSymbolizer ?? new PolygonSymbolizer();
                    using (var path = new GraphicsPath(FillMode.Alternate))
                    {
                        foreach (ILinearRing ring in new[] { polygon.Shell }.Concat(polygon.Holes))
                        {
                            if (ring.Coordinates.Count > 2) path.AddPolygon(ring.Coordinates.Select(c => (PointF)map.ProjToPixel(c)).ToArray());
                        }
                        using (var brush = new SolidBrush(polygonSymbolizer.FillColor)) g.FillPath(brush, path);
                        using (var pen = new Pen(polygonSymbolizer.OutlineColor, (float)polygonSymbolizer.OutlineWidth)) g.DrawPath(pen, path);
                    }
                    break;
                case ILineString line:
                    if (line.Coordinates.Count < 2) break;
                    var lineSymbolizer = symbolizer as LineSymbolizer ?? new LineSymbolizer();
                    using (Pen pen = lineSymbolizer.CreatePen()) g.DrawLines(pen, line.Coordinates.Select(map.ProjToPixel).ToArray());
                    break;
            }
        }
    }

    public class MapPointLayer : PointLayer, IMapPointLayer
    {
        public MapPointLayer(IFeatureSet featureSet) : base(featureSet) { }
        /// <summary>
        /// The regions argument is ignored in this stub, so every feature selected in the whole
        /// view extent is drawn. DotSpatial's layers draw only within the regions they are given.
        /// </summary>
        public virtual void DrawRegions(MapArgs args, List<Extent> regions) => FeatureDrawing.Draw(this, args);
    }

    public class MapLineLayer : LineLayer, IMapLineLayer
    {
        public MapLineLayer(IFeatureSet featureSet) : base(featureSet) { }
        public virtual void DrawRegions(MapArgs args, List<Extent> regions) => FeatureDrawing.Draw(this, args);
    }

    public class MapPolygonLayer : PolygonLayer, IMapPolygonLayer
    {
        public MapPolygonLayer(IFeatureSet featureSet) : base(featureSet) { }
        public virtual void DrawRegions(MapArgs args, List<Extent> regions) => FeatureDrawing.Draw(this, args);
    }

    public class MapRasterLayer : RasterLayer, IMapRasterLayer
    {
        public MapRasterLayer(IRaster raster) : base(raster) { }

        public void DrawRegions(MapArgs args, List<Extent> regions)
        {
            if (Bitmap == null || !IsVisibleAtWidth(args.Map.ViewExtents.Width)) return;
            Extent e = Extent;
            Point topLeft = args.Map.ProjToPixel(new Coordinate(e.MinX, e.MaxY));
            Point bottomRight = args.Map.ProjToPixel(new Coordinate(e.MaxX, e.MinY));
            args.Device.InterpolationMode = InterpolationMode.NearestNeighbor;
            args.Device.PixelOffsetMode = PixelOffsetMode.Half;
            args.Device.DrawImage(Bitmap, Rectangle.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y));
        }
    }

    public interface IMapLayerCollection : IList<IMapLayer>
    {
        bool EventsSuspended { get; }
        void SuspendEvents();
        void ResumeEvents();
        IMapFeatureLayer Add(IFeatureSet featureSet);
        IMapRasterLayer Add(IRaster raster);
        void AddRange(IEnumerable<IMapLayer> layers);
    }

    /// <summary>The layers of a map, drawn first to last. While events are suspended the map is not redrawn.</summary>
    public class MapLayerCollection : Collection<IMapLayer>, IMapLayerCollection
    {
        private int disposeLocks;

        public bool EventsSuspended { get; private set; }
        public bool IsDisposeLocked => disposeLocks > 0;
        internal event EventHandler<LayerEventArgs> LayerAdded;
        internal event EventHandler<LayerEventArgs> LayerRemoved;
        internal event EventHandler Changed;

        public void SuspendEvents() => EventsSuspended = true;

        public void ResumeEvents()
        {
            EventsSuspended = false;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void LockDispose() => disposeLocks++;
        public void UnlockDispose() => disposeLocks--;

        public IMapFeatureLayer Add(IFeatureSet featureSet)
        {
            IMapFeatureLayer layer;
            switch (featureSet.FeatureType)
            {
                case FeatureType.Point:
                case FeatureType.MultiPoint: layer = new MapPointLayer(featureSet); break;
                case FeatureType.Line: layer = new MapLineLayer(featureSet); break;
                case FeatureType.Polygon: layer = new MapPolygonLayer(featureSet); break;
                default: throw new NotSupportedException("A feature set without a feature type has no layer.");
            }
            Add(layer);
            return layer;
        }

        public IMapRasterLayer Add(IRaster raster)
        {
            var layer = new MapRasterLayer(raster);
            Add(layer);
            return layer;
        }

        public void AddRange(IEnumerable<IMapLayer> layers)
        {
            foreach (IMapLayer layer in layers.ToList()) Add(layer);
        }

        protected override void InsertItem(int index, IMapLayer item)
        {
            base.InsertItem(index, item);
            item.Invalidated += OnLayerInvalidated;
            LayerAdded?.Invoke(this, new LayerEventArgs(item));
            OnChanged();
        }

        protected override void SetItem(int index, IMapLayer item)
        {
            this[index].Invalidated -= OnLayerInvalidated;
            base.SetItem(index, item);
            item.Invalidated += OnLayerInvalidated;
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            IMapLayer layer = this[index];
            layer.Invalidated -= OnLayerInvalidated;
            base.RemoveItem(index);
            LayerRemoved?.Invoke(this, new LayerEventArgs(layer));
            OnChanged();
        }

        protected override void ClearItems()
        {
            foreach (IMapLayer layer in this) layer.Invalidated -= OnLayerInvalidated;
            base.ClearItems();
            OnChanged();
        }

        private void OnLayerInvalidated(object sender, EventArgs e) => OnChanged();

        private void OnChanged()
        {
            if (!EventsSuspended) Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public interface IMapFrame
    {
        Extent ViewExtents { get; set; }
        IMapLayerCollection Layers { get; set; }
        IMapFrame MapFrame { get; }
        string LegendText { get; set; }
        List<SymbologyMenuItem> ContextMenuItems { get; }
    }

    internal class ViewFrame : IMapFrame
    {
        private readonly Map map;
        internal ViewFrame(Map map) { this.map = map; }
        public Extent ViewExtents { get => map.ViewExtents; set => map.ViewExtents = value; }
        public IMapLayerCollection Layers { get => map.Layers; set => map.SetLayers((MapLayerCollection)value); }
        public IMapFrame MapFrame => this;
        public string LegendText { get; set; } = "Map Layers";
        public List<SymbologyMenuItem> ContextMenuItems { get; } = new List<SymbologyMenuItem>();
    }

    public class GeoMouseArgs : MouseEventArgs
    {
        public GeoMouseArgs(MouseEventArgs e, Map map) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Map = map;
            GeographicLocation = map.PixelToProj(e.Location);
        }

        public Map Map { get; }
        public Coordinate GeographicLocation { get; }
    }

    public interface IMapFunction
    {
        bool Enabled { get; }
        void Activate();
        void Deactivate();
        void DoMouseDown(GeoMouseArgs e);
        void DoMouseMove(GeoMouseArgs e);
        void DoMouseUp(GeoMouseArgs e);
        void DoMouseWheel(GeoMouseArgs e);
    }

    public abstract class MapFunction : IMapFunction
    {
        protected MapFunction(Map map) { Map = map; }
        protected Map Map { get; }
        public bool Enabled { get; private set; }
        public void Activate() => Enabled = true;
        public void Deactivate() => Enabled = false;
        public virtual void DoMouseDown(GeoMouseArgs e) { }
        public virtual void DoMouseMove(GeoMouseArgs e) { }
        public virtual void DoMouseUp(GeoMouseArgs e) { }
        public virtual void DoMouseWheel(GeoMouseArgs e) { }

        /// <summary>Visible features of visible feature layers within a few pixels of the location, top layer first.</summary>
        protected List<IFeature> FeaturesAt(Point location)
        {
            Extent around = Map.PixelToProj(new Rectangle(location.X - 3, location.Y - 3, 6, 6));
            return Map.Layers.Reverse().OfType<IMapFeatureLayer>().Where(l => l.IsVisible && l.SelectionEnabled)
                .SelectMany(l => l.DataSet.Select(around)).ToList();
        }
    }

    /// <summary>Drags the view with the left mouse button, from the point given to DoMouseDown.</summary>
    public class MapFunctionPan : MapFunction
    {
        private Point? dragStart;
        private Extent startExtent;
        public MapFunctionPan(Map map) : base(map) { }

        public override void DoMouseDown(GeoMouseArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            dragStart = e.Location;
            startExtent = (Extent)Map.ViewExtents.Clone();
        }

        public override void DoMouseMove(GeoMouseArgs e)
        {
            if (dragStart == null) return;
            double scale = Map.MapUnitsPerPixel;
            double dx = (e.X - dragStart.Value.X) * scale, dy = (e.Y - dragStart.Value.Y) * scale;
            Map.ViewExtents = new Extent(startExtent.MinX - dx, startExtent.MinY + dy, startExtent.MaxX - dx, startExtent.MaxY + dy);
        }

        public override void DoMouseUp(GeoMouseArgs e)
        {
            DoMouseMove(e);
            dragStart = null;
        }
    }

    /// <summary>Zooms in (or out, wheel down) around the mouse, keeping the point under it in place.</summary>
    public class MapFunctionZoom : MapFunction
    {
        public MapFunctionZoom(Map map) : base(map) { }
        public override void DoMouseWheel(GeoMouseArgs e) => Map.ZoomAround(e.GeographicLocation, e.Delta > 0 ? 0.8 : 1.25);
        public override void DoMouseUp(GeoMouseArgs e)
        {
            if (e.Button == MouseButtons.Left) Map.ZoomAround(e.GeographicLocation, 0.5);
        }
    }

    public class MapFunctionZoomOut : MapFunction
    {
        public MapFunctionZoomOut(Map map) : base(map) { }
        public override void DoMouseUp(GeoMouseArgs e)
        {
            if (e.Button == MouseButtons.Left) Map.ZoomAround(e.GeographicLocation, 2);
        }
    }

    /// <summary>Collects the features under the clicked point.</summary>
    public class MapFunctionIdentify : MapFunction
    {
        public MapFunctionIdentify(Map map) : base(map) { }
        public List<IFeature> IdentifiedFeatures { get; private set; } = new List<IFeature>();
        public override void DoMouseUp(GeoMouseArgs e) => IdentifiedFeatures = FeaturesAt(e.Location);
    }

    /// <summary>Selects the features under the clicked point (Control adds to the selection).</summary>
    public class MapFunctionSelect : MapFunction
    {
        public MapFunctionSelect(Map map) : base(map) { }

        public override void DoMouseUp(GeoMouseArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            if ((Control.ModifierKeys & Keys.Control) == 0) Map.ClearSelection();
            var hits = new HashSet<IFeature>(FeaturesAt(e.Location));
            foreach (IMapFeatureLayer layer in Map.Layers.OfType<IMapFeatureLayer>())
            {
                foreach (var state in layer.DrawingFilter.DrawnStates.Where(s => hits.Contains(s.Key))) state.Value.IsSelected = true;
            }
            Map.Invalidate();
        }
    }

    public interface ILegend
    {
        void RefreshNodes();
        event EventHandler OrderChanged;
    }

    /// <summary>Lists the map's layers with a check box for visibility and their layer menu.</summary>
    public class Legend : UserControl, ILegend
    {
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, BorderStyle = BorderStyle.None };
        private bool refreshing;

        public Legend()
        {
            Controls.Add(tree);
            tree.AfterCheck += (s, e) =>
            {
                if (!refreshing && e.Node.Tag is ILayer layer) layer.IsVisible = e.Node.Checked;
            };
            tree.NodeMouseClick += (s, e) =>
            {
                if (e.Button != MouseButtons.Right || !(e.Node.Tag is ILayer layer)) return;
                var menu = new ContextMenuStrip();
                foreach (SymbologyMenuItem item in layer.ContextMenuItems) menu.Items.Add(ToMenuItem(item));
                menu.Show(tree, e.Location);
            };
        }

        internal Map Map { get; set; }
        public event EventHandler OrderChanged;
        public Rectangle ControlRectangle { get; set; }
        public Rectangle DocumentRectangle { get; set; }
        public bool HorizontalScrollEnabled { get; set; }
        public bool VerticalScrollEnabled { get; set; }
        public int Indentation { get => tree.Indent; set => tree.Indent = value; }
        public bool IsInitialized { get; set; }
        public IProgressHandler ProgressHandler { get; set; }
        public bool ResetOnResize { get; set; }
        public Color SelectionFontColor { get; set; }
        public Color SelectionHighlight { get; set; }

        public void RefreshNodes()
        {
            refreshing = true;
            tree.BeginUpdate();
            tree.Nodes.Clear();
            if (Map != null)
            {
                var root = tree.Nodes.Add(Map.MapFrame.LegendText);
                root.Checked = true;
                foreach (IMapLayer layer in Map.Layers.Reverse().Where(l => l.LegendItemVisible))
                {
                    TreeNode node = root.Nodes.Add(layer.LegendText ?? "");
                    node.Tag = layer;
                    node.Checked = layer.IsVisible;
                }
                root.Expand();
            }
            tree.EndUpdate();
            refreshing = false;
        }

        private static ToolStripMenuItem ToMenuItem(SymbologyMenuItem item)
        {
            var menuItem = new ToolStripMenuItem(item.Name, null, (s, e) => item.Click?.Invoke()) { Enabled = item.Click != null || item.MenuItems.Count > 0 };
            foreach (SymbologyMenuItem child in item.MenuItems) menuItem.DropDownItems.Add(ToMenuItem(child));
            return menuItem;
        }
    }

    /// <summary>The tool box beside the legend; this stand-in offers no tools.</summary>
    public class ToolManager : TreeView
    {
        public ILegend Legend { get; set; }
    }

    public class Map : UserControl
    {
        private MapLayerCollection layers;
        private Extent viewExtents = new Extent(0, 0, 1000, 1000);
        private bool extentsInitialized;
        private FunctionMode functionMode = FunctionMode.None;
        private ILegend legend;

        public Map()
        {
            DoubleBuffered = true;
            MapFrame = new ViewFrame(this);
            SetLayers(new MapLayerCollection());
            MapFunctions = new List<IMapFunction>
            {
                new MapFunctionPan(this), new MapFunctionZoom(this), new MapFunctionZoomOut(this),
                new MapFunctionIdentify(this), new MapFunctionSelect(this)
            };
        }

        public event EventHandler<GeoMouseArgs> GeoMouseMove;
        public event EventHandler<LayerEventArgs> LayerAdded;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IMapLayerCollection Layers => layers;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IMapFrame MapFrame { get; }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ProjectionInfo Projection { get; set; }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IMapFunction> MapFunctions { get; }
        public bool IsZoomedToMaxExtent { get; set; }
        public bool SelectionEnabled { get; set; } = true;
        public bool CollectAfterDraw { get; set; }
        public bool CollisionDetection { get; set; }
        public bool ExtendBuffer { get; set; }
        public bool IsBusy { get; set; }
        public IProgressHandler ProgressHandler { get; set; }
        /// <summary>
        /// Both projection modes are only stored here, and no added layer is checked or
        /// reprojected. DotSpatial's Map uses these modes to decide whether to prompt when a
        /// layer's projection is missing or differs from the map's.
        /// </summary>
        public ActionMode ProjectionModeDefine { get; set; }
        public ActionMode ProjectionModeReproject { get; set; }
        public bool RedrawLayersWhileResizing { get; set; }
        public bool ZoomOutFartherThanMaxExtent { get; set; }

        public ILegend Legend
        {
            get => legend;
            set
            {
                legend = value;
                if (legend is Legend control)
                {
                    control.Map = this;
                    control.RefreshNodes();
                }
            }
        }

        /// <summary>Which map function the mouse works; setting it activates that function only.</summary>
        public FunctionMode FunctionMode
        {
            get => functionMode;
            set
            {
                functionMode = value;
                foreach (IMapFunction function in MapFunctions) function.Deactivate();
                GetFunction(value)?.Activate();
            }
        }

        /// <summary>
        /// The part of the map in view. What is set is widened along one axis to the control's aspect
        /// ratio, keeping its centre, so the whole of it shows; the getter gives that shown extent.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Extent ViewExtents
        {
            get
            {
                if (ClientSize.Width <= 0 || ClientSize.Height <= 0) return (Extent)viewExtents.Clone();
                double scale = MapUnitsPerPixel;
                Coordinate c = viewExtents.Center;
                double halfWidth = scale * ClientSize.Width / 2, halfHeight = scale * ClientSize.Height / 2;
                return new Extent(c.X - halfWidth, c.Y - halfHeight, c.X + halfWidth, c.Y + halfHeight);
            }
            set
            {
                if (value == null || value.IsEmpty()) return;
                extentsInitialized = true;
                viewExtents = (Extent)value.Clone();
                if (viewExtents.Width <= 0) viewExtents.ExpandBy(0.5, 0);
                if (viewExtents.Height <= 0) viewExtents.ExpandBy(0, 0.5);
                Invalidate();
            }
        }

        /// <summary>Map units per screen pixel, the same along both axes.</summary>
        public double MapUnitsPerPixel => Math.Max(viewExtents.Width / Math.Max(ClientSize.Width, 1), viewExtents.Height / Math.Max(ClientSize.Height, 1));

        public Coordinate PixelToProj(Point position)
        {
            double scale = MapUnitsPerPixel;
            Coordinate c = viewExtents.Center;
            return new Coordinate(c.X + (position.X - ClientSize.Width / 2.0) * scale, c.Y - (position.Y - ClientSize.Height / 2.0) * scale);
        }

        public Extent PixelToProj(Rectangle rectangle)
        {
            Coordinate topLeft = PixelToProj(rectangle.Location);
            Coordinate bottomRight = PixelToProj(new Point(rectangle.Right, rectangle.Bottom));
            return new Extent(topLeft.X, bottomRight.Y, bottomRight.X, topLeft.Y);
        }

        public Point ProjToPixel(Coordinate location)
        {
            double scale = MapUnitsPerPixel;
            Coordinate c = viewExtents.Center;
            return new Point((int)Math.Round(ClientSize.Width / 2.0 + (location.X - c.X) / scale),
                (int)Math.Round(ClientSize.Height / 2.0 - (location.Y - c.Y) / scale));
        }

        /// <summary>Scales the view by factor around a map point that stays under the same pixel.</summary>
        public void ZoomAround(Coordinate location, double factor)
        {
            Extent v = viewExtents;
            ViewExtents = new Extent(location.X - (location.X - v.MinX) * factor, location.Y - (location.Y - v.MinY) * factor,
                location.X + (v.MaxX - location.X) * factor, location.Y + (v.MaxY - location.Y) * factor);
        }

        public void ClearSelection()
        {
            foreach (IMapFeatureLayer layer in Layers.OfType<IMapFeatureLayer>())
            {
                foreach (FeatureLayerDrawnState state in layer.DrawingFilter.DrawnStates.Values) state.IsSelected = false;
            }
            Invalidate();
        }

        internal void SetLayers(MapLayerCollection collection)
        {
            if (layers != null)
            {
                layers.Changed -= OnLayersChanged;
                layers.LayerAdded -= OnLayerAdded;
            }
            layers = collection;
            layers.Changed += OnLayersChanged;
            layers.LayerAdded += OnLayerAdded;
            OnLayersChanged(this, EventArgs.Empty);
        }

        private void OnLayerAdded(object sender, LayerEventArgs e)
        {
            if (e.Layer is Layer layer)
            {
                layer.RemoveRequested -= OnRemoveRequested;
                layer.RemoveRequested += OnRemoveRequested;
                layer.ZoomToLayerRequested -= OnZoomToLayerRequested;
                layer.ZoomToLayerRequested += OnZoomToLayerRequested;
            }
            // As the library does, a layer added while the map's view is not set yet brings its
            // extent into view, with a tenth of it around as margin.
            if (!extentsInitialized && e.Layer.Extent != null)
            {
                var extent = (Extent)e.Layer.Extent.Clone();
                extent.ExpandBy(extent.Width / 10, extent.Height / 10);
                ViewExtents = extent;
            }
            LayerAdded?.Invoke(this, e);
        }

        private void OnRemoveRequested(object sender, EventArgs e) => Layers.Remove((IMapLayer)sender);

        private void OnZoomToLayerRequested(object sender, EventArgs e) => ViewExtents = ((ILayer)sender).Extent;

        private void OnLayersChanged(object sender, EventArgs e)
        {
            (legend as Legend)?.RefreshNodes();
            Invalidate();
        }

        private IMapFunction GetFunction(FunctionMode mode)
        {
            switch (mode)
            {
                case FunctionMode.Pan: return MapFunctions.OfType<MapFunctionPan>().FirstOrDefault();
                case FunctionMode.ZoomIn: return MapFunctions.OfType<MapFunctionZoom>().FirstOrDefault();
                case FunctionMode.ZoomOut: return MapFunctions.OfType<MapFunctionZoomOut>().FirstOrDefault();
                case FunctionMode.Info: return MapFunctions.OfType<MapFunctionIdentify>().FirstOrDefault();
                case FunctionMode.Select: return MapFunctions.OfType<MapFunctionSelect>().FirstOrDefault();
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (!layers.EventsSuspended)
            {
                var args = new MapArgs(e.Graphics, this);
                var regions = new List<Extent> { ViewExtents };
                foreach (IMapLayer layer in Layers.Where(l => l.IsVisible).ToList())
                {
                    layer.DrawRegions(args, regions);
                }
            }
            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        /// <summary>Mouse moves and releases go to the active functions (a pan started by DoMouseDown follows the mouse).</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var args = new GeoMouseArgs(e, this);
            foreach (IMapFunction function in MapFunctions.Where(f => f.Enabled).ToList()) function.DoMouseMove(args);
            GeoMouseMove?.Invoke(this, args);
        }

        /// <summary>
        /// This stub overrides no mouse-press handler, so the map never calls DoMouseDown on its
        /// functions, while DotSpatial's Map also forwards presses to the active functions.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var args = new GeoMouseArgs(e, this);
            foreach (IMapFunction function in MapFunctions.Where(f => f.Enabled).ToList()) function.DoMouseUp(args);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            MapFunctions.OfType<MapFunctionZoom>().FirstOrDefault()?.DoMouseWheel(new GeoMouseArgs(e, this));
        }
    }

    /// <summary>Holds the map and the parts of the application around it.</summary>
    public class AppManager : Component
    {
        /// <summary>
        /// This stub has only properties, unlike DotSpatial's AppManager, which also has methods
        /// such as LoadExtensions.
        /// </summary>
        public List<string> Directories { get; set; } = new List<string>();
        public IDockManager DockManager { get; set; }
        public IHeaderControl HeaderControl { get; set; }
        public ILegend Legend { get; set; }
        public Map Map { get; set; }
        public IProgressHandler ProgressHandler { get; set; }
        public ShowExtensionsDialogMode ShowExtensionsDialogMode { get; set; }
    }
}

namespace DotSpatial.Controls.Docking
{
    /// <summary>Docks panels around the map; the program sets none.</summary>
    public interface IDockManager { }
}

namespace DotSpatial.Controls.Header
{
    /// <summary>The menu/ribbon host of the application; the program sets none.</summary>
    public interface IHeaderControl { }
}
