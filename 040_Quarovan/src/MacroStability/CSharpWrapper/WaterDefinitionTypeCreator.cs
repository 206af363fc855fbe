/*
 * Translates the wrapper's WaterDefinition enum into WaterDefinitionType member by member:
 * WaterNone, WaterNet and WaterMesh.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System.ComponentModel;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class WaterDefinitionTypeCreator
    {
        public static WaterDefinitionType Create(WaterDefinition waterDefinition)
        {
            switch (waterDefinition)
            {
                case WaterDefinition.WaterNone:
                    return WaterDefinitionType.WaterNone;
                case WaterDefinition.WaterNet:
                    return WaterDefinitionType.WaterNet;
                case WaterDefinition.WaterMesh:
                    return WaterDefinitionType.WaterMesh;
            }

            // Values outside these three cases fall through and throw InvalidEnumArgumentException
            // with the integer value; for example, (WaterDefinition)5 reports 5.
            throw new InvalidEnumArgumentException(nameof(waterDefinition), (int)waterDefinition, typeof(WaterDefinition));
        }
    }
}
