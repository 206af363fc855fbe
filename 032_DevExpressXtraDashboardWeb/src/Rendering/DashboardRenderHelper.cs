/*
 * Holds two helpers. DashboardRenderHelper resolves viewer images by name through the viewer's
 * image settings for its page. DashboardSelectedRowFinder scans row indexes through a callback and
 * returns the first row whose values equal the given selected values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.Web.ASPxClasses;
using DevExpress.Utils;
using DevExpress.XtraDashboard.Web.Native;
using DevExpress.DashboardCommon;

namespace DevExpress.XtraDashboard.Web.Rendering {
    public class DashboardRenderHelper {
        ASPxDashboardViewer viewer;
        public DashboardRenderHelper(ASPxDashboardViewer viewer) {
            this.viewer = viewer;
        }
        protected ASPxDashboardViewer Viewer { get { return viewer; } }
        protected DashboardViewerImages Images {
            get { return Viewer.Images; }
        }
        public void AssignImageToControl(string imageName, Image image) {
            Images.GetImageProperties(Viewer.Page, imageName).AssignToControl(image, Viewer.DesignMode);
        }
        public string GetImageUrl(string imageName) {
            return Images.GetImageProperties(Viewer.Page, imageName).Url;
        }
    }
    /// <summary>
    /// The callback supplies a row's values for a given index.
    /// </summary>
    public class DashboardSelectedRowFinder {
        GetDashboardRowSelectedValues callback;
        public DashboardSelectedRowFinder(GetDashboardRowSelectedValues callback) {
            this.callback = callback;
        }
        public int FindRow( object[] selectedValues, int rowCount) {
            // Returns -1 when there is no callback, no selected values or no rows.
            if (callback == null | selectedValues == null || selectedValues.Length == 0 || rowCount == 0) {
                return -1;
            }
            // Scans the rows linearly, and the first matching row wins.
            for (int i = 0; i < rowCount; i++) {
                if(AreObjectsEqual(selectedValues, callback(i)))
                    return i;
            }
            return -1;
        }
        bool AreObjectsEqual(object[] selectedValues, object values) {
            // A single selected value is compared with the callback result directly, so {5}
            // matches 5.
            if(selectedValues.Length == 1) {
                return Object.Equals(selectedValues[0], values);
            } else {
                // With several selected values the result must be an IList, and only its first
                // list.Count positions are compared. For example, {"A", 2} matches ["A", 2].
                IList list = values as IList;
                if(list == null)
                    return false;
                for(int i = 0; i < list.Count; i++) {
                    if(!Object.Equals(selectedValues[i], list[i])) {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
