/*
 * Holds a nail's head point and properties, deriving its tip from the head, the length and the
 * direction in degrees. The shear and lateral stress curves and the flags that switch them on are
 * stored for other code to read. The geometry bounds cover the head point only, not the body of
 * the nail.
 */
using System;
using System.ComponentModel;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    [Serializable]
    public class Nail : GeometryObject
    {
        private const double DegreeToRadians = Math.PI/180;
        /// <summary>
        /// Readonly reference whose coordinates the X and Z setters change in place.
        /// </summary>
        private readonly GeometryPoint nailHeadPoint;
        private int key;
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
        private bool useLateralStress;
        private bool useShearStress;

        /// <summary>
        /// Defaults give a 3 long nail of diameter 0.5 pointing along +X, with no grout, no facing
        /// and both stress curves switched off.
        /// </summary>
        public Nail()
        {
            key = 0;
            nailHeadPoint = new GeometryPoint();
            direction = 0;
            horizontalSpacing = 0;
            length = 3;
            diameterNail = 0.5;
            diameterGrout = 0;
            plasticMoment = 0;
            useFacing = false;

            // Each curve gets its own instance, so editing one does not change the other.
            shearStressCurve = new ShearStressCurve();
            lateralStressCurve = new ShearStressCurve();

            maxPullForce = 0;
            useShearStress = false;
            useLateralStress = false;
        }

        public int Key
        {
            get { return key; }
            set { key = value; }
        }

        [Unit(UnitType.Length)]
        public double X
        {
            get { return nailHeadPoint.X; }
            set { nailHeadPoint.X = value; }
        }

        [Unit(UnitType.Length)]
        public double XEnd
        {
            // The tip is computed on every read, for example X 0, Length 2 and Direction -30 give
            // an XEnd of about 1.732.
            get { return X + Length*Math.Cos(Direction*DegreeToRadians); }
        }

        [Unit(UnitType.Length)]
        public double ZEnd
        {
            // With the same values the tip lies 1 below the head, since sin -30 degrees is -0.5.
            get { return Z + Length*Math.Sin(Direction*DegreeToRadians); }
        }

        [Unit(UnitType.Length)]
        public double Z
        {
            get { return nailHeadPoint.Z; }
            set { nailHeadPoint.Z = value; }
        }

        [Unit(UnitType.Angle)]
        [DefaultValue(0)]
        public double Direction
        {
            // In degrees; XEnd and ZEnd convert it with DegreeToRadians.
            get { return direction; }
            set { direction = value; }
        }

        [Unit(UnitType.Length)]
        public double HorizontalSpacing
        {
            get { return horizontalSpacing; }
            set { horizontalSpacing = value; }
        }

        [Unit(UnitType.Length)]
        public double Length
        {
            get { return length; }
            set { length = value; }
        }

        [Unit(UnitType.Length)]
        public double DiameterNail
        {
            get { return diameterNail; }
            set { diameterNail = value; }
        }

        [Unit(UnitType.Length)]
        public double DiameterGrout
        {
            get { return diameterGrout; }
            set { diameterGrout = value; }
        }

        [Unit(UnitType.PressurePerLength)]
        public double PlasticMoment
        {
            get { return plasticMoment; }
            set { plasticMoment = value; }
        }

        [Unit(UnitType.Pressure)]
        public double BendingStiffness
        {
            get { return bendingStiffness; }
            set { bendingStiffness = value; }
        }

        [Unit(UnitType.None)]
        public bool UseFacing
        {
            get { return useFacing; }
            set { useFacing = value; }
        }

        [Unit(UnitType.None)]
        public bool UseShearStress
        {
            get { return useShearStress; }
            set { useShearStress = value; }
        }

        [Unit(UnitType.None)]
        public bool UseLateralStress
        {
            get { return useLateralStress; }
            set { useLateralStress = value; }
        }

        [Unit(UnitType.PressurePerLength)]
        public double MaxPullForce
        {
            get { return maxPullForce; }
            set { maxPullForce = value; }
        }

        public ShearStressCurve ShearStressCurve
        {
            get { return shearStressCurve; }
            set { shearStressCurve = value; }
        }

        public ShearStressCurve LateralStressCurve
        {
            get { return lateralStressCurve; }
            set { lateralStressCurve = value; }
        }

        /// <summary>
        /// Not set in the constructor, so it starts at 0.
        /// </summary>
        public double CriticalAngle { get; set; }

        public override GeometryBounds GetGeometryBounds()
        {
            // Only the head point counts; a long nail can reach outside these bounds.
            return nailHeadPoint.GetGeometryBounds();
        }
    }
}
