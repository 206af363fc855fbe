/*
 * Walks an object graph and collects validation results. The public Validate starts with an empty
 * visited set. The private Validate marks each object once and expands collections into their
 * items. ValidateItem checks each member the Context allows: generic lists element by element,
 * two-dimensional double arrays cell by cell, and other visible properties whole. It then calls
 * validation methods and recurses into validation properties with the same visited set.
 * ValidateProperty is a separate, non-recursive path for a single property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Properties;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard
{
    /// <summary>
    /// Validation attributes can be used to valdate properties of your object. If you are creating your model class
    /// by inheriting from ModelBase, you can also use the Validate() methods of ModelBase.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ValidationIgnore : Attribute { }

    public static class Validator
    {
        /// <summary>
        /// Validate the provided object.
        /// </summary>
        /// <param name="source">the source to validate</param>
        /// <returns>An array of validationresults</returns>
        public static IValidationResult[] Validate(object source)
        {
            // One set is shared through the whole recursion, so cycles and shared references are
            // validated only once.
            var validatedItems = new HashSet<object>();
            return Validate(source, validatedItems);
        }

        /// <summary>
        /// Validate a property of a model class that implements ValidationBase. The 'aSourceName' argument gives the ability to
        /// describe in a sentence what property is being validated, for example "Scheepssnelheid bij 10% gebruik: 100%".
        /// </summary>
        /// <param name="source"></param>
        /// <param name="aPropertyName"></param>
        /// <param name="aSourceName"></param>
        /// <returns></returns>
        public static ValidationResult[] ValidateProperty(object source, string aPropertyName, string aSourceName)
        {
            var validationresults = new List<ValidationResult>();

            UnitType unitType;
            String domainName = "";
            // aPropertyName must name a public property of source's runtime type; the result is
            // used without a null check.
            PropertyInfo validatedProp = source.GetType().GetProperty(aPropertyName);

            // Without a UnitAttribute the unit is UnitType.None; with several, the first one
            // counts.
            if (validatedProp.GetCustomAttributes(typeof(UnitAttribute), true).Length > 0)
            {
                unitType = ((UnitAttribute)validatedProp.GetCustomAttributes(typeof(UnitAttribute), true).GetValue(0)).UnitType;
            }
            else
            {
                unitType = UnitType.None;
            }

            if (validatedProp.GetCustomAttributes(typeof(LabelAttribute), true).Length > 0)
            {
                var label = ((LabelAttribute)validatedProp.GetCustomAttributes(typeof(LabelAttribute), true).GetValue(0)).Name;

                // Get domain
                domainName = LocalizationManager.GetTranslatedText(source.GetType(), label);
            }

            foreach (var attr in validatedProp.GetCustomAttributes(true))
            {
                if (attr is ValidationAttribute)
                {
                    // Call the Validate method
                    var value = validatedProp.GetValue(source,null);
   
                    // Only a null translation passes aSourceName as the first argument; otherwise
                    // the source object itself is passed.
                    if (domainName == null)
                    {
                        validationresults.AddRange(((ValidationAttribute)attr).Validate(aSourceName, value, validatedProp.Name, unitType));
                    }
                    else
                    {
                        validationresults.AddRange(((ValidationAttribute)attr).Validate(source, value, validatedProp.Name, unitType));
                    }
                }
            }
            return validationresults.ToArray();
        }


        /// <summary>
        /// This method should check if (and which) validation attributes are set,
        /// and perform the validation. This method will do a recursive walk through the properties
        /// to validate them. If property itself cannot be validated, but it implements the IValidatable
        /// interface itself, it will be recursively validated as well.
        /// </summary>
        /// <param name="source"></param>
        private static IValidationResult[] Validate(object source, HashSet<object> validatedItems)
        {
            // An already visited object contributes an empty array.
            if (!validatedItems.Contains(source))
            {
                validatedItems.Add(source);
                if (source is ICollection)  // collection are being addressed by enumeration
                {
                    var validationResults = new List<IValidationResult>();
                    // Items are copied first, so changes to the collection during validation don't
                    // break the enumeration.
                    var items = new ArrayList();
                    items.AddRange((ICollection)source);
                    foreach (var item in items)
                    {
                        // Items go straight to ValidateItem and are not added to the visited set
                        // themselves; only objects reached through validation properties are.
                        validationResults.AddRange(ValidateItem(item, validatedItems));
                    }
                    return validationResults.ToArray();
                }
                else // single items are validated
                {
                    return ValidateItem(source, validatedItems).ToArray();
                }
            }

            return new ValidationResult[] { };
        }

        private static bool ValidateMember(object validatedObject, ValidationItem validationItem)
        {
            // Membership is decided per property name by Context.ShouldValidate.
            return Context.ShouldValidate(validatedObject, validationItem.PropertyInfo.Name, true);
        }


        private static List<IValidationResult> ValidateItem(object source, HashSet<object> validatedItems)
        {
            var validationresults = new List<IValidationResult>();

            if (source != null)
            {
                var validationItems = source.GetValidationItems();

                foreach (var item in validationItems.Where(vi => ValidateMember(source, vi)))
                {

                    var validatedPropertyInfo = item.PropertyInfo;
                    var validationAttribute = item.ValidationAttribute;
                    var unitType = item.UnitType;

                    // Generic types other than Nullable<T>, such as List<double>, are checked per
                    // element; Nullable<T> falls through to the plain branch, and generic values
                    // that aren't IList give no results.
                    if (validatedPropertyInfo.PropertyType.IsGenericType && Nullable.GetUnderlyingType(validatedPropertyInfo.PropertyType) == null)
                    {
                        var propertyValue = validatedPropertyInfo.GetValue(source, null);
                        // This branch and the array branch assume the property carries a
                        // LabelAttribute, since element 0 is read without checking.
                        var label = ((LabelAttribute)validatedPropertyInfo.GetCustomAttributes(typeof(LabelAttribute), true).GetValue(0)).Name;
                        var domainName = LocalizationManager.GetTranslatedText(source.GetType(), label);

                        if (propertyValue is IList)
                        {
                            var list = (propertyValue as IList);
                            var index = 0;
                            foreach (var listItem in list)
                            {
                                if (domainName == null)
                                {
                                    validationresults.AddRange(validationAttribute.Validate(source, listItem, validatedPropertyInfo.Name, unitType));
                                }
                                else
                                {
                                    // The verbatim literal replaces the two characters backslash
                                    // and n in the translated label with a space.
                                    validationresults.AddRange(validationAttribute.Validate(source, listItem, domainName.Replace(@"\n", @" "), unitType));
                                }
                                index++;
                            }
                        }
                    }
                    else if (validatedPropertyInfo.PropertyType.IsArray)
                    {
                        var propertyValue = validatedPropertyInfo.GetValue(source, null);

                        var label = ((LabelAttribute)validatedPropertyInfo.GetCustomAttributes(typeof(LabelAttribute), true).GetValue(0)).Name;
                        var domainName = LocalizationManager.GetTranslatedText(source.GetType(), label);

                        if (propertyValue is System.Array)
                        {
                            var arrayValue = propertyValue as System.Array;

                            // Assumes a two-dimensional array of double; both the second bound and
                            // the cast below need exactly that shape.
                            var rowCount = arrayValue.GetUpperBound(0) + 1;
                            var colCount = arrayValue.GetUpperBound(1) + 1;

                            var doubles = new double[rowCount, colCount];
                            doubles = (double[,])arrayValue;

                            // Column by column, then row by row. For a 3x2 array labelled Speed,
                            // the first name is "Speed value in row 1 column 1", and a one-column
                            // array gives "Speed value in row 2".
                            for (int col = 0; col < colCount; col++)
                            {
                                for (int row = 0; row < rowCount; row++)
                                {
                                    string colName = " column " + (col + 1);
                                    if (colCount == 1) colName = "";     // name only column if there is more than 1 column

                                    if (domainName == null)
                                    {
                                        validationresults.AddRange(validationAttribute.Validate(source, doubles[row, col], validatedPropertyInfo.Name + " value in row " + (row + 1) + colName, unitType));
                                    }
                                    else
                                    {
                                        validationresults.AddRange(validationAttribute.Validate(source, doubles[row, col], domainName.Replace(@"\n", @" ") + " value in row " + (row + 1) + colName, unitType));
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The visibility check only applies here and to validation properties;
                        // list and array members are validated even when hidden.
                        bool isVisible = validatedPropertyInfo.IsVisible(source);
                        if (isVisible)
                        {
                            var value = validatedPropertyInfo.GetValue(source, null);

                            validationresults.AddRange(validationAttribute.Validate(source, value, validatedPropertyInfo.Name, unitType));
                        }
                    }
                }

                // custom validation based on BindMethodInfo's
                foreach (var validatedMethod in source.GetType().GetValidationMethods())
                {
                    if (Context.ShouldValidate(source, validatedMethod.Name, true))
                    {
                        // activate validation method
                        object[] methodParameters = new object[validatedMethod.GetParameters().Length];
                        object result;

                        try
                        {
                            // Any exception becomes a single Error result; the translated text is
                            // formatted with the type and the method name.
                            result = validatedMethod.Invoke(source, methodParameters);
                        }
                        catch
                        {
                            // the localization manager can do a string.format with 2 arguments {0} and {1}. Type classname and validation method will be added in the correct order
                            var description = string.Format(LocalizationManager.GetTranslatedText(typeof(Validator), "UnhandledExceptionFromValidator"), source.GetType(), validatedMethod.Name);
                            result = new ValidationResult[] { new ValidationResult(ValidationResultType.Error, description) };
                        }

                        // Void methods return null and add nothing; any other non-null result must
                        // be an IValidationResult array for the cast to succeed.
                        if (result != null)
                        {
                            // ok, there were results
                            validationresults.AddRange((IValidationResult[])result);
                        }
                    }
                }

                // custom validation based on BindPropertyInfo's
                foreach (var validatedProperty in source.GetType().GetValidationProperties())
                {
                    bool isVisible = validatedProperty.IsVisible(source);
                    if (isVisible)
                    {
                        // The recursion shares validatedItems, so an object reached by several
                        // paths is validated once; a null value yields no results.
                        validationresults.AddRange(Validate(validatedProperty.GetValue(source, null), validatedItems));
                    }
                }
            }

            return validationresults;
        }
    }
}//end namespace
