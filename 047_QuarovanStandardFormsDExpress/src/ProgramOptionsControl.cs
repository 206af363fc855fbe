/*
 * Provides an options page whose startup, language and core-count editors are bound to a
 * ProgramSettings object passed in through SelectedObject. Binding, visibility and translation are
 * delegated to BindSupport and LocalizationSupport.
 */
namespace Quarovan.Standard.Forms.DExpress
{
    using System;
    using System.Windows.Forms;
    using DevExpress.Utils.Imaging;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using Language;

    public partial class ProgramOptionsControl : UserControl, IPropertyControl
    {

        private ProgramSettings settings;
        public ProgramOptionsControl()
        {
            InitializeComponent();
            Name = "Program options";
            BindSupport.BindTextAndValue(this, StartUpLabel, StartUpEdit, typeof(ProgramSettings), "ProjectStartMode");
            // The range, from 1 to the machine's processor count, is set before the core editor is
            // bound; on a 4-core machine values 1 to 4 are allowed.
            MultiCoreEdit.Properties.MinValue = 1;
            MultiCoreEdit.Properties.MaxValue = Environment.ProcessorCount;
            BindSupport.BindTextAndValue(this, MultiCoreLabel, MultiCoreEdit, typeof(ProgramSettings), "MaxCalculationCores");

            BindSupport.BindTextAndValue(this, LanguageLabel, LanguageEdit, typeof(ProgramSettings), "Language");

            // The core and language groups get visibility bindings to their settings properties;
            // the startup group has none.
            BindSupport.Bind<ProgramSettings>(this, MultiCoreGroup, p => p.MaxCalculationCores, BindingType.Visibility);
            BindSupport.Bind<ProgramSettings>(this, languageGroup, p => p.Language, BindingType.Visibility);
            // Captions are set after InitializeComponent and then registered for translation
            // against ProgramSettings.
            startupGroup.Text = "StartUp";
            languageGroup.Text = "Language";
            MultiCoreGroup.Text = "MultiCore";

            LocalizationSupport.RegisterAndTranslate(typeof(ProgramSettings), 
                startupGroup, languageGroup, MultiCoreGroup);

            FormsSupport.RepairRightAnchoredControls(this);
        }

        public object SelectedObject
        {
            get { return settings; }
            set
            {
                // A value of any other type throws InvalidCastException; null is stored as null
                // and still passed to Assign.
                settings = (ProgramSettings)value;
                BindSupport.Assign(this, value);
            }
        }

        public bool IsVisible
        {
            get { return true; }
        }

        string IPropertyControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
    }
}
