/*
 * Opens a PDF help file for a given control. OpenHelp first checks HelpFilePath and asks
 * HelpLocationProvider for the control's named destination. It then looks up a reader executable
 * through the local machine registry and starts it at that destination. If no executable is found,
 * or it fails to start, the file is handed to the shell instead. The registry lookup walks down
 * from Software through the vendor key (the 32-bit view first on 64-bit Windows), the reader key
 * and its highest version subkey, ending at InstallPath.
 */
namespace Quarovan.Standard.Forms.DExpress
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Windows.Forms;
    using Interfaces;
    using Microsoft.Win32;

    /// <summary>
    /// The help file manager that is able to launch the PDF help file. When
    /// Adobe Acrobat is installed the file is opened at the named destination
    /// belonging to the control; otherwise the file is opened by the shell.
    /// </summary>
    public class PdfHelpFileManager : IHelpFileManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfHelpFileManager"/> class.
        /// </summary>
        /// <param name="helpLocationProvider">The helpLocationProvider providing the
        /// help locations for the control for which help was requested.</param>
        public PdfHelpFileManager(IHelpLocationProvider helpLocationProvider)
        {
            HelpLocationProvider = helpLocationProvider;
        }

        /// <summary>
        /// Gets or sets the path to the application help file.
        /// </summary>
        public string HelpFilePath { get; set; }

        /// <summary>
        /// Gets the help location provider.
        /// </summary>
        public IHelpLocationProvider HelpLocationProvider { get; }

        /// <summary>
        /// Shows the help file in Adobe Reader.
        /// </summary>
        /// <exception cref="InvalidOperationException">When help file path
        /// does not end with .pdf.</exception>
        /// <exception cref="FileNotFoundException">When help file does not exist.</exception>
        public void OpenHelp(Control control)
        {
            // File.Exists returns false for a null or empty path, so an unset HelpFilePath also
            // ends here, with an empty path in the message; existence is checked before the
            // extension.
            if (!File.Exists(HelpFilePath))
            {
                throw new FileNotFoundException(string.Format("File ({0}) does not exist.", HelpFilePath));
            }

            // Ordinal comparison is case-sensitive: "help.pdf" passes, but "HELP.PDF" throws.
            if (!HelpFilePath.EndsWith(".pdf", StringComparison.Ordinal))
            {
                throw new InvalidOperationException(string.Format("File ({0}) is not a .pdf file.", HelpFilePath));
            }

            var helpLocation = HelpLocationProvider.GetHelpLocation(control);
            // A failure to locate or start the reader returns false rather than throwing, so
            // control falls through to the shell open below.
            if (TryOpenWithAdobeReaderAtLocation(helpLocation))
            {
                return;
            }

            OpenPdfFile();
        }

        private void OpenPdfFile()
        {
            // UseShellExecute lets Windows choose the application associated with the file's
            // extension; no named destination is passed on this path.
            var p = new Process
            {
                StartInfo = new ProcessStartInfo(HelpFilePath)
                {
                    UseShellExecute = true
                }
            };
            p.Start();
        }

        private bool TryOpenWithAdobeReaderAtLocation(string helpLocation)
        {
            var readerExeFilePath = GetAdodeReaderExeFilePath();
            if (readerExeFilePath == null)
            {
                return false;
            }

            return RunAdobeReaderAtLocation(readerExeFilePath, helpLocation);
        }

        /// <summary>
        /// Returns null when any key on the chain is missing or registry access fails with one of
        /// the four listed exception types; any other exception propagates out of OpenHelp.
        /// </summary>
        private static string GetAdodeReaderExeFilePath()
        {
            try
            {
                var softwareKey = Registry.LocalMachine.OpenSubKey("Software");
                if (softwareKey == null)
                {
                    return null;
                }

                var adobeKey = GetAdobeRegistryKey(softwareKey);
                if (adobeKey == null)
                {
                    return null;
                }

                var acrobatKey = adobeKey.OpenSubKey("Adobe Acrobat");
                if (acrobatKey == null)
                {
                    return null;
                }

                var acrobatReaderKey = GetRegistryKeyOfMostRecentVersion(acrobatKey);
                if (acrobatReaderKey == null)
                {
                    return null;
                }

                var installPath = acrobatReaderKey.OpenSubKey("InstallPath");
                if (installPath == null)
                {
                    return null;
                }

                // The default (unnamed) value of InstallPath is read as the install folder, and
                // the executable name is appended to it.
                return Path.Combine((string)installPath.GetValue(null), "Acrobat.exe");
            }
            catch (Exception e)
            {
                if (e is SecurityException ||
                    e is UnauthorizedAccessException ||
                    e is ObjectDisposedException ||
                    e is IOException)
                {
                    return null;
                }

                throw;
            }
        }

        private bool RunAdobeReaderAtLocation(string readerExeFilePath, string helpLocation)
        {
            try
            {
                // Double quotes are removed so the destination cannot end the quoted argument
                // early. For location Intro and file C:\h.pdf the arguments are /A
                // "nameddest=Intro" "C:\h.pdf"; a null location gives an empty nameddest.
                var safeHelpLocation = helpLocation?.Replace("\"", string.Empty);
                var process = new Process
                {
                    StartInfo = new ProcessStartInfo(readerExeFilePath,
                                                     @"/A ""nameddest=" + safeHelpLocation + @""" """ + HelpFilePath + @"""")
                };
                process.Start();
                return true;
            }
            catch (Exception e)
            {
                // Win32Exception is raised when the executable cannot be started, for example when
                // the registered path no longer exists; returning false triggers the shell
                // fallback.
                if (e is Win32Exception ||
                    e is ObjectDisposedException)
                {
                    return false;
                }

                throw;
            }
        }

        private static RegistryKey GetAdobeRegistryKey(RegistryKey softwareRegistryKey)
        {
            RegistryKey adobeKey = null;
            // On 64-bit Windows, 32-bit programs register under Wow6432Node, so that view is tried
            // first and the plain Software key is the fallback.
            if (Environment.Is64BitOperatingSystem)
            {
                var wow64Key = softwareRegistryKey.OpenSubKey("Wow6432Node");
                if (wow64Key != null)
                {
                    adobeKey = wow64Key.OpenSubKey("Adobe");
                }
            }

            if (adobeKey == null)
            {
                adobeKey = softwareRegistryKey.OpenSubKey("Adobe");
            }

            return adobeKey;
        }

        private static RegistryKey GetRegistryKeyOfMostRecentVersion(RegistryKey acrobatReaderRegistryKey)
        {
            var subKeyNames = acrobatReaderRegistryKey.GetSubKeyNames();
            if (subKeyNames.Length == 0)
            {
                return null;
            }

            // A single subkey is opened by its name without being parsed as a version.
            if (subKeyNames.Length == 1)
            {
                return acrobatReaderRegistryKey.OpenSubKey(subKeyNames[0]);
            }

            // Names are compared as Version values, not strings: with 9.0 and 11.0, string order
            // would pick 9.0, but this picks 11.0. With two or more subkeys every name is parsed,
            // so a name such as Setup throws FormatException, which is not caught here.
            var newestVersion = subKeyNames.Select(av => new Version(av)).
                                                     OrderByDescending(v => v).First().ToString();
            return acrobatReaderRegistryKey.OpenSubKey(newestVersion);
        }
    }
}
