using System.Windows.Forms;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// prevent transition between transparent controls being drawn.
    /// </summary>
    public class DBTableLayoutPanel : TableLayoutPanel
    {
        /// <inheritdoc/>
        public DBTableLayoutPanel()
        {
            // Paint off-screen first so overlapping transparent children redraw without visible
            // flicker.
            DoubleBuffered = true;
        }
    }
}
