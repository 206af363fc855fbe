/*
 * Starts the desktop application. Main calls RunInReleaseMode, which hooks a domain-wide exception
 * handler, sets up visual styles and then calls Start inside a try block. Start stops unless two
 * registry-recorded installations pass version checks, then checks out a license, builds the main
 * form with a splash image, registers three plugins and runs the message loop, checking the
 * license back in once that loop returns. Failures on either path end in HandleException, which
 * shows one dialog and asks message loops to exit. The class also implements the
 * program-information interface from assembly attributes and the static release flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Quarovan.Dam.Data.License;
using Quarovan.Dam.Data.Registry;
using Quarovan.Dam.Data.Version;
using Quarovan.Dam.Forms;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.Forms;
using Quarovan.Standard;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Dam.Application
{
    internal class Program : IProgramInfo
    {
        /// <summary>
        /// Feature name handed to the license checkout in Start.
        /// </summary>
        private const string dAuthFeature = "DGS_26_00";

        /// <summary>
        /// When this is false, both the form title and the Product property gain the beta suffix.
        /// </summary>
        private static readonly bool IsReleaseVersion = true;

        private const string BetaString = "(BETA)";

        /// <summary>
        /// Built once from this assembly's attributes; it supplies the version for the license
        /// checkout and the metadata properties below.
        /// </summary>
        private static readonly Standard.Reflection.AssemblyInfoHelper info =
            new Standard.Reflection.AssemblyInfoHelper(typeof(Program));

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            RunInReleaseMode();
        }

        private static void Start()
        {
            // Runs before the checkout, so a bad installation ends the process before any license
            // is taken.
            VerifyInstallation();
            DamLicense.CheckoutLicense(dAuthFeature, info.AssemblyVersion);
            // The splash bitmap is read from a resource embedded in the plugin's assembly, named
            // from the plugin's namespace plus the resource path.
            var mainForm = new MainForm(typeof(Program), 
                new Bitmap(typeof(DamPlugin).Assembly.GetManifestResourceStream(
                           typeof(DamPlugin).Namespace + ".Resources.DAMSplash.jpg")));
            // Only when the release flag is false: the handler re-adds the beta suffix whenever
            // the form changes its title, and the Disposed lambda detaches it again.
            if (!IsReleaseVersion)
            {
                mainForm.TextChanged += MainFormTextChanged;
                mainForm.Disposed += (s,o) => { mainForm.TextChanged -= MainFormTextChanged; };
            }
            mainForm.Register(new GeometryPlugin());
            mainForm.Register(new GeotechnicsPlugin());
            mainForm.Register(new DamPlugin());
            
            mainForm.ProjectIsSaved("");

            // Blocks until the main form closes; only then is the license checked back in.
            System.Windows.Forms.Application.Run(mainForm);
            DamLicense.CheckinLicense();
        }

        /// <summary>
        /// Verifies all required components are installed, such as Common Fies and DS-Flex.
        /// </summary>
        private static void VerifyInstallation()
        {
            List<string> errors = new List<string>();
            // Both keys are read under the 32-bit registry view of the local machine; a null or
            // empty value counts as not installed, otherwise the version must reach the minimum.
            var versionCommonFiles = RegistryReader.GetRegistryValueFromLocalMachine(@"SOFTWARE\WOW6432Node\Quarovan\", "Common Version");
            // First check whether the CommonFiles are installed
            if (string.IsNullOrEmpty(versionCommonFiles))
            {
                errors.Add("Common Files not found.");
            }
            // If the CommonFiles are installed, verify the correct version
            else if (!VersionComparer.IsVersionGreaterOrEqual(versionCommonFiles, "26.1"))
            {
                errors.Add($"Common files version is outdated: {versionCommonFiles}. Required version is 26.1 or higher.");
            }
            var versionDsflex = RegistryReader.GetRegistryValueFromLocalMachine(@"SOFTWARE\WOW6432Node\WL | Delft Hydraulics\DS_Flex\", "InstallerVersion");
            // First check whether DS_Flex is installed
            if (string.IsNullOrEmpty(versionDsflex))
            {
                errors.Add("DS_Flex not found.");
            }
            // If DS-Flex is installed, verify the correct version
            else if (!VersionComparer.IsVersionGreaterOrEqual(versionDsflex, "7.9"))
            {
                errors.Add($"DS_Flex version is outdated: {versionDsflex}. Required version is 7.9 or higher.");
            }
            // Problems are collected first so a single dialog lists them all, e.g. a missing first
            // entry and an outdated second one give two lines after the header.
            if (errors.Count > 0)
            {
                StringBuilder errorMessage = new StringBuilder();
                errorMessage.AppendLine("The application cannot be started because it is not properly installed. " +
                    "Please install Common Files 26.1 or higher.");
                foreach (string err in errors)
                {
                    errorMessage.AppendLine(err);
                }
                System.Windows.Forms.MessageBox.Show(errorMessage.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Ends the process at once, so Start never reaches the license checkout or builds
                // the form.
                Environment.Exit(0);
            }
        }

        private static void MainFormTextChanged(object? sender, EventArgs eventArgs)
        {
            var mainForm = sender as MainForm;
            if (mainForm == null)
                return;
            if (mainForm.Text.Contains(BetaString))
                return;
            if (IsReleaseVersion)
                return;
            // Detaching before editing Text keeps the assignment from re-entering this handler.
            mainForm.TextChanged -= MainFormTextChanged;
            mainForm.Text += " (BETA)";
            mainForm.TextChanged += MainFormTextChanged;
        }

        private static void Initialize()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        }

        private static void RunInReleaseMode()
        {
            // Also reports exceptions that escape the try block below, such as those raised on
            // other threads.
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;

            Initialize();
            try
            {
                Start();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private static void AppDomainUnhandledException(object? sender, UnhandledExceptionEventArgs e)
        {
            // If ExceptionObject is not an Exception the cast yields null and nothing is shown.
            HandleException(e.ExceptionObject as Exception);
        }

        private static void HandleException(Exception? ex)
        {
            if (ex == null)
                return;
            // The text is the inner message on its own line, the fixed notice, then ": ", the
            // outer message and the stack trace with no separator; inner "A" and outer "B" give
            // "A", newline, notice, ": B" and the trace.
            var exceptionMessage = new StringBuilder();
            if (ex.InnerException != null)
            {
                exceptionMessage.Append(ex.InnerException.Message);
                exceptionMessage.AppendLine();
            }

            exceptionMessage.Append(
                "An unhandled error occurred. The application is terminating. For more information see your trace log.");

            LocalizedMessageBox.ShowException($"{exceptionMessage}: {ex.Message}{ex.StackTrace}");
            System.Windows.Forms.Application.Exit();
        }

        public string LicenseType => DamLicense.DamLicenseType.ToString();

        bool IProgramInfo.IsReleaseVersion => IsReleaseVersion;

        string IProgramInfo.Company => info.Company;

        public string Phone => info.Phone;
        public string Email => info.Email;

        string IProgramInfo.Copyright => info.Copyright;

        /// <summary>
        /// Matches the title suffix rule: appended only when the release flag is false.
        /// </summary>
        string IProgramInfo.Product => info.Product + (!IsReleaseVersion ? " (BETA)" : string.Empty);

        string IProgramInfo.Title => info.Title;

        string IProgramInfo.AssemblyVersion => info.AssemblyVersion;
    }
}
