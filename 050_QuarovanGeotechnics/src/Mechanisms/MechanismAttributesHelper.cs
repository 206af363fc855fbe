using System.Linq;
using System.Reflection;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.Mechanisms
{
    /// <summary>
    /// Static class that provides helper methods to further map <see cref="MechanismAttribute"/> methods to
    /// <see cref="MechanismType"/>.
    /// </summary>
    public static class MechanismAttributesHelper
    {
        /// <summary>
        /// Gets the array of <see cref="Mechanism"/> relevant to the specified <see cref="MemberInfo"/>.
        /// the array is empty if the <see cref="MemberInfo"/> is not decorated with a <see cref="MechanismAttribute"/>.
        /// </summary>
        /// <param name="memberInfo">Entity's <see cref="MemberInfo"/> to get the <see cref="Mechanism"/> from</param>
        /// <returns><see cref="Mechanism"/> related to a <see cref="MechanismAttribute"/>, or empty array</returns>
        public static Mechanism[] GetMechanisms(MemberInfo memberInfo)
        {
            var attribute = AttributesHelper.GetAttribute<MechanismAttribute>(memberInfo);
            // Returns null, not an empty array, when the member has no attribute, so callers must
            // check for null.
            return attribute?.Mechanisms;
        }

        /// <summary>
        /// Determines if the specified <see cref="MemberInfo"/> contains the input <see cref="Mechanism"/>.
        /// If the <see cref="MemberInfo"/> does not have a <see cref="MechanismAttribute"/> or the <see cref="MechanismAttribute"/>'s
        /// mechanism array is empty, try to get it from the defining class of the <see cref="MemberInfo"/>.
        /// </summary>
        /// <param name="memberInfo">Entity's <see cref="MemberInfo"/> to check the <see cref="Mechanism"/> on</param>
        /// <param name="mechanism"><see cref="Mechanism"/> to look for</param>
        /// <returns>
        /// true if the <see cref="Mechanism"/> relates to the <see cref="MemberInfo"/> or 
        /// the defining type of the <see cref="MemberInfo"/>
        /// </returns>
        public static bool HasMechanism(MemberInfo memberInfo, Mechanism mechanism)
        {
            // Checks the input mechanism is part of the MechanismAttribute's mechanisms
            bool Find(Mechanism m, MechanismAttribute a) 
                => a.Mechanisms != null && a.Mechanisms.Contains(m);
            
            // An attribute on the member wins over one on its declaring type, even when the
            // member's attribute has an empty list.
            var attribute = GetFirstAttribute();

            if (attribute != null)
            {
                return Find(mechanism, attribute);
            }
            
            // A member without a declaring type, such as a top level type, can only match through
            // its own attribute.
            return memberInfo.DeclaringType != null && 
                   memberInfo.DeclaringType.TryGetFirstAttribute(out attribute) && 
                   Find(mechanism, attribute);

            // Try to get the mechanism attribute on the member, or else try to get
            // it from the first declaring attribute.
            MechanismAttribute GetFirstAttribute()
            {
                memberInfo.TryGetFirstAttribute<MechanismAttribute>(out var att);
                return att;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="MemberInfo"/> has a <see cref="MechanismAttribute"/>.
        /// </summary>
        /// <param name="memberInfo">Entity's <see cref="MemberInfo"/> to check the <see cref="Mechanism"/> on</param>
        /// <returns>
        /// true if the <see cref="MemberInfo"/> has a <see cref="MechanismAttribute"/> otherwise false.
        /// </returns>
        public static bool IsMechanism(MemberInfo memberInfo)
        {
            return memberInfo.HasAttribute<MechanismAttribute>();
        }
    }
}
