/*
 * Shows a bound value in a WinForms PictureBox. A string is treated as a file path and loaded when
 * the file exists, and an Image is shown as it is. Any other value, null included, leaves the
 * current picture unchanged.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Image = System.Drawing.Image;

namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    public class PictureBoxBinding : ScrollableControlBinding
    {
        private readonly PictureBox pictureBox;

        public PictureBoxBinding(Component component) : base(component)
        {
            pictureBox = (PictureBox) component;
        }

        public override void SetValue(object value)
        {
            if (value is string)
            {
                if (File.Exists((string)value))
                {
                    var image = Image.FromFile((string)value);
                    pictureBox.Image = image;
                }
            }
            else if (value is Image)
            {
                pictureBox.Image = (Image) value;
            }
        }
    }
}
