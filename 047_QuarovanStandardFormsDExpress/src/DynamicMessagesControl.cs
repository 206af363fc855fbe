using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The messages panel: a table of the validation results of the project (the main window binds
    /// it to its ValidationResults).
    /// </summary>
    public class DynamicMessagesControl : UserControl
    {
        public DynamicMessagesControl()
        {
            Name = "DynamicMessagesControl";
            UserMessagesGridViewControl = new GridViewControl { Dock = DockStyle.Fill, Name = "UserMessagesGridViewControl" };
            Controls.Add(UserMessagesGridViewControl);
        }

        public GridViewControl UserMessagesGridViewControl { get; }
    }
}
