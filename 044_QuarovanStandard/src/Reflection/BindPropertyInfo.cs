using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection.Enumerator;
using Quarovan.Standard.Units;
using System.Collections.Generic;

namespace Quarovan.Standard.Reflection
{
    /// <summary>
    /// Contains information about a property or method of an object
    /// </summary>
    public class BindPropertyInfo : PropertyInfo, IComparable<BindPropertyInfo>
    {
        /// <summary>
        /// Per-type cache of whether TrackChangesAttribute is present; it is static and
        /// unsynchronised, so shared by all instances and not safe for concurrent first use of a
        /// type.
        /// </summary>
        private static readonly Dictionary<Type, bool> isTrackChanges = new Dictionary<Type, bool>();
        private readonly Image image;
        private readonly MemberInfo memberInfo;
        private readonly MethodInfo methodInfo;

        /// <summary>
        /// Null when this wraps a method; the PropertyInfo overrides that use it then throw.
        /// </summary>
        internal PropertyInfo propertyInfo;

        private bool clearable;
        private Enum dataUnitType;
        private int decimals;
        private string description = "";
        private bool enabled = true;
        private string format = "";
        private string helpLocation;
        private char formatIdentifier = 'F';
        private Impact impact = Impact.Computation;
        private string label = "";
        private Units.UnitType unitType;
        private string permissions = "";
        /// <summary>
        /// int.MaxValue ranks properties without an explicit order after all ordered ones.
        /// </summary>
        private int primaryRank = int.MaxValue;
        private int secondaryRank = int.MaxValue;
        private readonly bool visible = true;

        /// <summary>
        /// Constructor of the PropertyInfo class. The propertyInfo and methodInfo are casted from
        /// the given MemberInfo. If they are filled, it means that the given memberInfo contains information to
        /// be modified or executed using reflection.
        /// </summary>
        /// <param name="memberInfo">The reflection information to construct a reflective property or information</param>
        public BindPropertyInfo(MemberInfo memberInfo)
        {
            this.memberInfo = memberInfo;
            propertyInfo = memberInfo as PropertyInfo;
            methodInfo = memberInfo as MethodInfo;
            Initialize();
        }

        /// <summary>
        /// GetTranslationID overrides the property getter. It is used to request a translated text used in the GUI.
        /// Such a text is referred to using a key with this implementation.
        /// </summary>
        public string GetTranslationID { get; private set; } = "";

        #region PropertyInfo implementation
        /// <summary>
        /// The MemberTypes enumeration of the PropertyInfo class. This returns the MembeTypes Property if it is an instance of
        /// PropertyInfo, else it returns MemberTypes Method.
        /// </summary>
        public override MemberTypes MemberType {
            // Anything that is not a property is reported as a method, even when the member is
            // neither.
            get { return propertyInfo != null ? MemberTypes.Property : MemberTypes.Method; }
        }

        /// <summary>
        /// Attributes of an property.
        /// </summary>
        public override PropertyAttributes Attributes {
            get { return propertyInfo.Attributes; }
        }

        /// <summary>
        /// Shows if the property may be read using reflection
        /// </summary>
        public override bool CanRead {
            get { return propertyInfo.CanRead; }
        }

        /// <summary>
        /// Shows if the property may be written using reflection
        /// </summary>
        public override bool CanWrite {
            get { return propertyInfo.CanWrite; }
        }

        /// <summary>
        /// Type of the property. Returns null if property info is null (method info would be filled then).
        /// </summary>
        public override Type PropertyType {
            get { return propertyInfo != null ? propertyInfo.PropertyType : null; }
        }

        /// <summary>
        /// The declaring type of the property
        /// </summary>
        public override Type DeclaringType {
            get { return memberInfo.DeclaringType; }
        }

        /// <summary>
        /// Name of the property
        /// </summary>
        public override string Name {
            get { return memberInfo.Name; }
        }

        public override Type ReflectedType {
            get { return memberInfo.ReflectedType; }
        }

        public bool HasDomain { get; private set; }

