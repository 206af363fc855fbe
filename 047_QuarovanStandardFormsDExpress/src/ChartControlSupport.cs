/*
 * Static helpers for DevExpress charts whose series are bound to reflected properties. They pick a
 * Y axis for a property by name or by unit, label an axis with the property label and its unit
 * string, detect date properties, resolve units and show a values dialog. One ChartControlSeries
 * and one ChartValuesForm are shared by every call. The form is bound to that series only on the
 * first ShowValuesDialog; later calls just refresh the values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using DevExpress.XtraCharts;

namespace Quarovan.Standard.Forms.DExpress
{
    using Series = DevExpress.XtraCharts.Series;
    public static class ChartControlSupport
    {
        static ChartControlSeries chartControlSeries = new ChartControlSeries();
        static readonly ChartValuesForm chartValuesForm = new ChartValuesForm();
        private static bool assigned = false;

        /// <summary>
        /// A designated axis whose name contains the property name wins first. Otherwise
        /// undesignated axes are scanned in order: the first one with no unit yet is claimed for
        /// this property's unit in axesUnits, or one already holding the same unit is reused. For
        /// example, with AxisY1 mapped to a unit A and AxisY2 unmapped, a unit-B property claims
        /// AxisY2. If every undesignated axis holds another unit, the last one is returned. The
        /// list must contain at least one undesignated axis.
        /// </summary>
        private static AxisYBase GetAxisY(BindPropertyInfo property, List<Axis2D> axes, Dictionary<Axis2D, UnitType> axesUnits, int index)
        {
            foreach (AxisYBase axis in axes.Where(p => IsAxisDesignated(p))) {
                if (axis.Name.Contains(property.Name)) {
                    return axis;
                }
            }
            Axis2D[] noDesignatedAxes = axes.Where(p => !IsAxisDesignated(p)).ToArray();
            UnitType unitType = property.GetUnit(null);
            for (int i = 0; i < noDesignatedAxes.Length; i++) {
                AxisYBase axis = (AxisYBase)noDesignatedAxes[i];
                if (!axesUnits.ContainsKey(axis)) {
                    axesUnits[axis] = unitType;
                    return axis;
                } else if (axesUnits[axis] == unitType) {
                    return axis;
                }
            }
            AxisYBase axis_new = (AxisYBase)noDesignatedAxes[noDesignatedAxes.Length - 1];                
            return axis_new;
        }

        /// <summary>
        /// An axis whose name lacks "AxisY" counts as designated, meaning it is reserved for
        /// properties matched by name.
        /// </summary>
        private static bool IsAxisDesignated(Axis2D axis)
        {
            return !axis.Name.Contains("AxisY");
        }

        /// <summary>
        /// double, int and DateTime values get a line view; any other type is drawn as side-by-side
        /// bars.
        /// </summary>
        private static SeriesViewBase GetDefaultView(Type type)
        {
            if (type == typeof(double) || type == typeof(int) || type == typeof(DateTime))
            {
                return new LineSeriesView();
            }
            else 
            {
                return new SideBySideBarSeriesView();
            }
        }

        public static void SetChartLabelText(object source, BindPropertyInfo property, Axis2D axis, bool visible)
        {
            // A hidden property that owns a same-named axis only hides that axis and leaves its
            // title untouched.
            if (!visible && property.Name == axis.Name) {
                if (axis.Visible) {
                    axis.Visible = false;
                }
                return;
            }
            string label = GetLabel(source, property);

            UnitType unitType = GetUnit((source as IUnit), property);
            // Any nonzero unit appends the property's unit string to the label.
            if (unitType != 0)
            {
                label += " " + property.GetUnitString();
            }

            // The title is restyled and reassigned only when its text changes, so a repeated call
            // with the same label keeps the existing title objects.
            if (axis.Title.Text != label)
            {
                axis.Title.Font = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);
                axis.Title.Antialiasing = false;
                axis.Title.Text = label;
                axis.Title.Visible = true;
            }
            if (!axis.Visible) {
                axis.Visible = true;
            }
        }

        /// <summary>
        /// A source that implements IDateTime decides this per property name; otherwise only a
        /// declared type of exactly DateTime counts.
        /// </summary>
        public static bool IsDateTimeProperty(object source, BindPropertyInfo property)
        {            
            IDateTime dateTimeSource = source as IDateTime;
            if (dateTimeSource != null) {
                return dateTimeSource.IsDateTime(property.Name);
            } else {
                return property.PropertyType.Equals(typeof(DateTime));
            }
        }

        private static string GetLabel(object source, BindPropertyInfo property)
        {
            string label = property.GetCommonLabel(source);
            // Falls back to the base or plain label when the common label is empty or just repeats
            // the raw property name.
            if (string.IsNullOrEmpty(label) || label == property.Name) {
                label = property is DictionaryPropertyInfo ? ((DictionaryPropertyInfo)property).GetBaseLabel(null) : property.GetLabel(null);
            }
            return label;
        }
        
        /// <summary>
        /// The source's own IUnit answer comes first, then a UnitAttribute on the property;
        /// UnitType.None is returned when neither gives a unit.
        /// </summary>
        public static UnitType GetUnit(IUnit descriptive, BindPropertyInfo property)
        {
            UnitType? unit = null;

            if (descriptive != null)
            {
                unit = descriptive.GetUnit(property.Name);
            }

            if (unit == null && Attribute.IsDefined(property, typeof(UnitAttribute)))
            {
                unit = ((UnitAttribute)Attribute.GetCustomAttribute(property, typeof(UnitAttribute))).UnitType;
            }

            return unit == null ? UnitType.None : unit.Value;
        }

        public static bool CanShowChartValues(ChartControl chartControl)
        {
            // The values dialog needs an XY diagram, because record labels cast to XYDiagram, and
            // at least one series.
            return chartControl.Diagram is XYDiagram && chartControl.Series.Count > 0;
        }

        public static void ShowValuesDialog(ChartControl chartControl, string title) 
        {
            // Values are refreshed before the dialog opens so that it shows the chart's current
            // points.
            chartControlSeries.UpdateValues(chartControl);

            if (!assigned) {
                BindSupport.Assign(chartValuesForm, chartControlSeries);
                assigned = true;
            }
            DialogSupport.ShowAsDialog(chartValuesForm, title, null, true, true);
        }

        public static Series[] GetVisibleSeries(ChartControl chartControl)
        {
            // Keeps series that have at least one point whose first value is not NaN.
            return chartControl.Series.ToArray().Where(p => p.Points.ToArray().Any(q => !double.IsNaN(q.Values[0]))).ToArray();
        }
    }
}
