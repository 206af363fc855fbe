/*
 * Builds a user control for editing a Stochast's distribution settings. The designer layout
 * creates one editor per property, each with a label. The constructor then binds each label and
 * editor pair to a Stochast property by name and finally fits the control's size to its contents.
 */
using System.Windows.Forms;
using Quarovan.Probabilistic;

using static Quarovan.Standard.Forms.DExpress.BindSupport;
using static Quarovan.Standard.Forms.DExpress.FormsSupport;

namespace Quarovan.Geotechnics.Forms
{
    public partial class StochastControl : UserControl
    {
        public StochastControl()
        {
            // This must run first: the bind calls below read the label and editor fields it
            // creates, which are null before it runs.
            InitializeComponent();

            // Property names are passed as strings, so renaming a Stochast property is not caught
            // by the compiler here.
            BindTextAndValue(this,   DistributionLabel, DistributionEdit, typeof(Stochast), "DistributionType");
            BindTextValueAndUnit(this, MeanLabel,        MeanEdit,        typeof(Stochast), "Mean");
            BindTextValueAndUnit(this, DeviationLabel,    DeviationEdit,    typeof(Stochast), "DeviationVariation");
            // No label is passed because this combo box sits on the Deviation row beside
            // DeviationEdit, which uses DeviationLabel.
            Bind(this, DeviationTypeEdit, typeof(Stochast), "DeviationTypeString");
            BindTextValueAndUnit(this, MinimumLabel,      MinimumEdit,      typeof(Stochast), "Minimum");
            BindTextValueAndUnit(this, MaximumLabel,      MaximumEdit,      typeof(Stochast), "Maximum");
            BindTextValueAndUnit(this, ShiftLabel,        ShiftEdit,        typeof(Stochast), "Shift");
            BindTextValueAndUnit(this, ScaleLabel,        ScaleEdit,        typeof(Stochast), "Scale");
            BindTextValueAndUnit(this, RateLabel,         RateEdit,         typeof(Stochast), "Rate");
            BindTextValueAndUnit(this, ShapeLabel,        ShapeEdit,        typeof(Stochast), "Shape");
            BindTextValueAndUnit(this, ShapeBLabel,       ShapeBEdit,       typeof(Stochast), "ShapeB");
            BindTextValueAndUnit(this, ObservationsLabel, ObservationsEdit, typeof(Stochast), "Observations");
            BindTextValueAndUnit(this, DesignFactorLabel, DesignFactorEdit, typeof(Stochast), "DesignFactor");
            BindTextValueAndUnit(this, DesignDeviationLabel, DesignDeviationEdit, typeof(Stochast), "DesignDeviation");
            
            // This is called after every binding call.
            this.AdjustSizeToContents();
        }

        
    }
}
