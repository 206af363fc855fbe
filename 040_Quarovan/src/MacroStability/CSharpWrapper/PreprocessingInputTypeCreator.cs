/*
 * Builds the preprocessing input from its pre-construction stages and its search area conditions,
 * each converted by its own creator. A null input gives null.
 */
using System.Linq;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class PreprocessingInputTypeCreator
    {
        public static PreprocessingInputType Create(Input.PreprocessingInput input)
        {
            if (input == null)
            {
                return null;
            }

            var preprocessingInput = new PreprocessingInputType();
            
            // A null stage list stays null. A null stage inside the list becomes a null entry,
            // because the stage creator returns null for it.
            preprocessingInput.PreConstructionStages = input.PreConstructionStages?.Select(PreConstructionStageTypeCreator.Create).ToArray();
            preprocessingInput.SearchAreaConditions = SearchAreaConditionsTypeCreator.Create(input.SearchAreaConditions);
            
            return preprocessingInput;
        }
    }
}
