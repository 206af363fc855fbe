/*
 * Event arguments that describe a database connection by provider key, server name and database
 * name, fixed at construction, and take back a user name and password set by the handler.
 */
using System;

namespace DevExpress.XtraDashboard.Web {
	public class ASPxDashboardViewerGetUserCredentialsEventArgs : EventArgs {
		readonly string providerKey;
		readonly string serverName;
		readonly string databaseName;

		string userName;
		string password;

		public string ProviderKey { get { return providerKey; } }
		public string ServerName { get { return serverName; } }
		public string DatabaseName { get { return databaseName; } }
		/// <summary>
		/// UserName and Password start null and keep whatever a handler assigns.
		/// </summary>
		public string UserName { get { return userName; } set { userName = value; } }
		public string Password { get { return password; } set { password = value; } }

		public ASPxDashboardViewerGetUserCredentialsEventArgs(string providerKey, string serverName, string databaseName) {
			this.providerKey = providerKey;
			this.serverName = serverName;
			this.databaseName = databaseName;
		}
	}
}
