/*
 * Event arguments carrying a data source name, an is-loaded flag and a last-loaded time, all fixed
 * at construction.
 */
using System;

namespace DevExpress.XtraDashboard.Web {
	public class ASPxDashboardViewerDataLoadingEventArgs : EventArgs {
		readonly string dataSourceName;
		readonly bool isLoaded;
		readonly DateTime lastLoadedTime;
		object data;

		public string DataSourceName { get { return dataSourceName; } }
		public bool IsLoaded { get { return isLoaded; } }
		public DateTime LastLoadedTime { get { return lastLoadedTime; } }
		/// <summary>
		/// The only writable member; it stays null until a handler assigns it.
		/// </summary>
		public object Data { get { return data; } set { data = value; } }

		public ASPxDashboardViewerDataLoadingEventArgs(string dataSourceName, bool isLoaded, DateTime lastLoadedTime) {
			this.dataSourceName = dataSourceName;
			this.isLoaded = isLoaded;
			this.lastLoadedTime = lastLoadedTime;
		}
	}
}
