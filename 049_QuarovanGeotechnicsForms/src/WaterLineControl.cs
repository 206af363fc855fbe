/*
 * Shows one water line, which is a point string that may be a WaternetLine, HeadLine or
 * PhreaticLine, in a property panel. Setting SelectedObject stores the line and calls UpdateUI,
 * which shows or hides the groups, sets the caption and pushes the line into the bound editors.
 * Publisher events and UpdateData track the current GeotechnicsModel and its Waternet, and both
 * lead back to UpdateUI.
 */
using System;
using System.Windows.Forms;
using Quarovan.Standard.Forms;
using DevExpress.XtraEditors;
using Quarovan.Geometry.Forms;
using Quarovan.Geometry;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress;
using DevExpress.XtraEditors.DXErrorProvider;

namespace Quarovan.Geotechnics.Forms
{
    public partial class WaterLineControl : UserControl, IReloadableUI, IPropertyControl
    {
        private GeotechnicsModel geotechnicsModel;
        private GeometryPointString waternetLine;
        private Waternet waternetModel;

        public WaterLineControl()
        {
            InitializeComponent();
            
            Name = "Water";

            this.BindTextAndValue( NameLabel, NameValue, typeof(WaternetLine),  "Name");
            
            // The head combo is bound to the HeadLine property, which only WaternetLine carries.
            HeadEdit.BindTextAndValue( HeadLabel, HeadEdit, typeof(WaternetLine), "HeadLine");

            this.Bind(PointsGridControl, typeof (GeometryPointString), "Points");

            this.RepairRightAnchoredControls();

            DataEventPublisher.OnChanged += OnPublisherChanged;
            DataEventPublisher.OnAfterChange += OnAfterChangePublisher;
        }

        private void OnAfterChangePublisher(object sender, EventArgs e)
        {
            // Passes null because OnPublisherChanged decides only on the type and identity of the
            // sender.
            OnPublisherChanged(sender, null);
        }

        private void OnPublisherChanged(object sender, PublishEventArgs result)
        {
            if (sender is WaternetLine || sender is PhreaticLine || sender is HeadLine || sender is Waternet)
            {
                UpdateUI();
            }
            else if (sender is GeotechnicsModel)
            {
                // A new model instance always refreshes. The same instance refreshes only when its
                // CurrentWaternet object has changed, so republishing an unchanged model does
                // nothing.
                if (!ReferenceEquals(geotechnicsModel, sender))
                {
                    geotechnicsModel = (GeotechnicsModel)sender;
                    waternetModel = ((GeotechnicsModel)sender).CurrentWaternet;
                    UpdateUI();
                }
                else if (!ReferenceEquals(((GeotechnicsModel)sender).CurrentWaternet, waternetModel))
                {
                    waternetModel = ((GeotechnicsModel)sender).CurrentWaternet;
                    UpdateUI();
                }
            }
        }

        private void UpdateUI()
        {
            // Nothing is shown until SelectedObject has received a non-null line.
            if (waternetLine == null) return;

            // The head editor and the link only apply to WaternetLine. The points grid applies to
            // every kind of line.
            HeadlineGroup.Visible = waternetLine is WaternetLine;

            PointsGroup.Visible = true;

            LinkGroup.Visible = waternetLine is WaternetLine;
            if (waternetLine is WaternetLine)
            {
                HeadEdit.Assign(waternetLine);

                Name = "Waternet line";
            }

            else if (waternetLine is HeadLine)
                Name = "Head line";

            else if (waternetLine is PhreaticLine)
                Name = "Phreatic line";

            // Loads the line into every editor bound in the constructor, including the Points
            // grid.
            this.Assign(waternetLine);
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The cast assumes a WaternetLine. The link is only visible for that kind of line.
            if (((WaternetLine)waternetLine).HeadLine != null)
                DataEventPublisher.SelectionChanged(((WaternetLine)waternetLine).HeadLine);
        }

        public void RegisterUIComponent(IReloadManager aReloadManager)
        {
            aReloadManager.AddComponent(this, null);
        }

        public void Reload()
        {
            UpdateUI();
            Refresh();
        }

        public void UpdateData(params object[] models)
        {
            // Later entries overwrite earlier ones. Passing (model, waternet) leaves waternetModel
            // set to the explicit waternet.
            foreach (var model in models)    
            {
                if (model is GeotechnicsModel)
                {
                    geotechnicsModel = (GeotechnicsModel)model;
                    waternetModel = ((GeotechnicsModel)model).CurrentWaternet; 
                }
                else if (model is Waternet)
                {
                    waternetModel = (Waternet)model;

                }
            }
            UpdateUI();
        }

        #region IPropertyControl members

        public object SelectedObject
        {
            get { return waternetLine; }
            set
            {
                GeometryPointString newLine = (GeometryPointString)value;
                // A null value is ignored, so the previously shown line stays selected.
                if (newLine != null)
                {
                    waternetLine = newLine;
                    UpdateUI();
                }
            }
        }

        public bool IsVisible
        {
            get { return true; }
        }

        #endregion
    }
}