        public virtual Type FinalDeclaringType {
            get { return memberInfo.DeclaringType; }
        }

        public bool ApplyToRelevantDecimals { get; private set; }

        /// <summary>
        /// Attributes matching for the attribute given and the eventual inherited properties.
        /// </summary>
        /// <param name="attributeType">attributeType of the attributes that are required</param>
        /// <param name="inherit">inherit of the attributes that are required</param>
        /// <returns>Attribute</returns>
        public System.Attribute GetCustomAttribute(Type attributeType, bool inherit)
        {
            return System.Attribute.GetCustomAttribute(memberInfo, attributeType, inherit);
        }

        /// <summary>
        /// If this instance is a method, if it does not return the parameters
        /// from the methodInfo. Method information may be cast from this object used.
        /// </summary>
        /// <returns>
        /// A array of ParameterInfo objects. This array is empty if there are no parameters.
        /// </returns>
        public virtual ParameterInfo[] GetParameters()
        {
            return methodInfo.GetParameters();
        }

        /// <summary>
        /// Invokes the behind propertyinfo
        /// </summary>
        /// <param name="source">Object to be invoked</param>
        /// <param name="parameters">Parameters used for the invoke</param>
        /// <returns>Object</returns>
        public virtual object Invoke(object source, params object[] parameters)
        {
            return methodInfo.Invoke(source, parameters);
        }

        /// <summary>
        /// Gets the label for a specific object. If the source is a descriptive objext, and has a friendly name, 
        /// this friendly name is returned. In case it is not descriptive, the label is returned from the
        /// attribute.
        /// </summary>
        /// <param name="source">The source object</param>
        /// <returns>A string containing the label</returns>
        public virtual string GetLabel(object source = null)
        {
            var localizedName = "";
            if (source is IDescriptive descriptive)
            {
                localizedName = descriptive.GetName(memberInfo.Name);
            }

            if (string.IsNullOrEmpty(localizedName))
            {
                // Fallback when the source gives no name: look up the translation by the
                // translation id for the declaring type.
                localizedName = LocalizationManager.GetTranslatedText(FinalDeclaringType, GetTranslationID);
                // In English, an explicit Label attribute that differs from both the translation
                // and the member name wins and is written back into the translations.
                if ((LocalizationManager.CurrentLanguage == LanguageType.English) &&
                    (!string.IsNullOrEmpty(localizedName))
                    && (!localizedName.Equals(label)) // label is not localized name
                    && (!label.Equals(memberInfo.Name))) // label is not memberName (but e.g. specific label)
                {
                    localizedName = label;
                    LocalizationManager.UpdateTranslation(FinalDeclaringType, GetTranslationID, label);
                }
            }

            return localizedName;
        }

        /// <summary>
        /// Gets the description for a specific object. If the source is a descriptive object, and has a friendly description, 
        /// this description is returned. In case it is not descriptive, the description is returned from the
        /// attribute.
        /// </summary>
        /// <param name="source">The source object</param>
        /// <returns>A string containing the label</returns>
        public virtual string GetDescription(object source)
        {
            // Returns an empty string for a null source, unlike GetLabel which still looks up a
            // translation.
            if (source == null) return "";

            var desc = "";
            if (source is IDescriptive descriptive)
                desc = descriptive.GetDescription(memberInfo.Name);

            if (string.IsNullOrEmpty(desc))
            {
                desc = LocalizationManager.GetTranslatedText(FinalDeclaringType, GetTranslationID + "Description");
            }

            // The attribute check is cached per source type, since reflection on every call is
            // slow.
            if (!isTrackChanges.ContainsKey(source.GetType()))
            {
                isTrackChanges[source.GetType()] = System.Attribute.IsDefined(source.GetType(), typeof(TrackChangesAttribute));
            }
            if (DataSourceManager.Active && isTrackChanges[source.GetType()])
            {
                // Source information is appended only while the data source manager is active and
                // the source type carries TrackChangesAttribute.
                desc += "\n" + "Source : " + DataSourceManager.GetSource(source, memberInfo.Name);
            }

            desc = AddAditionalHelpText(desc);
            // Debug output calls IsEnabled and IsVisible, which update the cause fields as a side
            // effect.
            desc = AddDebugInformation(desc, source);
            return desc;
        }


