using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraReports.UI;
using DevExpress.XtraVerticalGrid;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// The XRPictureBoxBinding class offers support for binding XRPictureBoxes to a data source.
    /// </summary>
    public class XRPictureBoxBinding : XRControlBinding
    {
        private readonly XRPictureBox picture;

        /// <summary>
        /// Constructs an instance of a XRPictureBoxBinding
        /// </summary>
        /// <param name="component">The component for which to construct the binding.</param>
        public XRPictureBoxBinding(Component component) : base(component)
        {
            this.picture = (XRPictureBox)component;
        }

        /// <summary>
        /// Updates the bound control
        /// </summary>
        /// <param name="value">The new value for the control.</param>
        public override void SetValue(object value)
        {
            // A string is taken as a file path; a path that does not exist leaves the current
            // image in place.
            if ((value != null)&&(value is string))
            {
                string path = (string)value;
                if (File.Exists(path))
                {
                    Image img = Image.FromFile(path);
                    picture.Image = img;
                }
            }
            else  if ((value != null) && (value is Image))             
            {
                // An Image value is redrawn onto a new bitmap the size of the picture box, so it
                // is stretched to fit. A 200x100 box always gets a 200x100 bitmap, whatever the
                // source size.
                Bitmap image = new Bitmap(picture.Width, picture.Height);
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.DrawImage((Image)value, 0, 0, picture.Width, picture.Height);                  
                }
                picture.Image = image;
            }
        }

        /// <summary>
        /// Not applicable to a picturebox.
        /// </summary>
        /// <param name="text">Ignored</param>
        public override void SetLabel(string text)
        {
        }
    }
}
