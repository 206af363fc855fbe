// Stand-in for DotSpatial.Symbology: symbolizers, categories and schemes (categories pick their
// features with DataTable filter expressions such as "[Result] = 2"), and the layer classes that
// keep per-feature drawn states (selection) and labels.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text.RegularExpressions;
using DotSpatial.Data;
using DotSpatial.Projections;

namespace DotSpatial.Data
{
    public class FeatureLayerDrawnState
    {
        public bool IsSelected { get; set; }
        public bool IsVisible { get; set; } = true;
        public DotSpatial.Symbology.IFeatureCategory SchemeCategory { get; set; }
    }
}

namespace DotSpatial.Symbology
{
    public enum DynamicVisibilityMode { ZoomedIn, ZoomedOut }
    public enum LineOrientation { Parallel, Perpendicular }
    public enum LineLabelPlacementMethod { FirstSegment, LastSegment, MiddleSegment, LongestSegment }

    public interface IFeatureSymbolizer
    {
        void SetOutline(Color color, double width);
        /// <summary>Draws the symbol to fill the given pixel rectangle (as in a legend).</summary>
        void Draw(Graphics g, Rectangle target);
    }

    public abstract class FeatureSymbolizer : IFeatureSymbolizer
    {
        public Color OutlineColor { get; set; } = Color.Black;
        public double OutlineWidth { get; set; }
        public bool UseOutline { get; set; }

        public void SetOutline(Color color, double width)
        {
            OutlineColor = color;
            OutlineWidth = width;
            UseOutline = true;
        }

        public abstract void Draw(Graphics g, Rectangle target);
    }

    public class PointSymbolizer : FeatureSymbolizer
    {
        public PointSymbolizer() : this(Color.Black, 8) { }
        public PointSymbolizer(Image image, double size) { Image = image; Size = size; }
        public PointSymbolizer(Color color, double size) { Color = color; Size = size; }
        public Image Image { get; set; }
        public Color Color { get; set; }
        public double Size { get; set; }

        public override void Draw(Graphics g, Rectangle target)
        {
            if (Image != null)
            {
                g.DrawImage(Image, target);
            }
            else
            {
                using (var brush = new SolidBrush(Color)) g.FillEllipse(brush, target);
            }
            if (UseOutline && OutlineWidth > 0)
            {
                using (var pen = new Pen(OutlineColor, (float)OutlineWidth)) g.DrawRectangle(pen, target);
            }
        }
    }

    public class LineSymbolizer : FeatureSymbolizer
    {
        public LineSymbolizer() : this(Color.Black, 1) { }
        public LineSymbolizer(Color color, double width) { Color = color; Width = width; }
        public Color Color { get; set; }
        public double Width { get; set; }

        public Pen CreatePen() => new Pen(Color, (float)Math.Max(UseOutline ? OutlineWidth : Width, 1)) { LineJoin = LineJoin.Round };

        public override void Draw(Graphics g, Rectangle target)
        {
            using (Pen pen = CreatePen()) g.DrawLine(pen, target.Left, target.Top + target.Height / 2, target.Right, target.Top + target.Height / 2);
        }
    }

    public class PolygonSymbolizer : FeatureSymbolizer
    {
        public PolygonSymbolizer() : this(Color.LightGray, Color.Black, 1) { }
        public PolygonSymbolizer(Color fillColor, Color outlineColor, double outlineWidth)
        {
            FillColor = fillColor;
            SetOutline(outlineColor, outlineWidth);
        }
        public Color FillColor { get; set; }

        public override void Draw(Graphics g, Rectangle target)
        {
            using (var brush = new SolidBrush(FillColor)) g.FillRectangle(brush, target);
            using (var pen = new Pen(OutlineColor, (float)OutlineWidth)) g.DrawRectangle(pen, target);
        }
    }

    public interface ILegendItem
    {
        string LegendText { get; set; }
        bool LegendItemVisible { get; set; }
    }

    public interface ICategory : ILegendItem
    {
        object Tag { get; set; }
    }

    public abstract class Category : ICategory
    {
        public string LegendText { get; set; }
        public bool LegendItemVisible { get; set; } = true;
        public object Tag { get; set; }
    }

