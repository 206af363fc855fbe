/*
 * Binds a DevExpress track bar repository item, hosted in a bar edit item, as an input-only
 * control with timer-based delayed handling. While the value is changing, each new value is stored
 * in the owning BarEditItem's Tag and a value change is raised. GetValue reads the owner editor's
 * EditValue, and SetValue leaves the control unchanged.
 */
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Reflection;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraNavBar;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace Quarovan.Standard.Forms.DExpress
{
    public class RepositoryItemTrackBarBinding : BaseControlBinding
    {
        private readonly RepositoryItemTrackBar trackBar;

        public RepositoryItemTrackBarBinding(Component component) : base(component)
        {
            trackBar = (RepositoryItemTrackBar)component;
        }

        public override HandleType HandleDelayed
        {
            get
            {
                return HandleType.Timer;
            }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // The handler is subscribed on EditValueChanging, so it fires for every intermediate
            // value, not only the final one.
            trackBar.EditValueChanging += new ChangingEventHandler(trackBar_EditValueChanging);
            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
        }

        public override object GetValue()
        {
            return trackBar.OwnerEdit.EditValue;
        }

        private void trackBar_EditValueChanging(object sender, ChangingEventArgs e)
        {
            BaseEdit edit = sender as BaseEdit;
            // Events whose sender is not a BaseEdit are ignored.
            if (edit == null)
            {
                return;
            }
            // The editor's Properties.Tag must hold the BarEditItem; any other object there throws
            // InvalidCastException.
            var barEditItem = (BarEditItem)edit.Properties.Tag;
            // The value being changed to is stored before the change is announced.
            barEditItem.Tag = e.NewValue;
            RaiseValueChanged();
        }
    }
}
