/*
 * Base class for a WinForms desktop program. Its constructor runs the virtual Initialize, which
 * sets text rendering, visual styles and bonus skins, then registers itself with About as the
 * program info. A subclass then calls RunInDebugMode or RunInReleaseMode, and both call Start.
 * Start builds a MainForm, gives it the splash image, the icon and the registered plug-ins, and
 * runs the message loop on it. Outside release mode the beta marker is added to the product name
 * and to the main form's title. Release mode adds exception handlers that show a translated
 * message and exit.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using DevExpress.UserSkins;
using Quarovan.Standard.Application;

namespace Quarovan.Standard.Application
{
    public class ProgramBase : IProgramInfo
    {
        private readonly List<IMainFormPlugin> plugins;
        private readonly AssemblyInfoHelper info;

        /// <summary>
        /// Read through IProgramInfo and by Start; when false, MainForm gets true as its third
        /// argument, and the product name and title carry BetaString.
        /// </summary>
        protected bool IsReleaseVersion;
        private string betaString = "(BETA)";

        protected ProgramBase()
        {            
            // The fields are set first, so an Initialize override can register plug-ins.
            info = new AssemblyInfoHelper(GetType());            
            plugins = new List<IMainFormPlugin>();

            InitializeTheApp();

            About.ProgramInfo = this;
        }

        protected string BetaString
        {
            get { return betaString; }
            // A null assignment stores an empty string; with an empty marker, Text.Contains
            // returns true, so MainFormTextChanged never alters the title.
            set { betaString = value ?? ""; }
        }

        public string LicenseType
        {
            get { return String.Empty; }
        }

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
            // Example: product "Tool", not a release, default marker gives "Tool (BETA)"; in
            // release mode it is just "Tool".
            get { return info.Product + (!IsReleaseVersion ? " " + BetaString : String.Empty); }
        }

        string IProgramInfo.Title
        {
            get { return info.Title; }
        }

        string IProgramInfo.AssemblyVersion
        {
            get { return info.AssemblyVersion; }
        }

        /// <summary>
        /// The getter is private, so only this class reads the image; Start uses it only when it is
        /// not null.
        /// </summary>
        protected internal System.Drawing.Image SplashImage { 
            private get; set; 
        }

        protected internal System.Drawing.Icon Icon
        {
            private get; set;
        }

        /// <summary>
        /// A null assembly or a blank name throws, while a resource that is not found gives a null
        /// stream and leaves SplashImage unchanged. It only affects the form if it is set before
        /// Start builds MainForm.
        /// </summary>
        public void SetSplashImageFromManifestResourceStream(Assembly resourceAssembly, string resourceName)
        {
            if (resourceAssembly == null)
            {
                throw new ArgumentNullException("resourceAssembly");
            }
            if (String.IsNullOrWhiteSpace(resourceName))
            {
                throw new ArgumentNullException("resourceName");
            }
            var stream = resourceAssembly.GetManifestResourceStream(resourceName);
            if (stream != null)
            {
                SplashImage = new System.Drawing.Bitmap(stream);
            }
        }

        /// <summary>
        /// Follows the same rules as the splash loader, but fills Icon, which Start passes to
        /// MainForm.UseIcon.
        /// </summary>
        public void SetIconFromManifestResourceStream(Assembly resourceAssembly, string resourceName)
        {
            if (resourceAssembly == null)
            {
                throw new ArgumentNullException("resourceAssembly");
            }
            if (String.IsNullOrWhiteSpace(resourceName))
            {
                throw new ArgumentNullException("resourceName");
            }
            var stream = resourceAssembly.GetManifestResourceStream(resourceName);
            if (stream != null)
            {
                Icon = new System.Drawing.Icon(stream);
            }
        }

        /// <summary>
        /// Plug-ins are kept in the order they are registered, duplicates included, and are handed
        /// to MainForm in that order when Start runs.
        /// </summary>
        protected void RegisterPlugin(IMainFormPlugin plugin)
        {
            plugins.Add(plugin);
        }

        protected virtual void Start()
        {
            // Language selection is turned off and the neutral language is forced; the third
            // argument is true exactly when this is not a release.
            var mainForm = new MainForm(null, null, !IsReleaseVersion, null)
                                  {
                                      AllowLanguageSelection = false, 
                                      UseSelectedLanguage = LanguageType.Neutral                                      
                                  };

            if (!IsReleaseVersion)
            {
                mainForm.TextChanged += MainFormTextChanged;
                // Removes the handler once the form is disposed.
                mainForm.Disposed += (s, o) => mainForm.TextChanged -= MainFormTextChanged;
            }
            // GetType() passes the concrete subclass type, not ProgramBase.
            mainForm.SplashDialog.SetAssemblyInfo(GetType(), "sales@vendor.example", "00 (0)00 000 00 00");
            if (SplashImage != null)
            {
                mainForm.SplashDialog.Splash = SplashImage;
            }
            if (Icon != null)
            {
                mainForm.UseIcon(Icon);
            }
            foreach (var plugin in plugins)
            {
                mainForm.Register(plugin);                
            }            
            // Blocks until the main form closes.
            System.Windows.Forms.Application.Run(mainForm);
        }        

        /// <summary>
        /// Adds the marker to the title at most once. The handler returns if the marker is already
        /// there, and detaches itself while it assigns Text so that the assignment does not call it
        /// again. Example: "Editor" becomes "Editor (BETA)".
        /// </summary>
        private void MainFormTextChanged(object sender, EventArgs eventArgs)
        {
            var mainForm = sender as MainForm;
            if (mainForm == null || mainForm.Text.Contains(BetaString) || IsReleaseVersion)
            {
                return;
            }
            mainForm.TextChanged -= MainFormTextChanged;
            mainForm.Text = mainForm.Text + " " + BetaString;
            mainForm.TextChanged += MainFormTextChanged;
        }

        private void InitializeTheApp()
        {
            Initialize();
        }

        /// <summary>
        /// Override this to add setup. SetCompatibleTextRenderingDefault must run before any window
        /// is created, which holds here because Start creates MainForm later.
        /// </summary>
        protected virtual void Initialize()
        {            
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.EnableVisualStyles();
            BonusSkins.Register();
        }

        protected void RunInDebugMode()
        {
            Start();
        }

        protected void RunInReleaseMode()
        {
            // Catches exceptions from any thread, while the catch block below handles exceptions
            // thrown from Start on this thread; both end in HandleException.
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

        static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The as-cast turns an exception object that is not an Exception into null, which
            // HandleException ignores.
            HandleException(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// Shows only the localized "UnhandledExceptionMessage" text, with no exception details,
        /// then calls Application.Exit.
        /// </summary>
        static void HandleException(Exception ex)
        {
            if (ex == null)
            {
                return;
            }
            string msg = LocalizationManager.GetTranslatedText(null, "UnhandledExceptionMessage");
            MessageBox.Show(msg);
            System.Windows.Forms.Application.Exit();
        }        
    }
}
