using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace Quarovan.Standard.Forms.DExpress
{
	/// <summary>
	/// Class for implementation of Chm help
	/// </summary>
	public class HelpProvider
	{
        /// <summary>
        /// When no path is given the path stays empty, so File.Exists fails and no help is shown.
        /// </summary>
        private readonly string helpPath = string.Empty;

		public HelpProvider(string helpPath = null)
		{
            if (helpPath != null)
            {
                this.helpPath = helpPath;
            }
		}

		public void Help(Control form)
		{
            if (File.Exists(helpPath))
            { 
			    System.Windows.Forms.Help.ShowHelp(form, helpPath, HelpNavigator.TableOfContents);
            }
		}

        /// <summary>
        /// Test if we can provide help (= help file exists)
        /// </summary>
        /// <returns>True if we have a helpfile, else false</returns>
        public bool CanHelp()
        {
            return File.Exists(helpPath);
        }

   }
}
