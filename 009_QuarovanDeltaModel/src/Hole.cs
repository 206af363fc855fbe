/*
 * Holds five numeric inputs grouped under the category Hole, each stored through
 * DataEventPublisherHelper.SetAndNotify so listeners are told of every change. The attributes
 * supply unit, display format and a declared range from 0 to 1e9 for editors and validation. Clone
 * gives an independent copy.
 */
using System;
using System.ComponentModel;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    public class Hole : ICloneable
    {
        private double aro;
        private int gatAantal;
        private double gatGrootte;
        private double kTopGat;
        private double kTopGatTo;

        [Unit(UnitType.Area, AreaUnit.m2)]
        [Format("F3")]
        [Label("GatGrootte")]

        [Description("GatGrootte")]
        [Minimum(0.0, true, 1e-06)]
        [Maximum(1000000000.0, true, 1e-06)]
        [Category("Hole")]
        public double GatGrootte
        {
            get
            {
                return gatGrootte;
            }
            set
            {
                // Area in square metres, shown with three decimals.
                DataEventPublisherHelper.SetAndNotify(this, out gatGrootte, value, x => x.GatGrootte);
            }
        }


        [Minimum(0.0, true, 1e-06)]
        [Label("GatAantal")]

        [Description("GatAantal")]
        [Maximum(1000000000.0, true, 1e-06)]
        [Category("Hole")]
        [Unit(UnitType.Number)]
        public int GatAantal
        {
            get
            {
                return gatAantal;
            }
            set
            {
                // An int, so the declared maximum of 1e9 fits its range.
                DataEventPublisherHelper.SetAndNotify(this, out gatAantal, value, x => x.GatAantal);
            }
        }

        [Maximum(1000000000.0, true, 1e-06)]
        [Unit(UnitType.Number)]
        [Minimum(0.0, true, 1e-06)]
        [Category("Hole")]
        public double Aro
        {
            get
            {
                return aro;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out aro, value, x => x.Aro);
            }
        }

        [Maximum(1000000000.0, true, 1e-06)]
        [Unit(UnitType.HydraulicGradient)]
        [Category("Hole")]
        [Minimum(0.0, true, 1e-06)]
        public double KTopGat
        {
            get
            {
                return kTopGat;
            }
            set
            {
                // Declared as a hydraulic gradient, like KTopGatTo.
                DataEventPublisherHelper.SetAndNotify(this, out kTopGat, value, x => x.KTopGat);
            }
        }

        [Maximum(1000000000.0, true, 1e-06)]
        [Category("Hole")]
        [Unit(UnitType.HydraulicGradient)]
        [Minimum(0.0, true, 1e-06)]
        public double KTopGatTo
        {
            get
            {
                return kTopGatTo;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out kTopGatTo, value, x => x.KTopGatTo);
            }
        }

        #region Implementation of ICloneable

        public object Clone()
        {
            // Copies the backing fields directly instead of using the setters, so building the
            // clone publishes no change notifications. All fields are value types, so the copy
            // shares nothing with the original.
            return new Hole
                       {
                           gatGrootte=gatGrootte,
                           gatAantal=gatAantal,
                           aro = aro,
                           kTopGat = kTopGat,
                           kTopGatTo = kTopGatTo
                       };
        }

        #endregion
    }
}
