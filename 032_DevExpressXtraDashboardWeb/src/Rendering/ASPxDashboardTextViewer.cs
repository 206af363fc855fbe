/*
 * Renders a text-box dashboard item by placing its HTML into a LiteralControl inside a full-width
 * block root that scrolls on overflow.
 */
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxEditors;
using DevExpress.Dashboard.Printing;
using System.ComponentModel;
using DevExpress.DashboardCommon.ViewModel;
using System.Web.UI;

namespace DevExpress.XtraDashboard.Web.Rendering {
	[ToolboxItem(false)]
	public class ASPxDashboardTextViewer : ASPxWebControl {
		readonly System.Web.UI.LiteralControl textEdit;
		public ASPxDashboardTextViewer(TextBoxDashboardItemViewModel viewModel) {
			string text = viewModel.Html;
			// Null or empty HTML leaves textEdit null, and CreateControlHierarchy then adds
			// nothing, so only the root renders.
			if(!string.IsNullOrEmpty(text)) {
				textEdit = new LiteralControl();
				textEdit.Text = text;
				// The child control's ID is taken from the view model's Name.
				textEdit.ID = viewModel.Name;
			}
		}
		protected override void CreateControlHierarchy() {
			base.CreateControlHierarchy();
			if(textEdit != null)
				Controls.Add(textEdit);
		}
		protected override void PrepareControlHierarchy() {
			base.PrepareControlHierarchy();
			Style[HtmlTextWriterStyle.Overflow] = "auto";
			Style[HtmlTextWriterStyle.Width] = "100%";
			Style[HtmlTextWriterStyle.Display] = "block";
			Style["float"] = "left";
		}
		protected override bool HasRootTag() {
			return true;
		}
	}
}
