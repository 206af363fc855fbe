// Stand-in for DotSpatial.Projections.Forms: a dialog that lets the user pick a known coordinate
// system or paste the well-known text of another.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DotSpatial.Projections.Forms
{
    public class ProjectionSelectDialog : Form
    {
        private readonly ListBox knownList = new ListBox { Dock = DockStyle.Top, Height = 80 };
        private readonly TextBox wktBox = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };

        public ProjectionSelectDialog()
        {
            Text = "Projection";
            Size = new Size(480, 320);
            StartPosition = FormStartPosition.CenterParent;
            // Only these three systems are listed here; DotSpatial's dialog lets the user browse
            // its whole list of known coordinate systems.
            knownList.Items.AddRange(new object[]
            {
                KnownCoordinateSystems.Projected.NationalGrids.DutchRD,
                KnownCoordinateSystems.Geographic.World.WGS1984,
                KnownCoordinateSystems.Projected.World.WebMercator
            });
            knownList.SelectedIndexChanged += (s, e) =>
            {
                if (knownList.SelectedItem is ProjectionInfo p) wktBox.Text = p.ToEsriString();
            };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(wktBox);
            Controls.Add(knownList);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>The system whose text is in the box; text that does not parse keeps the dialog open.</summary>
        public ProjectionInfo SelectedCoordinateSystem
        {
            get => string.IsNullOrWhiteSpace(wktBox.Text) ? null : ProjectionInfo.FromEsriString(wktBox.Text);
            set => wktBox.Text = value?.ToEsriString() ?? "";
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                try
                {
                    SelectedCoordinateSystem.ToProj4String();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Text);
                    e.Cancel = true;
                }
            }
            base.OnFormClosing(e);
        }
    }
}
