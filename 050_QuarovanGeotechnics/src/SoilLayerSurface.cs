namespace Quarovan.Geotechnics
{
    using System.
ComponentModel;
    using Quarovan.Standard.Attributes;
    using Quarovan.Geotechnics.Soils;

    /// <summary>
    /// This class is used as a soil layer at the surface of the soil profile.
    /// </summary>
    public class SoilLayerSurface: SoilLayer2D
    {
        /// <summary>
        /// Gets or sets the soil layer that is based in this soil layer.
        /// </summary>
        [ReadOnly(true)]
        public SoilLayer1D SoilLayer { get; set; }

        /// <summary>
        /// Gets or sets the profile in which the the layer is included
        /// </summary>
        public SoilSurfaceProfile SoilSurfaceProfile { get; set; }

        /// <summary>
        /// Gets or sets the soil of the soil layer.
        /// </summary>
        /// <value>The soil of the soil layer.</value>
        public override Soil Soil
        {
            // With no underlying 1D layer an assigned soil is dropped silently and the getter then
            // returns null.
            set { if (this.SoilLayer != null) this.SoilLayer.Soil = value; }
            get { return this.SoilLayer == null ? null : this.SoilLayer.Soil; }
        }

        /// <summary>
        /// Gets or sets whether the soil layer is an aquifer.
        /// </summary>
        [PropertyOrder(2, 0)]
        public override bool IsAquifer
        {
            // Aquifer state lives only on the underlying 1D layer; without one the value is
            // discarded and reads back as false.
            set { if (this.SoilLayer != null) this.SoilLayer.IsAquifer = value; }
            get { return this.SoilLayer != null && this.SoilLayer.IsAquifer; }
        }
    }
}
