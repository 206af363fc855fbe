using Quarovan.Standard;
using Quarovan.Standard.Language;
using System.Collections.Generic;
using Quarovan.Geometry;
using System.ComponentModel;

namespace Quarovan.Stability
{
    /// <summary>
    /// Outline whose points are shown read-only, like SafeProfile; every property reports disabled
    /// and visible.
    /// </summary>
    public class RestProfile:GeometryPointString, IVisibleEnabled, IVisibleEnabledProvider
    {
        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(GetType(), "RestProfile");
        }

        /// <summary>
        /// The ReadOnly attribute applies only to editing through property grids; the list returned
        /// by the base class is exposed as it is.
        /// </summary>
        [ReadOnly(true)]
        public override IList<GeometryPoint> Points
        {
            get { return base.Points; }
        }

        #region Implementation of IVisibleEnabled

        /// <summary>
        /// Sets the enabled property
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        public bool IsEnabled(string property)
        {
            // Always false, whatever the property, so the profile cannot be edited through the
            // interface.
            return false;
        }

        #region IVisibleEnabled Members

        /// <summary>
        ///   Determines whether [is visible] [the specified property].
        /// </summary>
        /// <param name="property"> The property. </param>
        /// <returns> <c>true</c> if [is visible] [the specified property]; otherwise, <c>false</c> . </returns>
        public bool IsVisible(string property)
        {
            // Always true, so every property stays shown even though none can be edited.
            return true;
        }

        #endregion

        #endregion

        #region IVisibleEnabledProvider Members

        /// <summary>
        /// Determines whether the specified source is enabled.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="property">The property.</param>
        /// <returns>
        ///   <c>true</c> if the specified source is enabled; otherwise, <c>false</c> .
        /// </returns>
        public bool IsEnabled(object source, string property)
        {
            // The provider form also ignores the source and always reports disabled.
            return false;

        }

        /// <summary>
        /// Determines whether [is visible] [the specified source].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="property">The property.</param>
        /// <returns>
        ///   <c>true</c> if [is visible] [the specified source]; otherwise, <c>false</c> .
        /// </returns>
        public bool IsVisible(object source, string property)
        {
            return true;
        }
        #endregion
    }
}
