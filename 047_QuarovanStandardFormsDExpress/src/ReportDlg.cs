using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The report panel: the report of the selected object, made from its <see cref="ReportDefinition"/>
    /// or else from the report registered for its type in <see cref="ReportManager"/>, shown as text.
    /// </summary>
    public class ReportDlg : UserControl
    {
        private readonly TextBox documentBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9f) };

        public ReportDlg()
        {
            Name = "ReportDlg";
            Controls.Add(documentBox);
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
        }

        /// <summary>
        /// The report shown for every selection; null uses the report registered for the selected type.
        /// </summary>
        public Report ReportDefinition { get; set; }

        public void ShowReport(object source)
        {
            var report = source == null ? null : ReportDefinition ?? ReportManager.GetRegisteredReport(source.GetType());
            if (report == null)
            {
                documentBox.Text = "";
                return;
            }
            var document = report.CreateDocument(source);
            documentBox.Text = string.Join(Environment.NewLine, document.Document.Select(line => string.Join("\t", line)));
        }

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            if (Visible)
            {
                ShowReport(sender);
            }
        }

        protected override void Dispose(bool disposing)
        {
            DataEventPublisher.OnSelectionChanged -= DataEventPublisher_OnSelectionChanged;
            base.Dispose(disposing);
        }
    }
}
