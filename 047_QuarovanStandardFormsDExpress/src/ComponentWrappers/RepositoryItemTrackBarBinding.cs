/*
 * Binds a track bar used as a repository item, for example inside a bar edit item. Values are read
 * from the editor that currently owns the repository item, and SetValue writes nothing. While the
 * value changes, each new value is copied to the owning BarEditItem's Tag and a value change is
 * raised.
 */
using System.ComponentModel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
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
            get { return HandleType.Timer; }
        }
        public override void Initialize(Reflection.BindPropertyInfo propertyInfo, params string[] properties)
        {
            trackBar.EditValueChanging += trackBar_EditValueChanging;
            base.Initialize(propertyInfo, properties);
        }

        public override void SetValue(object value)
        {
        }

        public override object GetValue()
        {
            // when the control is used in the repository item e.g. barItems
            return trackBar.OwnerEdit.EditValue;
        }


        private void trackBar_EditValueChanging(object sender, ChangingEventArgs e)
        {
            var edit = sender as BaseEdit;
            if (edit == null) return;

            // The repository item's Tag must hold the BarEditItem; any other non-null Tag makes
            // this cast throw.
            var control = (BarEditItem) edit.Properties.Tag;
            control.Tag = e.NewValue; // align owner bar
            RaiseValueChanged();
        }
    }
}
