/*
 * Shows a bound value as a PictureBox image, taken either from a file path or from an Image
 * object.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    public class PictureBoxBinding:ScrollableControlBinding
    {
        private readonly PictureBox pictureBox;

        public PictureBoxBinding(Component component)
            : base(component)
        {
            pictureBox = (PictureBox)component;
        }

        public override void SetValue(object value)
        {
            if (value is string)
            {
                // A path to a missing file, or any value that is neither a string nor an Image
                // (null included), leaves the current image in place.
                if (File.Exists((string)value))
                {
                    var image = Image.FromFile((string)value);
                    pictureBox.Image = image;
                }
            }
            else if (value is Image)
            {
                pictureBox.Image = (Image)value;
            }
        }
    }
}
