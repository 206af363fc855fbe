/*
 * Declares a repair action and its description, both keyed by subject, property name and id.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Standard.Validation
{
    public interface IRepairer
    {
        void Repair(object subject, string property, string id);
        string GetRepairDescription(object subject, string property, string id);
    }
}
