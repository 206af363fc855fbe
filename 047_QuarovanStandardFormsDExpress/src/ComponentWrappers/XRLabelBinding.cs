using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTab;
using DevExpress.XtraVerticalGrid;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// The XRLabelBinding class offers a class to handle bindings between XRLabels and a data source
    /// </summary>
    public class XRLabelBinding : XRControlBinding
    {
        private readonly XRLabel label;

        /// <summary>
        /// Constructs an instance of XRLabelBinding
        /// </summary>
        /// <param name="component">The component on which this binding is active</param>
        public XRLabelBinding(Component component) : base(component)
        {
            label = (XRLabel)component;
        }

        /// <summary>
        /// Updates the bound control with the passed value.
        /// </summary>
        /// <param name="value">The value to which to update the bound control.</param>
        /// <param name="parent">The object that owns the value.</param>
        public override void SetValue(object value,object parent)
        {
            // Enum values are shown through DisplayItem and skip the format lookup below, so a
            // numeric format never applies to them.
            if (value is Enum)
            {
                label.Text = new DisplayItem((Enum)value).ToString();  
                return;  
            }

            string str;
            // A null value clears the label instead of leaving the previous row's text.
            if (value == null)
            {
                str = string.Empty;
            }
            else if (value is IFormattable && propInfo.GetFormat(null) != null)
            {
                string format = this.propInfo.GetFormat(null);
                // Doubles may get a format chosen per value and owner, so the same property can
                // print with different precision from row to row.
                if (value is double)
                    format = this.propInfo.GetFormatForValue((double)value, parent);
                str = ((IFormattable)value).ToString(format, null);
            }
            else
            {
                str = value.ToString();
            } 
            label.Text = str;
        }

        /// <summary>
        /// Updates the bound control with the passed label. 
        /// </summary>
        /// <param name="text">The text to which to update the bound control.</param>
        public override void SetLabel(string text)
        {
            string prefix = "";
            // A string Tag acts as a caption prefix, joined to the text with one space; a Tag of
            // any other type adds nothing.
            if (label.Tag is string)
            {
                prefix = label.Tag as string;
                prefix += " ";
            }
       
            label.Text = prefix + text;
        }

        /// <summary>
        /// Updates the visibility of the bound control.
        /// </summary>
        /// <param name="visible">Indicates whether the control is visible.</param>
        public override void SetVisible(bool visible)
        {
            // Clearing the text on hide keeps a stale value from printing if the control is shown
            // again before a new value arrives.
            if (!visible)
            {
                this.label.Text = string.Empty;
            }
            base.SetVisible(visible);
        }

        /// <summary>
        /// Handles the beforeprint event. Gets the currentrow from the report
        /// and fills the bound control with the appropriate value.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">Arguments for the event</param>
        protected override void BindSupport_BeforePrint(object sender, CancelEventArgs e)
        {
            // The row is read at print time, so each printed band shows its own row; with no
            // current row the label keeps its text.
            object currentRow = (sender as XRControl).Report.GetCurrentRow();
            if (currentRow != null)
                BindSupport.UpdateControl(this, this.propInfo, currentRow);
        }

  
    }
}
