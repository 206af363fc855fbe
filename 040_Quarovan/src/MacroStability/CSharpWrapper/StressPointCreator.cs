using System;
using Quarovan.MacroStability.CSharpWrapper.Output;

namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <summary>
    /// Creates SC# stress point objects.
    /// </summary>
    public static class StressPointCreator
    {
        /// <summary>
        /// Creates a new instance of <see cref="StressPoint"/> based on the <see cref="Interface.StressData"/> instance.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="stressData"/> is <c>null</c>.</exception>
        public static StressPoint Create(Interface.StressData stressData)
        {
            // Unlike the output creators, a null argument throws here instead of returning null.
            if (stressData == null)
            {
                throw new ArgumentNullException(nameof(stressData));
            }

            // ZCoordinate maps to Z; no horizontal coordinate is carried over.
            return new StressPoint
            {
                Z = stressData.ZCoordinate,
                IsMeshPoint = stressData.IsMeshPoint,
                PorePressure = stressData.PorePressure,
                TotalPressure = stressData.TotalPressure,
                EffectiveStress = stressData.EffectiveStress,
                YieldStress = stressData.YieldStress,
                LoadStress = stressData.LoadStress,
                ExcessPorePressure = stressData.ExcessPorePressure,
                HydraulicPorePressure = stressData.HydraulicPorePressure,
                POP = stressData.POP
            };
        }
    }
}