        /// <summary>
        /// Determines if the propertyInfo is enabled for an interface
        /// </summary>
        /// <param name="source">The source object</param>
        /// <returns>True if it is enabled, otherwise it returns false</returns>
        public virtual bool IsEnabled(object source = null)
        {
            // A context value overrides everything.
            bool? nullableEnabled = Context.IsEnabled(source, memberInfo.Name);
            if (nullableEnabled != null)
            {
                EnableCause = Enumerator.PropertyEnableCause.EnabledInContext;
                return nullableEnabled.Value;
            }

            return IsDefaultEnabled(source);
        }

        private PropertyEnableCause EnableCause { get; set; }

        private PropertyVisibleCause VisibleCause { get; set; }

        /// <summary>
        /// Determines if the propertyInfo is visible
        /// </summary>
        /// <param name="source">The source object</param>
        /// <returns>True if it is visible, otherwise it returns false</returns>
        public virtual bool IsVisible(object source)
        {
            // A context value overrides every default rule, including permissions.
            bool? nullableVisible = Context.IsVisible(source, memberInfo.Name);
            if (nullableVisible != null)
            {
                VisibleCause = PropertyVisibleCause.VisibleInContext;
                return nullableVisible.Value;
            }

            return IsDefaultVisible(source);
        }

        /// <summary>
        /// Used for giving back the image of a propertyInformation
        /// </summary>
        /// <returns>Image</returns>
        public virtual Image GetImage()
        {
            return image;
        }

        /// <summary>
        /// Gets the value of the property and returns it. If the property type is 
        /// double, it is assumed to have a unit. The value of the property is multiplied by the unittype
        /// value like is specified in the PropertyInfo and the value returned.
        /// </summary>
        /// <param name="source">The object that owns the property</param>
        /// <returns>The new value</returns>
        public object GetUserValue(object source)
        {
            if (PropertyType == typeof(double) || PropertyType == typeof(float) || PropertyType == typeof(decimal) || PropertyType == typeof(double?) && GetValue(source, null) != null)
            {
                var unit = GetUnit(source);
                var dataUnit = GetDataUnit(source);

                // Float and decimal are widened to double here, and the result is always returned
                // as double.
                var value = Convert.ToDouble(GetValue(source, null));
                if (dataUnit != null)
                {
                    // With a data unit, the stored value is first converted to the base unit
                    // before the user unit conversion.
                    value = UnitsManager.GetBaseValue(unit, dataUnit, value);
                }

                value = UnitsManager.GetUserValue(GetUnit(source), value);
                return value;
            }
            return GetValue(source, null);
        }

        /// <summary>
        /// Sets the given value using reflection and thereby updating the property of the object owning
        /// the property (source). If the value is double, it is taken for granted that the value must
        /// be devided by the unittype related to the property.
        /// </summary>
        /// <param name="source">The object to be updated</param>
        /// <param name="value">The new value to be written to the property</param>
        public void SetUserValue (object source, object value)
        {
            if (PropertyType == typeof(double) || PropertyType == typeof(float) || PropertyType == typeof(decimal) || PropertyType == typeof(double?) && value != null)
            {
                double doublevalue = 0;
                if (value is string)
                {
                    // An unparsable string leaves the property unchanged without any error.
                    var convertedValue = TryParseDouble(value as string);
                    if (convertedValue == null)
                        return;

                    doublevalue = convertedValue.Value;
                }
                else
                {
                    doublevalue = Convert.ToDouble(value);
                }
                // Reverse of GetUserValue: user unit to base unit, then to the data unit if one is
                // set.
                doublevalue = UnitsManager.GetBaseValue(GetUnit(source), doublevalue);
                if(GetDataUnit(source) != null)
                doublevalue = UnitsManager.GetUserValue(GetUnit(source), GetDataUnit(source), doublevalue);
                value = Convert.ChangeType(doublevalue, Nullable.GetUnderlyingType(PropertyType) ?? PropertyType);
            }

            SetValue(source, value, null);
        }

