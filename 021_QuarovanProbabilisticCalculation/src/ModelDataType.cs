/*
 * Lists six model data kinds, from Template to His, with no behavior.
 */
namespace Quarovan.Probabilistic.Calculation
{
    public enum ModelDataType
    {
        Template,
        Assembly,
        Key,
        CSV,
        XML,
        His
    }
}
