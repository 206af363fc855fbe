/*
 * Reports whether a named property holds a date-time value.
 */
namespace Quarovan.Standard
{
    public interface IDateTime
    {
        bool IsDateTime(string property);
    }
}
