/*
 * Edits a GeometryData through three bound spin editors for the left, right and bottom bounds and
 * two grids for its points and curves. A model arrives through SelectedObject or UpdateData, is
 * stored in geometryData, and Assign pushes it into every bound editor. A published selection
 * change switches the tab so the grid matching the selected element type is shown.
 */
using System.Windows.Forms;
using Quarovan.Geometry;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Geotechnics.Forms
{
    public partial class GeometryPropertyControl : UserControl, IPropertyControl
    {
        private GeometryData geometryData;

        public GeometryPropertyControl()
        {
            // Must run before the Bind calls below, since they use the designer-created controls,
            // which are null until then.
            InitializeComponent();
            ((IPropertyControl) this).Name = @"Geometry";

            this.BindTextValueAndUnit<GeometryData>(LeftLabel, LeftEdit, x => x.Left);
            this.BindTextValueAndUnit<GeometryData>(RightLabel, RightEdit, x => x.Right);
            this.BindTextValueAndUnit<GeometryData>(BottomLabel, BottomEdit, x => x.Bottom);

            this.Bind<GeometryData>(PointsGridControl, x => x.Points);
            this.Bind<GeometryData>(CurvesGridControl, x => x.Curves);

            PointsGridControl.Name = @"GeometryPointsGridViewControl";
            CurvesGridControl.Name = @"GeometryCurvesGridViewControl";

            // These captions replace the designer texts before the same controls are handed to
            // RegisterAndTranslate.
            GeometryBoundsControl.Text = @"GeometryBounds";
            PointsTabPage.Text = @"Points";
            LinesTabPage.Text = @"Curves";
            ContentsGroupControl.Text = @"Elements";

            LocalizationSupport.RegisterAndTranslate(typeof(GeometryData), GeometryBoundsControl,
                                                     LinesTabPage,
                                                     PointsTabPage,
                                                     ContentsGroupControl);
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
            this.RepairRightAnchoredControls();
        }

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            // Only points and curves switch the tab; a selection of any other type leaves the
            // current page showing.
            if (sender is GeometryPoint)
            {
                this.ContentsTabControl.SelectedTabPage = this.PointsTabPage;
            }
            else if (sender is GeometryCurve)
            {
                this.ContentsTabControl.SelectedTabPage = this.LinesTabPage;
            }
        }

        string IPropertyControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        public object SelectedObject
        {
            get
            {
                return geometryData;
            }
            set
            {
                // A value that is not GeometryData, null included, keeps the previous model, yet
                // Assign still runs and re-pushes it.
                if (value is GeometryData)
                {
                    geometryData = (GeometryData) value;
                }
                this.Assign(geometryData);
            }
        }

        public bool IsVisible
        {
            get
            {
                // True only once a GeometryData has been received.
                return geometryData != null;
            }
        }

        public void RegisterUIComponent(IReloadManager reloadManager)
        {
            reloadManager.AddComponent(this, null);
        }

        public void Reload()
        {
        }

        public void UpdateData(params object[] models)
        {
            foreach (var model in models)
            {
                if (model is GeometryData)
                {
                    // The same instance returns early without Assign; otherwise the first
                    // GeometryData in the list is assigned and the rest are ignored.
                    if (ReferenceEquals(model, geometryData)) return;

                    geometryData = model as GeometryData;
                    this.Assign(geometryData);
                    break;
                }
            }
        }
    }
}
