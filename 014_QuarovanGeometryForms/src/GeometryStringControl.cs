using System.Windows.Forms;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;

namespace Quarovan.Geometry.Forms
{
    /// <summary>
    /// User control to edit Geometrical string
    /// </summary>
    public partial class GeometryStringControl : UserControl, IPropertyControl
    {
        private GeometryPointString geometryPointString;

        #region Constructor
        /// <summary>
        /// Default constructor for design
        /// </summary>
        public GeometryStringControl()
        {
            InitializeComponent();

            Name = "Points";
            // The bound property is named by a string, so renaming Points in GeometryPointString
            // is not caught at compile time.
            BindSupport.Bind(this, PointsGridControl, typeof(GeometryPointString), "Points");
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets or sets the selected change.
        /// </summary>
        /// <value>
        /// The selected change.
        /// </value>
        public object SelectedObject
        {
            get { return geometryPointString; }
            set
            {
                // The cast throws for any object that is not a GeometryPointString, while null
                // passes and is bound as is.
                geometryPointString = (GeometryPointString)value;
                BindSupport.Assign(this, geometryPointString);
            }
        }

        /// <summary>
        /// Is it visible.
        /// </summary>
        public bool IsVisible { get => true; }
        #endregion

        string IPropertyControl.Name { get => Name; set => Name = value; }
    }

}
