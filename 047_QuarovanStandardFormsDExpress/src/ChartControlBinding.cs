/*
 * Shows a bound list in a DevExpress chart and redraws it when the list or its items change.
 * Initialize adds a save-as-image menu entry and, for enumerable properties, sets up the chart.
 * SetValue stores the parent object and loads the list; Refresh reloads with the chart's current
 * DataSource and that stored parent. Loading takes one of two paths: XY diagrams get one point per
 * item for every series, with axis titles, units and legend. A first series with a pie view gets a
 * point per item, coloured from enum attributes. Publisher events queue a refresh, and Dispose
 * removes the same three handlers the constructor adds.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using DevExpress.XtraCharts;
using Quarovan.Standard.Forms.Properties;

namespace Quarovan.Standard.Forms.DExpress
{
    public partial class ChartControlBinding : ControlBinding
    {
        /// <summary>
        /// Parent passed to the last SetValue. Refresh reuses it, so axis names, units and the
        /// title still come from the same object.
        /// </summary>
        private object assignedObject;
        private readonly ChartControl chartControl;
        /// <summary>
        /// One dialog is kept for the binding's lifetime, so its filter is set only once, in
        /// InitializeContextMenu.
        /// </summary>
        private readonly SaveFileDialog saveFileDialog = new SaveFileDialog();

        public ChartControlBinding(Component component)
            : base(component)
        {
            chartControl = (ChartControl)component;
            // OnChanged and OnAfterChange share one handler. Dispose must remove all three
            // subscriptions, or the publisher keeps this binding alive.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnChanged += DataEventPublisher_OnAfterChange;
        }

        public override void Refresh()
        {
            // DataSource holds the list set by the last LoadChartControl, so this rebuilds the
            // same data from scratch.
            LoadChartControl(chartControl.DataSource, assignedObject);
        }

        public override void SetEnabled(bool enabled) 
        {

        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // The menu entry is added whatever the property type; chart setup below runs only for
            // enumerable properties.
            InitializeContextMenu();

            if (typeof(IEnumerable).IsAssignableFrom(propertyInfo.PropertyType))
            {
                Type dataType = GetGenericType(propertyInfo.PropertyType);

                InitializeChartControl(chartControl, dataType, properties);

            }

            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value, object parent)
        {
            // Stored before loading so later refreshes resolve labels against the same parent.
            assignedObject = parent;
            LoadChartControl(value, parent);
        }

        protected override void Dispose(bool disposing)
        {
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnChanged -= DataEventPublisher_OnAfterChange;
            base.Dispose(disposing);
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Refreshes only when the changed object is an element of the displayed list, matched
            // by IList.Contains.
            if (chartControl.DataSource != null && ((IList)chartControl.DataSource).Contains(sender))
            {
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            var data = chartControl.DataSource as IList;

            // Reference comparison: only a modification of this exact list instance triggers a
            // refresh.
            if (data == sender)
            {
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }

        private void InitializeContextMenu()
        {
            saveFileDialog.Filter = "png (*.png)|*.png|gif (*.gif)|*.gif|jpeg (*.jpeg)|*.jpeg|bmp (*.bmp)|*.bmp|tiff (*.tiff)|*.tiff";
            
            // Clicking the item runs SaveImage through the binding set up by Bind.
            var menuItem = new ToolStripMenuItem("SaveImage") {Image = Resources.SaveImage};
            this.Bind(menuItem, p => p.SaveImage());


            // An existing context menu is reused, so its items stay and the save entry is appended
            // after them.
            if (chartControl.ContextMenuStrip == null)
            {
                chartControl.ContextMenuStrip = new ContextMenuStrip();
            }


            chartControl.ContextMenuStrip.Items.Add(menuItem);

            BindSupport.Assign(this, this);
        }

        private void SaveImage()
        {
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                var fileInfo = new FileInfo(saveFileDialog.FileName);
                ImageFormat format = ImageFormat.Png;
                // The format comes from the chosen extension. Any extension not listed, such as
                // ".jpg", leaves the PNG default, so PNG data is written under that name.
                switch (fileInfo.Extension.ToLower())
                {
                    case ".bmp":
                        format = ImageFormat.Bmp;
                        break;
                    case ".gif":
                        format = ImageFormat.Gif;
                        break;
                    case ".jpeg":
                        format = ImageFormat.Jpeg;
                        break;
                    case ".png":
                        format = ImageFormat.Png;
                        break;
                    case ".tiff":
                        format = ImageFormat.Tiff;
                        break;
                }
                chartControl.ExportToImage(saveFileDialog.FileName, format);
            }
        }

        private void LoadChartControl(object data, object parent)
        {
            // Anything that is not an IList is ignored, and the chart keeps its previous data.
            var list = data as IList;
            if (list == null)
            {
                return;
            }
            
            var descriptive = parent as IDescriptive;

            chartControl.DataSource = data;

            if (chartControl.Diagram is XYDiagram)
            {
                var xyDiagram = chartControl.Diagram as XYDiagram;
                // Each series' Tag must hold a BindPropertyInfo array: index 0 is the X property
                // and index 1 is the Y property.
                foreach (Series series in chartControl.Series)
                {
                    series.Points.Clear();
                    var bindProps = (BindPropertyInfo[])series.Tag;
                    
                    // The X axis title, chart title and legend state are set again for every
                    // series; each pass gives the same result.
                    SetAxisXText(descriptive, bindProps[0], xyDiagram);
                   
                    SetChartTitle(chartControl, descriptive);

                    // For example, two series show the legend and a single series hides it.
                    chartControl.Legend.Visible = chartControl.Series.Count > 1;

                    var unitX = GetUnit(descriptive, bindProps[0]);
                    var unitY = GetUnit(descriptive, bindProps[1]);

                    // BeginUpdate and EndUpdate batch the point additions so the chart redraws
                    // once per series instead of per point.
                    series.Points.BeginUpdate();
                    foreach (var item in list)
                    {
                        // Visibility is decided by the Y property for each item, so hidden values
                        // leave no point at all.
                        bool isVisible = bindProps[1].IsVisible(item);
                        if (!isVisible)
                        {
                            continue;
                        }

                        var x = bindProps[0].GetValue(item, null);
                        var y = bindProps[1].GetValue(item, null);

                        var seriesPoint = GetSeriesPoint(x, y, unitX, unitY);
                        // GetSeriesPoint returns null for a NaN X or a non-finite Y; those items
                        // are skipped.
                        if (seriesPoint == null)
                            continue;
                        series.Points.Add(seriesPoint);
                        
                    }
                    // A series that ends up with no points is left out of the legend and gets no Y
                    // axis title.
                    series.ShowInLegend = series.Points.Count > 0;
                    series.LegendText = bindProps[1].GetLabel();
                    
                    series.Points.EndUpdate();

                    if (series.Points.Count > 0)
                    {
                        // A line view carries its own Y axis; other views use the diagram's main Y
                        // axis.
                        if (series.View is LineSeriesView)
                        {
                            SetAxisYText(descriptive, bindProps[1],
                                         ((LineSeriesView) series.View).AxisY);
                        }
                        else
                        {
                            SetAxisYText(descriptive, bindProps[1], xyDiagram.AxisY);
                        }
                    }
                }
            }
            else if (chartControl.Series.Count > 0 && chartControl.Series[0].View is PieSeriesView)
            {
                Series series = chartControl.Series[0];
                var bindProps = (BindPropertyInfo[])series.Tag;
                series.Points.Clear();
                var palette = new Palette("CustomPalette");

                foreach (var item in list)
                {
                    // The translated item text becomes the tooltip for its slice.
                    var label = LocalizationManager.GetTranslatedText(item, item.ToString());
                    var obj1 = bindProps[0].GetValue(item, null);

                    // Add color
                    if (obj1 is Enum)
                    {
                        // Looks up the enum member's field by name, so the member's ColorAttribute
                        // can be read.
                        var field = bindProps[0].PropertyType.GetField(obj1.ToString());
                        var colorAttributes = field.GetCustomAttributes(typeof(ColorAttribute), false);
                        if (colorAttributes.Length > 0)
                        {
                            palette.Add(new PaletteEntry(Color.FromKnownColor(((ColorAttribute)colorAttributes[0]).Color)));
                        }
                        // The enum value is wrapped in a DisplayItem before it becomes the point
                        // argument.
                        obj1 = new DisplayItem((Enum)obj1);
                    }

                    // Add series point
                    var obj2 = bindProps[1].GetValue(item, null);
                    var seriesPoint = new SeriesPoint(obj1, obj2) {ToolTipHint = label};
                    series.Points.Add(seriesPoint);
                    
                }

                // Add palette
                if (palette.Count > 0)
                {
                    // A palette with this name already registered is emptied and refilled in place
                    // rather than registered again.
                    if (Array.IndexOf(chartControl.PaletteRepository.PaletteNames, palette.Name) >= 0)
                    {
                        var registeredPalette = chartControl.PaletteRepository[palette.Name];
                        registeredPalette.Clear();
                        foreach (PaletteEntry entry in palette)
                        {
                            registeredPalette.Add(new PaletteEntry(entry.Color, entry.Color2));
                        }
                    }
                    else
                    {
                        chartControl.PaletteRepository.RegisterPalette(palette);
                    }
                    // Set only when at least one colour was found; otherwise the chart keeps its
                    // current palette.
                    chartControl.PaletteName = palette.Name;
                }

            }

            // Runs on every path, including data shown with neither an XY diagram nor a pie view.
            chartControl.Refresh();
        }

        private void SetAxisXText(IDescriptive descriptive, BindPropertyInfo prop, XYDiagram xyDiagram)
        {
            SetChartLabelText(descriptive, prop, xyDiagram.AxisX, prop.Name);
        }

        private void SetAxisYText(IDescriptive descriptive, BindPropertyInfo prop, Axis2D axis)
        {
            SetChartLabelText(descriptive, prop, axis, prop.Name);
        }

        /// <summary>
        /// The label starts as the property name. A descriptive parent may rename it; if the result
        /// is empty or unchanged, a translated name is used instead. In English, a LabelAttribute
        /// overrides that translation.
        /// </summary>
        private void SetChartLabelText(IDescriptive descriptive, BindPropertyInfo prop, Axis2D axis, string initialLabel)
        {
            var label = initialLabel;

            if (descriptive != null)
            {
                label = descriptive.GetName(label);
            }
            if (string.IsNullOrEmpty(label) || label.Equals(initialLabel))
            {
                label = LocalizationManager.GetTranslatedText(prop.FinalDeclaringType, prop.Name);
                if (LocalizationManager.CurrentLanguage == LanguageType.English &&
                    Attribute.IsDefined(prop, typeof(LabelAttribute)))
                {
                    label = ((LabelAttribute)Attribute.GetCustomAttribute(prop, typeof(LabelAttribute))).Name;
                }
            }

            var unit = GetUnit(descriptive, prop);
            // The unit string is appended only when a unit is found, as in "Depth" + " " + the
            // property's unit string.
            if (unit != UnitType.None)
            {
                label = label + " " + prop.GetUnitString();
            }

            axis.Title.Font = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
            axis.Title.Antialiasing = false;
            axis.Title.Text = label;
            axis.Title.Visible = true;

            axis.Visible = true;
        }

        /// <summary>
        /// The parent's unit wins, then the property's UnitAttribute; with neither, the result is
        /// UnitType.None.
        /// </summary>
        private UnitType GetUnit(IDescriptive descriptive, BindPropertyInfo prop)
        {
            var unit = default(UnitType?);

            if (descriptive != null)
            {
                unit = descriptive.GetUnit(prop.Name);
            }

            if (!unit.HasValue && Attribute.IsDefined(prop, typeof(UnitAttribute)))
            {
                unit = ((UnitAttribute)Attribute.GetCustomAttribute(prop, typeof(UnitAttribute))).UnitType;
            }

            return unit ?? UnitType.None;
        }

        private SeriesPoint GetSeriesPoint(object x, object y, UnitType xUnit, UnitType yUnit)
        {
            // X is checked for NaN before unit conversion, while Y is checked after it.
            if (x is double && double.IsNaN((double)x))
            {
                return null;
            }
            if (x is double)
            {
                // Double values are converted to the user's unit; non-double values pass through
                // unchanged.
                x = UnitsManager.GetUserValue(xUnit, (double)x);
            }
            if (y is double)
            {
                y = UnitsManager.GetUserValue(yUnit, (double)y);
                if (double.IsNaN((double)y) || double.IsInfinity((double)y) || double.IsNegativeInfinity((double)y) || double.IsPositiveInfinity((double)y))
                {
                    return null;
                }
            }

            return new SeriesPoint(x, y);
        }

        /// <summary>
        /// Titles are replaced only when the parent gives a non-empty "title" description;
        /// otherwise existing titles stay.
        /// </summary>
        private void SetChartTitle(ChartControl chartControl, IDescriptive descriptive)
        {
            if (descriptive == null)
            {
                return;
            }

            string label = descriptive.GetDescription("title");

            if (string.IsNullOrEmpty(label))
            {
                return;
            }

            chartControl.Titles.Clear();

            chartControl.Titles.Add(new ChartTitle
            {
                Text = label
            });
        }
    }
}
