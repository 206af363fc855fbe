/*
 * Exposes a StabilityModel through the Location interface. The 2D soil profile, surface line and
 * inwards flag are read live from the model, the 1D profile is always null, and each of these
 * overridden setters discards the value. All of these except Inwards are hidden from browsing and
 * from XML serialization.
 */
using System.Xml.Serialization;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Standard.Language;
using System.ComponentModel;

namespace Quarovan.Stability
{
    public class StabilityLocation : Location
    {
        /// <summary>
        /// This field must be set before SoilProfile2D, Surfaceline or Inwards is read, because
        /// their getters dereference it without a null check.
        /// </summary>
        private StabilityModel stabilityModel;

        public StabilityLocation()
        {
        }

        /// <summary>
        /// Stabilitymodel is set
        /// </summary>
        [Browsable(false), XmlIgnore]
        public StabilityModel StabilityModel
        {
            get { return stabilityModel; }
            set { stabilityModel = value; }
        } 

        #region Overrides of Location

        #region SoilProfile1D

        /// <summary>
        /// Soilprofile1D always null
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override SoilProfile1D SoilProfile1D
        {
            // Assigning a 1D profile has no effect, and the getter keeps returning null.
            get { return null; }
            set {}
        }

        #endregion

        #region SoilProfile2D

        /// <summary>
        /// Soilprofile2D from StabilityModel
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override SoilProfile2D SoilProfile2D
        {
            get { return stabilityModel.SoilProfile; }
            set { }
        }

        #endregion

        #region SurfaceLine2

        /// <summary>
        /// Surfaceline2 from StabilityModel
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override SurfaceLine2 Surfaceline
        {
            get { return stabilityModel.SurfaceLine2; }
            set { }
        } 

        #endregion

        #region Inwards

        /// <summary>
        /// Grid orientation Inwards is true otherwise false
        /// </summary>
        public override bool Inwards
        {
            // True only when the model's GridOrientation is Inwards. Writes are ignored, so the
            // orientation has to be changed on the model instead.
            get { return stabilityModel.GridOrientation == GridOrientation.Inwards; }
            set { }
        } 

        #endregion

        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(typeof(StabilityLocation), "StabilityLocation");
        }

        #endregion
    }
}
