/*
 * Lists severities; implicit values rise from Debug 0 to Error 3.
 */
namespace Quarovan.Standard.Validation
{
    public enum ValidationResultType
    {
        Debug,
        Info,
        Warning,
        Error
    }
}
