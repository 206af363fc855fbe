/*
 * A property editor for one Soil, hosted as a UserControl. The constructor ties each label and
 * editor pair to a named Soil property through BindSupport, registers the five group boxes for
 * localization, adjusts their layout, and subscribes to DataEventPublisher. Assigning a Soil to
 * SelectedObject stores it and pushes its values into every bound editor with BindSupport.Assign.
 * The same Assign is repeated after any change published by a GeotechnicsModel and on each
 * UpdateData call. All bindings are registered in the constructor, before any soil can be
 * assigned.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quarovan.Geotechnics.Soils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
namespace Quarovan.Geotechnics.Forms
{
    public partial class MaterialEditorDialog:
        UserControl, IReloadableUI, IPropertyControl
    {
        /// <summary>
        /// The Soil currently shown. It stays null until SelectedObject receives a Soil, yet the
        /// event handler and UpdateData still pass it to Assign in that state.
        /// </summary>
        private Soil soil;
        /// <summary>
        /// Holds the first non-null SoilModel passed to UpdateData; later calls do not replace it.
        /// </summary>
        private SoilModel soilModel;

        public MaterialEditorDialog()
        {
            // Must come first, because every binding below uses controls that InitializeComponent
            // creates; before this call those fields are still null.
            InitializeComponent();

            // Replaces the Name that InitializeComponent set from the designer.
            Name = "Material";

            // Soil property names are passed as strings, so renaming a Soil property is not caught
            // by the compiler and would only show up when the binding runs.
            BindSupport.BindTextValueAndUnit(this, UnitWeightDryLabel, UnitWeightDryValue, typeof(Soil), "AbovePhreaticLevel");
            BindSupport.BindTextValueAndUnit(this, UnitWeightWetLabel, UnitWeightWetValue, typeof(Soil), "BelowPhreaticLevel");
            BindSupport.BindTextAndValue(this, NameLabel, NameValue, typeof(Soil), "Name");
            BindSupport.BindTextAndValue(this, DescriptionLabel, DescriptionValue, typeof(Soil), "Description");
            BindSupport.Bind(this, ColorValue, typeof(Soil), "Color", BindingType.ComboBox);
            BindSupport.Bind(this, UseDefaultShearStrengthModelCheckEdit, typeof(Soil), "UseDefaultShearStrengthModel");
            BindSupport.Bind(this, UseDefaultShearStrengthInputCheckEdit, typeof(Soil), "UseDefaultShearStrengthInput");
            BindSupport.BindTextAndValue(this, ShearStrengthModelLabel, ShearStrengthModelValue, typeof(Soil), "ShearStrengthModel");
            BindSupport.BindTextAndValue(this, DilatancyLabel, DilatancyValue, typeof(Soil), "DilatancyType");
            BindSupport.BindTextAndValue(this, ShearStrengthInputLabel, ShearStrengthInputValue, typeof(Soil), "InputModeReliabilityAnalysisOption");
            // StressTable is bound here and again to MeanStressTableValue further down, so two
            // editors show the same property.
            BindSupport.BindTextAndValue(this, StressTableLabel, StressTableValue, typeof(Soil), "StressTable");
            BindSupport.BindTextAndValue(this, SoilGroupLabel, SoilGroupEdit, typeof(Soil), "SoilGroup");
            // Uses BindingType.NegatingCheckbox, unlike the two UseDefault check boxes above,
            // which use the default binding type.
            BindSupport.Bind(this, UseDefaultProbabilisticValuesCheckEdit, typeof(Soil), "UseDefaultProbabilisticValues", BindingType.NegatingCheckbox);
            BindSupport.BindTextValueAndUnit(this, CohesionLabel, CohesionValue, typeof(Soil), "Cohesion");
            BindSupport.BindTextValueAndUnit(this, FrictionAngleLabel, FrictionAngleValue, typeof(Soil), "FrictionAngle");
            BindSupport.BindTextValueAndUnit(this, CuLabel, CuEdit, typeof(Soil), "Cu");
			
            BindSupport.BindTextValueAndUnit(this, CuBottomLabel, CuBottomValue, typeof(Soil), "CuBottom");
            BindSupport.BindTextValueAndUnit(this, CuGradientLabel, CuGradientValue, typeof(Soil), "CuGradient");
            BindSupport.BindTextValueAndUnit(this, CuTopLabel, CuTopValue, typeof(Soil), "CuTop");
            BindSupport.BindTextValueAndUnit(this, CuActiveTopLabel, CuActiveTopValue, typeof(Soil), "CuActiveTop");
            BindSupport.BindTextValueAndUnit(this, CuActiveBottomLabel, CuActiveBottomValue, typeof(Soil), "CuActiveBottom");
            BindSupport.BindTextValueAndUnit(this, CuPassiveTopLabel, CuPassiveTopValue, typeof(Soil), "CuPassiveTop");
            BindSupport.BindTextValueAndUnit(this, CuPassiveBottomLabel, CuPassiveBottomValue, typeof(Soil), "CuPassiveBottom");
            // Binds with the same NegatingCheckbox type as UseDefaultProbabilisticValues.
            BindSupport.Bind(this, UsePopCheckEdit, typeof(Soil), "UsePop", BindingType.NegatingCheckbox);
            BindSupport.BindTextValueAndUnit(this, POPLabel, POPValue, typeof(Soil), "POP");
            BindSupport.BindTextValueAndUnit(this, RatioCuPcLabel, RatioCuPcValue, typeof(Soil), "RatioCuPc");
            BindSupport.BindTextValueAndUnit(this, BeddingAngleLabel, BeddingAngleEdit, typeof(Soil), "BeddingAngle");
            BindSupport.BindTextValueAndUnit(this, PermeabilityLabel, PermeabilityEdit, typeof(Soil), "PermeabKx");
            BindSupport.BindTextValueAndUnit(this, D70Label, D70Edit, typeof(Soil), "DiameterD70");
            BindSupport.BindTextValueAndUnit(this, WhitesLabel, WhitesEdit, typeof(Soil), "WhitesConstant");
            BindSupport.BindTextAndValue(this, GroundLabel, GroundEdit, typeof(Soil), "SoilType");
            BindSupport.BindTextValueAndUnit(this, StrengthIncreaseExponentLabel, StrengthIncreaseExponentEdit, typeof(Soil), "StrengthIncreaseExponent");

            // The stochastic editors are PopupContainerEdit controls, yet they are bound through
            // the same BindTextValueAndUnit call as the spin editors.
            BindSupport.BindTextValueAndUnit(this, CohesionStochastLabel, CohesionStochastEdit, typeof(Soil), "CohesionStochast");
            BindSupport.BindTextValueAndUnit(this, FrictionStochastLabel, FrictionAngleStochastEdit, typeof(Soil), "FrictionAngleStochast");
            BindSupport.BindTextValueAndUnit(this, POPStochastLabel, POPStochastEdit, typeof(Soil), "POPStochast");
            BindSupport.BindTextValueAndUnit(this, CuStochastLabel, CuStochastEdit, typeof(Soil), "CuStochast");
            BindSupport.BindTextValueAndUnit(this, CuBottomStochastLabel, CuBottomStochastEdit, typeof(Soil), "CuBottomStochast");
            BindSupport.BindTextValueAndUnit(this, CuTopStochastLabel, CuTopStochastEdit, typeof(Soil), "CuTopStochast");
            BindSupport.BindTextValueAndUnit(this, CuActiveTopStochastLabel, CuActiveTopStochastEdit, typeof(Soil), "CuActiveTopStochast");
            BindSupport.BindTextValueAndUnit(this, CuActiveBottomStochastLabel, CuActiveBottomStochastEdit, typeof(Soil), "CuActiveBottomStochast");
            BindSupport.BindTextValueAndUnit(this, CuPassiveTopStochastLabel, CuPassiveTopStochastEdit, typeof(Soil), "CuPassiveTopStochast");
            BindSupport.BindTextValueAndUnit(this, CuPassiveBottomStochastLabel, CuPassiveBottomStochastEdit, typeof(Soil), "CuPassiveBottomStochast");
            BindSupport.BindTextValueAndUnit(this, CuGradientStochastLabel, CuGradientStochastEdit, typeof(Soil), "CuGradientStochast");
            BindSupport.BindTextValueAndUnit(this, RatioCuPcStochastLabel, RatioCuPcStochastEdit, typeof(Soil), "RatioCuPcStochast");
            // EMod is a plain value bound to a SpinEdit, even though it sits among the stochastic
            // bindings.
            BindSupport.BindTextValueAndUnit(this, EModLabel, EModSpinner, typeof(Soil), "EMod");
            BindSupport.BindTextValueAndUnit(this, BeddingAngleStochastLabel, BeddingAngleStochastEdit, typeof(Soil), "BeddingAngleStochast");
            BindSupport.BindTextValueAndUnit(this, PermeabilityStochastLabel, PermeabilityStochastEdit, typeof(Soil), "PermeabKxStochast");
            BindSupport.BindTextValueAndUnit(this, D70StochastLabel, D70StochastEdit, typeof(Soil), "DiameterD70Stochast");
            BindSupport.BindTextValueAndUnit(this, WhitesStochastLabel, WhitesStochastEdit, typeof(Soil), "WhitesConstantStochast");
            BindSupport.BindTextValueAndUnit(this, StrengthIncreaseExponentStochastLabel, StrengthIncreaseExponentStochastEdit, typeof(Soil), "StrengthIncreaseExponentStochast");
            BindSupport.BindTextAndValue(this, MeanStressTableLabel, MeanStressTableValue, typeof(Soil), "StressTable");
            BindSupport.BindTextAndValue(this, DistStressTableLabel, DistStressTableValue, typeof(Soil), "StressTableStochast");
            BindSupport.BindTextAndValue(this, BondStressTableLabel, BondStressTableValue, typeof(Soil), "BondStressTable");

            // Registers each of the five group boxes that hold the editors, passing this type with
            // each one.
            LocalizationSupport.Register(typeof (MaterialEditorDialog), SoilGroup);
            LocalizationSupport.Register(typeof (MaterialEditorDialog), SoilModelsGroup);
            LocalizationSupport.Register(typeof (MaterialEditorDialog), SoilPropertiesGroup);
            LocalizationSupport.Register(typeof (MaterialEditorDialog), StochastGroup);
            LocalizationSupport.Register(typeof (MaterialEditorDialog), StressTableGroup);

            // Runs over the whole control before the four groups below are resized to fit their
            // contents.
            FormsSupport.RepairRightAnchoredControls(this);

            FormsSupport.AdjustSizeToContents(SoilModelsGroup);
            FormsSupport.AdjustSizeToContents(SoilPropertiesGroup);
            FormsSupport.AdjustSizeToContents(StochastGroup);
            FormsSupport.AdjustSizeToContents(StressTableGroup);

            // This is a static event, so the handler fires for every publish from any source; the
            // filter lies in the handler.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Only changes sent by a GeotechnicsModel refresh the editors. Any other sender is
            // ignored, so the editors keep their old values.
            if (sender is GeotechnicsModel)
            {
                // Reloads the editors from the stored soil rather than from the event arguments.
                BindSupport.Assign(this, soil);
            }
        }

        public object SelectedObject
        {
            get
            {
                return soil;
            }
            set
            {
                // Anything that is not a Soil, including null, is ignored, so both the stored soil
                // and the editor contents stay as they were.
                if (value is Soil value2)
                {
                    soil = value2;
                    // Passes value, which is the same object now held in soil.
                    BindSupport.Assign(this, value);
                }
            }
        }

        /// <summary>
        /// Always true, whatever the state of soil.
        /// </summary>
        public bool IsVisible => true;

        public void RegisterUIComponent(IReloadManager aReloadManager)
        {
            // Registers this control with the reload manager, passing null as the second argument.
            aReloadManager.AddComponent(this, null);
        }

        public void Reload()
        {
            // Only repaints through Control.Refresh. The editors are not reloaded from soil; that
            // happens in UpdateData or after a published change.
            Refresh();
        }

        public void UpdateData(params object[] models)
        {
            // Takes the last SoilModel among the arguments, or null if there is none. For example,
            // (model A, a string, model B) yields B.
            var newSoilModel = models.OfType<SoilModel>().LastOrDefault();
            // Keeps a model that is already set: UpdateData(A) followed by UpdateData(B) leaves A,
            // and a call with no SoilModel leaves the field unchanged.
            soilModel = soilModel ?? newSoilModel;
            // Refreshes the editors from the stored soil whatever arguments were passed.
            BindSupport.Assign(this, soil);
        }
    }
}