        /// <summary>
        /// gets the unitString
        /// </summary>
        public string GetUnitString()
        {
            return "[" + UnitsManager.GetUserUnitString(unitType) + "]";
        }

        /// <summary>
        /// Returns the userunitstring
        /// </summary>
        public string GetUnitString(object dataSource)
        {
            return "[" + UnitsManager.GetUserUnitString(GetUnit(dataSource)) + "]";
        }


        /// <summary>
        /// Returns the defaultvalue from a type and a property
        /// </summary>
        public virtual object GetDefaultValue(Type type, string property)
        {
            return Context.GetDefault(type, memberInfo.Name);
        }

        /// <summary>
        /// Gives back the format for a property
        /// </summary>
        public virtual string GetFormat(object source = null)
        {
            // is there a Format defined in the Context class for the DictionaryMap
            var contextFormat = Context.GetFormat(DeclaringType, source, memberInfo.Name);
            if (contextFormat != null)
            {
                return contextFormat as string;
            }
            // is there a Format defined on class level
            var descriptive = source as IDescriptive;
            if (descriptive != null)
            {
                var customFormat = descriptive.GetFormat(memberInfo.Name);
                if (!String.IsNullOrWhiteSpace(customFormat))
                {
                    return customFormat;
                }
            }

            return format;
        }

        /// <summary>
        /// Gives back the format for a value
        /// </summary>
        public string GetFormatForValue(double value, object parent = null)
        {
            // is there a Format defined in the Context class for the DictionaryMap
            var contextFormat = Context.GetFormat(DeclaringType, parent, memberInfo.Name);
            if (contextFormat != null)
            {
                return contextFormat as string;
            }

            // Relevant-decimal formatting applies only to nonzero values below 1 in magnitude;
            // everything else uses the normal format.
            if (!ApplyToRelevantDecimals || decimals == 0 || Math.Abs(value) >= 1 || value == 0.0)
                return GetFormat(parent);

            var relevantDecimals = 0;
            var acc = value;
            // Counts the leading zero positions, for example 0.0042 needs three multiplications to
            // reach 4.2.
            while (Math.Abs(acc) < .99)
            {
                acc = acc * 10;
                relevantDecimals++;
            }

            // With format F2 and value 0.0042, relevantDecimals is 3, so the result is F4 (max of
            // 2 and 3 + 2 - 1), keeping two significant digits.
            return formatIdentifier + Math.Max(decimals, relevantDecimals + decimals - 1).ToString();
        }

        /// <summary>
        /// Returns the impact from a property
        /// </summary>
        public virtual Impact GetImpact(object source = null)
        {
            if (source is IDescriptive descriptive)
            {
                Impact? impact = descriptive.GetImpact(memberInfo.Name);
                if (impact != null)
                {
                    return impact.Value;
                }
            }
            return impact;
        }

        /// <summary>
        /// Returns the unit of the property
        /// </summary>
        public virtual UnitType GetUnit(object source)
        {
            if (source is IDescriptive descriptive)
            {
                UnitType? unit = descriptive.GetUnit(memberInfo.Name);
                if (unit != null)
                {
                    return (UnitType) unit;
                }
            }
            return unitType;
        }

        /// <summary>
        /// Returns the unit of the property
        /// </summary>
        public virtual Enum GetDataUnit(object source)
        {
            return dataUnitType;
        }

        /// <summary>
        /// The allowed values of the property: those the source gives (IDomain), unless the
        /// current context gives a domain.
        /// </summary>
        public virtual ICollection GetDomain(object source)
        {
            var domain = source is IDomain ? ((IDomain) source).GetDomain(Name) : null;
            return Context.GetDomain(source, Name, domain);
        }

        /// <summary>
        /// The method this describes; null for a property.
        /// </summary>
        public MethodInfo Method => memberInfo as MethodInfo;

        public T GetAttribute<T>() where T : System.Attribute
        {
            return AttributesHelper.GetAttribute<T>(memberInfo);
        }

