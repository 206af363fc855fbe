/*
 * Holds the display toggles for geometry points, curves and surfaces and their labels, and exposes
 * them to a property grid as one expandable row. The ExpandableObjectConverter attribute lets the
 * grid open the object into its properties, and ToString supplies the text of the collapsed row.
 * Every toggle starts as true. Only IsAutomaticRegeneration raises change notices; the other
 * properties are plain auto-properties that notify no one.
 */
using System.ComponentModel;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geometry.Forms
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GeometryViewSettings : StringConverter, IGeometryViewSettings
    {
        #region Fields

        /// <summary>
        /// Backing field so that the setter can compare against the old value before notifying.
        /// </summary>
        private bool isAutomaticRegeneration;

        #endregion

        #region Constructor

        public GeometryViewSettings()
        {
            AreGeometryPointsVisible = true;
            AreGeometryCurvesVisible = true;
            AreGeometrySurfaceVisible = true;
            isAutomaticRegeneration = true;

            IsGeometryCurveLabelsOn = true;
            IsGeometryPointLabelsOn = true;
            IsGeometrySurfaceLabelsOn = true;
            IsGeometrySurfaceMaterialLabelsOn = true;
            IsGeometrySurfaceNameLabelsOn = true;
        }

        #endregion

        #region Public members

        /// <summary>
        /// Reporting standard values as supported is part of the StringConverter base-class
        /// contract; the class lists no values of its own.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext aContext)
        {
            return true;
        }

        /// <summary>
        /// The fixed text shown in the grid row while the settings object is collapsed.
        /// </summary>
        public override string ToString()
        {
            return "Geometry";
        }

        #endregion

        #region properties

        [Description("Visibility toggle for points")]
        [Category("Visibility")]
        [DisplayName("Point")]
        public bool AreGeometryPointsVisible { get; set; }

        [Description("Visibility toggle for curves")]
        [Category("Visibility")]
        [DisplayName("Curve")]
        public bool AreGeometryCurvesVisible { get; set; }

        [Description("Visibility toggle for Suraface")]
        [Category("Visibility")]
        [DisplayName("Surface")]
        public bool AreGeometrySurfaceVisible { get; set; }

        [Description("Set label for points")]
        [Category("Labels")]
        [DisplayName("Point")]
        public bool IsGeometryPointLabelsOn { get; set; }

        [Description("Set label for curves")]
        [Category("Labels")]
        [DisplayName("Curve")]
        public bool IsGeometryCurveLabelsOn { get; set; }

        [Description("Set label for Surface")]
        [Category("Labels")]
        [DisplayName("Surface")]
        public bool IsGeometrySurfaceLabelsOn { get; set; }

        /// <summary>
        /// This toggle and the next one share the display name Surface with the label toggle above,
        /// so the grid tells the three apart only by their descriptions.
        /// </summary>
        [Description("Set label for Surface material")]
        [Category("Labels")]
        [DisplayName("Surface")]
        public bool IsGeometrySurfaceMaterialLabelsOn { get; set; }

        [Description("Set label for Surface name")]
        [Category("Labels")]
        [DisplayName("Surface")]
        public bool IsGeometrySurfaceNameLabelsOn { get; set; }

        /// <summary>
        /// Carries no Category or Description attribute, so a property grid lists it outside the
        /// Visibility and Labels groups.
        /// </summary>
        public bool IsAutomaticRegeneration
        {
            get => isAutomaticRegeneration;
            set
            {
                // Setting the current value again is a no-op: no assignment and no notices.
                if (isAutomaticRegeneration != value)
                {
                    // The field is passed as out, so this helper must assign it; the lambda names
                    // the property for the notice.
                    DataEventPublisherHelper.SetAndNotify2(this, out isAutomaticRegeneration, value, vs => vs.IsAutomaticRegeneration, true, true);
                    // Raises a second change notice keyed on the type rather than on this
                    // instance, after the field is already updated.
                    DataEventPublisher.Changed(typeof(GeometryViewSettings));
                }
            }
        }

        #endregion

    }
}
