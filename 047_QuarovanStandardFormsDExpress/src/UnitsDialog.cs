/*
 * Builds a units settings panel out of the designer's label and combo box pairs, each pair tied
 * through BindSupport to a member of KnownUnits named by a string. The constructor binds every
 * pair, translates the group boxes, repairs anchoring and sizes the groups, then calls
 * BindSupport.Assign with the shared KnownUnits.Units instance. Through IPropertyControl the panel
 * exposes a KnownUnits object via SelectedObject and reports itself as always visible.
 */
using System.Windows.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Units;

#nullable disable
namespace Quarovan.Standard.Forms.DExpress
{
    public partial class UnitsDialog : System.Windows.Forms.UserControl, IPropertyControl
    {
        /// <summary>
        /// Backing store for SelectedObject. The constructor binds the controls to
        /// KnownUnits.Units, not to this field.
        /// </summary>
        private KnownUnits knownUnits;

        public UnitsDialog()
        {
            // Must run first, because every bind call below uses controls that InitializeComponent
            // creates. The Name set next replaces the "UnitsDialog" name that the designer code
            // assigns.
            InitializeComponent();

            // base class (winforms control)
            this.Name = "Units";
            
            // units numbers            
            BindSupport.BindTextAndValue(this, FractionLabel, FractionEdit, typeof(KnownUnits), "Fractions");

            // units geometry
            BindSupport.BindTextAndValue(this, LengthLabel, LengthEdit, typeof(KnownUnits), "Length");
            // The member names are plain strings, so renaming a KnownUnits member does not raise a
            // compile error here.
            BindSupport.BindTextAndValue(this, TinyLengthLabel, TinyLengthEdit, typeof(KnownUnits), "TinyLength");
            BindSupport.BindTextAndValue(this, AngleLabel, AngleEdit, typeof(KnownUnits), "Angle");            
            BindSupport.BindTextAndValue(this, AreaLabel, AreaEdit, typeof(KnownUnits), "Area");
            BindSupport.BindTextAndValue(this, VolumeLabel, VolumeEdit, typeof(KnownUnits), "Volume");
            BindSupport.BindTextAndValue(this, AreaPerLengthLabel, AreaPerLengthEdit, typeof(KnownUnits), "AreaPerLength");
            BindSupport.BindTextAndValue(this, VolumePerLengthLabel, VolumePerLengthEdit, typeof(KnownUnits), "VolumePerLength");

            // units time
            BindSupport.BindTextAndValue(this, TimeLabel, TimeEdit, typeof(KnownUnits), "Time");

            // units weight and forces
            BindSupport.BindTextAndValue(this, WeightLabel, WeightEdit, typeof(KnownUnits), "Weight");
            BindSupport.BindTextAndValue(this, ForceLabel, ForceEdit, typeof(KnownUnits), "Force");
            // The control names and the bound members differ: the line load pair binds
            // "PressurePerLength", and the uniform load pair on the next line binds "Pressure".
            BindSupport.BindTextAndValue(this, LineLoadLabel, LineLoadEdit, typeof(KnownUnits), "PressurePerLength");
            BindSupport.BindTextAndValue(this, UniformLoadLabel, UniformLoadEdit, typeof(KnownUnits), "Pressure");

            // units discharges
            BindSupport.BindTextAndValue(this, DischargeLabel, DischargeEdit, typeof(KnownUnits), "Discharge");      
            BindSupport.BindTextAndValue(this, DischargePerLengthLabel, DischargePerLengthEdit, typeof(KnownUnits), "DischargePerLength");       
            BindSupport.BindTextAndValue(this, TransmissivityLabel, TransmissivityEdit, typeof(KnownUnits), "Transmissivity");
            BindSupport.BindTextAndValue(this, PermeabilityLabel, PermeabilityEdit, typeof(KnownUnits), "Permeability");

            // units amounts
            BindSupport.BindTextAndValue(this, AmountLabel, AmountEdit, typeof(KnownUnits), "Amount");
            BindSupport.BindTextAndValue(this, AmountPerLengthLabel, AmountPerLengthEdit, typeof(KnownUnits), "AmountPerLength");
            BindSupport.BindTextAndValue(this, AmountPerAreaLabel, AmountPerAreaEdit, typeof(KnownUnits), "AmountPerArea");
            BindSupport.BindTextAndValue(this, AmountPerVolumeLabel, AmountPerVolumeEdit, typeof(KnownUnits), "AmountPerVolume");

            // units temperature and depth
            BindSupport.BindTextAndValue(this, TemperatureLabel, TemperatureEdit, typeof(KnownUnits), "Temperature");
            BindSupport.BindTextAndValue(this, DepthLabel, DepthEdit, typeof(KnownUnits), "Depth");

            // units probability
            BindSupport.BindTextAndValue(this, ProbabilityLabel, ProbabilityEdit, typeof(KnownUnits), "Probability");
            BindSupport.BindTextAndValue(this, ProbabilityPerYearLabel, ProbabilityPerYearEdit, typeof(KnownUnits), "ProbabilityPerYear");

            // units material
            BindSupport.BindTextAndValue(this, DensityLabel, DensityEdit, typeof(KnownUnits), "Density");

            // register components
            LocalizationSupport.RegisterAndTranslate(typeof(KnownUnits), NumbersGroup, GeometryGroup, TimeGroup, ForceGroup, DischargeGroup, AmountGroup, TemperatureGroup, ProbabilityGroup, MaterialGroup);

            // These layout calls run after translation, so they see the translated texts rather
            // than the designer texts.
            FormsSupport.RepairRightAnchoredControls(this);
            // Each docked group is sized on its own, one call per group, in the same top-to-bottom
            // order in which the groups are stacked.
            FormsSupport.AdjustSizeToContents(NumbersGroup);
            FormsSupport.AdjustSizeToContents(GeometryGroup);
            FormsSupport.AdjustSizeToContents(TimeGroup);
            FormsSupport.AdjustSizeToContents(ForceGroup);
            FormsSupport.AdjustSizeToContents(DischargeGroup);
            FormsSupport.AdjustSizeToContents(AmountGroup);
            FormsSupport.AdjustSizeToContents(TemperatureGroup);
            FormsSupport.AdjustSizeToContents(DepthGroup);
            FormsSupport.AdjustSizeToContents(ProbabilityGroup);
            FormsSupport.AdjustSizeToContents(MaterialGroup);

            // assign bindings
            BindSupport.Assign(this, KnownUnits.Units);
        }


        /// <summary>
        /// A value that is not a KnownUnits makes the cast throw InvalidCastException. A null value
        /// is stored as null.
        /// </summary>
        public object SelectedObject { get => knownUnits; set => knownUnits = (KnownUnits)value; }

        /// <summary>
        /// Always true, so this control never reports itself as hidden.
        /// </summary>
        public bool IsVisible => true;
    }
}
