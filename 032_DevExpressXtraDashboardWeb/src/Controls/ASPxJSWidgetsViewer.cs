/*
 * Abstract base for client widget viewers. Each subclass supplies WidgetType, and this class maps
 * view-state properties onto the nested "viewer.*" options of a client "dxWidgetsViewer". The
 * defaults are three content lines, "auto" arrangement and hover turned off.
 */
using System;
using DevExpress.Web.ASPxClasses;
using System.ComponentModel;
using DevExpress.Web.ASPxClasses.Internal;

namespace DevExpress.XtraDashboard.Web.Controls {
	[ToolboxItem(false)]
	public abstract class ASPxJSWidgetsViewer : ASPxJSControl {
		const bool DefaultHoverEnabled = false;
		protected abstract string WidgetType { get; }
		protected ASPxJSWidgetsViewer() {
		}
		public int ContentLineCount {
			get { return GetIntProperty("ContentLineCount", 3); }
			set { SetIntProperty("ContentLineCount", 3, value); }
		}
		public string ContentArrangementMode {
			get { return GetStringProperty("ContentArrangementMode", "auto"); }
			set { SetStringProperty("ContentArrangementMode", "auto", value); }
		}
		public bool HoverEnabled {
			get { return GetBoolProperty("HoverEnabled", DefaultHoverEnabled); }
			set { SetBoolProperty("HoverEnabled", DefaultHoverEnabled, value); }
		}
		public string OnItemClick {
			get { return GetStringProperty("OnItemClick", String.Empty); }
			set { SetStringProperty("OnItemClick", String.Empty, value); }
		}
		protected override string GetJSClassName() {
			return "dxWidgetsViewer";
		}
		/// <summary>
		/// Base options are set first, then the viewer settings; for example, the default
		/// ContentLineCount gives viewer.count 3. The click handler is sent only when it is
		/// non-empty, and it is wrapped as a script value so that the text acts as client code.
		/// </summary>
		protected override void InitProperties(JSValues values) {
			base.InitProperties(values);
			values["viewer.redrawOnResize"] = false;
			values["viewer.widgetType"] = WidgetType;
			values["viewer.method"] = ContentArrangementMode;
			values["viewer.count"] = ContentLineCount;
			values["viewer.hoverEnabled"] = HoverEnabled;
			string jsOnItemClick = OnItemClick;
			if(!string.IsNullOrEmpty(jsOnItemClick))
				values["viewer.onclick"] = new JSONScriptValue(jsOnItemClick);
		}
	}
}
