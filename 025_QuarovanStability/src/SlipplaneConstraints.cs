/*
 * Holds the user-set limits on slip planes: minimum depth and length, whether zones are created,
 * and an optional X range for the entry point. Every setter raises BeforeChange and AfterChange
 * around the assignment, so listeners see each edit. IsEnabled turns the entry range off while
 * CreateZones is true.
 */
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Stability
{
    public class SlipplaneConstraints : IVisibleEnabled
    {
        private double slipPlaneMinDepth;
        private bool createZones;
        /// <summary>
        /// Both entry bounds start as NaN rather than zero, and their properties are the only ones
        /// marked Clearable.
        /// </summary>
        private double xEntryMin = double.NaN;
        private double xEntryMax = double.NaN;
        private double slipPlaneMinLength;

        /// <summary>
        /// The attributes limit depth to 0 through 100 and the length below to 0 through 1000, in
        /// length units.
        /// </summary>
        [Unit(UnitType.Length), Format("F3"),Quarovan.Standard.Validation.Minimum(0, true),Quarovan.Standard.Validation.Maximum(100.0,true),PropertyOrder(1),Label("Minimal slip plane depth")]
        public double SlipPlaneMinDepth
        {
            get { return slipPlaneMinDepth; }
            set
            {
                // BeforeChange runs while the old value is still stored and AfterChange runs after
                // the new one is set, so a listener can read both values.
                DataEventPublisher.BeforeChange(this, "SlipPlaneMinDepth");
                slipPlaneMinDepth = value;
                DataEventPublisher.AfterChange(this, "SlipPlaneMinDepth");
            }
        }

        [Unit(UnitType.Length),Format("F3"),Label("Minimal slip plane length"),Quarovan.Standard.Validation.Maximum(1000, true),PropertyOrder(1),Quarovan.Standard.Validation.Minimum(0,true)]
        public double SlipPlaneMinLength
        {
            get { return slipPlaneMinLength; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipPlaneMinLength");
                slipPlaneMinLength = value;
                DataEventPublisher.AfterChange(this, "SlipPlaneMinLength");
            }
        }

        public bool CreateZones
        {
            get { return createZones; }
            set
            {
                DataEventPublisher.BeforeChange(this, "CreateZones");
                createZones = value;
                DataEventPublisher.AfterChange(this, "CreateZones");
            }
        }

        [Unit(UnitType.Length), Label("X min entry"),ClearableAttribute,Format("F3")]
        public double XEntryMin
        {
            get { return xEntryMin; }
            set
            {
                DataEventPublisher.BeforeChange(this, "XEntryMin");
                xEntryMin = value;
                DataEventPublisher.AfterChange(this, "XEntryMin");
            }
        }

        [Unit(UnitType.Length),Label("X max entry"),Format("F3"), ClearableAttribute]
        public double XEntryMax
        {
            get { return xEntryMax; }
            set
            {
                DataEventPublisher.BeforeChange(this, "XEntryMax");
                xEntryMax = value;
                DataEventPublisher.AfterChange(this, "XEntryMax");
            }
        }

        /// <summary>
        /// Returns false for XEntryMin and XEntryMax while CreateZones is true; every other
        /// property name, including unknown ones, is enabled.
        /// </summary>
        public bool IsEnabled(string property)
        {
            switch (property)
            {
                // When xMax and xMin are specified, createZones cannot be true
                case "XEntryMin":
                case "XEntryMax":
                    return !CreateZones;
            }
            return true;
        }

        public bool IsVisible(string property)
        {
            return true;
        }
    }
}
