/*
 * Bindings for XtraReports controls, each mapping a bound value onto its control. A subreport
 * passes the value to its source report through BindSupport, a shape takes a Color as its fill,
 * and a picture box loads a file path or scales an Image. A check box takes a bool, and a label
 * shows formatted text. XRLabelBinding also rebinds itself from the report's current row before
 * printing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Reflection;
using DevExpress.XtraReports.UI;
using Image = System.Drawing.Image;

namespace Quarovan.Standard.Forms.DExpress
{
    public class XRSubreportBinding : XRControlBinding
    {
        private readonly XRSubreport subreport;

        public XRSubreportBinding(Component component) : base(component)
        {
            subreport = (XRSubreport)component;
        }

        public override void SetValue(object value)
        {
            // The value is assigned to the subreport's source report, not to the subreport control
            // itself.
            BindSupport.Assign(subreport.ReportSource, value);
        }
    }

    public class XRShapeBinding : XRControlBinding
    {
        private readonly XRShape shape;

        public XRShapeBinding(Component component) : base(component)
        {
            shape = (XRShape)component;
        }

        public override void SetValue(object value)
        {
            // Values other than a Color are ignored.
            if (value is Color)
            {
                shape.FillColor = (Color)value;
            }
        }
    }

    public class XRPictureBoxBinding : XRControlBinding
    {
        private readonly XRPictureBox picture;

        public XRPictureBoxBinding(Component component) : base(component)
        {
            picture = (XRPictureBox)component;
        }

        public override void SetValue(object value)
        {
            if (value is string)
            {
                // A path to a missing file leaves the current image unchanged.
                if (File.Exists((string)value))
                {
                    Image image = Image.FromFile((string)value);
                    picture.Image = image;
                }
            }
            else if (value is Image)
            {
                // The image is redrawn into a new bitmap of the picture box's size and stretched
                // to fill it. For example, a 400x300 image in a 200x200 box is squeezed to
                // 200x200.
                Bitmap bmpOut = new Bitmap(picture.Width, picture.Height);
                using (Graphics graphics = Graphics.FromImage(bmpOut))
                {
                    graphics.DrawImage((Image)value, 0, 0, picture.Width, picture.Height);
                }
                picture.Image = bmpOut;
            }
        }

        /// <summary>
        /// This is left empty, so labels do not alter a picture box.
        /// </summary>
        public override void SetLabel(string text)
        {
        }
    }

    public class XRCheckBoxBinding : XRControlBinding
    {
        private readonly XRCheckBox checkBox;

        public XRCheckBoxBinding(Component component)
            : base(component)
        {
            checkBox = (XRCheckBox)component;
        }

        public override void SetValue(object value)
        {
            // This is an unboxing cast, so the value must be a bool.
            checkBox.Checked = (bool)value;
        }
    }

    public class XRLabelBinding : XRControlBinding
    {
        private readonly XRLabel label;

        public XRLabelBinding(Component component) : base(component)
        {
            label = (XRLabel)component;
        }

        public override void SetValue(object value, object parent)
        {
            if (value is Enum)
            {
                // Enum values are shown through DisplayItem.
                label.Text = new DisplayItem((Enum)value).ToString();
            }
            else
            {
                string valueString;
                if (value == null)
                {
                    valueString = string.Empty;
                }
                else if (value is IFormattable && propInfo.GetFormat(null) != null)
                {
                    // A format is used only when the property has one and the value is
                    // IFormattable, and a double gets a format chosen for that value. With a null
                    // provider, ToString uses the current culture.
                    var format = propInfo.GetFormat(null);
                    if (value is double)
                    {
                        format = propInfo.GetFormatForValue((double)value, parent);
                    }
                    valueString = ((IFormattable)value).ToString(format, null);
                }
                else
                {
                    // Any other value uses its plain string form.
                    valueString = value.ToString();
                }
                label.Text = valueString;
            }
        }

        public override void SetLabel(string text)
        {
            string textstart = "";
            // A string in the label's Tag is a prefix joined to the text with a space; for
            // example, Tag "Total:" and text "12" give "Total: 12".
            if (label.Tag is string)
            {
                textstart = label.Tag as string;
                textstart += " ";
            }
            label.Text = textstart + text;
        }

        public override void SetVisible(bool visible)
        {
            if (!visible)
            {
                // Hiding the label also clears its text.
                label.Text = string.Empty;
            }
            base.SetVisible(visible);
        }

        protected override void BindSupport_BeforePrint(object sender, PrintEventArgs e)
        {
            XRControl xrControl = (XRControl)sender;
            // Each print pass rebinds the label from the report's current data row; when there is
            // no row, the label keeps its text.
            object source = xrControl.Report.GetCurrentRow();
            if (source != null)
            {
                BindSupport.UpdateControl(this, propInfo, source);
            }
        }
    }
}
