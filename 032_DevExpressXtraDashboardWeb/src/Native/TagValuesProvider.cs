/*
 * Builds the tag value for one data row: null when no members are given, the bare value for one
 * member, and the whole list for several.
 */
using DevExpress.Data;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraDashboard.Web.Native {
	public static class TagValuesProvider {
		public static object GetTagValue(ListSourceDataController listSource, string[] tagDataMembers, int rowIndex) {
			if(tagDataMembers == null)
				return null;
			List<object> values = new List<object>();
			foreach(string tagDataMember in tagDataMembers) {
				values.Add(listSource.GetRowValue(rowIndex, tagDataMember));
			}
			return GetTagValue(values);
		}
		/// <summary>
		/// For example, {"A"} gives the single value, {"A","B"} gives a two-item list, and an empty
		/// array gives null.
		/// </summary>
		public static object GetTagValue(IList values) {
			if(values == null || values.Count == 0)
				return null;
			if(values.Count == 1)
				return values[0];
			return values;
		}
	}
}
