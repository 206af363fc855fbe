/*
 * Edits a GeometryCurve's name and the X and Z coordinates of its start and end points in a
 * property panel. The constructor builds the layout, binds each label and editor pair to a curve
 * property, then localizes and sizes the groups; SelectedObject supplies the curve, which is
 * passed to Assign.
 */
using System.Windows.Forms;
using Quarovan.Geometry;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;

namespace Quarovan.Geometry.Forms
{
    public partial class GeometryCurveControl : UserControl, IPropertyControl
    {
        /// <summary>
        /// Last curve given through SelectedObject; null until a GeometryCurve arrives.
        /// </summary>
        private GeometryCurve curve;

        public GeometryCurveControl()
        {
            InitializeComponent();

            ((IPropertyControl)this).Name = LocalizationManager.GetTranslatedText(this, "GeometryCurveTitle");

            this.BindTextAndValue<GeometryCurve>(NameLabel, NameEdit,
                gc => gc.Name);

            // Start point editors bind to the HeadPoint path, given as strings the compiler does
            // not check.
            this.BindTextAndValue(this.StartXcoordinateLabel, this.StartXcoordinateEdit,
                typeof(GeometryCurve), "HeadPoint.X");
            this.BindTextAndValue(this.StartZcoordinateLabel, this.StartZcoordinateEdit,
                typeof(GeometryCurve), "HeadPoint.Z");
            this.BindTextAndValue(this.EndXcoordinateLabel, this.EndXcoordinateEdit,
                typeof(GeometryCurve), "EndPoint.X");
            this.BindTextAndValue(this.EndZcoordinateLabel, this.EndZcoordinateEdit,
                typeof(GeometryCurve), "EndPoint.Z");
            this.IdentificationGroupControl.Text = "IdentificationGroupControl";
            this.StartPointGroup.Text = "StartPointGroupControl";
            this.EndPointGroup.Text= "EndPointGroupControl"; ;

            LocalizationSupport.RegisterAndTranslate(typeof(GeometryPointControl),
                this.IdentificationGroupControl, this.StartPointGroup, this.EndPointGroup);
            this.RepairRightAnchoredControls(); 
            this.IdentificationGroupControl.AdjustSizeToContents();
            this.StartPointGroup.AdjustSizeToContents();
         }

        public bool IsVisible => true;

        public object SelectedObject
        {
            get => this.curve;
            set
            {
                // Any non-GeometryCurve value, null included, keeps the previous curve, yet Assign
                // still runs with it.
                var v = value as GeometryCurve;
                if (v != null) this.curve = v;
                this.Assign(this.curve);
            }
        }

        /// <summary>
        /// Forwards the interface name to the control's own Name.
        /// </summary>
        string IPropertyControl.Name
        {
            get => base.Name;
            set => base.Name = value;
        }
    }
}
