using System;
using System.Windows.Forms;
using Quarovan.Standard.Forms.DExpress.Interfaces;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// A simple <see cref="IHelpFileManager"/>, that shows the help location of
    /// a component.
    /// </summary>
    public class HelpLocationShower : IHelpFileManager
    {
        /// <summary>
        /// Create a new <see cref="HelpLocationShower"/>
        /// </summary>
        /// <param name="helpLocationProvider"></param>
        public HelpLocationShower(IHelpLocationProvider helpLocationProvider)
        {
            HelpLocationProvider = helpLocationProvider;
        }

        /// <inheritdoc />
        public string HelpFilePath { get; set; }

        /// <inheritdoc />
        public IHelpLocationProvider HelpLocationProvider { get; }

        /// <inheritdoc />
        public void OpenHelp(Control control)
        {
            // The anchor comes only from the provider and is shown verbatim. string.Format renders
            // a null anchor as empty text, so the message still appears.
            string anchor = HelpLocationProvider.GetHelpLocation(control);

            // show a messenger for now
            Messenger.Show(
                string.Format(
                    "The following anchor is used when pressing F1 to open help documentation:" +
                    Environment.NewLine + Environment.NewLine +
                       "{0}.", anchor));
        }
    }
}
