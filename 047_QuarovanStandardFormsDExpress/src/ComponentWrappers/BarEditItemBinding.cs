/*
 * Binds a bar edit item to a property and feeds its changes back through the base binding's
 * events. Track-bar editors are wired differently from other editors. Their repository item's
 * EditValueChanging handler writes the pending value into the BarEditItem's Tag and raises leave.
 * GetValue prefers that Tag over EditValue. Combo-box editors report a domain, and SetDomain fills
 * their item list.
 */
using System.Collections;
using System.Windows.Forms;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using BarItem = DevExpress.XtraBars.BarItem;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// Bind component to object property
    /// </summary>
    public class BarEditItemBinding : BarItemBinding
    {
        private readonly BarEditItem barEditItem;

        /// <summary>
        /// Construct new EditorBinding property
        /// </summary>
        /// <param name="component">control</param>
        public BarEditItemBinding(System.ComponentModel.Component component)
            : base(component)
        {
            barEditItem = (BarEditItem)component;
        }

        /// <summary>
        /// Always reports HandleType.Timer, whatever editor the item holds.
        /// </summary>
        public override HandleType HandleDelayed { get { return HandleType.Timer; } }

        public override bool HasDomain
        {
            // Only combo-box repository items count as having a domain, which matches the single
            // case SetDomain handles.
            get { return barEditItem.Edit is RepositoryItemComboBox; }
        }

        public override void Initialize(BindPropertyInfo propertyInfo, params string[] properties)
        {
            // The repository item's Tag points back to this bar item. The changing handler only
            // receives the editor control, so it reaches the BarEditItem through
            // control.Properties.Tag.
            if (barEditItem.Edit is RepositoryItemTrackBar)
            {
                var trackBar = barEditItem.Edit as RepositoryItemTrackBar;
                trackBar.EditValueChanging += trackBar_EditValueChanging;
                trackBar.Tag = barEditItem;
            }
            else
            {
                barEditItem.EditValueChanged += BarEditItemValueChanged;
            }
            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
            // This does not clear Tag, so once a track-bar change has stored a value there,
            // GetValue keeps returning the Tag value.
            barEditItem.EditValue = value;
        }

        public override object GetValue()
        {
            // Tag wins whenever it is non-null. Example: dragging a track bar from 3 to 5 stores 5
            // in Tag during EditValueChanging, so 5 is returned even if EditValue still holds 3.
            return barEditItem.Tag ?? barEditItem.EditValue;
        }
    
        public override void SetDomain(ICollection domain)
        {
            if (barEditItem.Edit is RepositoryItemComboBox)
            {
                var comboBox = (RepositoryItemComboBox)barEditItem.Edit;
                // A null domain keeps the existing items, but the null-input and text-edit
                // settings below are still applied.
                if (domain != null)
                {
                    // Clearing first makes repeated calls replace the list rather than append to
                    // it.
                    comboBox.Items.Clear();
                    comboBox.Items.AddRange(domain);
                }
                comboBox.AllowNullInput = propInfo.AllowNullInput() ? DefaultBoolean.True : DefaultBoolean.False;
                // Users can only pick listed items, not type free text.
                comboBox.TextEditStyle = TextEditStyles.DisableTextEditor;
            }
        }

        private void BarEditItemValueChanged(object sender, System.EventArgs eventArgs)
        {
            RaiseValueChanged();
        }

        private void trackBar_EditValueChanging(object sender, ChangingEventArgs e)
        {
            var control = sender as BaseEdit;
            // Senders that are not a BaseEdit are ignored.
            if (control == null)
                return;

            ((BarEditItem)control.Properties.Tag).Tag = e.NewValue;
            // A track-bar change raises leave here, not value-changed.
            RaiseLeave();
        }
    }
}