    public interface IFeatureCategory : ICategory
    {
        string FilterExpression { get; set; }
        IFeatureSymbolizer Symbolizer { get; set; }
        IFeatureSymbolizer SelectionSymbolizer { get; set; }
    }

    public abstract class FeatureCategory : Category, IFeatureCategory
    {
        /// <summary>A DataTable filter ("[Field] = 1"); empty matches every feature.</summary>
        public string FilterExpression { get; set; }
        public IFeatureSymbolizer Symbolizer { get; set; }
        public IFeatureSymbolizer SelectionSymbolizer { get; set; }
    }

    public class PointCategory : FeatureCategory
    {
        public PointCategory() { Symbolizer = new PointSymbolizer(); SelectionSymbolizer = new PointSymbolizer(Color.Cyan, 8); }
        public PointCategory(Image image, double size) { Symbolizer = new PointSymbolizer(image, size); SelectionSymbolizer = new PointSymbolizer(image, size); }
        public new PointSymbolizer Symbolizer { get => (PointSymbolizer)base.Symbolizer; set => base.Symbolizer = value; }
        public new PointSymbolizer SelectionSymbolizer { get => (PointSymbolizer)base.SelectionSymbolizer; set => base.SelectionSymbolizer = value; }
    }

    public class LineCategory : FeatureCategory
    {
        public LineCategory(Color color, double width) { base.Symbolizer = new LineSymbolizer(color, width); base.SelectionSymbolizer = new LineSymbolizer(Color.Cyan, width); }
    }

    public class PolygonCategory : FeatureCategory
    {
        public PolygonCategory(Color fillColor, Color outlineColor, double outlineWidth)
        {
            base.Symbolizer = new PolygonSymbolizer(fillColor, outlineColor, outlineWidth);
            base.SelectionSymbolizer = new PolygonSymbolizer(Color.Cyan, outlineColor, outlineWidth);
        }
    }

    public interface IFeatureScheme
    {
        int NumCategories { get; }
        void AddCategory(ICategory category);
        void ClearCategories();
        IEnumerable<IFeatureCategory> GetCategories();
    }

    public abstract class FeatureScheme : IFeatureScheme
    {
        public List<IFeatureCategory> Categories { get; } = new List<IFeatureCategory>();
        public int NumCategories => Categories.Count;
        public void AddCategory(ICategory category) => Categories.Add((IFeatureCategory)category);
        public void ClearCategories() => Categories.Clear();
        public IEnumerable<IFeatureCategory> GetCategories() => Categories;
    }

    public class PointScheme : FeatureScheme { }
    public class LineScheme : FeatureScheme { }
    public class PolygonScheme : FeatureScheme { }

    /// <summary>A raster class: values from Minimum (inclusive) to Maximum get a colour between LowColor and HighColor.</summary>
    public class ColorCategory : Category
    {
        public Color LowColor { get; set; }
        public Color HighColor { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public bool Contains(double value) => value >= Minimum && value < Maximum;
    }

    public interface IColorScheme
    {
        List<ICategory> Categories { get; }
        void AddCategory(ICategory category);
        /// <summary>The colour for a value, or transparent when no category holds it.</summary>
        Color GetColor(double value);
    }

    public class ColorScheme : IColorScheme
    {
        public List<ICategory> Categories { get; } = new List<ICategory>();
        public void AddCategory(ICategory category) => Categories.Add(category);

        public Color GetColor(double value)
        {
            ColorCategory category = Categories.OfType<ColorCategory>().FirstOrDefault(c => c.Contains(value))
                ?? Categories.OfType<ColorCategory>().FirstOrDefault(c => value == c.Maximum);
            if (category == null)
            {
                return Color.Transparent;
            }
            // An open class (an infinite bound) has the colour of its low end.
            double f = category.Maximum > category.Minimum && !double.IsInfinity(category.Maximum - category.Minimum) ? (value - category.Minimum) / (category.Maximum - category.Minimum) : 0;
            Func<byte, byte, int> mix = (a, b) => (int)Math.Round(a + (b - a) * Math.Min(1, Math.Max(0, f)));
            return Color.FromArgb(mix(category.LowColor.A, category.HighColor.A), mix(category.LowColor.R, category.HighColor.R),
                mix(category.LowColor.G, category.HighColor.G), mix(category.LowColor.B, category.HighColor.B));
        }
    }

