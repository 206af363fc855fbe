/*
 * Finds the characteristic point types that matter for a set of mechanisms. Each enum value is
 * paired with its reflected member so that its attributes can be read. A value is kept only when
 * it is not marked with NoMechanismSpecificAttribute and at least one mechanism reports itself
 * active for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics.SurfaceLines
{
    [XmlOldName("Quarovan.Geotechnics.CharacteristicPointUtils")]
    public static class CharacteristicPointUtils
    {
        public static IEnumerable<CharacteristicPointType> GetAllCharacteristicPointTypesForMechanisms(
            IEnumerable<Mechanism> mechanisms)
        {
            var type = typeof(CharacteristicPointType);
            // The mechanisms are materialised once, so the Any check below does not enumerate the
            // caller's sequence again for every enum value.
            var enumeratedMechanisms = mechanisms.ToArray();

            // The query is deferred, so reflection and the mechanism checks run only when the
            // caller enumerates the result.
            return Enum.GetValues(type)
                
                .OfType<CharacteristicPointType>()
                .Select(characteristicPointType =>
                {
                    var info = type.GetMember(characteristicPointType.ToString()).Single();
                    return new
                    {
                        characteristicPointType,
                        memberInfo = info
                    };
                })
                .Where(a => !(a.memberInfo.GetCustomAttribute(typeof(NoMechanismSpecificAttribute)) is NoMechanismSpecificAttribute) && enumeratedMechanisms.Any(m => m.IsActiveForCharacteristicPointType(a.characteristicPointType)))
                .Select(a => a.characteristicPointType);
        }
    }
}