        public UnitType GetUnitType()
        {
            return unitType;
        }

        public virtual bool AllowNullInput()
        {
            return clearable;
        }

        /// <summary>
        /// Return the owner that either contains a property itself or indirectly contains a property 
        /// </summary>
        /// <param name="source">The direct object to get a proeprty from</param>
        /// <returns>The parent, otherwise the original source.</returns>
        public virtual object GetDirectParent(object source)
        {
            return source;
        }

        /// <summary>
        /// If the property is indirectly retrieved, a new property name may be necessary.
        /// </summary>
        public virtual string GetDirectParentPropertyName()
        {
            return Name;
        }

        /// <summary>
        /// Determines if a container contains a specific property. For BindPropertyInfo this is the case
        /// if they are equal but some inheriting classes may decide otherwise (e.g. TreeViewPropertyInfo).
        /// </summary>
        /// <param name="owner">The owner of the property</param>
        /// <param name="source">The container</param>
        /// <returns>True when the property member is contained, otherwise false</returns>
        public virtual bool Contains(object owner, object source)
        {
            return owner==source;
        }

        public override MethodInfo[] GetAccessors(bool nonPublic)
        {
            return propertyInfo.GetAccessors(nonPublic);
        }

        public override MethodInfo GetGetMethod(bool nonPublic)
        {
            return propertyInfo.GetGetMethod(nonPublic);
        }

        public override ParameterInfo[] GetIndexParameters()
        {
            return propertyInfo.GetIndexParameters();
        }

        public override MethodInfo GetSetMethod(bool nonPublic)
        {
            return propertyInfo.GetSetMethod(nonPublic);
        }


        public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, 
            System.Globalization.CultureInfo culture)
        {
            return propertyInfo.GetValue(obj, invokeAttr, binder, index, culture);
        }

