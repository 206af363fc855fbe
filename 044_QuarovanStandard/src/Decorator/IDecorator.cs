/*
 * Decorator contract that answers metadata questions about one named property of a source object:
 * whether it is used or provided, its value domain, label, description, format, impact and
 * persistence. It also returns validation results for the whole object.
 */
using System.Collections;
using Quarovan.Standard.Validation;

namespace Quarovan.Standard.Decorator
{
    public interface IDecorator
    {
        bool IsUsed(object source, string property);
        bool IsProvided(object source, string property);
        ICollection GetDomain(object source, string property);
        string GetLabel(object source, string property);
        string GetDescription(object source, string property);
        string GetFormat(object source, string property);
        Impact? GetImpact(object source, string property);
        bool IsPersistent(object source, string property);
        bool IsPersistent(object source, string collectionProperty, object collectionItem);
        ValidationResult[] GetValidationResults(object source);
    }
}
