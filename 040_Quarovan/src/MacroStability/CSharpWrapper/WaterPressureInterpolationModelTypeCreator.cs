/*
 * Converts WaterPressureInterpolationModel to WaterPressureInterpolationModelType, mapping
 * Automatic and Hydrostatic by name.
 */
using System.ComponentModel;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class WaterPressureInterpolationModelTypeCreator
    {
        public static WaterPressureInterpolationModelType Create(WaterPressureInterpolationModel waterPressureInterpolationModel)
        {
            switch (waterPressureInterpolationModel)
            {
                case WaterPressureInterpolationModel.Automatic:
                    return WaterPressureInterpolationModelType.Automatic;
                case WaterPressureInterpolationModel.Hydrostatic:
                    return WaterPressureInterpolationModelType.Hydrostatic;
                // Any other value, for example a cast integer outside the two members, throws
                // InvalidEnumArgumentException carrying that number, so a new model value needs
                // its own case here.
                default:
                    throw new InvalidEnumArgumentException(nameof(waterPressureInterpolationModel), (int) waterPressureInterpolationModel, typeof(WaterPressureInterpolationModel));
            }
        }
    }
}
