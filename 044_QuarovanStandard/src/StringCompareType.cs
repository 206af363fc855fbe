/*
 * Ways of matching strings: whole, prefix, suffix or substring.
 */
namespace Quarovan.Standard
{
    public enum StringCompareType { Equals, StartsWith, EndsWith, Contains }
}
