/*
 * A property editor for one SoilLayer2D. The constructor binds each designer editor to a property
 * path of the layer through BindSupport, localizes the three group captions and resizes the groups
 * to their contents. Setting SelectedObject hands the layer to those bindings. A static data event
 * re-runs them when a soil list changes, and Dispose unsubscribes from it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.Forms
{
    public partial class SoilLayer2DControl : UserControl, IPropertyControl
    {
        private SoilLayer2D soilLayer2D;
        /// <summary>
        /// Describes the GeometrySurface property, so IsVisible can ask whether that property is
        /// visible for the current layer.
        /// </summary>
        private readonly BindPropertyInfo propertyInfo = PropertyInfoSupport.GetPropertyInfo(typeof(SoilLayer2D), nameof(SoilLayer2D.GeometrySurface));
        public SoilLayer2DControl()
        {
            InitializeComponent();
            ((IPropertyControl)this).Name = "Surface"; // Be sure to use the same name as in the property

            BindSupport.BindTextAndValue(this, NameLabel, NameEdit, typeof(SoilLayer2D), nameof(SoilLayer2D.Name));
            BindSupport.Bind(this, AquiferCheckEdit, (SoilLayer2D l) => l.IsAquifer, BindingType.CheckEditToBool);

            BindSupport.BindTextAndValue(this, SoilNameLabel, SoilNameEdit, typeof(SoilLayer2D), nameof(SoilLayer2D.Soil));
            BindSupport.BindTextAndValue(this, SoilDescriptionLabel, SoilDescriptionValue, typeof(SoilLayer2D), $"{nameof(SoilLayer2D.Soil)}.{nameof(Soil.Description)}");
            BindSupport.Bind(this, SoilColorEdit, typeof(SoilLayer2D), $"{nameof(SoilLayer2D.Soil)}.{nameof(Soil.Color)}", BindingType.Standard);
            BindSupport.Bind(this, PointsGridControl, typeof(SoilLayer2D), $"{nameof(SoilLayer2D.GeometrySurface)}.OuterLoop.Points", BindingType.Standard);
            BindSupport.BindTextAndValue(this, InterPolationMethodLabel, InterpolationMethodEdit, (SoilLayer2D l) => l.WaterpressureInterpolationModel);

            // Each caption is set to its control's name just before RegisterAndTranslate receives
            // the three groups.
            IdentificationGroupControl.Text = "IdentificationGroupControl";
            SoilGroupControl.Text = "SoilGroupControl";
            PointsGroupControl.Text = "PointsGroupControl";
            LocalizationSupport.RegisterAndTranslate(typeof(SoilProfile2DControl), IdentificationGroupControl, SoilGroupControl, PointsGroupControl);
            FormsSupport.RepairRightAnchoredControls(this);
            FormsSupport.AdjustSizeToContents(IdentificationGroupControl);
            FormsSupport.AdjustSizeToContents(SoilGroupControl);
            DataEventPublisher.OnDataListModified += DoListModified;
        }

        // Used to be able to keep the position of the layout when hiding a soil surface panel.
        public bool IsVisible => propertyInfo.IsVisible(soilLayer2D);

        public object SelectedObject
        {
            get => soilLayer2D;
            set
            {
                // A value that is not a SoilLayer2D, including null, keeps the previous layer, and
                // Assign then runs again with that layer.
                if (value is SoilLayer2D soilProfileModel2D)
                {
                    this.soilLayer2D = soilProfileModel2D;
                }
                BindSupport.Assign(this, soilLayer2D);
            }
        }

        /// <summary>
        /// Forwards to Control.Name; the constructor sets it to "Surface".
        /// </summary>
        string IPropertyControl.Name
        {
            get => base.Name;
            set => base.Name = value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DataEventPublisher.OnDataListModified -= DoListModified;
            base.Dispose(disposing);
        }

        private void DoListModified(object sender, PublishEventArgs e)
        {
            // Other sender types are ignored.
            if (sender is List<Soil>)
            {
                BindSupport.Update(this);
            }
        }
    }
}
