/*
 * Copies the search area conditions into SearchAreaConditionsType, setting each value together
 * with its Specified flag. A null input gives null.
 */
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class SearchAreaConditionsTypeCreator
    {
        public static SearchAreaConditionsType Create(Input.SearchAreaConditions searchAreaConditions)
        {
            if (searchAreaConditions == null)
            {
                return null;
            }

            // Every Specified flag is set to true unconditionally, so each value is marked
            // present, including false flags and zero numbers such as a TangentLineNumber of 0.
            // The slip plane position goes through its own enum mapper, so an unknown position
            // makes this whole conversion throw InvalidEnumArgumentException. The other values are
            // copied unchanged.
            return new SearchAreaConditionsType
            {
                AutoGeneticAlgorithmOptions = searchAreaConditions.AutoGeneticAlgorithmOptions,
                AutoGeneticAlgorithmOptionsSpecified = true,
                AutoLevenbergMarquardtOptions = searchAreaConditions.AutoLevenbergMarquardtOptions,
                AutoLevenbergMarquardtOptionsSpecified = true,
                AutoSearchArea = searchAreaConditions.AutoSearchArea,
                AutoSearchAreaSpecified = true,
                AutoTangentLines = searchAreaConditions.AutoTangentLines,
                AutoTangentLinesSpecified = true,
                AutomaticForbiddenZones = searchAreaConditions.AutomaticForbiddenZones,
                AutomaticForbiddenZonesSpecified = true,
                MaxSpacingBetweenBoundaries = searchAreaConditions.MaxSpacingBetweenBoundaries,
                MaxSpacingBetweenBoundariesSpecified = true,
                OnlyAbovePleistoceen = searchAreaConditions.OnlyAbovePleistoceen,
                OnlyAbovePleistoceenSpecified = true,
                SlipPlanePosition = SearchAreaConditionsTypeSlipPlanePositionCreator.Create(
                    searchAreaConditions.SlipPlanePosition),
                SlipPlanePositionSpecified = true,
                TangentLineNumber = searchAreaConditions.TangentLineNumber,
                TangentLineNumberSpecified = true,
                TangentLineZBottom = searchAreaConditions.TangentLineZBottom,
                TangentLineZBottomSpecified = true,
                TangentLineZTop = searchAreaConditions.TangentLineZTop,
                TangentLineZTopSpecified = true
            };
        }
    }
}
