using System;
using System.ComponentModel;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    /// <summary>
    /// Nail
    /// </summary>
    [Serializable]
    public class Nail : GeometryObject
    {
        /// <summary>
        /// The head point is fixed for the lifetime of the nail; X and Z write into it, and it
        /// alone sets the bounds.
        /// </summary>
        private readonly GeometryPoint nailHeadPoint;
        private double bendingStiffness;
        private double diameterGrout;
        private double diameterNail;
        private double direction;
        private double horizontalSpacing;   
        private ShearStressCurve lateralStressCurve;
        private double length;
        private double maxPullForce;
        private double plasticMoment;
        private ShearStressCurve shearStressCurve;
        private bool useFacing;
        private bool useLateralStress ;
        private bool useShearStress;
        private const double DegreeToRadians = Math.PI / 180.0;


        /// <summary>
        /// Initializes a new instance of a <see cref="Nail"/>
        /// </summary>
        public Nail()
        {
            nailHeadPoint = new GeometryPoint();
            direction = 0;
            horizontalSpacing = 0;
            // The defaults give a 3 m nail with a 0.5 m nail diameter, pointing horizontally
            // (direction 0 degrees).
            length = 3;
            diameterNail = 0.5;
            diameterGrout = 0;
            plasticMoment = 0;
            useFacing = false;
            shearStressCurve = new ShearStressCurve();
            lateralStressCurve= new ShearStressCurve();
            maxPullForce = 0;
            useShearStress = false;
            useLateralStress = false;
        }

        /// <summary>
        /// Gets or sets the x
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double X
        {
            get
            {
                return nailHeadPoint.X;
            }
            set
            {
                nailHeadPoint.X = value;
            }
        }
        /// <summary>
        /// The x coordinate of end of the nail
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double XEnd => X + Length*Math.Cos(Direction*DegreeToRadians);

        /// <summary>
        /// The z coordinate of end of the nail
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double ZEnd => Z + Length*Math.Sin(Direction*DegreeToRadians);

        /// <summary>
        /// Gets or sets the z
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double Z
        {
            get
            {
                return nailHeadPoint.Z;
            }
            set
            {
                nailHeadPoint.Z = value;
            }
        }
        /// <summary>
        /// Gets or sets the direction
        /// </summary>
        /// <unit ref="deg" />
        [Unit(UnitType.Angle)]
        [DefaultValue(0)]
        public double Direction
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }
        /// <summary>
        /// Gets or sets the horizontal spacing
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double HorizontalSpacing
        {
            get
            {
                return horizontalSpacing;
            }
            set
            {
                horizontalSpacing = value;
            }
        }
        /// <summary>
        /// Gets or sets the length
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }
        /// <summary>
        /// Gets or sets the diameter nail
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double DiameterNail
        {
            get
            {
                return diameterNail;
            }
            set
            {
                diameterNail = value;
            }
        }
        /// <summary>
        /// Gets or sets the diameter grout
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double DiameterGrout
        {
            get
            {
                return diameterGrout;
            }
            set
            {
                diameterGrout = value;
            }
        }
        /// <summary>
        /// Gets or sets the plastic moment
        /// </summary>
        /// <unit ref="kNm" />
        [Unit(UnitType.BendingMoment)]
        public double PlasticMoment
        {
            get
            {
                return plasticMoment;
            }
            set
            {
                plasticMoment = value;
            }
        }
        /// <summary>
        /// Gets or sets the bending stiffness
        /// </summary>
        /// <unit ref="kN*m2/m" />
        [Unit(UnitType.SheetPileStiffness)]
        public double BendingStiffness
        {
            get
            {
                return bendingStiffness;
            }
            set
            {
                bendingStiffness = value;
            }
        }

        /// <summary>
        /// Gets or sets if the nail is used in combination with use facing
        /// </summary>
        /// <unit ref="" />
        [Unit(UnitType.None)]
        public bool UseFacing
        {
            get
            {
                return useFacing;
            }
            set
            {
                useFacing = value;
            }
        }
       
        /// <summary>
        /// Gets or sets if the to use use shear stress
        /// </summary>
        [Unit(UnitType.None)]
        public bool UseShearStress
        {
            get
            {
                return useShearStress;
            }
            set
            {
                useShearStress = value;
            }
        }

        /// <summary>
        /// Gets or sets if the to use user defined lateral stress values between zone1 and zone4
        /// </summary>
        [Unit(UnitType.None)]
        public bool UseLateralStress
        {
            get
            {
                return useLateralStress;
            }
            set
            {
                useLateralStress = value;
            }
        }
        /// <summary>
        /// Gets or sets the max pull force of the nail
        /// </summary>
        /// <unit ref="kN" />
        [Unit(UnitType.BendingMoment)]
        public double MaxPullForce
        {
            get
            {
                return maxPullForce;
            }
            set
            {
                maxPullForce = value;
            }
        }
        /// <summary>
        /// Gets or sets the lateral stress curve of the nail
        /// </summary>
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
        /// <summary>
        /// Gets or sets the lateral stress curve of the nail
        /// </summary>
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
        /// Gets or sets the tant critale angle of the nail
        /// </summary>
        public double CriticalAngle { get; set; }
        /// <summary>
        /// Returns the GeometryBounds of the nail
        /// </summary>
        /// <returns>GeometryBounds of the current nail</returns>
        public override GeometryBounds GetGeometryBounds()
        {
            // The bounds cover only the head point, not the nail body running to XEnd and ZEnd.
            return nailHeadPoint.GetGeometryBounds();
        }
    }
}
