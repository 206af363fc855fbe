using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The output panel: a table of the log messages of the program (bound to LogManager.Messages).
    /// </summary>
    public class DynamicOutputControl : UserControl
    {
        public DynamicOutputControl()
        {
            Name = "DynamicOutputControl";
            LogMessagesGridViewControl = new GridViewControl { Dock = DockStyle.Fill, Name = "LogMessagesGridViewControl" };
            Controls.Add(LogMessagesGridViewControl);
        }

        public GridViewControl LogMessagesGridViewControl { get; }
    }
}
