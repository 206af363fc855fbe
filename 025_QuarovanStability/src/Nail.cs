/*
 * Models a soil nail as a head point plus bar, grout, strength, stiffness and option values that a
 * stability model can read and edit. The publishing scalar and flag setters wrap each real change
 * in DataEventPublisher.BeforeChange and AfterChange with the property name. The X, Y and Z
 * setters instead write through to the head point and then call Changed. The two stress curves,
 * UseDefault, CriticalAngle, EI and the visibility provider are plain stores that publish nothing.
 * Visibility answers depend on an IVisibleEnabledProvider assigned from outside, while bounds and
 * hit testing defer to the head point.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Stability
{
    /// <summary>
    /// Nail class
    /// </summary>
    [Serializable]
    public class Nail : GeometryObject, IVisibleEnabled, IName
    {
        /// <summary>
        /// Readonly, so the head point object is fixed for the nail's lifetime and only its
        /// coordinates change; NailHeadPoint, X, Y and Z all reach this one instance.
        /// </summary>
        private readonly GeometryPoint nailHeadPoint;
        private double bendingStiffness;
        private double diameterGrout;
        private double diameterNail;
        private double direction;
        private double horizontalSpacing;
        /// <summary>
        /// Also a ShearStressCurve, but kept apart from shearStressCurve; the constructor gives
        /// each curve its own instance.
        /// </summary>
        private ShearStressCurve lateralStressCurve;
        private double length;
        private double maxMom;
        private double maxPullForce;
        private double plasticMoment;
        private ShearStressCurve shearStressCurve;
        /// <summary>
        /// The constructor never sets useDefault, so it starts as false; CriticalAngle and EI
        /// likewise start at 0.
        /// </summary>
        private bool useDefault;
        private bool useFacing;
        private bool useLateralStress;
        private bool useShearStress;
        /// <summary>
        /// Left null by the constructor, and while it stays null, IsVisible reports every property
        /// as hidden.
        /// </summary>
        private IVisibleEnabledProvider visibleEnabledProvider;
        private double yieldForce;

        /// <summary>
        /// A new nail has a length of 3 and a bar diameter of 0.5, and every other number and flag
        /// starts at zero or false.
        /// </summary>
        public Nail()
        {
            nailHeadPoint = new GeometryPoint();
            direction = 0;
            horizontalSpacing = 0;
            length = 3;

            diameterNail = .5;
            diameterGrout = 0;
            yieldForce = 0;
            plasticMoment = 0;
            bendingStiffness = 0;

            useFacing = false;
            // Two separate curve objects are created, so edits to the shear curve never show up in
            // the lateral curve, and neither getter returns null on a fresh nail.
            shearStressCurve = new ShearStressCurve();
            lateralStressCurve = new ShearStressCurve();
            maxPullForce = 0;
            maxMom = 0;
            useShearStress = false;
            useLateralStress = false;
        }

        /// <summary>
        /// Hands out the live head point; coordinate writes made through it bypass the X, Y and Z
        /// setters and their change events.
        /// </summary>
        [Browsable(false)]
        public GeometryPoint NailHeadPoint
        {
            get
            {
                return nailHeadPoint;
            }
        }

        [PropertyOrder(1)]
        [Format("F3")]
        [Unit(UnitType.Metre)]
        [Minimum(-1000000, true, 1e-6)]
        [Maximum(1000000, true, 1e-6)]
        public double X
        {
            get
            {
                return nailHeadPoint.X;
            }
            set
            {
                // The coordinate is stored before Changed is published, and no property name is
                // passed for X or Z.
                if (value != nailHeadPoint.X)
                {
                    nailHeadPoint.X = value;
                    DataEventPublisher.Changed(this);
                }
            }
        }

        [Browsable(false)]
        public double Y
        {
            get
            {
                return nailHeadPoint.Y;
            }
            set
            {
                if (value != nailHeadPoint.Y)
                {
                    nailHeadPoint.Y = value;
                    // Only Y passes its name to Changed, wrapped in an object array.
                    DataEventPublisher.Changed(this, new object[]
                    {
                        "Y"
                    });
                }
            }
        }

        [PropertyOrder(2)]
        [Format("F3")]
        [Unit(UnitType.Metre)]
        [Minimum(-1000000, true, 1e-6)]
        [Maximum(1000000, true, 1e-6)]
        public double Z
        {
            get
            {
                return nailHeadPoint.Z;
            }
            set
            {
                if (value != nailHeadPoint.Z)
                {
                    nailHeadPoint.Z = value;
                    DataEventPublisher.Changed(this);
                }
            }
        }

        /// <summary>
        /// DefaultValue(0) agrees with the constructor, which also sets direction to 0.
        /// </summary>
        [PropertyOrder(3)]
        [Format("F3")]
        [Unit(UnitType.Angle)]
        [Minimum(-90, true, 1e-6)]
        [Maximum(90, true, 1e-6)]
        [DefaultValue(0)]
        public double Direction
        {
            get
            {
                return direction;
            }
            set
            {
                if (value != direction)
                {
                    DataEventPublisher.BeforeChange(this, "Direction");
                    direction = value;
                    DataEventPublisher.AfterChange(this, "Direction");
                }
            }
        }

        [PropertyOrder(4)]
        [Format("F3")]
        [Unit(UnitType.Metre)]
        [Minimum(-1000000, true, 1e-6)]
        [Maximum(1000000, true, 1e-6)]
        public double HorizontalSpacing
        {
            get
            {
                return horizontalSpacing;
            }
            set
            {
                if (value != horizontalSpacing)
                {
                    DataEventPublisher.BeforeChange(this, "HorizontalSpacing");
                    horizontalSpacing = value;
                    DataEventPublisher.AfterChange(this, "HorizontalSpacing");
                }
            }
        }

        /// <summary>
        /// Length starts at 3, so setting it to 3 raises nothing. Setting it to 4 raises
        /// BeforeChange, stores 4, then raises AfterChange with "Length".
        /// </summary>
        [PropertyOrder(5)]
        [Format("F3")]
        [Unit(UnitType.Metre)]
        [Minimum(0, true, 1e-6)]
        [Maximum(100, true, 1e-6)]
        public double Length
        {
            get
            {
                return length;
            }
            set
            {
                if (value != length)
                {
                    DataEventPublisher.BeforeChange(this, "Length");
                    length = value;
                    DataEventPublisher.AfterChange(this, "Length");
                }
            }
        }

        [PropertyOrder(6)]
        [Format("F3")]
        [Unit(UnitType.Metre)]
        [Minimum(0, true, 1e-6)]
        [Maximum(10, true, 1e-6)]
        public double DiameterNail
        {
            get
            {
                return diameterNail;
            }
            set
            {
                if (value != diameterNail)
                {
                    DataEventPublisher.BeforeChange(this, "DiameterNail");
                    diameterNail = value;
                    DataEventPublisher.AfterChange(this, "DiameterNail");
                }
            }
        }

        [PropertyOrder(7)]
        [Format("F3")]
        [Unit(UnitType.Metre)]
        [Minimum(0, true, 1e-6)]
        [Maximum(10, true, 1e-6)]
        public double DiameterGrout
        {
            get
            {
                return diameterGrout;
            }
            set
            {
                if (value != diameterGrout)
                {
                    DataEventPublisher.BeforeChange(this, "DiameterGrout");
                    diameterGrout = value;
                    DataEventPublisher.AfterChange(this, "DiameterGrout");
                }
            }
        }

        [PropertyOrder(8)]
        [Format("F3")]
        [Unit(UnitType.Force)]
        [Minimum(-100000.0, true, 1e-6)]
        [Maximum(100000.0, true, 1e-6)]
        public double YieldForce
        {
            get
            {
                return yieldForce;
            }
            set
            {
                // All comparisons here use !=, so assigning NaN always counts as a change and
                // publishes both events.
                if (value != yieldForce)
                {
                    DataEventPublisher.BeforeChange(this, "YieldForce");
                    yieldForce = value;
                    DataEventPublisher.AfterChange(this, "YieldForce");
                }
            }
        }

        [PropertyOrder(9)]
        [Format("F3")]
        [Unit(UnitType.MomentPerMetre)]
        [Minimum(0, true, 1e-6)]
        [Maximum(1000000, true, 1e-6)]
        public double PlasticMoment
        {
            get
            {
                return plasticMoment;
            }
            set
            {
                if (value != plasticMoment)
                {
                    DataEventPublisher.BeforeChange(this, "PlasticMoment");
                    plasticMoment = value;
                    DataEventPublisher.AfterChange(this, "PlasticMoment");
                }
            }
        }

        [PropertyOrder(10)]
        [Format("F3")]
        [Unit(UnitType.ForceMetre2PerRadian)]
        [Minimum(0, true, 1e-6)]
        [Maximum(1000000, true, 1e-6)]
        public double BendingStiffness
        {
            get
            {
                return bendingStiffness;
            }
            set
            {
                if (value != bendingStiffness)
                {
                    DataEventPublisher.BeforeChange(this, "BendingStiffness");
                    bendingStiffness = value;
                    DataEventPublisher.AfterChange(this, "BendingStiffness");
                }
            }
        }


        /// <summary>
        /// Starts false; only an actual flip is published, with the property name, and the same
        /// holds for the two flags below.
        /// </summary>
        [PropertyOrder(11)]
        [Format("F3")]
        [Unit(UnitType.None)]
        public bool UseFacing
        {
            get
            {
                return useFacing;
            }
            set
            {
                if (value != useFacing)
                {
                    DataEventPublisher.BeforeChange(this, "UseFacing");
                    useFacing = value;
                    DataEventPublisher.AfterChange(this, "UseFacing");
                }
            }
        }

        [PropertyOrder(12)]
        [Format("F3")]
        [Unit(UnitType.None)]
        public bool UseShearStress
        {
            get
            {
                return useShearStress;
            }
            set
            {
                if (value != useShearStress)
                {
                    DataEventPublisher.BeforeChange(this, "UseShearStress");
                    useShearStress = value;
                    DataEventPublisher.AfterChange(this, "UseShearStress");
                }
            }
        }

        [PropertyOrder(13)]
        [Format("F3")]
        [Unit(UnitType.None)]
        public bool UseLateralStress
        {
            get
            {
                return useLateralStress;
            }
            set
            {
                if (value != useLateralStress)
                {
                    DataEventPublisher.BeforeChange(this, "UseLateralStress");
                    useLateralStress = value;
                    DataEventPublisher.AfterChange(this, "UseLateralStress");
                }
            }
        }

        /// <summary>
        /// MaxPullForce and MaxMom are hidden from browsing and carry no range attributes, yet
        /// their setters publish in the same way as the visible properties.
        /// </summary>
        [Browsable(false)]
        [Format("F3")]
        [Unit(UnitType.MomentPerMetre)]
        public double MaxPullForce
        {
            get
            {
                return maxPullForce;
            }
            set
            {
                if (value != maxPullForce)
                {
                    DataEventPublisher.BeforeChange(this, "MaxPullForce");
                    maxPullForce = value;
                    DataEventPublisher.AfterChange(this, "MaxPullForce");
                }
            }
        }

        [Browsable(false)]
        [Format("F3")]
        [Unit(UnitType.MomentPerMetre)]
        public double MaxMom
        {
            get
            {
                return maxMom;
            }
            set
            {
                if (value != maxMom)
                {
                    DataEventPublisher.BeforeChange(this, "MaxMom");
                    maxMom = value;
                    DataEventPublisher.AfterChange(this, "MaxMom");
                }
            }
        }

        /// <summary>
        /// The setter replaces the whole curve without any event and stores null as given; after
        /// that, the getter returns whatever was assigned.
        /// </summary>
        [Browsable(false)]
        [Category("StressCategory")]
        [Description("ShearStressCaption")]
        [Label("Shear Stress values")]
        public ShearStressCurve ShearStressCurve
        {
            get
            {
                return shearStressCurve;
            }
            set
            {
                shearStressCurve = value;
            }
        }

        [Category("StressCategory")]
        [Description("LateralStressCaption")]
        [Label("Lateral Stress values")]
        [Browsable(false)]
        public ShearStressCurve LateralStressCurve
        {
            get
            {
                return lateralStressCurve;
            }
            set
            {
                lateralStressCurve = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the provider out of XML serialization, so a nail read back from XML has
        /// a null provider and hides every property until the provider is set again.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public IVisibleEnabledProvider VisibleEnabledProvider
        {
            get
            {
                return visibleEnabledProvider;
            }
            set
            {
                visibleEnabledProvider = value;
            }
        }

        /// <summary>
        /// UseDefault has no attributes and raises no events; each write is stored directly.
        /// </summary>
        public bool UseDefault
        {
            get
            {
                return useDefault;
            }
            set
            {
                useDefault = value;
            }
        }

        /// <summary>
        /// CriticalAngle and EI are auto-properties with no change event and no range attribute.
        /// </summary>
        public double CriticalAngle { get; set; }
        public double EI { get; set; }

        /// <summary>
        /// Bounds come only from the head point, so Length and Direction do not widen them.
        /// </summary>
        public override GeometryBounds GetGeometryBounds()
        {
            return nailHeadPoint.GetGeometryBounds();
        }

        /// <summary>
        /// Only the XZ forms are compared, within the tolerance, so two points that differ only in
        /// Y match.
        /// </summary>
        public override bool ContainsPoint(Point3D point, double tolerance)
        {
            return Routines2D.DetermineIfPointsCoincide(point.GetPointXZ(), nailHeadPoint.GetPointXz(), tolerance);
        }
        
        public bool IsVisible(string property)
        {
            // With a provider, only "ShearStressCurve" is passed to it; "LateralStressCurve" and
            // any other name return true. Without a provider, every property reports false.
            if (visibleEnabledProvider!=null)
            {
                switch(property)
                {
                    case "ShearStressCurve":
                    {
                        return visibleEnabledProvider.IsVisible(this, "ShearStressCurve");
                    }
                    case "LateralStressCurve":
                    {
                        return true;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every property is enabled; this method never consults the provider.
        /// </summary>
        public bool IsEnabled(string property)
        {
            return true;
        }
    }
}
