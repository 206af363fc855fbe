/*
 * License levels, bracketed by Always and Never at either end.
 */
namespace Quarovan.Standard
{
    public enum LicenseType { Always, Standard, Advanced, Never }
};
