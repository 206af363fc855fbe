/*
 * Builds, per runtime type, the reflected member lists that drive validation: methods and
 * properties marked with ValidateAttribute, and validation items that pair a property with one
 * validation attribute and its unit. Method and property lists are built on first request, kept in
 * static dictionaries keyed by Type and reused. Validation items depend on the instance, because
 * Context can supply minimum and maximum overrides for it. PropertyInfoSupport.GetMembers finds
 * the members. IsValidNotClearClassAttribute decides which properties receive the class-level
 * NotClearAttribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard.Extensions
{
    internal static class TypeExtensions
    {
        #region statics

        /// <summary>
        /// Keyed by the runtime type only, so the entry is rebuilt on every call and
        /// context-supplied ranges are read from the instance being validated.
        /// </summary>
        private static readonly Dictionary<Type, ValidationItem[]> validationItems = new Dictionary<Type, ValidationItem[]>();
        /// <summary>
        /// Cache for GetValidationMethods, filled lazily. An entry is never removed once built, and
        /// every caller for a type gets the same array.
        /// </summary>
        private static readonly Dictionary<Type, BindPropertyInfo[]> validationMethods = new Dictionary<Type, BindPropertyInfo[]>();
        /// <summary>
        /// Cache for GetValidationProperties, filled lazily. Like the method cache, every caller
        /// for a type gets the same array.
        /// </summary>
        private static readonly Dictionary<Type, BindPropertyInfo[]> validationProperties = new Dictionary<Type, BindPropertyInfo[]>();

        #endregion

        /// <summary>
        /// Determines whether the specified type has default constructor.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// 	<c>true</c> if [has default constructor] [the specified type]; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasDefaultConstructor(this Type type)
        {
            // A value type can always be created without arguments, even when reflection reports
            // no parameterless constructor, so it counts as having one.
            if (type.IsValueType)
            {
                return true;
            }

            // This overload finds only a public instance constructor with no parameters, so a
            // class whose parameterless constructor is private or protected yields false.
            return (type.GetConstructor(Type.EmptyTypes) != null);
        }

        public static BindPropertyInfo[] GetValidationMethods(this Type type)
        {
            if (!validationMethods.ContainsKey(type))
            {
                List<BindPropertyInfo> items = new List<BindPropertyInfo>();
                foreach (BindPropertyInfo member in PropertyInfoSupport.GetMembers(type, new string[0]))
                {
                    // Only members reported as methods and carrying ValidateAttribute are kept;
                    // properties with that attribute are collected by GetValidationProperties
                    // instead.
                    if ((member.MemberType == MemberTypes.Method) && member.IsDefined(typeof(ValidateAttribute), true))
                    {
                        items.Add(member);
                    }
                }

                // Stored even when empty, so a type without validation methods is scanned only
                // once.
                validationMethods[type] = items.ToArray();
            }

            return validationMethods[type];
        }

        /// <summary>
        /// Builds the flat list of property checks for one object, skipping properties marked
        /// ValidationIgnore. For each property the items come in this order: the class-level
        /// NotClear item if it applies, a context minimum, a context maximum, then the property's
        /// own validation attributes. A null source throws, because GetType is called on it.
        /// </summary>
        public static ValidationItem[] GetValidationItems(this object source)
        {
            Type type = source.GetType();
            validationItems.Remove(type);
            if (!validationItems.ContainsKey(type))
            {
                NotClearAttribute classAttributeNotClear = null;
                // The class-level NotClear is read only for classes and without inheritance, so a
                // struct, or a subclass of a class marked NotClear, gets no class-level item.
                if (type.IsClass)
                {
                    classAttributeNotClear = type.GetCustomAttributes(typeof(NotClearAttribute), false).FirstOrDefault() as NotClearAttribute;
                }

                List<ValidationItem> items = new List<ValidationItem>();
                foreach (BindPropertyInfo member in PropertyInfoSupport.GetMembers(type, new string[0]))
                {
                    if ((member.MemberType == MemberTypes.Property) && (!member.IsDefined(typeof(ValidationIgnore), true)))
                    {
                        UnitType unitType = UnitType.None;
                        // A property without UnitAttribute keeps UnitType.None. When there are
                        // several, the first one returned by reflection is used.
                        if (member.GetCustomAttributes(typeof(UnitAttribute), true).Length > 0)
                        {
                            unitType = ((UnitAttribute)member.GetCustomAttributes(typeof(UnitAttribute), true).GetValue(0)).UnitType;
                        }
                        if (IsValidNotClearClassAttribute(classAttributeNotClear, member))
                        {
                            ValidationItem item = new ValidationItem
                                                      {
                                                          PropertyInfo = member,
                                                          ValidationAttribute = classAttributeNotClear,
                                                          UnitType = unitType
                                                      };
                            items.Add(item);
                        }

                        bool skipMinimum = false;
                        // A minimum from Context for this instance and property name replaces any
                        // declared MinimumAttribute. Example: a property that declares a
                        // MinimumAttribute, when Context returns 5, gets one minimum item with
                        // value 5, and the declared attribute is skipped in the loop below.
                        double? contextMinimum = Context.GetMinimum(source, member.Name);
                        if (contextMinimum != null)
                        {
                            MinimumAttribute minimumAttribute = new MinimumAttribute((double)contextMinimum, true, 1e-06);
                            ValidationItem item = new ValidationItem
                                                      {
                                                          PropertyInfo = member,
                                                          ValidationAttribute = minimumAttribute,
                                                          UnitType = unitType
                                                      };
                            items.Add(item);
                            skipMinimum = true;
                        }

                        bool skipMaximum = false;
                        // Same replacement rule for the maximum. The two are independent, so a
                        // context minimum alone leaves a declared MaximumAttribute in place.
                        double? contextMaximum = Context.GetMaximum(source, member.Name);
                        if (contextMaximum != null)
                        {
                            MaximumAttribute maximumAttribute = new MaximumAttribute((double)contextMaximum, true, 1e-06);
                            ValidationItem item = new ValidationItem
                                                      {
                                                          PropertyInfo = member,
                                                          ValidationAttribute = maximumAttribute,
                                                          UnitType = unitType
                                                      };
                            items.Add(item);
                            skipMaximum = true;
                        }

                        // Attributes are read with inheritance, and only ValidationAttribute
                        // instances become items. A property's own NotClearAttribute is added here
                        // as an ordinary item.
                        foreach (object customAttribute in member.GetCustomAttributes(true))
                        {
                            if (customAttribute is ValidationAttribute)
                            {
                                // The test uses 'is', so subclasses of MinimumAttribute or
                                // MaximumAttribute are also skipped when Context supplies that
                                // bound.
                                if ((customAttribute is MinimumAttribute) && skipMinimum)
                                {
                                    continue;
                                }

                                if ((customAttribute is MaximumAttribute) && skipMaximum)
                                {
                                    continue;
                                }

                                ValidationItem item = new ValidationItem
                                                          {
                                                              PropertyInfo = member, 
                                                              ValidationAttribute = (ValidationAttribute)customAttribute,
                                                              UnitType = unitType
                                                          };
                                items.Add(item);
                            }
                        }
                    }
                }

                // Each call stores and returns a newly built array.
                validationItems[type] = items.ToArray();
            }

            return validationItems[type];
        }

        public static BindPropertyInfo[] GetValidationProperties(this Type type)
        {
            if (!validationProperties.ContainsKey(type))
            {
                List<BindPropertyInfo> items = new List<BindPropertyInfo>();
                foreach (BindPropertyInfo member in PropertyInfoSupport.GetMembers(type, new string[0]))
                {
                    // Only members reported as properties and carrying ValidateAttribute are kept.
                    // The list is stored even when empty.
                    if ((member.MemberType == MemberTypes.Property) && Attribute.IsDefined(member, typeof(ValidateAttribute), true))
                    {
                        items.Add(member);
                    }
                }

                validationProperties[type] = items.ToArray();
            }

            return validationProperties[type];
        }

        /// <summary>
        /// The class-level NotClear applies to a property only when all of these hold: the class
        /// has one, the property has no NotClear of its own (that one becomes an item in the
        /// attribute loop), and the property type is public and exactly double. So double? and
        /// every other numeric type are excluded.
        /// </summary>
        private static bool IsValidNotClearClassAttribute(NotClearAttribute classAttributeNotClear,
                                                          PropertyInfo property)
        {
            if (classAttributeNotClear == null)
            {
                return false;
            }

            object[] propertyAttributes = property.GetCustomAttributes(typeof(NotClearAttribute), true);
            if (propertyAttributes.Any())
            {
                return false;
            }

            if (!property.PropertyType.IsPublic)
            {
                return false;
            }

            if (property.PropertyType != typeof(double))
            {
                return false;
            }

            return true;
        }
    }
}
