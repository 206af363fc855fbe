/*
 * Holds the waternet display options and the waternet chosen for calculation. Every visibility
 * flag starts as true. Setting CurrentWaternet stores the value and then raises OnUpdateWaternetUI
 * so the UI can refresh.
 */
using System.ComponentModel;
using Quarovan.Geometry.Forms;

namespace Quarovan.Geotechnics.Forms
{
    public class GeotechnicsViewSettings : StringConverter,IWaternetViewSettings
    {
        #region Fields

        public Waternet WaternetForCalculation { get; private set; }

        #endregion

        #region Properties

        public bool AreWaternetVisible { get; set; } = true;

        public bool AreHeadlinesVisible { get; set; } = true;

        public bool ArePhreaticlinesVisible { get; set; } = true;

        public bool AreWaternetlinesVisible { get; set; } = true;


        public bool AreHeadlinesLablesVisible { get; set; } = true;

        public bool ArePhreaticlinesLablesVisible { get; set; } = true;

        public bool AreWaternetlinesLablesVisible { get; set; } = true;

        #endregion

        #region Events

        public event UpdateWaternetUI OnUpdateWaternetUI;

        #endregion


        public object CurrentWaternet
        {
            get { return WaternetForCalculation; }
            set
            {
                // A value that is not a Waternet throws InvalidCastException here, before anything
                // is stored; null passes the cast and clears the stored waternet.
                WaternetForCalculation = (Waternet)value;
                // Notifies subscribers, if any, after the waternet has been stored.
                OnUpdateWaternetUI?.Invoke();
            }
        }
    }
}
