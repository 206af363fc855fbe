using Quarovan.Geotechnics.Mechanisms;

namespace Quarovan.Geotechnics.SurfaceLines
{
    public static class MechanismCharacteristicPointExtensions
    {
        /// <summary>
        /// Whether the characteristic point type applies to the mechanism: its
        /// <see cref="MechanismAttribute"/> names the mechanism.
        /// </summary>
        public static bool IsActiveForCharacteristicPointType(this Mechanism mechanism, CharacteristicPointType characteristicPointType)
        {
            var member = typeof(CharacteristicPointType).GetField(characteristicPointType.ToString());
            return member != null && MechanismAttributesHelper.HasMechanism(member, mechanism);
        }
    }
}
