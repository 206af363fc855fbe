/*
 * A nested, string-keyed property bag that client-widget settings are written into and then turned
 * into JSON. A dotted path such as "scale.marker.visible" addresses a value held in child JSValues
 * objects. GetJSValues walks every path segment except the last and can create missing child bags;
 * the *Core methods then act on the last segment inside the bag it returns. ToJSON first prunes
 * child bags that are empty and then passes the object itself to HtmlConvertor.ToJSON. The object
 * exposes its entries through the non-generic IDictionary members at the bottom. ChartSeriesItem
 * is one such bag, prefilled with a chart series description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Collections;

namespace DevExpress.XtraDashboard.Web.Controls {
	public class JSValues : System.Collections.IDictionary, ICollection, IEnumerable {
		/// <summary>
		/// The only storage. Each nesting level is another JSValues object kept here as an ordinary
		/// value.
		/// </summary>
		Dictionary<string, object> values;
		public JSValues() {
			this.values = new Dictionary<string, object>();
		}
		protected Dictionary<string, object> Values { get { return values; } }
		public object this[string propertyName] {
			get { return GetValue(propertyName); }
			set { SetValue(propertyName, value); }
		}
		/// <summary>
		/// Resolves the path without creating anything. A missing intermediate bag and a missing
		/// leaf key both give null, so a stored null can't be told apart from an absent key.
		/// </summary>
		public object GetValue(string propertyName) {
			JSValues values = GetJSValues(propertyName, false);
			if(values == null)
				return null;
			return values.GetValueCore(GetLastPropertyName(propertyName));
		}
		public void SetValue(string propertyName, object value) {
			// Creates intermediate bags as needed. If an intermediate key holds something that
			// isn't a JSValues, the cast gives null and that entry is replaced by a new empty bag.
			JSValues values = GetJSValues(propertyName, true);
			values.SetValueCore(GetLastPropertyName(propertyName), value);
		}
		public bool HasValue(string propertyName) {
			// Passes true, so asking about a dotted path creates empty intermediate bags as a side
			// effect. ToJSON drops them later through RemoveEmptyValues.
			JSValues values = GetJSValues(propertyName, true);
			if(values == null)
				return false;
			return values.HasValueCore(GetLastPropertyName(propertyName));
		}
		public void RemoveValue(string propertyName) {
			// Like HasValue, this can create empty intermediate bags on the way to the leaf.
			JSValues values = GetJSValues(propertyName, true);
			if(values != null)
				values.RemoveValueCore(GetLastPropertyName(propertyName));
		}
		public void Clear() {
			Values.Clear();
		}
		public string ToJSON() {
			// Pruning must happen first so that empty child objects created along dotted paths
			// don't appear in the output.
			RemoveEmptyValues();
			return global::DevExpress.Web.ASPxClasses.Internal.HtmlConvertor.ToJSON(this);
		}
		public override string ToString() {
			return ToJSON();
		}
		protected bool IsEmptyCore() {
			return Values.Count == 0;
		}
		/// <summary>
		/// Example: "scale.marker.visible" splits into three parts. The loop visits "scale" and
		/// then "marker" and returns the marker bag. A name with no dot returns this. It returns
		/// null only when createSubProperties is false and a segment is missing or isn't a
		/// JSValues.
		/// </summary>
		protected JSValues GetJSValues(string propertyName, bool createSubProperties) {
			string[] properties = propertyName.Split(new char[] { '.' });
			JSValues values = this;
			for(int i = 0; i < properties.Length - 1; i++) {
				string subPropertyName = properties[i];
				JSValues subValues = values.GetValueCore(subPropertyName) as JSValues;
				if(subValues == null) { 
					if(createSubProperties) {
						subValues = new JSValues();
						values.SetValueCore(subPropertyName, subValues);
					}
				}
				if(subValues == null)
					return null;
				values = subValues;
			}
			return values;
		}
		/// <summary>
		/// "a.b.c" gives "c"; a name with no dot is returned whole.
		/// </summary>
		protected string GetLastPropertyName(string propertyName) {
			string[] properties = propertyName.Split(new char[] { '.' });
			return properties.Last();
		}
		protected object GetValueCore(string propertyName) {
			if(HasValueCore(propertyName))
				return Values[propertyName];
			else
				return null;
		}
		protected void SetValueCore(string propertyName, object value) {
			Values[propertyName] = value;
		}
		protected bool HasValueCore(string propertyName) {
			return Values.ContainsKey(propertyName);
		}
		protected void RemoveValueCore(string propertyName) {
			if(HasValueCore(propertyName))
				Values.Remove(propertyName);
		}
		/// <summary>
		/// Works depth-first, so a bag that holds only empty bags becomes empty itself and is
		/// removed by its parent. Keys are collected and removed after the loop because changing a
		/// Dictionary while enumerating it throws. Only JSValues children are pruned; null and
		/// other values stay.
		/// </summary>
		protected void RemoveEmptyValues() {
			List<string> keysToRemove = new List<string>();
			foreach(KeyValuePair<string, object> item in Values) {
				JSValues subValues = item.Value as JSValues;
				if(subValues != null) {
					subValues.RemoveEmptyValues();
					if(subValues.IsEmptyCore()) { 
						keysToRemove.Add(item.Key);
					}
				}
			}
			foreach(string key in keysToRemove) {
				RemoveValueCore(key);
			}
		}
		#region IDictionary & ICollection implementation 
		private IDictionary IValues { get { return Values; } }
		private ICollection IColValues { get { return Values; } }
		/// <summary>
		/// These explicit members forward straight to the dictionary and don't split keys on dots.
		/// IDictionary.Add throws on a duplicate key, whereas SetValueCore overwrites.
		/// </summary>
		void IDictionary.Add(object key, object value) {
			IValues.Add(key, value);
		}
		void IDictionary.Clear() {
			IValues.Clear();
		}
		bool IDictionary.Contains(object key) {
			return IValues.Contains(key);
		}
		System.Collections.IDictionaryEnumerator IDictionary.GetEnumerator() {
			return IValues.GetEnumerator();
		}
		bool IDictionary.IsFixedSize {
			get { return IValues.IsFixedSize; }
		}
		bool IDictionary.IsReadOnly {
			get { return IValues.IsReadOnly; }
		}
		ICollection IDictionary.Keys {
			get { return IValues.Keys; }
		}
		void IDictionary.Remove(object key) {
			IValues.Remove(key);
		}
		ICollection IDictionary.Values {
			get { return IValues.Values; }
		}
		object IDictionary.this[object key] {
			get {
				return IValues[key];
			}
			set {
				IValues[key] = value;
			}
		}
		void ICollection.CopyTo(Array array, int index) {
			IColValues.CopyTo(array, index);
		}
		int ICollection.Count {
			get { return IColValues.Count; }
		}
		bool ICollection.IsSynchronized {
			get { return IColValues.IsSynchronized; }
		}
		object ICollection.SyncRoot {
			get { return IColValues.SyncRoot; }
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return ((IEnumerable)Values).GetEnumerator();
		}
		#endregion
	}
}

#region Native Implementations
namespace DevExpress.XtraDashboard.Web.Native {
	public class ChartSeriesItem : DevExpress.XtraDashboard.Web.Controls.JSValues {
		public string PaneName {
			get { return (string)this["pane"]; }
			set { this["pane"] = value; }
		}
		/// <summary>
		/// Maps every series to the row field "x" for its argument and to "y" plus a column index
		/// for its values. For example, RangeBar with indices {2, 3} gives rangeValue1Field "y2"
		/// and rangeValue2Field "y3". The key "point.visible" creates a nested "point" bag.
		/// </summary>
		public ChartSeriesItem(DevExpress.XtraDashboard.Web.Controls.JSChartSeriesInfo seriesInfo, int[] seriesIndices) {
			DevExpress.XtraDashboard.Web.Controls.JSChartSeriesType chartSeriesType = seriesInfo.SeriesType;
			this["type"] = chartSeriesType;
			string paneName = seriesInfo.PaneName;
			if(!string.IsNullOrEmpty(paneName))
				this.PaneName = paneName;
			string title = seriesInfo.Title;
			if(!string.IsNullOrEmpty(title))
				this["name"] = title;
			this["point.visible"] = seriesInfo.PointVisible;
			this["argumentField"] = "x";
			switch(chartSeriesType) {
				case Controls.JSChartSeriesType.RangeArea:
				case Controls.JSChartSeriesType.RangeBar:
					SetValueField(seriesIndices, 0, "rangeValue1Field");
					SetValueField(seriesIndices, 1, "rangeValue2Field");
					break;
				case Controls.JSChartSeriesType.CandleStick:
				case Controls.JSChartSeriesType.Stock:
					SetValueField(seriesIndices, 0, "openValueField");
					SetValueField(seriesIndices, 1, "highValueField");
					SetValueField(seriesIndices, 2, "lowValueField");
					SetValueField(seriesIndices, 3, "closeValueField");
					break;
				default:
					SetValueField(seriesIndices, 0, "valueField");
					break;
			}
			if(seriesInfo.Tag != null)
				this["tag"] = seriesInfo.Tag;
		}
		/// <summary>
		/// Indices past the end of the array are skipped. A Stock series given {0, 1} therefore
		/// gets only its open and high fields.
		/// </summary>
		void SetValueField(int[] seriesIndices, int index, string name) {
			if(index >= 0 && index < seriesIndices.Length) {
				this[name] = "y" + seriesIndices[index];
			}
		}
	}
}
#endregion
