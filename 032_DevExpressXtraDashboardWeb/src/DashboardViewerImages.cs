/*
 * Declares the dashboard viewer's named images for drill-up, clearing the master filter and other
 * elements. Each image is exposed as an ImageProperties that the designer persists. Each is also
 * registered with ImagesBase along with its default pixel size and, for two of them, a tooltip.
 * Default images are found as resources relative to the ASPxDashboardViewer type, under the
 * "DevExpress.XtraDashboard.Web.Images." prefix.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxClasses.Internal;
using DevExpress.DashboardCommon.Localization;
using DevExpress.Web.ASPxEditors;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace DevExpress.XtraDashboard.Web
{
	public class DashboardViewerImages : ImagesBase {
		/// <summary>
		/// These names are the keys shared by the property getters and PopulateImageInfoList, so a
		/// property and its list entry must use the same constant.
		/// </summary>
		internal const string DrillUpName = "dbvDrillUp";
		internal const string ClearMasterFilterName = "dbvCMFilter";
		internal const string OtherElementsFilterName = "dbvCMOthers";
		internal const string LoadingName = "dbvLoading";
		[AutoFormatEnable]
		[Category("Images"),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ImageProperties DrillUp { get { return GetImage(DrillUpName); } }
		[AutoFormatEnable]
		[Category("Images"),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ImageProperties ClearMasterFilter { get { return GetImage(ClearMasterFilterName); } }
		[AutoFormatEnable]
		[Category("Images"),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ImageProperties OtherElements { get { return GetImage(OtherElementsFilterName); } }
		public DashboardViewerImages(ISkinOwner owner)
			: base(owner) {
		}
		/// <summary>
		/// Drill-up is 11 by 14 pixels and the other two are 16 by 16. Tooltips are passed as
		/// lambdas, so the localized string is fetched only when the delegate is invoked.
		/// OtherElements gets no tooltip.
		/// </summary>
		protected override void PopulateImageInfoList(List<ImageInfo> list) {
			list.Add(new ImageInfo(DrillUpName, 
				ImageFlags.AlwaysAppendExtension, Unit.Pixel(11), Unit.Pixel(14),
				() => DashboardLocalizer.GetString(DashboardStringId.TooltipDrillUp)));
			list.Add(new ImageInfo(ClearMasterFilterName,
				ImageFlags.AlwaysAppendExtension, Unit.Pixel(16), Unit.Pixel(16),
				() => DashboardLocalizer.GetString(DashboardStringId.TooltipClearMasterFilter)));
			list.Add(new ImageInfo(OtherElementsFilterName, ImageFlags.AlwaysAppendExtension, Unit.Pixel(16), Unit.Pixel(16)));
		}
		protected override Type GetResourceType() {
			return typeof(ASPxDashboardViewer);
		}
		protected override string GetResourceImagePath() {
			return "DevExpress.XtraDashboard.Web.Images.";
		}	
  }
}
