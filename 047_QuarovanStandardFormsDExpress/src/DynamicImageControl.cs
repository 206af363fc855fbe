using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The image panel: a picture plug-ins set (a photo of a location, for instance) that the user
    /// can zoom and pan.
    /// </summary>
    public class DynamicImageControl : UserControl
    {
        public DynamicImageControl()
        {
            Name = "DynamicImageControl";
            ZoomablePictureBox = new ZoomablePictureBox { Dock = DockStyle.Fill };
            Controls.Add(ZoomablePictureBox);
        }

        public ZoomablePictureBox ZoomablePictureBox { get; }
    }
}
