/*
 * Converts input nails into construction-stage nail entries, copying position, size, strength and
 * option flags. The shear and lateral stress curves are both built by one shared helper. A null
 * nail sequence gives null and an empty one an empty array.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class NailCreator
    {
        public static ConstructionStageInputTypeNail[] Create(IEnumerable<Input.Nail> nails)
        {
            if (nails == null)
            {
                return null;
            }
            
            return nails.Select(CreateNail).ToArray();
        }

        private static ConstructionStageInputTypeNail CreateNail(Input.Nail nail)
        {
            // The Key is copied from the nail itself, not taken from a registry as it is for
            // points and loops.
            return new ConstructionStageInputTypeNail
            {
                Key = nail.Key,
                Z = nail.Z,
                X = nail.X,
                Name = nail.Name,
                MaxPullForce = nail.MaxPullForce,
                ShearStressCurve = CreateShearStressCurve(nail.ShearStressCurve),
                CriticalAngle = nail.CriticalAngle,
                UseLateralStress = nail.UseLateralStress,
                PlasticMoment = nail.PlasticMoment,
                Length = nail.Length,
                UseShearStress = nail.UseShearStress,
                UseFacing = nail.UseFacing,
                Direction = nail.Direction,
                LateralStressCurve = CreateShearStressCurve(nail.LateralStressCurve),
                HorizontalSpacing = nail.HorizontalSpacing,
                DiameterNail = nail.DiameterNail,
                BendingStiffness = nail.BendingStiffness,
                DiameterGrout = nail.DiameterGrout,
            };
        }

        /// <summary>
        /// Builds both the shear and the lateral stress curves, so a lateral curve is stored in the
        /// same ShearStressCurveType shape. A null curve gives null. An empty curve gives a curve
        /// with an empty ShearStresses array, and entry order is kept.
        /// </summary>
        private static ShearStressCurveType CreateShearStressCurve(IEnumerable<ShearStress> sheerStressCurve)
        {
            if (sheerStressCurve == null)
            {
                return null;
            }
            
            return new ShearStressCurveType
            {
                ShearStresses = sheerStressCurve.Select(CreateShearStress).ToArray()
            };
        }

        /// <summary>
        /// Copies the average stress and the distance of one curve entry.
        /// </summary>
        private static ShearStressType CreateShearStress(ShearStress shearStress)
        {
            return new ShearStressType
            {
                AverageStress = shearStress.AverageStress,
                Distance = shearStress.Distance
            };
        }
    }
}
