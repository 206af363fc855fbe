/*
 * Shows list-valued data as a DevExpress chart and keeps it current. Initialize adds a save-image
 * context menu. For enumerable properties it also stores, in each series' Tag, the argument and
 * value properties named in properties. SetValue keeps the parent object and hands the list to
 * LoadChartControl, which rebuilds points, axis titles, legend and title; Refresh repeats that
 * with the stored list and parent. DataEventPublisher events schedule a refresh when the charted
 * list or one of its items changes, and Dispose removes those handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.Properties;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using DevExpress.Utils;
using DevExpress.XtraCharts;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    using Series = DevExpress.XtraCharts.Series;
    /// <summary>
    /// Present a <see cref="IEnumerable"/>-property xy-values of type <see cref="BindPropertyInfo"/>
    /// as a graphical line, consisting of <see cref="ChartControl"/> <see cref="SeriesPoint"/>s
    /// </summary>
    public class ChartControlBinding : ControlBinding
    {
        private readonly ChartControl chartControl;
        /// <summary>
        /// Parent passed to the last SetValue; Refresh reuses it so labels, units and title taken
        /// from an IDescriptive parent survive a rebuild.
        /// </summary>
        private object assignedObject;
        /// <summary>
        /// Created once per binding: InitializeContextMenu sets its filter and SaveImage shows it,
        /// so the same dialog instance serves every save.
        /// </summary>
        private readonly SaveFileDialog saveFileDialog = new SaveFileDialog();

        public ChartControlBinding(Component component): base(component)
        {
            // The component must be a ChartControl, or this cast throws InvalidCastException.
            chartControl = (ChartControl)component;
            // OnAfterChange and OnChanged share one handler; all three subscriptions are removed
            // again in Dispose.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnChanged += DataEventPublisher_OnAfterChange;
        }

        public override void Refresh()
        {
            // Rebuilds from whatever DataSource holds; until a list has been loaded this is
            // typically not an IList, and LoadChartControl then returns at once.
            LoadChartControl(chartControl.DataSource, assignedObject);
        }

        /// <summary>
        /// Enabling or disabling has no effect on the chart.
        /// </summary>
        public override void SetEnabled(bool enabled)
        {
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // The save-image menu item is added whatever the bound property type is.
            InitializeContextMenu();

            // Series are only prepared for enumerable properties; otherwise the series get no
            // argument/value pair in their Tag for LoadChartControl to read.
            if (typeof(IEnumerable).IsAssignableFrom(propertyInfo.PropertyType))
            {
                // The named properties are looked up on this type, so each entry of properties
                // must be found there.
                Type genericType = GetGenericType(propertyInfo.PropertyType);
                InitializeChartControl(chartControl, genericType, properties);
            }
            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value, object parent)
        {
            // Stored before loading so a later Refresh rebuilds with the same parent.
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
            // The sender is the object that changed, and the chart only reloads when it is an item
            // of the charted list. DataSource is only assigned by LoadChartControl after its IList
            // check, so the cast holds once data is loaded.
            if (chartControl.DataSource != null && ((IList)chartControl.DataSource).Contains(sender))
            {
                // Delayed.Invoke defers the reload through ThreadSafeRefresh instead of rebuilding
                // inside the event.
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }

        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // Reference comparison: only a change reported for the very list being charted
            // triggers a refresh, not for another list with equal contents.
            if (chartControl.DataSource as IList == sender)
            {
                Delayed.Invoke(ThreadSafeRefresh);
            }
        }

        private void InitializeContextMenu()
        {
            // The five extensions in the filter are the five cases SaveImage maps to image
            // formats.
            saveFileDialog.Filter = @"png (*.png)|*.png|gif (*.gif)|*.gif|jpeg (*.jpeg)|*.jpeg|bmp (*.bmp)|*.bmp|tiff (*.tiff)|*.tiff";

            var toolStripMenuItem = new ToolStripMenuItem("SaveImage");
            toolStripMenuItem.Image = Resources.SaveImage;
            // The lambda ties the menu item to SaveImage on this binding.
            this.Bind(toolStripMenuItem, p => p.SaveImage());

            // An existing context menu is kept and extended; a new strip is only created when the
            // chart has none.
            if (chartControl.ContextMenuStrip == null)
            {
                chartControl.ContextMenuStrip = new ContextMenuStrip();
            }
            chartControl.ContextMenuStrip.Items.Add(toolStripMenuItem);
            this.Assign(this);
        }

        private void SaveImage()
        {
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                var fileInfo = new System.IO.FileInfo(saveFileDialog.FileName);

                // PNG is the default for any extension outside the five cases. For example,
                // "chart.TIFF" lower-cases to ".tiff" and is written as Tiff, while "chart.jpg"
                // matches no case and is written as PNG.
                var ext = ImageFormat.Png;
                switch (fileInfo.Extension.ToLower())
                {
                    case ".bmp":
                        ext = ImageFormat.Bmp;
                        break;
                    case ".gif":
                        ext = ImageFormat.Gif;
                        break;
                    case ".jpeg":
                        ext = ImageFormat.Jpeg;
                        break;
                    case ".png":
                        ext = ImageFormat.Png;
                        break;
                    case ".tiff":
                        ext = ImageFormat.Tiff;
                        break;
                }

                // Only reached after OK, so a cancelled dialog writes no file.
                chartControl.ExportToImage(saveFileDialog.FileName, ext);
            }
        }

        /// <summary>
        /// Rebuilds every series from scratch. XY charts get one point per visible list item, in
        /// list order; pie charts use only the first series. Each series Tag must hold a
        /// BindPropertyInfo array with the X (or argument) property at index 0 and the Y (or value)
        /// property at index 1.
        /// </summary>
        /// <summary>
        /// One series per value property after the first (the argument) property: the series the
        /// chart already has are used in order, further ones are added as lines. Each series keeps
        /// its argument and value property in its Tag, where LoadChartControl reads them.
        /// </summary>
        private static void InitializeChartControl(ChartControl chart, Type type, string[] properties)
        {
            // Fewer than two names give no argument and value pair, so the chart's series are left
            // untouched.
            if (properties == null || properties.Length < 2)
            {
                return;
            }
            var argumentProperty = PropertyInfoSupport.GetPropertyInfo(type, properties[0]);
            for (var i = 1; i < properties.Length; i++)
            {
                Series series;
                // Example: properties {"Time","Speed","Load"} on a chart with one series reuses
                // Series[0] for Speed and adds a line series named "Load".
                if (i - 1 < chart.Series.Count)
                {
                    series = chart.Series[i - 1];
                }
                else
                {
                    series = new Series(properties[i], ViewType.Line);
                    chart.Series.Add(series);
                }
                // All series share the argument property at index 0; only the value property at
                // index 1 differs.
                series.Tag = new[] { argumentProperty, PropertyInfoSupport.GetPropertyInfo(type, properties[i]) };
            }
        }

        private void LoadChartControl(object data, object parent)
        {
            // Non-list data, including null, leaves DataSource and every existing point as they
            // are.
            var list = data as IList;
            if (list == null)
            {
                // data is not yet a Ilist
                return;
            }

            // The parent may be null or not an IDescriptive; the label, unit and title helpers
            // then fall back to attributes and translations.
            var descriptive = parent as IDescriptive;

            // Assigned first, so the data event handlers compare incoming changes against this
            // list.
            chartControl.DataSource = data;

            if (chartControl.Diagram is XYDiagram)
            {
                var xyDiagram = chartControl.Diagram as XYDiagram;
                // Each series needs the BindPropertyInfo pair written into its Tag by
                // InitializeChartControl.
                foreach (Series series in chartControl.Series)
                {
                    series.Points.Clear();
                    var props = (BindPropertyInfo[])series.Tag;

                    // X axis text and chart title depend only on the shared argument property and
                    // the parent, so each pass sets the same values.
                    SetAxisXText(descriptive, props[0], xyDiagram);
                    SetChartTitle(chartControl, descriptive);

                    // The legend only helps to tell series apart, so it is hidden when there is a
                    // single series.
                    chartControl.Legend.Visibility = chartControl.Series.Count > 1 ? DefaultBoolean.True : DefaultBoolean.False;

                    // Units are resolved once per series and then applied to every point.
                    UnitType xUnit = GetUnit(descriptive, props[0]);
                    UnitType yUnit = GetUnit(descriptive, props[1]);

                    // Points are added between BeginUpdate and EndUpdate, so the series is updated
                    // once rather than per point.
                    series.Points.BeginUpdate();
                    foreach (var item in list)
                    {
                        // Visibility is decided per item by the value property. Hidden items, and
                        // points GetSeriesPoint rejects, are skipped, so a series can have fewer
                        // points than the list has items.
                        if (props[1].IsVisible(item))
                        {
                            object xValue = props[0].GetValue(item, null);
                            object yValue = props[1].GetValue(item, null);
                            var seriesPoint = GetSeriesPoint(xValue, yValue, xUnit, yUnit);
                            if (seriesPoint != null)
                            {
                                series.Points.Add(seriesPoint);
                            }
                        }
                    }

                    // An empty series stays on the chart but is left out of the legend.
                    series.ShowInLegend = series.Points.Count > 0;
                    series.LegendText = props[1].GetLabel(null);

                    series.Points.EndUpdate();

                    // The Y axis title is only set when the series has points, so an empty series
                    // never overwrites it.
                    if (series.Points.Count > 0)
                    {
                        // A line view names the Y axis it is drawn against; other views use the
                        // diagram's main Y axis.
                        if (series.View is LineSeriesView)
                        {
                            SetAxisYText(descriptive, props[1], ((LineSeriesView)series.View).AxisY);
                        }
                        else
                        {
                            SetAxisYText(descriptive, props[1], xyDiagram.AxisY);
                        }
                    }
                }
            }
            else if (chartControl.Series.Count > 0 && chartControl.Series[0].View is PieSeriesView)
            {
                // Pie charts draw only the first series, and its Tag must hold the same argument
                // and value pair.
                Series series = chartControl.Series[0];
                var props = (BindPropertyInfo[]) series.Tag;

                series.Points.Clear();
                // Built afresh on every load; only enum arguments whose field has a ColorAttribute
                // add an entry, in list order.
                var palette = new Palette("CustomPalette");
                foreach (var item in list)
                {
                    // The tooltip is the translated text for the item, looked up with its
                    // ToString.
                    var text = LocalizationManager.GetTranslatedText(item, item.ToString());
                    object argument = props[0].GetValue(item, null);
                    if (argument is Enum)
                    {
                        // The colour comes from the ColorAttribute on the enum field whose name
                        // matches the value; values without one add no entry.
                        var attributes = props[0].PropertyType.GetField(argument.ToString()).GetCustomAttributes(typeof(ColorAttribute), false);
                        if (attributes.Length > 0)
                        {
                            palette.Add(new PaletteEntry(Color.FromKnownColor(((ColorAttribute)attributes[0]).Color)));
                        }
                        // The enum value is replaced by a DisplayItem wrapping it, which becomes
                        // the point argument.
                        argument = new DisplayItem((Enum)argument);
                    }

                    object seriesPointValue = props[1].GetValue(item, null);
                    var seriesPoint = new SeriesPoint(argument, seriesPointValue) { ToolTipHint = text };
                    series.Points.Add(seriesPoint);
                }
                // When no entry was collected, the chart keeps its current palette.
                if (palette.Count > 0)
                {
                    // A palette of this name may be registered from an earlier load. Its entries
                    // are then replaced with copies rather than registering the name a second
                    // time.
                    var registeredPalette = chartControl.PaletteRepository[palette.Name];
                    if (registeredPalette != null)
                    {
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
                    chartControl.PaletteName = palette.Name;
                }
            }
            // Redraws for every list, including when the diagram is neither XY nor pie and only
            // DataSource changed.
            chartControl.Refresh();
        }

        private void SetAxisXText(IDescriptive descriptive, BindPropertyInfo prop, XYDiagram xyDiagram)
        {
            // The property name is the starting label, which the descriptive parent may replace.
            SetChartLabelText(descriptive, prop, xyDiagram.AxisX, prop.Name);
        }

        private void SetAxisYText(IDescriptive descriptive, BindPropertyInfo prop, Axis2D axis)
        {
            SetChartLabelText(descriptive, prop, axis, prop.Name);
        }

        private void SetChartLabelText(IDescriptive descriptive, BindPropertyInfo prop, Axis2D axis, string initialLabel)
        {
            string label = initialLabel;
            if (descriptive != null)
            {
                label = descriptive.GetName(label);
            }
            // A label equal to the property name counts as not customised. Example: for property
            // "Flow" and a parent whose GetName returns "Flow", the translated text is used; in
            // English a LabelAttribute name replaces that.
            if (string.IsNullOrEmpty(label) || label.Equals(initialLabel))
            {
                label = LocalizationManager.GetTranslatedText(prop.FinalDeclaringType, prop.Name);
                if (LocalizationManager.CurrentLanguage == LanguageType.English)
                {
                    if (Attribute.IsDefined(prop, typeof(LabelAttribute)))
                    {
                        label = ((LabelAttribute)Attribute.GetCustomAttribute(prop, typeof(LabelAttribute))).Name;
                    }
                }
            }

            // Unit text is appended whenever the parent or a UnitAttribute gives a unit other than
            // None, e.g. "Flow" followed by its unit string.
            if (GetUnit(descriptive, prop) != UnitType.None)
            {
                label = label + @" " + prop.GetUnitString();
            }

            // Styling is reapplied on every call, and both the axis and its title are made visible
            // even if they were hidden.
            axis.Title.Font = new Font(FontFamily.GenericSansSerif, 8.0f);
            axis.Title.EnableAntialiasing = DefaultBoolean.False;
            axis.Title.Text = label;
            axis.Title.Visibility = DefaultBoolean.True;
            axis.Visibility = DefaultBoolean.True;

        }

        private UnitType GetUnit(IDescriptive descriptive, BindPropertyInfo prop)
        {
            // Null means the parent gave no unit and the attribute is consulted; a unit from the
            // parent takes precedence.
            UnitType? unitType = null;
            if (descriptive != null)
            {
                unitType = descriptive.GetUnit(prop.Name);
            }

            if (!unitType.HasValue)
            {
                if(Attribute.IsDefined(prop, typeof(Units.UnitAttribute)))
                {
                    unitType = ((Units.UnitAttribute)Attribute.GetCustomAttribute(prop, typeof(Units.UnitAttribute))).UnitType;
                }
            }
            // With neither source, the default UnitType value is returned.
            return unitType ?? default(UnitType);
        }

        private SeriesPoint GetSeriesPoint(object x, object y, UnitType xUnit, UnitType yUnit)
        {
            // A NaN X has no position on the axis, so no point is made.
            if (x is double && double.IsNaN((double)x))
            {
                return null;
            }
            // Only double values are converted to user units; values of any other type pass
            // through unchanged.
            if (x is double)
            {
                x = UnitsManager.GetUserValue(xUnit, (double)x);
            }
            if (y is double)
            {
                y = UnitsManager.GetUserValue(yUnit, (double)y);
                // Checked after conversion, so a Y value that becomes NaN or infinite during
                // conversion is also dropped.
                if (double.IsNaN((double) y) || double.IsInfinity((double) y) || double.IsNegativeInfinity((double) y) ||
                    double.IsPositiveInfinity((double) y))
                {
                    return null;
                }
            }
            return new SeriesPoint(x, y);
        }

        private void SetChartTitle(ChartControl chartControl, IDescriptive descriptive)
        {
            // Without a parent, or when its "title" description is empty, the existing chart
            // titles stay; otherwise they are all replaced by this one.
            if (descriptive == null)
            {
                return;
            }
            var title = descriptive.GetDescription("title");

            if (string.IsNullOrEmpty(title))
            {
                return;
            }
            chartControl.Titles.Clear();
            chartControl.Titles.Add(new ChartTitle {Text = title});
        }
    }
}
