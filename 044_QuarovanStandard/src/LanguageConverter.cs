/*
 * ChoiceConverter turns a property's choices into a fixed dropdown list of translated text. It
 * asks the IPropertyObject for the choices of one property and passes each through
 * EnumSupport.EnumToString. EnumSupport maps an enum value to text through its LabelAttribute, or
 * through its own name when it has no label. It maps text back by searching for a matching
 * translation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;

namespace Quarovan.Standard
{
	public class ChoiceConverter : StringConverter
	{
		private IPropertyObject instance = null;
		private string[] displayValues = new string[0];
		private string property = "";
		private object[] propertyValues = new object[0];

		public ChoiceConverter(IPropertyObject instance, string property)
			: base()
		{
			this.instance = instance;
			this.property = property;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Choices are read again on every call, so the list follows the instance's current
			// state; the fields only keep the last result.
			propertyValues = instance.GetChoices(property);
			displayValues = new string[propertyValues.Length];
			for (int i = 0; i < propertyValues.Length; i++)
			{
				displayValues[i] = EnumSupport.EnumToString(propertyValues[i]);
			}
			return new TypeConverter.StandardValuesCollection(displayValues);
		}
	}

	public class EnumSupport
	{
		public static string EnumToString(object enumValue)
		{
			FieldInfo fi = enumValue.GetType().GetField(enumValue.ToString());
			var attributes = (LabelAttribute[])fi.GetCustomAttributes(typeof(LabelAttribute), true);
			if (attributes.Length > 0)
			{
				// Only the first LabelAttribute counts; its Name is a translation key, not the
				// shown text.
				return LanguageSupport.GetText(attributes[0].Name);
			}
			else
			{
				// for backwards compatibility, check if a translation key == the enum name
				return LanguageSupport.GetText(enumValue.ToString());
			}
		}

		/// <summary>
		/// Linear search over every value, comparing exact translated text; returns null when no
		/// translation matches.
		/// </summary>
		public static object StringToEnum(string stringValue, Type enumType)
		{
			foreach (var enumValue in Enum.GetValues(enumType))
			{
				if (EnumToString(enumValue).Equals(stringValue))
				{
					return enumValue;
				}
			}
			return null;
		}

		/// <summary>
		/// The argument is only used for its type; keys are lower-cased enum names, not
		/// translations, e.g. a value named Red gives key "red".
		/// </summary>
		public static IDictionary<string, T> ToEnumTranslationTable<T>( T @enum)
		{
			Type enumType = @enum.GetType();

			return Enum.GetValues(enumType).Cast<object>().ToDictionary(e => Enum.GetName(enumType, e).ToLowerInvariant(), e => (T) e);
		}
	}
}//end namespace
