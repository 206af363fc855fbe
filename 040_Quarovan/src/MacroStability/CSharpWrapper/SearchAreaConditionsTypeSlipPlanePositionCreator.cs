/*
 * Maps the input slip plane position, Low or High, to the
 * SearchAreaConditionsTypeSlipPlanePosition that SearchAreaConditionsTypeCreator stores.
 */
using System.ComponentModel;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class SearchAreaConditionsTypeSlipPlanePositionCreator
    {
        public static SearchAreaConditionsTypeSlipPlanePosition Create(
            SearchAreaConditionsSlipPlanePosition slipPlanePosition)
        {
            switch (slipPlanePosition)
            {
                case SearchAreaConditionsSlipPlanePosition.Low:
                    return SearchAreaConditionsTypeSlipPlanePosition.Low;
                case SearchAreaConditionsSlipPlanePosition.High:
                    return SearchAreaConditionsTypeSlipPlanePosition.High;
                // Any other value throws InvalidEnumArgumentException with its integer value and
                // enum type, which stops the surrounding search area conditions from being built.
                default:
                    throw new InvalidEnumArgumentException(nameof(slipPlanePosition), (int) slipPlanePosition,
                        typeof(SearchAreaConditionsSlipPlanePosition));
            }
        }
    }
}
