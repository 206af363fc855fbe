/*
 * Enumerates kinds of editable value, with Unknown as the last member.
 */
namespace Quarovan.Standard.Forms.DExpress
{
    public enum EditObjectType
    {
        Numeric,
        Text,
        Color,
        Enumerated,
        Boolean,
        Unknown
    }
}
