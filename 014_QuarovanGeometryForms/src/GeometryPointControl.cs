using System.Linq.Expressions;
using System.Windows.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;


namespace Quarovan.Geometry.Forms
{
    /// <summary>
    /// User control to edit Geometrical classes that have a XCoordinate, 
    /// ZCoordinate and a Name.
    /// </summary>
    public partial class GeometryPointControl : UserControl, IPropertyControl
    {
        private GeometryPoint point;

        #region Constructor

        /// <summary>
        /// Default constructor for design
        /// </summary>
        public GeometryPointControl()
        {
            InitializeComponent();

            // The translated title goes into Control.Name, which is also what
            // IPropertyControl.Name returns.
            Name = LocalizationManager.GetTranslatedText(this, "GeometryPointTitle");

            // The expressions select Name, X and Z on GeometryPoint, so renaming one of these
            // properties fails to compile here.
            BindSupport.BindTextAndValue<GeometryPoint>(
                this, NameLabel, NameEdit, gp => gp.Name);
            BindSupport.BindTextAndValue<GeometryPoint>(
                this, XcoordinateLabel, XcoordinateEdit, gp => gp.X);
            BindSupport.BindTextAndValue<GeometryPoint>(
                this, ZcoordinateLabel, ZcoordinateEdit, gp => gp.Z);

            // set controls
            IdentificationGroupControl.Text = "IdentificationGroupControl";
            CoordinatesGroup.Text = "CoordinatesControl";
            LocalizationSupport.RegisterAndTranslate(typeof(GeometryPointControl), new object[] {
                IdentificationGroupControl, CoordinatesGroup
            });
            // to make sure that everything starts from left
            FormsSupport.RepairRightAnchoredControls(this);
            FormsSupport.AdjustSizeToContents(IdentificationGroupControl);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Is it visible.
        /// </summary>
        public bool IsVisible => true;

        /// <summary>
        /// Gets or sets the selected change.
        /// </summary>
        /// <value>
        /// The selected change.
        /// </value>
        public object SelectedObject
        {
            get { return point; }
            set
            {
                // A value that is not a GeometryPoint, null included, keeps the previous point,
                // and the editors are bound to that point again.
                if (value is GeometryPoint gp)
                    point = gp;
                BindSupport.Assign(this, point);
            }
        }

        /// <summary>
        /// Forwards to Control.Name, so a name set through the interface also renames the control
        /// itself.
        /// </summary>
        string IPropertyControl.Name { get => Name; set => Name = value; }

        #endregion

    }

}
