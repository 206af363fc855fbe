/*
 * Renders an image dashboard item. If the view model has a URL it uses an ASPxImage pointing at
 * it; otherwise it uses an ASPxBinaryImage fed with the raw bytes. The image is centered inside a
 * full-width block root that scrolls on overflow.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxEditors;
using DevExpress.Dashboard.Printing;
using System.ComponentModel;
using DevExpress.DashboardCommon.ViewModel;

namespace DevExpress.XtraDashboard.Web.Rendering {
	[ToolboxItem(false)]
	public class ASPxDashboardImageViewer : ASPxWebControl{
		readonly ASPxImageBase image;
		public ASPxDashboardImageViewer(ImageDashboardItemViewModel viewModel) {
			// A URL takes priority over data. When neither is present, the binary image is created
			// with no content.
			string url = viewModel.Url;
			if(!string.IsNullOrEmpty(url)) {
				image = new ASPxImage() {
					ImageUrl = url
				};
			}
			else {
				var bitmap = new ASPxBinaryImage();
				byte[] data = viewModel.Data;
				if(data != null) {
					bitmap.ContentBytes = data;
				}
				image = bitmap;
			}
			image.ImageAlign = ImageAlign.Middle;
		}
		protected override void CreateControlHierarchy() {
			base.CreateControlHierarchy();
			Controls.Add(image);
		}
		protected override string GetClientObjectClassName() {
			return "ASPxClientDashboardImageControl";
		}
		protected override void PrepareControlHierarchy() {
			base.PrepareControlHierarchy();
			// Auto overflow and full width let a large image scroll inside its item instead of
			// stretching the layout.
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
