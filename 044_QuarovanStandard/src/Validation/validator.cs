/*
 * Collects validation results by walking an object graph with reflection. The public Validate
 * starts a fresh visited set and hands it to the private Validate, which expands collections into
 * their elements and passes each one to ValidateItem. ValidateItem runs every attribute-based
 * ValidationItem that Context allows, then the object's validation methods, and then recurses
 * through its validation properties with the same set. Because of that set, an object reaching the
 * private Validate a second time yields nothing, which also stops reference cycles.
 * ValidateProperty checks one named property on its own and does not recurse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using System.Linq;

namespace Quarovan.Standard.Validation
{
    public static class Validator
    {
        /// <summary>
        /// Executes all validation methods flagged with the ValidationMethod property. Expecting a hierarchical structure
        /// </summary>
        /// <param name="source"></param>
        /// <returns>A list of ValidationResults</returns>
        public static IValidationResult[] Validate(object source)
        {
            // A new set per top-level call keeps objects seen in an earlier call from being
            // skipped.
            var validatedItems = new HashSet<object>();
            return Validate(source, validatedItems);
        }

        /// <summary>
        /// aPropertyName must name a public property of the runtime type of source; otherwise
        /// propertyInfo is null and the attribute lookup below throws.
        /// </summary>
        public static ValidationResult[] ValidateProperty(object source, string aPropertyName, string aSourceName)
        {
            var validationResults = new List<ValidationResult>();

            // These defaults apply when the property has no Unit or Label attribute; without a
            // label, name stays empty rather than null.
            var unit = UnitType.None;
            var name = "";

            var propertyInfo = source.GetType().GetProperty(aPropertyName);

            if (propertyInfo.GetCustomAttributes(typeof(UnitAttribute), true).Length > 0)
            {
                var unitAttribute = (UnitAttribute)propertyInfo.GetCustomAttributes(typeof(UnitAttribute), true).GetValue(0);
                unit = unitAttribute.UnitType;
            }

            if (propertyInfo.GetCustomAttributes(typeof(LabelAttribute), true).Length > 0)
            {
                var atr = (LabelAttribute)propertyInfo.GetCustomAttributes(typeof(LabelAttribute), true).GetValue(0);
                var rawname = atr.Name;
                name = LocalizationManager.GetTranslatedText(source.GetType(), rawname);
            }

            foreach (var attribute in propertyInfo.GetCustomAttributes(true))
            {
                if (attribute is ValidationAttribute)
                {
                    var value = propertyInfo.GetValue(source, null);
                    // aSourceName is passed in place of source only when the translated label
                    // comes back null; an unlabeled property keeps the empty name and passes
                    // source.
                    if (name == null)
                    {
                        validationResults.AddRange(((ValidationAttribute)attribute).Validate(aSourceName, value, propertyInfo.Name, unit));
                    }
                    else
                    {
                        validationResults.AddRange(((ValidationAttribute)attribute).Validate(source, value, propertyInfo.Name, unit));
                    }
                }
            }

            return validationResults.ToArray();
        }

        private static IValidationResult[] Validate(object source, HashSet<object> validatedItems)
        {
            // A source already in the set returns an empty array, so it contributes no results
            // twice.
            if (!validatedItems.Contains(source))
            {
                validatedItems.Add(source);
                if (source is ICollection)
                {
                    var results = new List<IValidationResult>();
                    // The elements are copied into an ArrayList before the loop, so iteration runs
                    // over that copy; the elements go straight to ValidateItem and are not added
                    // to the visited set themselves.
                    var array = new ArrayList();
                    array.AddRange((ICollection)source);
                    foreach (var child in array)
                    {
                        results.AddRange(ValidateItem(child, validatedItems));
                    }
                    return results.ToArray();
                }
                return ValidateItem(source, validatedItems).ToArray();
            }
            return new ValidationResult[] { };
        }

        private static bool ValidateMember(object validatedObject, ValidationItem validationItem)
        {
            // Each attribute-based check is on unless Context.ShouldValidate turns it off for this
            // object and property name; true is the default passed in.
            bool validateMember = Context.ShouldValidate(validatedObject, validationItem.PropertyInfo.Name, true);
            return validateMember;
        }

        private static List<IValidationResult> ValidateItem(object source, HashSet<object> validatedItems)
        {
            var validationResults = new List<IValidationResult>();
            if (source != null)
            {
                ValidationItem[] items = source.GetValidationItems().Where(vi => ValidateMember(source, vi)).ToArray();
                foreach (var item in items)
                {
                    var propertyInfo = item.PropertyInfo;
                    var attribute = item.ValidationAttribute;
                    var unit = item.UnitType;
                    // Generic property types other than nullable values are treated as lists: each
                    // element is validated on its own with the translated label as the name.
                    if (propertyInfo.PropertyType.IsGenericType && Nullable.GetUnderlyingType(propertyInfo.PropertyType) == null)
                    {
                        var tempvalue = propertyInfo.GetValue(source, null);
                        // List and array properties must carry a LabelAttribute, since GetValue(0)
                        // on an empty attribute array throws.
                        var rawname = ((LabelAttribute)propertyInfo.GetCustomAttributes(typeof(LabelAttribute), true).GetValue(0)).Name;
                        var name = LocalizationManager.GetTranslatedText(source.GetType(), rawname);
                        // A generic value that is null or not an IList produces no results.
                        if (tempvalue is IList)
                        {
                            var sourcelist = tempvalue as IList;

                            foreach (var comparevalue in sourcelist)
                            {
                                if (name == null)
                                {
                                    validationResults.AddRange(attribute.Validate(source, comparevalue, propertyInfo.Name, unit));
                                }
                                else
                                {
                                    // The literal two-character sequence backslash-n in the label
                                    // is replaced by a space, so a label written for several lines
                                    // reads as one line in the message.
                                    validationResults.AddRange(attribute.Validate(source, comparevalue, name.Replace("\\n", " "), unit));
                                }
                            }
                        }
                    }
                    else if (propertyInfo.PropertyType.IsArray)
                    {
                        var tempvalue = propertyInfo.GetValue(source, null);
                        var rawname = ((LabelAttribute)propertyInfo.GetCustomAttributes(typeof(LabelAttribute), true).GetValue(0)).Name;
                        var name = LocalizationManager.GetTranslatedText(source.GetType(), rawname);
                        if (tempvalue is Array)
                        {
                            Array sourcelist = tempvalue as Array;
                            // The value must be a two-dimensional double array: GetUpperBound(1)
                            // and the cast below both fail for any other shape. A 3 by 2 array
                            // gives maxi 3 and maxj 2.
                            int maxi = sourcelist.GetUpperBound(0) + 1;
                            int maxj = sourcelist.GetUpperBound(1) + 1;
                            double[,] array = new double[maxi, maxj];
                            array = (double[,])sourcelist;
                            // Columns form the outer loop, so results come out column by column;
                            // each cell is checked on its own, with a name naming its position.
                            for (int j = 0; j < maxj; j++)
                            {
                                for (int i = 0; i < maxi; i++)
                                {
                                    var message = " column " + (j + 1);
                                    // With one column the suffix is dropped, so row 3 of a 5 by 1
                                    // array reads "<label> value in row 3" instead of "... row 3
                                    // column 1".
                                    if (maxj == 1)
                                    {
                                        message = "";
                                    }

                                    if (name == null)
                                    {
                                        validationResults.AddRange(attribute.Validate(source, array[i, j],
                                                                                      propertyInfo.Name + " value in row " + (i + 1) + message,
                                                                                      unit));
                                    }
                                    else
                                    {
                                        validationResults.AddRange(attribute.Validate(source, array[i, j],
                                                                                      name.Replace("\\n", " ") +
                                                                                      " value in row " + (i + 1) + message,
                                                                                      unit));
                                    }
                                }
                            }
                        }
                       
                    }
                    else if (propertyInfo.IsVisible(source))
                    {
                        // Plain properties are checked only while visible on this source; list and
                        // array properties above are checked whether visible or not.
                        var tempvalue = propertyInfo.GetValue(source, null);
                        validationResults.AddRange(attribute.Validate(source, tempvalue, propertyInfo.Name, unit));
                    }
                }

                // Validation methods run after every property check, each only if Context allows
                // its name.
                BindPropertyInfo[] methods = source.GetType().GetValidationMethods();
                foreach (var method in methods)
                {
                    var validateMethod = Context.ShouldValidate(source, method.Name, true);
                    if (validateMethod)
                    {
                        // Each parameter receives null; the array is sized only to match the
                        // method's parameter count.
                        object[] args = new object[method.GetParameters().Length];
                        object results;
                        {
                            try
                            {
                                results = method.Invoke(source, args);
                            }
                            catch
                            {
                                // Any exception becomes one translated Error result naming the
                                // type and method, so the remaining methods still run.
                                var message = string.Format(LocalizationManager.GetTranslatedText(typeof(Validator),"UnhandledExceptionFromValidator"),source.GetType(),method.Name);
                                results = new[] { new ValidationResult(ValidationResultType.Error, message)};
                            }

                            if (results != null)
                            {
                                // A method must return an IValidationResult array or null; this
                                // cast sits outside the try block.
                                validationResults.AddRange((IValidationResult[])results);
                            }
                        }
                    }
                } 
                // Child objects are validated last, through the recursive Validate with the shared
                // set, so collection values are expanded and objects already seen are skipped.
                BindPropertyInfo[] properties = source.GetType().GetValidationProperties();
                foreach (var property in properties)
                {
                    if (property.IsVisible(source))
                    {
                        validationResults.AddRange(Validate(property.GetValue(source, null), validatedItems));
                    }
                }
            }
            // A null source gets an empty list, with no properties, methods or children visited.
            return validationResults;
        }
    }
}
