using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quarovan.Standard.Reflection;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The splash window shown while the main window loads: the splash image, the product, version
    /// and contact lines of the program's assembly, and a progress bar the loading steps advance.
    /// </summary>
    public class SplashDialog : XtraForm
    {
        private readonly PictureBox pictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.StretchImage };
        private readonly Label infoLabel = new Label { Dock = DockStyle.Bottom, Height = 48, BackColor = Color.White };
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 8, Maximum = 40 };

        public SplashDialog()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 320);
            Controls.Add(pictureBox);
            Controls.Add(infoLabel);
            Controls.Add(progressBar);
        }

        /// <summary>
        /// A demo version says so on the splash.
        /// </summary>
        public bool DemoMode { get; set; }

        public Image Splash
        {
            get => pictureBox.Image;
            set => pictureBox.Image = value;
        }

        /// <summary>
        /// Shows product, version and the contact lines taken from the assembly of the given type;
        /// the e-mail address and phone number given are used where the assembly names none.
        /// </summary>
        public void SetAssemblyInfo(Type type, string email, string phone)
        {
            var info = new AssemblyInfoHelper(type);
            infoLabel.Text = $"{Read(() => info.Product)} {Read(() => info.AssemblyVersion)}{(DemoMode ? " (demo)" : "")}{Environment.NewLine}" +
                             $"{Read(() => info.Copyright)}{Environment.NewLine}" +
                             $"{(string.IsNullOrEmpty(info.Email) ? email : info.Email)}  {(string.IsNullOrEmpty(info.Phone) ? phone : info.Phone)}";
        }

        /// <summary>
        /// An assembly attribute's text, or "" when the assembly has no such attribute.
        /// </summary>
        private static string Read(Func<string> attributeText)
        {
            try
            {
                return attributeText();
            }
            catch (InvalidOperationException)
            {
                return "";
            }
        }

        /// <summary>
        /// One loading step done; the bar grows its maximum when there are more steps than foreseen.
        /// </summary>
        public void IncrementProgress()
        {
            if (progressBar.Value >= progressBar.Maximum)
            {
                progressBar.Maximum++;
            }
            progressBar.Value++;
            Refresh();
        }

        public void IncrementToMaximum()
        {
            progressBar.Value = progressBar.Maximum;
            Refresh();
        }
    }
}
