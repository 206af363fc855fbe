/*
 * Holds a point string that is shown under the translated "SafeProfile" label. Every property
 * reports enabled false and visible true, through both the object and the provider interfaces.
 */
using Quarovan.Standard;
using Quarovan.Standard.Language;
using System.Collections.Generic;
using Quarovan.Geometry;
using System.ComponentModel;

namespace Quarovan.Stability
{
    public class SafeProfile:GeometryPointString, IVisibleEnabled, IVisibleEnabledProvider
    {
        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(GetType(), "SafeProfile");
        }

        /// <summary>
        /// ReadOnly(true) marks the property read-only for property editors; the getter returns the
        /// base list unchanged.
        /// </summary>
        [ReadOnly(true)]
        public override IList<GeometryPoint> Points
        {
            get { return base.Points; }
        }

        #region IVisibleEnabled Members

        public bool IsEnabled(string property)
        {
            return false;
        }

        public bool IsVisible(string property)
        {
            return true;
        }

        #endregion

        #region IVisibleEnabledProvider Members

        public bool IsEnabled(object source, string property)
        {
            return false;

        }

        public bool IsVisible(object source, string property)
        {
            return true;
        }
        #endregion
    }
}
