/*
 * Supplies default property metadata by asking the source itself. Each query checks whether the
 * source implements the matching interface and otherwise returns a default: true for usage,
 * provision and persistence, and null for domain, label, description, format and impact.
 * GetValidationResults runs every validation method found on the source's type and gathers their
 * results into one array. All members are virtual, so a registered subclass can replace any single
 * answer.
 */
using System.Collections;
using System.Collections.Generic;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard.Decorator
{
    public class ObjectDecorator : IDecorator
    {
        public virtual bool IsUsed(object source, string property)
        {
            var used = source as IUsed;
            return used?.IsUsed(property) ?? true;
        }
        public virtual bool IsProvided(object source, string property)
        {
            var provided = source as IProvided;
            return provided?.IsProvided(property) ?? true;
        }

        public virtual ICollection GetDomain(object source, string property)
        {
            var domain = source as IDomain;
            return domain?.GetDomain(property);
        }
        public virtual string GetLabel(object source, string property)
        {
            var label = source as ILabel;
            return label?.GetLabel(property);
        }
        public virtual string GetDescription(object source, string property)
        {
            var description = source as IDescription;
            return description?.GetDescription(property);
        }
        public virtual string GetFormat(object source, string property)
        {
            var format = source as IFormat;
            return format?.GetFormat(property);
        }
        public virtual Impact? GetImpact(object source, string property)
        {
            var impact = source as IImpact;
            Impact? value;
            // A source without IImpact and a source that answers null for the property both give
            // null.
            if (impact != null && (value = impact.GetImpact(property)) != null)
                return value.Value;
            return null;
        }
        public virtual bool IsPersistent(object source, string property)
        {
            var persistent = source as IPersistent;
            return persistent?.IsPersistent(property) ?? true;
        }
        public virtual bool IsPersistent(object source, string collectionProperty, object collectionItem)
        {
            var persistent = source as IPersistent;
            return persistent?.IsPersistent(collectionProperty, collectionItem) ?? true;
        }

        public virtual ValidationResult[] GetValidationResults(object source)
        {
            var list = new List<ValidationResult>();
            var validationMethods = source.GetType().GetValidationMethods();
            foreach (var validationMethod in validationMethods)
            {
                // Each validation method is called with one null per parameter; reflection passes
                // a zero-initialised value for a value-type parameter given null.
                var parameters = new object[validationMethod.Method.GetParameters().Length];
                object results;
                try
                {
                    results = validationMethod.Method.Invoke(source, parameters);
                }
                catch
                {
                    // Any exception from a validator becomes a single error result naming the
                    // source type and the method, so one failing validator does not stop the
                    // others.
                    var message = string.Format(LocalizationManager.GetTranslatedText(typeof(Validator), "UnhandledExceptionFromValidator"), source.GetType(),
                        validationMethod.Method.Name);
                    results = new[] {new ValidationResult(ValidationResultType.Error, message)};
                }
                // A null return adds nothing; a non-null return must be a ValidationResult array,
                // because the cast sits outside the try.
                if (results != null)
                    list.AddRange((ValidationResult[]) results);
            }
            return list.ToArray();
        }
    }
}
