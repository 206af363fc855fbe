/*
 * Converts a double between user units and base units, with one method for each direction.
 */
namespace Quarovan.Standard.Units;

public interface IUnitConverter
{
    double GetUserValue(double value);
    double GetBaseValue(double value);
}
