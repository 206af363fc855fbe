/*
 * Serves as the base for a WinForms application entry point. The protected constructor reads
 * assembly metadata, runs the virtual Initialize hook and publishes the instance to About as its
 * program info. A derived class sets IsReleaseVersion, the splash image, the icon and plugins,
 * then calls RunInDebugMode or RunInReleaseMode. Both of these reach Start, which builds the main
 * form, applies those settings and blocks in Application.Run. In non-release builds the beta
 * marker is appended both to the main form's caption and to the Product reported through
 * IProgramInfo.
 */
namespace Quarovan.Standard.Forms.DExpress
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using Attributes;
    using Language;
    using Reflection;

    /// <summary>
    /// A base class for applications based on this framework.
    /// </summary>
    [XmlOldName("Quarovan.Standard.Application.ProgramBase")]
    public class ProgramBase : IProgramInfo
    {
        /// <summary>
        /// Plugins added through RegisterPlugin are handed to the main form in registration order
        /// when Start runs; a plugin added twice is registered twice.
        /// </summary>
        private readonly List<IMainFormPlugin> plugins;
        /// <summary>
        /// Defaults to false, which marks the application as beta in the caption and in Product; it
        /// must be set before Start to affect the main form.
        /// </summary>
        protected bool IsReleaseVersion;
        private readonly AssemblyInfoHelper info;
        /// <summary>
        /// Default beta marker; BetaString replaces a null value with an empty string.
        /// </summary>
        private string betaString = "(BETA)";

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramBase"/> class.
        /// </summary>
        protected ProgramBase()
        {
            // Initialize is virtual: info and plugins are set first, so overrides can register
            // plugins.
            info = new AssemblyInfoHelper(GetType());
            plugins = new List<IMainFormPlugin>();

            // Runs before About.ProgramInfo is assigned, so code in an Initialize override that
            // reads About.ProgramInfo does not see this instance yet.
            InitializeTheApp();
            About.ProgramInfo = this;
        }

        /// <summary>
        /// Sets the <see cref="SplashImage"/> from a manifest resource.
        /// </summary>
        /// <param name="resourceAssembly">The assembly containing the manifest.</param>
        /// <param name="resourceName">Name of the resource containing the image.</param>
        public void SetSplashImageFromManifestResourceStream(Assembly resourceAssembly, string resourceName)
        {
            // Both arguments are checked; a whitespace-only resource name also raises
            // ArgumentNullException.
            if (resourceAssembly == null)
            {
                throw new ArgumentNullException("resourceAssembly");
            }

            if (string.IsNullOrWhiteSpace(resourceName))
            {
                throw new ArgumentNullException("resourceName");
            }

            var stream = resourceAssembly.GetManifestResourceStream(resourceName);
            // A missing resource gives a null stream and leaves SplashImage unchanged without any
            // error.
            if (stream != null)
            {
                SplashImage = new Bitmap(stream);
            }
        }

        /// <summary>
        /// Sets the <see cref="Icon"/> from a manifest resource.
        /// </summary>
        /// <param name="resourceAssembly">The assembly containing the manifest.</param>
        /// <param name="resourceName">Name of the resource containing the icon.</param>
        public void SetIconFromManifestResourceStream(Assembly resourceAssembly, string resourceName)
        {
            if (resourceAssembly == null)
            {
                throw new ArgumentNullException("resourceAssembly");
            }

            if (string.IsNullOrWhiteSpace(resourceName))
            {
                throw new ArgumentNullException("resourceName");
            }

            var stream = resourceAssembly.GetManifestResourceStream(resourceName);
            // As with the splash image, a missing resource leaves Icon unchanged.
            if (stream != null)
            {
                Icon = new Icon(stream);
            }
        }

        /// <summary>
        /// The getters are private, so derived classes can set these but only Start reads them;
        /// null keeps the main form's defaults.
        /// </summary>
        protected internal Image SplashImage { private get; set; }
        protected internal Icon Icon { private get; set; }

        protected void RegisterPlugin(IMainFormPlugin plugin)
        {
            plugins.Add(plugin);
        }

        protected virtual void Start()
        {
            // The third argument is true exactly when this is not a release version; language
            // selection is fixed to English.
            var mainForm = new MainForm(null, null, !IsReleaseVersion)
                           {
                               AllowLanguageSelection = false,
                               UseSelectedLanguage = LanguageType.English
                           };

            if (!IsReleaseVersion)
            {
                // Appends the beta marker whenever the caption changes; the Disposed handler
                // removes the subscription again when the form is disposed.
                mainForm.TextChanged += MainFormTextChanged;

                mainForm.Disposed += (s, o) =>
                {
                    mainForm.TextChanged -= MainFormTextChanged;
                };
            }

            mainForm.SplashDialog.SetAssemblyInfo(GetType(), "software@company.example", "00 (0)00 000 00 00");

            if (SplashImage != null)
            {
                mainForm.SplashDialog.Splash = SplashImage;
            }

            if (Icon != null)
            {
                mainForm.UseIcon(Icon);
            }

            foreach (var mainFormPlugin in plugins)
            {
                mainForm.Register(mainFormPlugin);
            }

            // Blocks until the main form closes, so all setup above must be done before this call.
            Application.Run(mainForm);
        }

        protected virtual void Initialize()
        {
            // SetCompatibleTextRenderingDefault must run before the first window is created, or
            // WinForms throws InvalidOperationException. That is why this runs from the
            // constructor, before Start builds the form; an override that skips the base call
            // skips both settings.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.EnableVisualStyles();
        }

        protected void RunInDebugMode()
        {
            // No exception handlers are attached, so exceptions from Start propagate to the caller
            // or debugger.
            Start();
        }

        protected void RunInReleaseMode()
        {
            // Subscribed before Start so that exceptions on other threads also reach
            // HandleException; exceptions thrown out of Start on this thread are caught below.
            AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;

            try
            {
                Start();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void MainFormTextChanged(object sender, EventArgs eventArgs)
        {
            var form = sender as MainForm;
            // Returning when the marker is already present prevents repeated appends: "Editor"
            // becomes "Editor (BETA)" only once. An empty BetaString is always contained, so
            // nothing is appended.
            if ((form == null) || form.Text.Contains(BetaString) || IsReleaseVersion)
            {
                return;
            }

            // Detaching while Text is assigned keeps the assignment from re-entering this handler.
            form.TextChanged -= MainFormTextChanged;
            form.Text = form.Text + " " + BetaString;
            form.TextChanged += MainFormTextChanged;
        }

        private void InitializeTheApp()
        {
            Initialize();
        }

        private static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; the as-cast then yields null, which
            // HandleException ignores.
            HandleException(e.ExceptionObject as Exception);
        }

        private static void HandleException(Exception ex)
        {
            if (ex == null)
            {
                return;
            }

            // Shows the translated UnhandledExceptionMessage text, then asks the application to
            // close its windows and end the message loop.
            MessageBox.Show(LocalizationManager.GetTranslatedText(null, "UnhandledExceptionMessage"));

            Application.Exit();
        }

        protected string BetaString
        {
            get
            {
                return betaString;
            }
            set
            {
                // Null is stored as an empty string, so the Contains checks and concatenations
                // never see null.
                betaString = value ?? "";
            }
        }

        public string LicenseType { get { return string.Empty; } }

        #region IProgramInfoImplementation

        bool IProgramInfo.IsReleaseVersion
        {
            get { return IsReleaseVersion; }
        }

        string IProgramInfo.Company
        {
            get { return info.Company; }
        }

        string IProgramInfo.Phone
        {
            get { return info.Phone; }
        }

        string IProgramInfo.Email
        {
            get { return info.Email; }
        }

        string IProgramInfo.Copyright
        {
            get { return info.Copyright; }
        }

        string IProgramInfo.Product
        {
            get
            {
                // For example, product "Tool" in a non-release build is reported as "Tool (BETA)"
                // with the default marker.
                return info.Product + (IsReleaseVersion ? string.Empty : (" " + BetaString));
            }
        }

        string IProgramInfo.Title
        {
            get { return info.Title; }
        }

        string IProgramInfo.AssemblyVersion
        {
            get { return info.AssemblyVersion; }
        }

        #endregion
    }
}
