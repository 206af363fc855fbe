/*
 * Wraps a pane name as a JSON custom object with one property, "name", holding the string given to
 * the constructor.
 */
using DevExpress.Web.ASPxClasses.Internal;

namespace DevExpress.XtraDashboard.Web.Native {
	public class ChartPaneItem : IJSONCustomObject {
		readonly string name;
		int IJSONCustomObject.PropertiesCount { get { return 1; } }
		public ChartPaneItem(string name) {
			this.name = name;
		}
		/// <summary>
		/// Ignores index, since the property count is one.
		/// </summary>
		string IJSONCustomObject.GetPropertyName(int index) {
			return "name";
		}
		object IJSONCustomObject.GetPropertyValue(int index) {
			return name;
		}
	}
}
