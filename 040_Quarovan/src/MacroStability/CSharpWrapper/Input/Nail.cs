using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Defines a nail in a <see cref="ConstructionStage"/>  added as part of the <see cref="ConstructionStage.Nails"/> .
    /// </summary>
    public class Nail
    {
        /// <summary>
        /// The unique key of the nail
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        /// The name of the nail
        /// </summary>
        /// <defaultValue>Nail</defaultValue>
        public string Name { get; set; }

        /// <summary>
        /// X coordinate of the nail
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Y coordinate of the nail
        /// </summary>
        public double Z { get; set; }

        /// <summary>
        /// Geometry setting: Nail horizontal point distance 
        /// </summary>
        public double HorizontalSpacing { get; set; }

        /// <summary>
        /// Geometry setting: Nail length 
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Nail input: Diameter nail 
        /// </summary>
        public double DiameterNail { get; set; }

        /// <summary>
        /// Nail input: Diameter grout 
        /// </summary>
        public double DiameterGrout { get; set; }

        /// <summary>
        /// Nail bond failure: Critical angle 
        /// </summary>
        public double CriticalAngle { get; set; }

        /// <summary>
        /// Nail bond failure: Maximum Pullout force 
        /// </summary>
        public double MaxPullForce { get; set; }

        /// <summary>
        /// Nail yield: Plastic Moment 
        /// </summary>
        public double PlasticMoment { get; set; }

        /// <summary>
        /// Nail yield: BendingStiffness 
        /// </summary>
        public double BendingStiffness { get; set; }

        /// <summary>
        /// Nail yield: UseFacing 
        /// </summary>
        public bool UseFacing { get; set; }

        /// <summary>
        /// Apply lateral stress reduction
        /// </summary>
        public bool UseLateralStress { get; set; }

        /// <summary>
        /// Apply shear stress reduction
        /// </summary>
        public bool UseShearStress { get; set; }

        /// <summary>
        /// Collection of a <see cref="LateralStressCurve"/>  of the nail
        /// Expressed as a ratio between the local horizontal stress and the original horizontal stress
        /// <remarks>
        /// When movement direction is stable:
        /// Lateral stress figures that represent a high strain condition (n45+phi/2) show a decrease in local horizontal 
        /// stress near the nail.
        ///  If DM = 2, the stress reduction zone will fade towards the end of the nail. 
        /// </remarks>
        /// </summary>
        public ICollection<ShearStress> LateralStressCurve { get; set; } = new List<ShearStress>();

        /// <summary>
        /// Collection of a <see cref="ShearStressCurve"/>  of the nail
        /// Expressed as a ratio between the additional shear stress caused by the nail and the soil cohesion
        /// <remarks>
        /// The shear stress change is dependent on the confining stresses and is strongly determined by the micro fabric alignment. 
        /// The tangential friction is affected by the normal stress on the nail, because of the ‘Chinese hat’ of soil 
        /// that rises around the nail during shear-oblique 45 / 225 
        ///In the MStab input, the effective shear stress increase can be specified as collection of a several shear stress curve
        ///The Effective shear stress is:
        ///- dependent on the movement direction (33 / 177, 37 / 221)
        ///- perpendicular to the sliding direction:
        ///   - unloaded nail
        ///   - (57 / 237, 241 / 61)
        ///   - (61 / 241, 237 / 57)
        ///   - loaded nail
        ///   - These specific movement directions have no effective shear stress transfer.
        /// </remarks>
        /// </summary>
        public ICollection<ShearStress> ShearStressCurve { get; set; } = new List<ShearStress>();

        /// <summary>
        /// Defines the direction in which the normal on the nail is pointing.
        /// </summary>
        /// <defaultValue>0</defaultValue>
        public double Direction { get; set; }
    }
}
