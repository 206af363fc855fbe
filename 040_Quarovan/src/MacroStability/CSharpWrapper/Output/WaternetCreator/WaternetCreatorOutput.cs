using System.Collections.Generic;

namespace Quarovan.MacroStability.CSharpWrapper.Output.WaternetCreator
{
    /// <summary>
    /// Type that is returned after a <see cref="Water.Waternet"/> Calculation has been performed.
    /// </summary>
    public class WaternetCreatorOutput
    {
        /// <summary>
        /// The corresponding Waternet that can be used as input for <see cref="MacroStabilityInput"/> 
        /// </summary>
        public Water.Waternet Waternet { get; set; }
        /// <summary>
        /// Errors, warnings and infos from creating the waternet. No default is set, so this can be
        /// null.
        /// </summary>
        public IEnumerable<Message> Messages { get; set; }
    }
}
