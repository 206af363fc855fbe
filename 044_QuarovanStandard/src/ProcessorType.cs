/*
 * Three processing roles: before, after, and initialization.
 */
namespace Quarovan.Standard
{
    public enum ProcessorType { PreProcessor, PostProcessor, Initializer };
}
