/*
 * Shows one waternet of a geotechnics model together with the model's water settings, by binding
 * editors to model properties once in the constructor. The control keeps three references: the
 * model, its current waternet and a selected point string. Publisher events, UpdateData and the
 * SelectedObject setter change these references and then call UpdateUI, which pushes each one into
 * the container whose bindings expect its type.
 */
using System;
using System.Windows.Forms;
using Quarovan.Geometry;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;


namespace Quarovan.Geotechnics.Forms
{
    public partial class WaternetControl : UserControl, IReloadableUI, IPropertyControl
    {
        /// <summary>
        /// Set from publisher events or UpdateData; UpdateUI hands it to WaterGroup.
        /// </summary>
        private GeotechnicsModel geotechnicsModel;
        /// <summary>
        /// The selected point string shown in PointsGroup; cleared when a Waternet is selected
        /// instead.
        /// </summary>
        private GeometryPointString waternetLine;
        /// <summary>
        /// Follows the model's CurrentWaternet unless UpdateData supplies a Waternet directly;
        /// IsVisible depends on it.
        /// </summary>
        private Waternet waternetModel;


        public WaternetControl()
        {
            InitializeComponent();
            Name = "Waternet";

            // Bindings registered on the control itself are typed to Waternet and are fed by
            // this.Assign(waternetModel) in UpdateUI.
            this.BindTextValueAndUnit(WaterEditLabel, WaterValue, typeof(Waternet), nameof(Waternet.UnitWeight));
            this.BindTextValueAndUnit(WaterLevelLabel, WaterLevelValue, typeof(Waternet),
                nameof(Waternet.ExternalWaterLevel));
            this.Bind(WaterlinesGridControl, typeof(Waternet), nameof(Waternet.WaternetLineList));

            // Bindings registered on WaterGroup are typed to GeotechnicsModel and are fed by
            // WaterGroup.Assign(geotechnicsModel).
            WaterGroup.Bind(UseWaterDataCheckBox, typeof(GeotechnicsModel), nameof(GeotechnicsModel.UseWaterData),
                BindingType.Enabled);
            WaterGroup.BindTextValueAndUnit(DesignLabel, DesignValue, typeof(GeotechnicsModel),
                nameof(GeotechnicsModel.DesignLevel));
            WaterGroup.BindTextValueAndUnit(DecimateLabel, DecimateValue, typeof(GeotechnicsModel),
                nameof(GeotechnicsModel.DecimateHeight));
            WaterGroup.Bind(ExceedingLabel, typeof(GeotechnicsModel), nameof(GeotechnicsModel.ExceedingFrequency),
                BindingType.Text);

            // The four check edits bind the same ExceedingFrequency property, each paired with a
            // different ExeedingFrequency value.
            WaterGroup.Bind(Exceeding10000, typeof(GeotechnicsModel), nameof(GeotechnicsModel.ExceedingFrequency),
                ExeedingFrequency.Years10000);
            WaterGroup.Bind(Exceeding4000, typeof(GeotechnicsModel), nameof(GeotechnicsModel.ExceedingFrequency),
                ExeedingFrequency.Years4000);
            WaterGroup.Bind(Exceeding2000, typeof(GeotechnicsModel), nameof(GeotechnicsModel.ExceedingFrequency),
                ExeedingFrequency.Years2000);
            WaterGroup.Bind(Exceeding1250, typeof(GeotechnicsModel), nameof(GeotechnicsModel.ExceedingFrequency),
                ExeedingFrequency.Years1250);

            WaterGroup.Bind(WaternetsGridControl, typeof(GeotechnicsModel), nameof(GeotechnicsModel.Waternets));

            FormsSupport.RepairRightAnchoredControls(this);

            // Both publisher events end in OnPublisherChanged.
            DataEventPublisher.OnChanged += OnPublisherChanged;
            DataEventPublisher.OnAfterChange += OnAfterChangePublisher;
        }

        private void OnAfterChangePublisher(object sender, EventArgs e)
        {
            // Passes null arguments; OnPublisherChanged decides only by the sender's type.
            OnPublisherChanged(sender, null);
        }
        
        #region OnPublisherChanged
        
        private void OnPublisherChanged(object sender, PublishEventArgs result)
        {
            // A change to any waternet part only redraws with the current references and leaves
            // them unchanged.
            if (sender is WaternetLine || sender is PhreaticLine || sender is HeadLine || sender is Waternet)
            {
                UpdateUI();
                return;
            }

            if (sender is GeotechnicsModel)
            {
                // A different model replaces both references. For the same model, the panel
                // refreshes only if its CurrentWaternet changed, so repeated events from an
                // unchanged model do no work.
                if (geotechnicsModel != sender)
                {
                    geotechnicsModel = (GeotechnicsModel)sender;
                    waternetModel = ((GeotechnicsModel)sender).CurrentWaternet;
                    UpdateUI();
                }
                else if (((GeotechnicsModel)sender).CurrentWaternet != waternetModel)
                {
                    waternetModel = ((GeotechnicsModel)sender).CurrentWaternet;
                    UpdateUI();
                }
            }
        }

        #endregion

        private void UpdateUI()
        {
            this.Assign(waternetModel);
            WaterGroup.Assign(geotechnicsModel);
            PointsGroup.Assign(waternetLine);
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
        
        /// <summary>
        /// Models are applied in order, so later ones win. For (model, waternet) the given waternet
        /// stays; for (waternet, model) the model's CurrentWaternet replaces it. Other types are
        /// ignored, and UpdateUI still runs once.
        /// </summary>
        public void UpdateData(params object[] models)
        {
            foreach (var model in models)
            {
                if (model is GeotechnicsModel)
                {
                    geotechnicsModel = (GeotechnicsModel)model;
                    waternetModel = ((GeotechnicsModel)(model)).CurrentWaternet;
                    continue;
                }

                if (model is Waternet)
                {
                    waternetModel = (Waternet)model;
                    continue;
                }
            }

            UpdateUI();
        }

        public object SelectedObject
        {
            set
            {
                // Any other value leaves waternetLine as it was but still refreshes the panel.
                if (value is GeometryPointString)
                {
                    waternetLine = (GeometryPointString)value;
                }
                else if (value is Waternet)
                {
                    waternetLine = null;
                }

                UpdateUI();
            }
            get { return waternetLine; }
        }

        public bool IsVisible
        {
            // False until a model with a current waternet, or a Waternet itself, has been
            // supplied.
            get { return waternetModel != null; }
        }
    }
}
