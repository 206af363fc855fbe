using System.ComponentModel;
using System.Windows.Forms;
using Quarovan.DSoilModel.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using IContainer = System.ComponentModel.IContainer;


namespace Quarovan.DSoilModel.Forms
{
    public partial class SoilSegmentSplitLocationControl : UserControl, IPropertyControl
    {
        private SoilSegmentSplitLocation splitLocation ;

        public SoilSegmentSplitLocationControl()
        {
            InitializeComponent();
            ((IPropertyControl)this).Name = "SoilSegmentSplitLocation";
            BindSupport.BindTextAndValue(this, XcoordinateLabel, XcoordinateEdit, typeof(SoilSegmentSplitLocation), "XCoordinate");
            LocalizationSupport.RegisterAndTranslate(typeof(DataEventPublisherHelper), IdentificationGroupControl);
            FormsSupport.RepairRightAnchoredControls(this);
            FormsSupport.AdjustSizeToContents(IdentificationGroupControl);
        }

        /// <summary>
        /// Returns or sets the object that is linked to the control
        /// </summary>
        public object SelectedObject
        {
            // note set has not a check on identical linking, because change may not 
            // be recognised when control is hidden.
            get { return splitLocation; }
            set
            {
                // Null or an object of another type clears the split location, so both bindings
                // below are cleared too.
                this.splitLocation = value as SoilSegmentSplitLocation;
                BindSupport.Assign(this, splitLocation);
                BindSupport.Assign(IdentificationGroupControl, splitLocation);
            }
        }

        /// <summary>
        /// Always reported visible, whatever object is selected.
        /// </summary>
        public bool IsVisible { get { return true; } }
    }
}
