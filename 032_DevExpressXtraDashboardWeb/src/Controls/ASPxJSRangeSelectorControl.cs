/*
 * Configures a client "dxRangeSelector" widget and carries its selected range to and from the
 * server through a hidden field. When the page is rendered, RegisterHiddenFields writes
 * SelectedRange as a two-item JSON array. InitProperties builds the widget options, including a
 * selectedRangeChanged script that writes the new range back into the same field. On postback,
 * LoadPostData reads that field back into SelectedRange. FillChartDataSourceAndSeries fills any
 * unset scale bounds from the bound data. SettingsScale and SelectedRange keep their values in
 * PropertiesBase view-state properties.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Web.UI;
using DevExpress.XtraDashboard.Web.Controls;
using DevExpress.Web.ASPxClasses;
using System.Collections.Specialized;
using DevExpress.Web.ASPxClasses.Internal;
using System.Text;
using DevExpress.Data;
using System.Collections;

namespace DevExpress.XtraDashboard.Web.Controls {
	[ToolboxItem(false)]
	public class ASPxJSRangeSelectorControl: ASPxJSChartBaseControl,  IRequiresLoadPostDataControl {
		ASPxJSRangeSelectorScaleSettings settingsScale;
		ASPxJSRangeSelectorSelectedRange selectedRange;
		[
		Category("Data"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty), AutoFormatEnable
		]
		public ASPxJSRangeSelectorSelectedRange SelectedRange { get { return selectedRange; } }
		[
		Category("Settings"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty), AutoFormatEnable
		]
		public ASPxJSRangeSelectorScaleSettings SettingsScale { get { return settingsScale; } }
		[DefaultValue(JSChartSeriesType.Area)]
		public JSChartSeriesType ChartSeriesType {
			get { return (JSChartSeriesType)GetEnumProperty("ChartSeriesType", JSChartSeriesType.Area); }
			set { SetEnumProperty("ChartSeriesType", JSChartSeriesType.Area, value); }
		}
		public ASPxJSRangeSelectorControl() {
			settingsScale = new ASPxJSRangeSelectorScaleSettings(this);
			selectedRange = new ASPxJSRangeSelectorSelectedRange(this);
		}
		protected override string GetJSClassName() {
			return "dxRangeSelector";
		}
		protected override IStateManager[] GetStateManagedObjects() {
			// Appends SettingsScale to the base list so that its view state is tracked with the
			// control's own.
			return new List<IStateManager>(base.GetStateManagedObjects()) { SettingsScale }.ToArray();
		}
		/// <summary>
		/// The registration, LoadPostData and the client handler all take the field name from here,
		/// so an override changes all three together.
		/// </summary>
		protected virtual string GetHiddenFieldRangeName() {
			return ClientID + "_DXRV";
		}
		protected override void RegisterHiddenFields() {
			base.RegisterHiddenFields();
			// Start comes first and end second. LoadPostData depends on exactly this order and on
			// there being exactly two items.
			List<object> values = new List<object>();
			values.Add(SelectedRange.StartValue);
			values.Add(SelectedRange.EndValue);
			RegisterHiddenField(GetHiddenFieldRangeName(), HtmlConvertor.ToJSON(values));
		}
		/// <summary>
		/// A missing or empty field, a value that isn't a list, or a list whose length isn't two
		/// leaves SelectedRange unchanged. base.LoadPostData runs in every case.
		/// </summary>
		protected override bool LoadPostData(NameValueCollection postCollection) {
			string rangeStr = postCollection[GetHiddenFieldRangeName()];
			if(!string.IsNullOrEmpty(rangeStr)) {
				IList rangeValues = HtmlConvertor.FromJSON(rangeStr) as IList;
				if(rangeValues != null && rangeValues.Count == 2) {
					SelectedRange.StartValue = rangeValues[0];
					SelectedRange.EndValue = rangeValues[1];
				}
			}
			return base.LoadPostData(postCollection);
		}
		protected override void InitProperties(JSValues values) {
			// Dotted keys become nested option objects. For example, "scale.marker.visible"
			// produces scale → marker → visible.
			values["margin.top"] = 0;
			values["margin.bottom"] = 0;
			values["scale.marker.visible"] = false;
			if(SettingsScale.StartValue != null) values["scale.startValue"] = SettingsScale.StartValue;
			if(SettingsScale.EndValue != null) values["scale.endValue"] = SettingsScale.EndValue;
			// NumericDivisionValue defaults to zero, which means no majorTickInterval is emitted.
			if(SettingsScale.NumericDivisionValue > 0) 
				values["scale.majorTickInterval"] = SettingsScale.NumericDivisionValue;
			if(SelectedRange.StartValue != null) values["selectedRange.startValue"] = SelectedRange.StartValue;
			if(SelectedRange.EndValue != null) values["selectedRange.endValue"] = SelectedRange.EndValue;
			// The data source, series type and series are sent only when there is bound data. Area
			// is the default and is left out; any other type is sent lowercased, so RangeBar
			// becomes "rangebar".
			if(ChartDataSource != null) {
				values["dataSource"] = ChartDataSource;
				if(JSChartSeriesType.Area != ChartSeriesType)
					values["chart.commonSeriesSettings.type"] = ChartSeriesType.ToString().ToLower();
				values["chart.series"] = Series;
			}
			values["selectedRangeChanged"] = new JSONScriptValue(GetSelectedRangeChanged());
		}
		protected override void FillChartDataSourceAndSeries(ListSourceDataController listSource) {
			base.FillChartDataSourceAndSeries(listSource);
			// Runs only while at least one bound is unset, and each bound is filled only if it is
			// still null, so a bound set explicitly is kept. With no rows, both bounds stay unset.
			// With qualitative arguments the bounds are row positions: five rows give 0 and 4.
			if(SettingsScale.StartValue == null || SettingsScale.EndValue == null) {
				if(listSource.ListSourceRowCount == 0)
					return;
				MinMaxValues values = IsQualitativeArgument(listSource) ?
					new MinMaxValues(0, listSource.ListSourceRowCount - 1) :
					GetStartEndValuesFromDataSource(listSource, listSource.Columns[ArgumentDataMember]);
				if(SettingsScale.StartValue == null)
					SettingsScale.StartValue = values.MinValue;
				if(SettingsScale.EndValue == null)
					SettingsScale.EndValue = values.MaxValue;
			}
		}
		protected string GetSelectedRangeChanged() {
			// The handler returns at once while the client variable jsDXControlInit is truthy.
			// Only range changes made after that point reach the hidden field.
			return "function (e) { if(jsDXControlInit) return; " + GetSelectedRangeChangedBody() + "}";
		}
		protected string GetSelectedRangeChangedBody() {
			StringBuilder sb = new StringBuilder();
			GetSelectedRangeChangedBody(sb);
			return sb.ToString();
		}
		/// <summary>
		/// Virtual so that subclasses can replace or extend the script. It writes [start, end]
		/// through _aspxToJson, which is the array shape LoadPostData parses.
		/// </summary>
		protected virtual void GetSelectedRangeChangedBody(StringBuilder sb) {
			sb.AppendLine("var data = [e.startValue, e.endValue];");
			sb.AppendLine(string.Format("var rsi = document.getElementById('{0}');", GetHiddenFieldRangeName()));
			sb.AppendLine("if(rsi) { rsi.value = _aspxToJson(data); }");
		}
		/// <summary>
		/// Skips null and DBNull values and orders the rest with Comparer.Default, which needs
		/// IComparable values. Example: 5, null, 2, 9 gives a minimum of 2 and a maximum of 9. If
		/// every value is null, both results are null.
		/// </summary>
		protected virtual MinMaxValues GetStartEndValuesFromDataSource(ListSourceDataController listSource, DataColumnInfo argumentColumn) {
			object minValue = null;
			object maxValue = null;
			for(int i = 0; i < listSource.ListSourceRowCount; i++) {
				object value = listSource.GetRowValue(i, argumentColumn);
				if(value == null || value == DBNull.Value)
					continue;
				if(minValue == null || Comparer.Default.Compare(minValue, value) > 0)
					minValue = value;
				if(maxValue == null || Comparer.Default.Compare(maxValue, value) < 0)
					maxValue = value;
			}
			return new MinMaxValues(minValue, maxValue);
		}
		protected struct MinMaxValues {
			readonly object minValue;
			readonly object maxValue;
			public object MinValue { get { return minValue; } }
			public object MaxValue { get { return maxValue; } }
			public MinMaxValues(object minValue, object maxValue) {
				this.minValue = minValue;
				this.maxValue = maxValue;
			}
		}
	}
	/// <summary>
	/// Each setter stores its value and then calls Changed. HasValues is true when either end is
	/// set.
	/// </summary>
	public class ASPxJSRangeSelectorSelectedRange : PropertiesBase {
		public ASPxJSRangeSelectorSelectedRange()
			: base() {
		}
		public ASPxJSRangeSelectorSelectedRange(IPropertiesOwner owner)
			: base(owner) {
		}
		public object StartValue {
			get { return GetObjectProperty("StartValue", null); }
			set { SetObjectProperty("StartValue", null, value); Changed(); }
		}
		public object EndValue {
			get { return GetObjectProperty("EndValue", null); }
			set { SetObjectProperty("EndValue", null, value); Changed(); }
		}
		public bool HasValues { get { return StartValue != null || EndValue != null; } }
	}
	public class ASPxJSRangeSelectorScaleSettings : PropertiesBase {
		public ASPxJSRangeSelectorScaleSettings()
			: base() {
		}
		public ASPxJSRangeSelectorScaleSettings(IPropertiesOwner owner)
			: base(owner) {
		}
		public object StartValue {
			get { return GetObjectProperty("StartValue", null); }
			set { SetObjectProperty("StartValue", null, value); Changed(); }
		}
		public object EndValue {
			get { return GetObjectProperty("EndValue", null); }
			set { SetObjectProperty("EndValue", null, value); Changed(); }
		}
		public int NumericDivisionValue {
			get { return GetIntProperty("NumericDivisionValue", 0); }
			// Negative values are ignored, so the previous value stays in place.
			set {
				if(value < 0)
					return;
				SetIntProperty("NumericDivisionValue", 0, value); 
				Changed();
			}
		}
		public RangeSelectorDateDivisionValue DateDivisionValue {
			get { return (RangeSelectorDateDivisionValue)GetEnumProperty("DateDivisionValue", RangeSelectorDateDivisionValue.Day); }
			set { SetEnumProperty("DateDivisionValue", RangeSelectorDateDivisionValue.Day, value); Changed(); }
		}
		public int MinRage {
			get { return GetIntProperty("MinRage", 0); }
			set { SetIntProperty("MinRage", 0, value); Changed(); }
		}
		public int MaxRage {
			get { return GetIntProperty("MaxRage", 0); }
			set { SetIntProperty("MaxRage", 0, value); Changed(); }
		}
		/// <summary>
		/// The setter writes only when the view state isn't read-only or when the value differs
		/// from the default.
		/// </summary>
		protected DateTime GetDateTimeProperty(string key, DateTime defaultValue) { return ViewStateUtils.GetProperty<DateTime>(ReadOnlyViewState, key, defaultValue); }
		protected void SetDateTimeProperty(string key, DateTime defaultValue, DateTime value) { if(!IsReadOnlyViewState || value != defaultValue) ViewStateUtils.SetObjectProperty(ViewState, key, defaultValue, value); }
	}
}
