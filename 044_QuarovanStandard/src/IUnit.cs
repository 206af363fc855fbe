/*
 * Gives a named property's unit as a nullable UnitType value.
 */
using Quarovan.Standard.Units;

namespace Quarovan.Standard
{
    public interface IUnit
    {
        UnitType? GetUnit(string property);
    }
}