    public interface IDrawingFilter
    {
        IDictionary<IFeature, FeatureLayerDrawnState> DrawnStates { get; }
    }

    /// <summary>A context menu entry of a layer; Click runs its action.</summary>
    public class SymbologyMenuItem
    {
        public SymbologyMenuItem(string name, Action click = null) { Name = name; Click = click; }
        public string Name { get; set; }
        public Action Click { get; set; }
        public List<SymbologyMenuItem> MenuItems { get; } = new List<SymbologyMenuItem>();
    }

    public class LayerEventArgs : EventArgs
    {
        public LayerEventArgs(ILayer layer) { Layer = layer; }
        public ILayer Layer { get; }
    }

    public interface ILayer : ILegendItem
    {
        bool IsVisible { get; set; }
        event EventHandler VisibleChanged;
        ProjectionInfo Projection { get; set; }
        bool CanReproject { get; }
        void Reproject(ProjectionInfo targetProjection);
        Extent Extent { get; }
        bool UseDynamicVisibility { get; set; }
        double DynamicVisibilityWidth { get; set; }
        DynamicVisibilityMode DynamicVisibilityMode { get; set; }
        List<SymbologyMenuItem> ContextMenuItems { get; }
        /// <summary>Asks the map that shows the layer to redraw.</summary>
        event EventHandler Invalidated;
    }

    public abstract class Layer : ILayer
    {
        private bool isVisible = true;
        private ProjectionInfo projection;

        protected Layer()
        {
            ContextMenuItems.Add(new SymbologyMenuItem("Remove Layer", () => RemoveRequested?.Invoke(this, EventArgs.Empty)));
            ContextMenuItems.Add(new SymbologyMenuItem("Zoom to Layer", () => ZoomToLayerRequested?.Invoke(this, EventArgs.Empty)));
            ContextMenuItems.Add(new SymbologyMenuItem("Set Dynamic Visibility Scale", () => UseDynamicVisibility = !UseDynamicVisibility));
            // This entry, and the Label Setup, Selection and Data entries that feature layers add,
            // run nothing when clicked here; in DotSpatial they open the layer's dialogs and
            // submenus.
            ContextMenuItems.Add(new SymbologyMenuItem("Properties"));
        }

        public string LegendText { get; set; }
        public bool LegendItemVisible { get; set; } = true;
        public List<SymbologyMenuItem> ContextMenuItems { get; } = new List<SymbologyMenuItem>();
        public bool UseDynamicVisibility { get; set; }
        public double DynamicVisibilityWidth { get; set; }
        public DynamicVisibilityMode DynamicVisibilityMode { get; set; }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                if (isVisible == value) return;
                isVisible = value;
                VisibleChanged?.Invoke(this, EventArgs.Empty);
                Invalidate();
            }
        }

        public event EventHandler VisibleChanged;
        public event EventHandler Invalidated;
        public event EventHandler RemoveRequested;
        public event EventHandler ZoomToLayerRequested;

        public virtual ProjectionInfo Projection { get => projection; set => projection = value; }
        public virtual bool CanReproject => false;
        public virtual void Reproject(ProjectionInfo targetProjection) => Projection = targetProjection;
        public abstract Extent Extent { get; }

        /// <summary>False when dynamic visibility hides the layer at the given view width.</summary>
        public bool IsVisibleAtWidth(double viewWidth) =>
            !UseDynamicVisibility
            || (DynamicVisibilityMode == DynamicVisibilityMode.ZoomedIn ? viewWidth < DynamicVisibilityWidth : viewWidth > DynamicVisibilityWidth);

        public void Invalidate() => Invalidated?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The region is ignored here and the whole layer is invalidated; DotSpatial invalidates
        /// only that region.
        /// </summary>
        public void Invalidate(Extent region) => Invalidate();