        public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, 
            System.Globalization.CultureInfo culture)
        {
            // Any exception from the setter, including a failing conversion, is swallowed, so a
            // failed write looks like a successful one.
            try {
                propertyInfo.SetValue(obj, value, invokeAttr, binder, index, culture);
            }
            catch(Exception)
            {
                // setvalue could have no consequence because of the DictionaryObject. So no message
                // and no throwing exception. Fits in the conpacept but is kind of ugly!
            }
        }

        public override object[] GetCustomAttributes(Type attributeType, bool inherit)
        {
            // As IsDefined below: a property's own GetCustomAttributes ignores inherit.
            return System.Attribute.GetCustomAttributes(memberInfo, attributeType, inherit);
        }

        public override object[] GetCustomAttributes(bool inherit)
        {
            return memberInfo.GetCustomAttributes(inherit);
        }

        public override bool IsDefined(Type attributeType, bool inherit)
        {
            return System.Attribute.IsDefined(memberInfo, attributeType, inherit);
        }

        /// <summary>
        /// Returns the name of the bindpropertyinfo
        /// </summary>
        public override string ToString()
        {
            return memberInfo.Name;
        }
        #endregion PropertyInfo implementation

        /// <summary>
        /// IComparable implementation
        /// </summary>
        /// <returns>An int with details how this object is compared with another object</returns>
        public int CompareTo(BindPropertyInfo other)
        {
            // A context order overwrites this instance's ranks permanently, so it also affects
            // later comparisons.
            var propertyOrder = Context.GetPropertyOrder(DeclaringType, memberInfo.Name);
            // Only an order with exactly two entries, primary and secondary rank, is used.
            if (propertyOrder != null && propertyOrder.Count() == 2)
            {
                primaryRank = propertyOrder[0];
                secondaryRank = propertyOrder[1];
            }

            int otherPrimaryRank = other.primaryRank;
            int otherSecondaryRank = other.secondaryRank;

            var otherPropertyOrder = Context.GetPropertyOrder(DeclaringType, other.Name);
            if (otherPropertyOrder != null && otherPropertyOrder.Count() == 2)
            {
                otherPrimaryRank = otherPropertyOrder[0];
                otherSecondaryRank = otherPropertyOrder[1];
            }

            if (primaryRank != otherPrimaryRank)
            {
                return primaryRank.CompareTo(otherPrimaryRank);
            }
            if (secondaryRank != otherSecondaryRank)
            {
                return secondaryRank.CompareTo(otherSecondaryRank);
            }

            // Name is the tie-breaker, so properties with equal ranks sort alphabetically.
            return Name.CompareTo(other.Name);
        }

        private void Initialize()
        {
            label = memberInfo.Name;
            GetTranslationID = memberInfo.Name;

            // A class-level impact is the default and can be overridden by a member-level
            // ImpactAttribute in the loop below.
            var impactAttribute = AttributesHelper.GetAttribute<ImpactAttribute>(memberInfo.DeclaringType);
            if (impactAttribute != null)
            {
                impact = impactAttribute.Impact;
            }

            if (propertyInfo != null)
            {
                // Default formats by type name; a FormatAttribute in the loop below replaces them.
                switch (propertyInfo.PropertyType.Name)
                {
                    case "Int32":
                        format = "F0";
                        break;
                    case nameof(DateTime):
                        format = "g";
                        break;
                    case "Double":
                        format = "F10";
                        break;
                    default:
                        format = "";
                        break;
                }

                // Lists stay editable when the property has no setter, because items can still be
                // added, inserted or deleted.
                if ((typeof(IList).IsAssignableFrom(propertyInfo.PropertyType)) || 
                    (propertyInfo.PropertyType.FullName.StartsWith("System.Collections.Generic.IList"))) // Wrappers only register "System.Collections.Generic.IList"
                {
                    // overrule write-ability for collections, these can be added/inserted/deleted (SOBEK-61373)
                    enabled = !propertyInfo.IsReadOnly();
                    this.EnableCause = PropertyEnableCause.IsNotReadOnlyList;
                }
                else
                {
                    enabled = propertyInfo.CanWrite && !propertyInfo.IsReadOnly();
                    this.EnableCause = PropertyEnableCause.IsNotWritableOrReadOnly;
                }
            }
            else
            {
                var isReadOnlyAttribute = System.Attribute.IsDefined(memberInfo, typeof(ReadOnlyAttribute), true);
                // A method is enabled unless it carries ReadOnly(true).
                enabled = !isReadOnlyAttribute || System.Attribute.GetCustomAttribute(memberInfo, typeof(ReadOnlyAttribute)).Equals(ReadOnlyAttribute.No);
                this.EnableCause = PropertyEnableCause.HasNoReadOnlyAttribute;

                HasDomain = System.Attribute.IsDefined(memberInfo, typeof(DomainAttribute), true);
            }

            // Get (inherited) attributes. Check inherited, since they are only inherited when you
            // set AttributeUsage's inherited attribute to true.
            //
            foreach (var attribute in System.Attribute.GetCustomAttributes(memberInfo, true))
            {
                if (attribute is LabelAttribute)
                {
                    label = (attribute as LabelAttribute).Name;
                }
                else if (attribute is DescriptionAttribute)
                {
                    description = (attribute as DescriptionAttribute).Description;
                }
                else if (attribute is UnitAttribute)
                {
                    unitType = (attribute as UnitAttribute).UnitType;
                    if ((attribute as UnitAttribute).DataUnitType != null)
                    {
                        dataUnitType = (attribute as UnitAttribute).DataUnitType;
                    }

                    // Registers the unit type with the units manager as soon as a property using
                    // it is described.
                    UnitsManager.UseUnitType(((UnitAttribute)attribute).UnitType);
                }
                else if (attribute is ImpactAttribute)
                {
                    impact = (attribute as ImpactAttribute).Impact;
                }
                else if (attribute is PermissionAttribute)
                {
                    permissions = (attribute as PermissionAttribute).Permission;
                }
                else if (attribute is FormatAttribute)
                {
                    format = (attribute as FormatAttribute).Format;
                    this.ApplyToRelevantDecimals = (attribute as FormatAttribute).ApplyToRelevantDecimals;
                }
                else if (attribute is TranslationAttribute)
                {
                    GetTranslationID = (attribute as TranslationAttribute).ID;
                }
                else if (attribute is HelpAttribute)
                {
                    helpLocation = (attribute as HelpAttribute).HelpFileLocation;
                }
                else if (attribute is ClearableAttribute)
                {
                    clearable = true;
                }
                else if (attribute is PropertyOrderAttribute)
                {
                    this.primaryRank = (attribute as PropertyOrderAttribute).PrimaryRank;
                    this.secondaryRank = (attribute as PropertyOrderAttribute).SecondaryRank;
                }
                else if (attribute is DomainAttribute)
                {
                    HasDomain = true;
                }
            }

            // in case of decimals intialize
            if (format.ToLower().StartsWith("f") || format.ToLower().StartsWith("g"))
            {
                if (format.Length > 1)
                {
                    formatIdentifier = format[0];
                    int.TryParse(format.Substring(1), out decimals);
                }
            }

        }

        private string AddDebugInformation(string sourceDescription, object source)
        {
            // Debug details are added only when the process was started with a "-debug" argument,
            // in any case.
            if (Environment.GetCommandLineArgs().Any(a => a.ToLower().Equals("-debug")))
            {
                sourceDescription += "\n";
                sourceDescription += "\nSource Type: " + FinalDeclaringType;
                sourceDescription += "\nMember Name: " + Name;
                sourceDescription += "\nEnabled: " + IsEnabled(source);
                sourceDescription += "\nEnabled Cause: " + EnableCause;
                sourceDescription += "\nVisible: " + IsVisible(source);
                sourceDescription += "\nVisible Cause: " + VisibleCause;
            }
            return sourceDescription;
        }

        private string AddAditionalHelpText(string sourceDescription)
        {
            if (!String.IsNullOrWhiteSpace(helpLocation))
            {
                if (LocalizationManager.CurrentLanguage == LanguageType.English)
                {
                    sourceDescription += Environment.NewLine + "Press F1 for more information.";
                }
                else
                {
                    sourceDescription += Environment.NewLine + "Druk F1 voor meer informatie.";
                }
            }
            return sourceDescription;
        }

        private bool IsDefaultEnabled(object source)
        {
            // A property that is not writable from the start can never be enabled through the
            // source interface.
            if (!enabled)
            {
                return false;
            }
            if (source is IVisibleEnabled withIsEnabled && !withIsEnabled.IsEnabled(memberInfo.Name))
            {
                this.EnableCause = PropertyEnableCause.VisibleEnabledInterface;
                return false;
            }

            this.EnableCause = PropertyEnableCause.Default;
            return true;
        }

        private bool IsDefaultVisible(object source)
        {
            if (source == null)
            {
                this.VisibleCause = PropertyVisibleCause.NoSource;
                return false;
            }
            // A source whose type is exactly object is still allowed, so untyped sources are not
            // hidden.
            if (!DeclaringType.IsAssignableFrom(source.GetType()) && source.GetType() != typeof(object))
            {
                this.VisibleCause = PropertyVisibleCause.SourceIsNotContainerOfProperty;
                return false;
            }
            if (source is IVisibleEnabled withIsVisible && !withIsVisible.IsVisible(memberInfo.Name))
            {
                this.VisibleCause = PropertyVisibleCause.VisibleEnabledInterface;
                return false;
            }
            if (!visible)
            {
                return false;
            }
            // Permissions are checked last, after the cheaper checks on the source.
            if (!string.IsNullOrEmpty(permissions) && !Permissions.ForApplication.Can(permissions))
            {
                this.VisibleCause = PropertyVisibleCause.PermissionNotGranted;
                return false;
            }

            this.VisibleCause = PropertyVisibleCause.Default;
            return true;
        }
                
        private static double? TryParseDouble(string text)
        {
            try
            {
                // Parses with the current thread culture, so decimal separators follow the user's
                // regional settings.
                return Double.Parse(text, System.Threading.Thread.CurrentThread.CurrentCulture);
            }
            catch (System.FormatException)
            {
                return null;
            }
        }
    }
}
