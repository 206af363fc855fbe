using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The About page: product, version, copyright, company and licence type of the running program (see
    /// <see cref="About"/>).
    /// </summary>
    public class AboutControl : UserControl, IPropertyControl
    {
        private readonly LabelControl textLabel = new LabelControl { Location = new Point(12, 12), AutoSizeMode = LabelAutoSizeMode.None, Size = new Size(400, 96) };
        private object selectedObject;

        public AboutControl()
        {
            Name = "About";
            Size = new Size(430, 120);
            Controls.Add(textLabel);
            ShowAbout();
        }

        public object SelectedObject
        {
            get => selectedObject;
            set
            {
                selectedObject = value;
                ShowAbout();
            }
        }

        public bool IsVisible => Visible;

        private void ShowAbout()
        {
            // Builds one line per item, for example "Version " plus About.Version, with the
            // licence type last.
            textLabel.Text = string.Join(Environment.NewLine, About.Product, "Version " + About.Version, About.Copyright, About.Company,
                "License type: " + About.LicenseType);
        }
    }
}