        public override string ToString() => LegendText;
    }

    public class LabelSymbolizer
    {
        public Font Font { get; set; } = SystemFonts.DefaultFont;
        public Color FontColor { get; set; } = Color.Black;
        public ContentAlignment Orientation { get; set; } = ContentAlignment.MiddleRight;
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public bool UseLineOrientation { get; set; }
        public LineOrientation LineOrientation { get; set; }
        public LineLabelPlacementMethod LineLabelPlacementMethod { get; set; }
    }

    public interface ILabelLayer : ILayer
    {
        LabelSymbolizer Symbolizer { get; }
        string Expression { get; set; }
        /// <summary>The expression with each [Field] replaced by the feature's value.</summary>
        string GetText(IFeature feature);
    }

    public class LabelLayer : Layer, ILabelLayer
    {
        private readonly IFeatureLayer owner;
        public LabelLayer(IFeatureLayer owner) { this.owner = owner; }
        public LabelSymbolizer Symbolizer { get; } = new LabelSymbolizer();
        public string Expression { get; set; }
        public override Extent Extent => owner.Extent;

        public string GetText(IFeature feature) => Regex.Replace(Expression ?? "", @"\[([^\]]+)\]", m =>
        {
            DataRow row = feature.DataRow;
            return row != null && row.Table.Columns.Contains(m.Groups[1].Value) ? Convert.ToString(row[m.Groups[1].Value]) : "";
        });
    }

    public interface IFeatureLayer : ILayer
    {
        IFeatureSet DataSet { get; }
        IFeatureSet FeatureSet { get; }
        IFeatureSymbolizer Symbolizer { get; set; }
        IFeatureSymbolizer SelectionSymbolizer { get; set; }
        IFeatureScheme Symbology { get; set; }
        bool SelectionEnabled { get; set; }
        IDrawingFilter DrawingFilter { get; }
        ILabelLayer LabelLayer { get; }
        bool ShowLabels { get; set; }
        void ApplyScheme(IFeatureScheme scheme);
        void AssignFastDrawnStates();
        IFeatureCategory GetCategory(IFeature feature);
        void AddLabels(string expression, Font font, Color fontColor);
    }

    public abstract class FeatureLayer : Layer, IFeatureLayer, IDrawingFilter
    {
        private readonly Dictionary<IFeature, FeatureLayerDrawnState> drawnStates = new Dictionary<IFeature, FeatureLayerDrawnState>();
        private IFeatureScheme symbology;
        private int syncedVersion = -2;

        protected FeatureLayer(IFeatureSet featureSet)
        {
            DataSet = featureSet;
            LegendText = featureSet.Name;
            var labeling = new SymbologyMenuItem("Labeling");
            labeling.MenuItems.Add(new SymbologyMenuItem("Label Setup"));
            labeling.MenuItems.Add(new SymbologyMenuItem("Show Labels", () => ShowLabels = !ShowLabels));
            ContextMenuItems.Add(labeling);
            ContextMenuItems.Add(new SymbologyMenuItem("Selection"));
            ContextMenuItems.Add(new SymbologyMenuItem("Data"));
        }

        public IFeatureSet DataSet { get; }
        public IFeatureSet FeatureSet => DataSet;
        public IFeatureSymbolizer Symbolizer { get; set; }
        public IFeatureSymbolizer SelectionSymbolizer { get; set; }
        public bool SelectionEnabled { get; set; } = true;
        public IDrawingFilter DrawingFilter => this;
        public ILabelLayer LabelLayer { get; private set; }
        public bool ShowLabels { get; set; }
        public override ProjectionInfo Projection { get => DataSet.Projection; set => DataSet.Projection = value; }
        public override bool CanReproject => DataSet.CanReproject;
        public override void Reproject(ProjectionInfo targetProjection) => DataSet.Reproject(targetProjection);
        public override Extent Extent => DataSet.Extent;

        public IFeatureScheme Symbology
        {
            get => symbology;
            set { symbology = value; AssignFastDrawnStates(); }
        }

        /// <summary>The drawn state of every feature of the data set (new features get one, removed ones lose it).</summary>
        public IDictionary<IFeature, FeatureLayerDrawnState> DrawnStates
        {
            get
            {
                int version = (DataSet as FeatureSet)?.Version ?? -1;
                if (version != syncedVersion || version == -1)
                {
                    syncedVersion = version;
                    var current = new HashSet<IFeature>(DataSet.Features);
                    foreach (IFeature stale in drawnStates.Keys.Where(f => !current.Contains(f)).ToList()) drawnStates.Remove(stale);
                    foreach (IFeature feature in current.Where(f => !drawnStates.ContainsKey(f))) drawnStates[feature] = new FeatureLayerDrawnState();
                    AssignCategories();
                }
                return drawnStates;
            }
        }

        public void ApplyScheme(IFeatureScheme scheme)
        {
            symbology = scheme;
            AssignFastDrawnStates();
            Invalidate();
        }

        public void AssignFastDrawnStates()
        {
            _ = DrawnStates;
            AssignCategories();
        }

        public IFeatureCategory GetCategory(IFeature feature) => DrawnStates.TryGetValue(feature, out var state) ? state.SchemeCategory : null;

        public void AddLabels(string expression, Font font, Color fontColor)
        {
            LabelLayer = new LabelLayer(this) { Expression = expression };
            LabelLayer.Symbolizer.Font = font;
            LabelLayer.Symbolizer.FontColor = fontColor;
        }

        /// <summary>Each feature gets the first category whose filter selects its row.</summary>
        private void AssignCategories()
        {
            foreach (var state in drawnStates.Values) state.SchemeCategory = null;
            if (symbology == null) return;
            var rowToFeature = drawnStates.Keys.Where(f => f.DataRow != null && f.DataRow.RowState != DataRowState.Detached)
                .GroupBy(f => f.DataRow).ToDictionary(g => g.Key, g => g.ToList());
            foreach (IFeatureCategory category in symbology.GetCategories())
            {
                IEnumerable<IFeature> matches;
                if (string.IsNullOrWhiteSpace(category.FilterExpression))
                {
                    matches = drawnStates.Keys;
                }
                else
                {
                    try
                    {
                        matches = DataSet.DataTable.Select(category.FilterExpression).Where(rowToFeature.ContainsKey).SelectMany(r => rowToFeature[r]);
                    }
                    catch (Exception e) when (e is EvaluateException || e is SyntaxErrorException)
                    {
                        continue;
                    }
                }
                foreach (IFeature feature in matches)
                {
                    if (drawnStates[feature].SchemeCategory == null) drawnStates[feature].SchemeCategory = category;
                }
            }
        }
    }

    public class PointLayer : FeatureLayer
    {
        public PointLayer(IFeatureSet featureSet) : base(featureSet) { Symbolizer = new PointSymbolizer(); SelectionSymbolizer = new PointSymbolizer(Color.Cyan, 8); }
    }

    public class LineLayer : FeatureLayer
    {
        public LineLayer(IFeatureSet featureSet) : base(featureSet) { Symbolizer = new LineSymbolizer(); SelectionSymbolizer = new LineSymbolizer(Color.Cyan, 2); }
    }

    public class PolygonLayer : FeatureLayer
    {
        public PolygonLayer(IFeatureSet featureSet) : base(featureSet) { Symbolizer = new PolygonSymbolizer(); SelectionSymbolizer = new PolygonSymbolizer(Color.Cyan, Color.Black, 1); }
    }

    public interface IRasterSymbolizer
    {
        IColorScheme Scheme { get; set; }
    }

    public class RasterSymbolizer : IRasterSymbolizer
    {
        public IColorScheme Scheme { get; set; } = new ColorScheme();
    }

    public interface IRasterLayer : ILayer
    {
        IRaster DataSet { get; }
        IRasterSymbolizer Symbolizer { get; }
        Bitmap Bitmap { get; }
        /// <summary>Colours the raster's cells with the scheme into <see cref="Bitmap"/>.</summary>
        void WriteBitmap();
    }

    public class RasterLayer : Layer, IRasterLayer
    {
        public RasterLayer(IRaster raster) { DataSet = raster; LegendText = raster.Name; }
        public IRaster DataSet { get; }
        public IRasterSymbolizer Symbolizer { get; } = new RasterSymbolizer();
        public Bitmap Bitmap { get; private set; }
        public override Extent Extent => DataSet.Extent;

        public void WriteBitmap()
        {
            var bitmap = new Bitmap(DataSet.NumColumns, DataSet.NumRows);
            for (int r = 0; r < DataSet.NumRows; r++)
            {
                for (int c = 0; c < DataSet.NumColumns; c++)
                {
                    double value = DataSet.GetValue(r, c);
                    bitmap.SetPixel(c, r, value == DataSet.NoDataValue ? Color.Transparent : Symbolizer.Scheme.GetColor(value));
                }
            }
            Bitmap?.Dispose();
            Bitmap = bitmap;
            Invalidate();
        }
    }
}
