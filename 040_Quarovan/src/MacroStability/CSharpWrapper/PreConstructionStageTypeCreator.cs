/*
 * Converts a pre-construction stage into its serializable form. The surface line and the waternet
 * creator input go through their own creators, and the CreateWaternet flag is copied. A null stage
 * gives null.
 */
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class PreConstructionStageTypeCreator
    {
        public static PreConstructionStageType Create(Input.PreConstructionStage preConstructionStage)
        {
            if (preConstructionStage == null)
            {
                return null;
            }

            return new PreConstructionStageType
            {
                Surfaceline = SurfaceLineTypeCreator.Create(preConstructionStage.SurfaceLine),
                CreateWaternet = preConstructionStage.CreateWaternet,
                WaternetInput = WaternetInputTypeCreator.Create(preConstructionStage.WaternetCreatorInput)
            };
        }
    }
}
