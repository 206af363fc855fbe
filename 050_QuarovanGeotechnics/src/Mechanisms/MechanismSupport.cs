using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Quarovan.Geotechnics.Mechanisms
{
    /// <summary>
    /// Supporting structure to easily use the <see cref="MechanismAttribute"/>
    /// </summary>
    public class MechanismSupport
    {
        /// <summary>
        /// Cache of types related to a series of <see cref="Mechanism"/> values.
        /// </summary>
        /// <remarks>
        /// If the type is not found, an empty array is returned as Mechanism - note that this
        /// is different than a null value.
        /// </remarks>
        private static readonly Dictionary<Type, Dictionary<string, Mechanism[]>> types =
            new Dictionary<Type, Dictionary<string, Mechanism[]>>();

        /// <summary>
        /// Array of <see cref="Mechanism"/> values relevant to the current calculation.
        /// </summary>
        public static Mechanism[] Mechanisms { get; set; } = new Mechanism[0];

        /// <summary>
        /// Determines if the specified <see cref="type"/> has a <see cref="MechanismAttribute"/> that
        /// matches any <see cref="Mechanisms"/> ('Active' mechanisms) that are set via this object, 
        /// relevant to the entity with matching property name.
        /// </summary>
        /// <param name="enumValue">Entity's enum value to match with the <see cref="MechanismAttribute"/> and <see cref="Mechanisms"/> specified in the object</param> 
        /// <returns>
        /// <para>true if the type has a <see cref="MechanismAttribute"/>
        /// containing at least one of the <see cref="Mechanism"/>s specified in the <see cref="Mechanisms"/></para>
        /// <para>If the <see cref="MechanismAttribute"/> does not contain any mechanisms, the method returns true.</para>
        /// <para>If the <see cref="MechanismAttribute"/> does contain a mechanism, but is not to be found in the list of mechanisms associated with this class, the list returns false.</para>
        /// </returns>
        /// <seealso cref="MechanismAttribute"/>
        public static bool IsMechanismVisible(Enum enumValue)
        {
            // An enum value is looked up as a field of its enum type, by its name. A value made
            // from combined flags gives a name that matches no field, so it is always visible.
            return IsMechanismVisible(enumValue.GetType(), enumValue.ToString());
        }

        /// <summary>
        /// Determines if the specified <see cref="type"/> has a <see cref="MechanismAttribute"/> that
        /// matches any <see cref="Mechanisms"/> ('Active' mechanisms) that are set via this object, 
        /// relevant to the entity with matching property name.
        /// </summary>
        /// <param name="type">Entity type to match with the <see cref="MechanismAttribute"/> and <see cref="Mechanisms"/> specified in the object</param> 
        /// <param name="property">Name of property to which this entity applies</param>
        /// <returns>
        /// <para>true if the type has a <see cref="MechanismAttribute"/>
        /// containing at least one of the <see cref="Mechanism"/>s specified in the <see cref="Mechanisms"/></para>
        /// <para>If the <see cref="MechanismAttribute"/> does not contain any mechanisms, the method returns true.</para>
        /// <para>If the <see cref="MechanismAttribute"/> does contain a mechanism, but is not to be found in the list of mechanisms associated with this class, the list returns false.</para>
        /// </returns>
        /// <seealso cref="MechanismAttribute"/>
        public static bool IsMechanismVisible(Type type, string property)
        {
            // The lookup result is cached per type on first use, so attributes added at run time
            // are not seen again. The dictionary has no lock, so concurrent first use from several
            // threads is not guarded.
            if (!types.ContainsKey(type))
            {
                AddTypeToTypes(type);
            }

            // Members without mechanisms are left out of the cache, so they are always visible.
            if (!types[type].ContainsKey(property))
            {
                return true;
            }

            var arrayOfTypeMechanisms = types[type][property];
            foreach (var mechanismFromType in arrayOfTypeMechanisms)
            {
                // Visible when any mechanism of the member is also active. An empty Mechanisms
                // array hides every tagged member.
                foreach (var mechanism in Mechanisms)
                {
                    if (mechanismFromType == mechanism)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// If the specified type is not in the dictionary of types, it will be added along with the
        /// <see cref="Mechanism"/> values one of its members has if the member is 
        /// decorated with a <see cref="MechanismAttribute"/>. If the supplied type is an enum, it will go
        /// through each field in that enum and find its <see cref="MechanismAttribute"/>. The types, members of
        /// type and all <see cref="Mechanism"/> will become available in the cache of visibility.
        /// </summary>
        /// <param name="type"></param>
        private static void AddTypeToTypes(Type type)
        {
            var dic = new Dictionary<string, Mechanism[]>();

            // Members can either be fields or properties.
            MemberInfo[] memberInfos = new List<MemberInfo>().ToArray();

            // For enums the public static fields are the values. For other types only public
            // properties are scanned; fields are not.
            if (type.IsEnum)
            {
                memberInfos = type.GetFields();
            }
            else
            {
                memberInfos = type.GetProperties();
            }

            foreach (var member in memberInfos)
            {
                var mechanisms = member.GetMechanisms();
                // A null or empty list is skipped, so an attribute with no mechanisms acts like no
                // attribute.
                if (mechanisms != null && mechanisms.Any())
                {
                    dic[member.Name] = mechanisms;
                }
            }

            types[type] = dic;
        }
    }
}
