/*
 * Binds a DevExpress BarEditItem to a value and picks the change path by editor type. A track bar
 * editor stores each in-progress value in the bar item's Tag and raises a leave notification.
 * Other editors raise value-changed on EditValueChanged. GetValue prefers that stored Tag over
 * EditValue, and SetDomain fills combo box editors with the allowed values.
 */
using DevExpress.XtraBars;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.Reflection;
using System.Collections;
using DevExpress.XtraEditors.Repository;

namespace Quarovan.Standard.Forms.DExpress
{
    public class BarEditItemBinding : BarItemBinding
    {
        private BarEditItem barEditItem;

        public BarEditItemBinding(Component component) : base(component)
        {
            barEditItem = (BarEditItem) component;
        }

        public override HandleType HandleDelayed
        {
            get  {  return HandleType.Timer;  }
        }

        public override bool HasDomain
        {
            get
            {
                // Only a combo box repository item can show a list of allowed values, so a domain
                // is reported only then.
                return barEditItem.Edit is RepositoryItemComboBox;
            }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            if (barEditItem.Edit is RepositoryItemTrackBar)
            {
                var trackBar = barEditItem.Edit as RepositoryItemTrackBar;
                trackBar.EditValueChanging += trackBar_EditValueChanging;
                // The repository item carries the bar item in its Tag so
                // trackBar_EditValueChanging can find it from the sending editor.
                trackBar.Tag = barEditItem;
            }
            else
            {
                barEditItem.EditValueChanged += new System.EventHandler(BarEditItemValueChanged);
            }
            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
            barEditItem.EditValue = value;
        }

        public override object GetValue()
        {
            // Any non-null Tag wins, so once a track bar move has stored a value, that value is
            // returned instead of EditValue.
            return barEditItem.Tag ?? barEditItem.EditValue;
        }

        public override void SetDomain(ICollection domain)
        {
            if (barEditItem.Edit is RepositoryItemComboBox)
            {
                var comboBox = (RepositoryItemComboBox)barEditItem.Edit;
                // A null domain keeps the current items but still applies the null-input and
                // no-typing settings below.
                if (domain != null)
                {
                    comboBox.Items.Clear();
                    comboBox.Items.AddRange(domain);
                }
                
                comboBox.AllowNullInput = propInfo.AllowNullInput() ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
                comboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            }
        }

        private void BarEditItemValueChanged(object sender, System.EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void trackBar_EditValueChanging(object sender, ChangingEventArgs e)
        {
            var editor = sender as BaseEdit;
            if (editor == null) return;
            // Expects Properties.Tag to hold the BarEditItem stored in Initialize; e.NewValue is
            // the value being moved to, taken before EditValue changes.
            var barEdit = (BarEditItem)editor.Properties.Tag;
            barEdit.Tag = e.NewValue;
            RaiseLeave();
        }
    }
}
