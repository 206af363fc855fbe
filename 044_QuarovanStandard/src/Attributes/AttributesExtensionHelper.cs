using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;

namespace Quarovan.Standard
{
    /// <summary>
    /// What the attributes on a member say, read as extension methods: label, format, unit,
    /// category, order, browsable, read-only, and how the member is shown (as a group of its own
    /// properties, as a link to an object, as a choice from a domain).
    /// </summary>
    public static class AttributesExtensionHelper
    {
        public static bool HasAttribute<T>(this MemberInfo member) where T : Attribute
        {
            return member != null && Attribute.IsDefined(member, typeof(T), true);
        }

        /// <summary>
        /// The [Format] of the member ("" without one).
        /// </summary>
        public static string GetFormat(this PropertyInfo property)
        {
            if (property is BindPropertyInfo bindPropertyInfo)
            {
                return bindPropertyInfo.GetFormat() ?? "";
            }
            return property.GetAttribute<FormatAttribute>()?.Format ?? "";
        }

        /// <summary>
        /// The [Label] of the member, or null without one.
        /// </summary>
        public static string GetLabel(this PropertyInfo property)
        {
            if (property is BindPropertyInfo bindPropertyInfo)
            {
                return bindPropertyInfo.GetLabel();
            }
            return property.GetAttribute<LabelAttribute>()?.Name;
        }

        public static UnitType GetUnitType(this PropertyInfo property)
        {
            if (property is BindPropertyInfo bindPropertyInfo)
            {
                return bindPropertyInfo.GetUnitType();
            }
            return property.GetAttribute<UnitAttribute>()?.UnitType ?? UnitType.None;
        }

        public static bool HasUnit(this MemberInfo member)
        {
            return member.HasAttribute<UnitAttribute>();
        }

        public static bool HasNotNoneUnit(this BindPropertyInfo property)
        {
            return property.GetUnitType() != UnitType.None;
        }

        public static bool IsReadOnly(this BindPropertyInfo property)
        {
            return !property.CanWrite || ((PropertyInfo) property).IsReadOnly();
        }

        /// <summary>
        /// [Category] of the member, or an empty string without one.
        /// </summary>
        public static string GetCategory(this MemberInfo member)
        {
            return member.GetAttribute<CategoryAttribute>()?.Category ?? "";
        }

        public static bool IsBrowsable(this MemberInfo member)
        {
            return member.GetAttribute<BrowsableAttribute>()?.Browsable ?? true;
        }

        public static int GetPrimaryPropertyOrder(this MemberInfo member)
        {
            return member.GetAttribute<PropertyOrderAttribute>()?.PrimaryRank ?? int.MaxValue;
        }

        public static int GetSecondaryPropertyOrder(this MemberInfo member)
        {
            return member.GetAttribute<PropertyOrderAttribute>()?.SecondaryRank ?? int.MaxValue;
        }

        /// <summary>
        /// A column of primary rank 0 is always shown, whatever column filter is chosen.
        /// </summary>
        public static bool IsFixedColumn(this MemberInfo member)
        {
            return member.GetAttribute<PropertyOrderAttribute>()?.PrimaryRank == 0;
        }

        /// <summary>
        /// A [Child] property holding one object (not a list): its own properties are shown as a group.
        /// </summary>
        public static bool IsContainer(this MemberInfo member)
        {
            var property = member as PropertyInfo;
            return property != null && property.HasAttribute<ChildAttribute>() && property.PropertyType != typeof(string) &&
                   !typeof(IEnumerable).IsAssignableFrom(property.PropertyType);
        }

        /// <summary>
        /// A property holding another object (not a value, text or list) is shown as a link to it;
        /// a method taking no arguments is shown as a button that runs it.
        /// </summary>
        public static bool IsLinkable(this MemberInfo member)
        {
            if (member is MethodInfo method)
            {
                return method.GetParameters().Length == 0;
            }
            var type = (member as PropertyInfo)?.PropertyType;
            return type != null && type.IsClass && type != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(type) &&
                   !typeof(System.IO.FileSystemInfo).IsAssignableFrom(type);
        }

        /// <summary>
        /// The property takes its value from a list of allowed values ([Domain]).
        /// </summary>
        public static bool IsDomain(this PropertyInfo property)
        {
            return property.HasAttribute<DomainAttribute>();
        }

        /// <summary>
        /// A file property is picked with an open dialog (the file should exist), unless its format
        /// says "save".
        /// </summary>
        public static bool ShouldExist(this PropertyInfo property)
        {
            return property.GetFormat().IndexOf("save", StringComparison.OrdinalIgnoreCase) < 0;
        }

        public static bool IsAssociatedPropertyVisible(this BindPropertyInfo property, object source)
        {
            return property.IsBrowsable() && property.IsVisible(source);
        }

        /// <summary>
        /// The label shared by the values of a property: for a dictionary entry that of the
        /// dictionary, else the property's own.
        /// </summary>
        public static string GetCommonLabel(this BindPropertyInfo property, object source)
        {
            return property is DictionaryPropertyInfo dictionaryProperty ? dictionaryProperty.GetBaseLabel(source) : property.GetLabel(source);
        }

        /// <summary>
        /// Public instance properties sorted by [PropertyOrder] (members without one last), then by
        /// declaration.
        /// </summary>
        public static List<PropertyInfo> GetPropertiesSortedByPropertyOrderAttribute(this Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                       .Select((p, i) => new { p, i })
                       .OrderBy(x => x.p.GetPrimaryPropertyOrder()).ThenBy(x => x.p.GetSecondaryPropertyOrder()).ThenBy(x => x.i)
                       .Select(x => x.p).ToList();
        }

        /// <summary>
        /// The named public properties, in the order of the names; unknown names are skipped.
        /// </summary>
        public static List<PropertyInfo> GetProperties(this Type type, string[] names)
        {
            return names.Select(n => type.GetProperty(n, BindingFlags.Public | BindingFlags.Instance)).Where(p => p != null).ToList();
        }

        /// <summary>
        /// The actions of a type: public instance methods without arguments that are not property
        /// accessors or object's own, sorted by [PropertyOrder].
        /// </summary>
        public static List<MethodInfo> GetActionsSortedByPropertyOrderAttribute(this Type type)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                       .Where(m => !m.IsSpecialName && m.DeclaringType != typeof(object) && m.GetParameters().Length == 0 && m.ReturnType == typeof(void))
                       .Select((m, i) => new { m, i })
                       .OrderBy(x => x.m.GetPrimaryPropertyOrder()).ThenBy(x => x.m.GetSecondaryPropertyOrder()).ThenBy(x => x.i)
                       .Select(x => x.m).ToList();
        }

        /// <summary>
        /// Selecting an object of this type selects it whole when one of its [Child] properties says so.
        /// </summary>
        public static bool IsCompleteSelection(this Type type)
        {
            return type.GetProperties().Any(p => p.GetAttribute<ChildAttribute>()?.CompleteSelection == true);
        }

        /// <summary>
        /// The property a lambda like "x => x.Items" names.
        /// </summary>
        public static PropertyInfo AsPropertyInfo<T, TResult>(this Expression<Func<T, TResult>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            return (body as MemberExpression)?.Member as PropertyInfo ?? throw new ArgumentException("Not a property expression", nameof(expression));
        }
    }
}
