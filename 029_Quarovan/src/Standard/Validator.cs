/*
 * Validates objects by reflection and collects the results. The public Validate creates a visited
 * set and passes it to the private Validate, which expands collections and hands each object to
 * ValidateItem. ValidateItem checks attribute-driven validation items, invokes validation methods,
 * and then follows validation properties back into the private Validate with the same set. An
 * object that reaches the private Validate a second time is skipped. The visited set compares
 * objects with their own Equals and GetHashCode. ValidateProperty works on its own: it checks the
 * ValidationAttributes of one named property, with no recursion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard
{
    /// <summary>
    /// Class for static methods regarding data validation.
    /// </summary>
    static class Validator
    {
        /// <summary>
        /// Validates the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>An array of <seealso cref="Quarovan.Standard.Validation.IValidationResult"/>for the specified object.</returns>
        public static IValidationResult[] Validate(object source)
        {
            // Each top-level call gets a new visited set. The whole recursion shares it, so a
            // cycle through validation properties ends instead of looping.
            var validatedItems = new HashSet<object>();
            return Validate(source, validatedItems);
        }

        /// <summary>
        /// Validates a property of an object.
        /// </summary>
        /// <param name="source">The object owning the property</param>
        /// <param name="aPropertyName">The property to validate</param>
        /// <param name="aSourceName">The name of the object that should be reported in any
        /// <see cref="ValidationResult">validation result</see> returned</param>
        /// <returns>A list <see cref="ValidationResult"/>s for the specified property.</returns>
        public static ValidationResult[] ValidateProperty(object source, string aPropertyName, string aSourceName)
        {
            var result = new List<ValidationResult>();
            string label = "";

            // aPropertyName must name a public property of the runtime type of source, not of a
            // declared base type.
            PropertyInfo propertyInfo = source.GetType().GetProperty(aPropertyName);
            var unitType = UnitType.None;

            // Only the first UnitAttribute returned supplies the unit. Without one, the unit stays
            // None.
            if (propertyInfo.GetCustomAttributes(typeof(UnitAttribute), true).Length > 0)
            {
                var unitAttribute = ((UnitAttribute)propertyInfo.GetCustomAttributes(typeof(UnitAttribute), true).GetValue(0));
                unitType = unitAttribute.UnitType;
            }

            // label starts as an empty string and changes only when a LabelAttribute exists, in
            // which case it becomes the translated text of the attribute's Name.
            if (propertyInfo.GetCustomAttributes(typeof(Attributes.LabelAttribute), true).Length > 0)
            {
                string labelText = ((Attributes.LabelAttribute)propertyInfo.GetCustomAttributes(typeof(Attributes.LabelAttribute), true).GetValue(0)).Name;
                label = LocalizationManager.GetTranslatedText(source.GetType(), labelText);
            }

            // Every attribute is scanned, so a property with several ValidationAttributes gets
            // results from each, in the order GetCustomAttributes returns them.
            object[] attributes = propertyInfo.GetCustomAttributes(true);

            foreach (object attribute in attributes)
            {
                if (attribute is ValidationAttribute)
                {
                    // The value is read again for each validation attribute, so the getter runs
                    // once per attribute.
                    object value = propertyInfo.GetValue(source, null);

                    // aSourceName is passed only when the translation comes back null. With no
                    // LabelAttribute, label stays empty and not null, so source is passed.
                    if (label == null)
                    {
                        result.AddRange(((ValidationAttribute)attribute).Validate(aSourceName, value, propertyInfo.Name, unitType));
                    }
                    else
                    {
                        result.AddRange(((ValidationAttribute)attribute).Validate(source, value, propertyInfo.Name, unitType));
                    }
                }
            }
            
            return result.ToArray();
        }

        private static IValidationResult[] Validate(object source, HashSet<object> validatedItems)
        {
            // source is marked as visited before anything is descended into, so a collection that
            // contains itself, or an item that leads back to it, stops here. Null is accepted as
            // well: it is recorded once, and ValidateItem returns nothing for it.
            if (!validatedItems.Contains(source))
            {
                validatedItems.Add(source);
                // The loop runs over an ArrayList copy, so a change to the source collection
                // during validation does not disturb it. Elements go straight to ValidateItem and
                // are not marked as visited themselves, so an element that appears twice is
                // validated twice.
                if (source is ICollection)
                {
                    var result = new List<IValidationResult>();
                    var sourceItems = new ArrayList();
                    
                    sourceItems.AddRange((ICollection)source);
                    foreach (object sourceItem in sourceItems)
                    {
                        result.AddRange(ValidateItem(sourceItem, validatedItems));
                    }
                    return result.ToArray();
                }
                else
                {
                    return ValidateItem(source, validatedItems).ToArray();
                }
            }

            // A repeat visit gives an empty result.
            return new ValidationResult[0];
        }

        /// <summary>
        /// Keeps only the validation items whose property name passes Context.ShouldValidate,
        /// called with true as its third argument. Validation methods are filtered by the same
        /// call.
        /// </summary>
        private static bool ValidateMember(object validatedObject, ValidationItem validationItem)
        {
            return Context.ShouldValidate(validatedObject, validationItem.PropertyInfo.Name, true);
        }

        /// <summary>
        /// Builds the result list for one object in three passes: validation items, then validation
        /// methods, then nested validation properties. A null source gives an empty list.
        /// </summary>
        private static List<IValidationResult> ValidateItem(object source, HashSet<object> validatedItems)
        {
            var result = new List<IValidationResult>();
            if (source != null)
            {
                // Each validation item pairs a property with one ValidationAttribute and a
                // UnitType. A property with several attributes therefore appears as several items.
                var items = source.GetValidationItems();
                foreach (var validationItem
                    in items.Where(vi => ValidateMember(source, vi)))
                {
                    BindPropertyInfo propertyInfo = validationItem.PropertyInfo;
                    ValidationAttribute validationAttribute = validationItem.ValidationAttribute;
                    UnitType unitType = validationItem.UnitType;

                    // Any generic property type other than a nullable value takes this branch, and
                    // only values that implement IList are checked, one result set per element.
                    if (propertyInfo.PropertyType.IsGenericType && Nullable.GetUnderlyingType(propertyInfo.PropertyType) == null) //List Of Objects such as List<something>
                    {
                        var actualValue = propertyInfo.GetValue(source, null);

                        // Properties that reach this branch must carry a LabelAttribute, because
                        // element 0 of the attribute array is read without a length check.
                        string labelText = ((Attributes.LabelAttribute)propertyInfo.GetCustomAttributes(typeof(Attributes.LabelAttribute), true).GetValue(0)).Name;
                        string label = LocalizationManager.GetTranslatedText(source.GetType(), labelText);
                        // A generic value that is not an IList, such as a dictionary, gives no
                        // results, and neither does null.
                        if (actualValue is IList)
                        {
                            IList actualList = actualValue as IList;

                            // Each element is validated with the same attribute. The reported name
                            // carries no element index, so failures from different elements can't
                            // be told apart by name.
                            foreach (var actualListItem in actualList)
                            {
                                if (label == null)
                                {
                                    result.AddRange(validationAttribute.Validate(source, actualListItem, propertyInfo.Name, unitType));
                                }
                                else
                                {
                                    // In the label, the literal two-character sequence backslash-n
                                    // becomes a space. A null translation falls back to the
                                    // property name.
                                    result.AddRange(validationAttribute.Validate(source, actualListItem, label.Replace("\\n", " "), unitType));
                                }
                            }
                        }
                    }
                    else if (propertyInfo.PropertyType.IsArray) //Array of Objects such as: double[,] or double[]
                    {
                        var actualValue = propertyInfo.GetValue(source, null);

                        string labelText = ((Attributes.LabelAttribute)propertyInfo.GetCustomAttributes(typeof(Attributes.LabelAttribute), true).GetValue(0)).Name;
                        string label = LocalizationManager.GetTranslatedText(source.GetType(), labelText);

                        if (actualValue is Array)
                        {
                            Array actualArray = (actualValue as Array);
                            // x1 is the row count and x2 the column count, which is 1 for a
                            // one-dimensional array. For a double[3,2], x1 = 3 and x2 = 2.
                            int x1 = actualArray.GetUpperBound(0) + 1;
                            int x2 = actualArray.Rank > 1 ? actualArray.GetUpperBound(1) + 1 : 1;

                            // A two-dimensional double array is read through this typed view; a
                            // one-dimensional array is read by index.
                            double[,] arrayValues = actualArray as double[,];

                            // Columns form the outer loop. For a double[2,2] the visiting order is
                            // [0,0], [1,0], [0,1], [1,1], reported as row 1 column 1, row 2 column
                            // 1, row 1 column 2, row 2 column 2.
                            for (int j = 0; j < x2; j++)
                            {
                                for (int i = 0; i < x1; i++)
                                {
                                    string columnInfo = string.Format(" column {0}", j + 1);
                                    // With one column the suffix is dropped. Element 2 of a
                                    // one-dimensional array is reported as the name plus " value
                                    // in row 3".
                                    if (x2 == 1)
                                    {
                                        //if there is only a single column (that means the first column), we dont need to specifi that.
                                        columnInfo = "";
                                    }

                                    // Only a double[,] is read with two indices. Every other array
                                    // is read with a single index, so this loop expects any
                                    // two-dimensional array here to hold doubles.
                                    object arrayValue = arrayValues != null ? (object)arrayValues[i, j] : actualArray.GetValue(i);

                                    if (label == null)
                                    {
                                        result.AddRange(validationAttribute.Validate(source,
                                                                                     arrayValue,
                                                                                     propertyInfo.Name + " value in row " + (i + 1) + columnInfo,
                                                                                     unitType));
                                    }
                                    else
                                    {
                                        result.AddRange(validationAttribute.Validate(source,
                                                                                     arrayValue,
                                                                                     label.Replace("\\n", " ") + " value in row " + (i + 1) + columnInfo,
                                                                                     unitType));
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        // Plain properties are validated only when visible for this source. The
                        // list and array branches above skip the visibility check.
                        bool isVisible = propertyInfo.IsVisible(source);
                        if (isVisible)
                        {
                            object actualValue = propertyInfo.GetValue(source, null);
                            result.AddRange(validationAttribute.Validate(source, actualValue, propertyInfo.Name, unitType));
                        }
                    }
                }

                // Each validation method of the runtime type gets an argument array of nulls sized
                // to its parameter count. Through reflection, a value-type parameter therefore
                // receives its default value.
                foreach (var validationProperty in source.GetType().GetValidationMethods())
                {
                    if (Context.ShouldValidate(source, validationProperty.Name, true))
                    {
                        object[] parameters = new object[validationProperty.GetParameters().Length];
                        object customMethodResult;

                        try
                        {
                            // An exception from the method, which reaches this point wrapped in a
                            // TargetInvocationException, becomes a single Error result. The
                            // remaining methods and properties are still validated.
                            customMethodResult = validationProperty.Invoke(source, parameters);
                        }
                        catch
                        {
                            // The translated text is a format string with the source type as {0}
                            // and the method name as {1}.
                            string message = String.Format(Language.LocalizationManager.GetTranslatedText(typeof(Validator), "UnhandledExceptionFromValidator"), source.GetType(), validationProperty.Name);
                            customMethodResult = new[] { new ValidationResult(ValidationResultType.Error, message) };
                        }

                        // A null return adds nothing. Any other return must cast to
                        // IValidationResult[]; a ValidationResult[] qualifies through array
                        // covariance. This cast sits outside the try, so a return of another type
                        // throws here.
                        if (customMethodResult != null)
                        {
                            result.AddRange((IValidationResult[])customMethodResult);
                        }
                    }
                }

                // Validation properties lead into their values through the private Validate, so
                // nested objects and collections share the visited set. Hidden ones are skipped.
                var validationPropertyInfos = source.GetType().GetValidationProperties();
                foreach (var propertyInfo in validationPropertyInfos)
                {
                    bool isVisible = propertyInfo.IsVisible(source);
                    if (isVisible)
                    {
                        // A null value is passed on; Validate records it and returns nothing.
                        result.AddRange(Validate(propertyInfo.GetValue(source, null), validatedItems));
                    }
                }

            }
            return result;
        }
    }
}
