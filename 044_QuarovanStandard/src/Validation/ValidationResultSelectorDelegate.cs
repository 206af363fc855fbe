/*
 * Callback that receives one ValidationResult and returns nothing.
 */
namespace Quarovan.Standard.Validation
{
    public delegate void ValidationResultSelectorDelegate(ValidationResult result);
}
