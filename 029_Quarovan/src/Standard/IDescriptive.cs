using Quarovan.Standard.Units;

namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which describes its properties.
    /// </summary>
    public interface IDescriptive
    {
        /// <summary>
        /// Each method describes the named property; a null result means nothing is given.
        /// </summary>
        string GetName(string property);

        string GetDescription(string property);

        string GetCategory(string property);

        string GetFormat(string property);

        /// <summary>
        /// A null impact or unit means the property declares none.
        /// </summary>
        Impact? GetImpact(string property);

        UnitType? GetUnit(string property);
    }
}
