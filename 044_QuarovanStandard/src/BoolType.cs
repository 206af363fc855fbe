/*
 * Two-valued enum with False as 0 and True as 1.
 */
namespace Quarovan.Standard
{
    public enum BoolType { False, True };
};
