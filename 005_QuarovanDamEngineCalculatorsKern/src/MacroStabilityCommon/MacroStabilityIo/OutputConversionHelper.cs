/*
 * Converts kernel output enums to the DAM engine's types and back, for the stability model option
 * and the shear strength model. Each method builds its dictionary on every call and indexes it, so
 * an unmapped value throws KeyNotFoundException. The pairings match those in
 * InputConversionHelper: Spencer with Uplift_VanSimplified, Bishop with UpliftVanModified, and
 * Tauphi with SigmaTauTable.
 */
using System.Collections.Generic;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.MacroStabilityIo;

public static class OutputConversionHelper
{
    public static StabilityModelType ConvertToStabilityModelType(StabilityModelOption stabilityModelOption)
    {
        var stabilityModelMap = new Dictionary<StabilityModelOption, StabilityModelType>
        {
            { StabilityModelOption.Uplift_VanSimplified, StabilityModelType.Spencer },
            { StabilityModelOption.UpliftVanModified, StabilityModelType.Bishop }
        };

        return stabilityModelMap[stabilityModelOption];
    }

    public static StabilityModelOption ConvertToStabilityModelOption(StabilityModelType stabilityModelType)
    {
        var stabilityModelMap = new Dictionary<StabilityModelType, StabilityModelOption>
        {
            { StabilityModelType.Spencer, StabilityModelOption.Uplift_VanSimplified },
            { StabilityModelType.Bishop, StabilityModelOption.UpliftVanModified }
        };

        return stabilityModelMap[stabilityModelType];
    }

    /// <summary>
    /// This class converts shear strength only from kernel to DAM; Cpphic maps to CpphiC and
    /// Sutable maps to SuTable.
    /// </summary>
    public static ShearStrengthModel ConvertToDamShearStrengthModel(ShearStrengthModelType kernelShearStrengthModel)
    {
        var shearStrengthModelTypeMap = new Dictionary<ShearStrengthModelType, ShearStrengthModel>
        {
            { ShearStrengthModelType.Cpphi, ShearStrengthModel.Cpphi },
            { ShearStrengthModelType.Cpphic, ShearStrengthModel.CpphiC },
            { ShearStrengthModelType.Tauphi, ShearStrengthModel.SigmaTauTable },
            { ShearStrengthModelType.Sutable, ShearStrengthModel.SuTable },
        };

        return shearStrengthModelTypeMap[kernelShearStrengthModel];
    }
}
