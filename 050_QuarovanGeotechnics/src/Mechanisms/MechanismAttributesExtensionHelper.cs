using System.Linq;
using System.Reflection;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.Mechanisms
{
    /// <summary>
    /// Extension helper that adds some methods to the <see cref="MemberInfo"/> object provided by Reflection.
    /// These extensions can be used to determine the mechanisms related to the input fields or properties of an entity.
    /// </summary>
    /// <remarks>
    /// See <see cref="MechanismAttribute"/> for more information about what entities can have a Mechanism.
    /// </remarks>
    public static class MechanismAttributesExtensionHelper
    {
        /// <summary>
        /// Returns an array of <see cref="Mechanism"/> relevant to the entity to which this <see cref="MemberInfo"/> belongs.
        /// The array is empty if the entity does not have any related <see cref="Mechanism"/> values.
        /// </summary>
        /// <param name="memberInfo"><see cref="MemberInfo"/> from entity</param>
        /// <returns>Array of <see cref="Mechanism"/> (may be empty)</returns>
        public static Mechanism[] GetMechanisms(this MemberInfo memberInfo)
        {
            // This only forwards to MechanismAttributesHelper, so both give the same result; this
            // form can be called as an extension on any MemberInfo.
            return MechanismAttributesHelper.GetMechanisms(memberInfo);
        }

        /// <summary>
        /// Determines if the specified <see cref="MemberInfo"/> contains the mechanism passed to the method.
        /// If the <see cref="MemberInfo"/> did not directly declare a <see cref="MechanismAttribute"/>, try to
        /// find that attribute using the defining type of the <see cref="MemberInfo"/>.
        /// </summary>
        /// <param name="memberInfo"><see cref="MemberInfo"/> from entity</param>
        /// <param name="mechanism">Mechanism to find in the array of mechanisms in the <see cref="MemberInfo"/></param>
        /// <returns>true if the input mechanism was found, otherwise false</returns>
        public static bool HasMechanism(this MemberInfo memberInfo, Mechanism mechanism)
        {
            // The fallback to the declaring type happens only when the member has no
            // MechanismAttribute. An attribute without the mechanism still gives false.
            return MechanismAttributesHelper.HasMechanism(memberInfo, mechanism);
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="MemberInfo"/> belongs to an entity related to one or more
        /// <see cref="Mechanism"/> values.
        /// </summary>
        /// <param name="memberInfo"><see cref="MemberInfo"/> from entity</param>
        /// <returns>true if there is at least one <see cref="Mechanism"/> relevant to the entity hosting this <see cref="MemberInfo"/></returns>
        public static bool IsMechanism(this MemberInfo memberInfo)
        {
            // True as soon as the attribute is present, even when it lists no mechanisms.
            return MechanismAttributesHelper.IsMechanism(memberInfo);
        }
    }
}
