/*
 * Maps one slice from the XML stability output onto the wrapper's Output.Slice, copying geometry,
 * strength, stress, pore pressure, force and resultant values member by member. Corner points go
 * through Point2DCreator and the shear strength model through the creator aliased as Creator.
 * Every other member is copied unchanged.
 */
using Quarovan.MacroStability.Io.XmlOutput;
using Creator = Quarovan.MacroStability.CSharpWrapper.OutputShearStrengthModelTypeCreator;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class SliceCreator
    {
        /// <summary>
        /// Returns null for a null slice, so the method can be passed straight to Select over a
        /// slice array, as the minimum safety curve creators do, without its own null check.
        /// </summary>
        public static Output.Slice Create(SliceType slice)
        {
            if(slice == null)
            {
                return null;
            }

            // Each output member takes the XML member of the same name. A member added on either
            // side needs its own line here, and any output member not listed keeps its default
            // value.
            return new Output.Slice
            {
                Name = slice.Name,
                TopLeftPoint = Point2DCreator.Create(slice.TopLeftPoint),
                TopRightPoint = Point2DCreator.Create(slice.TopRightPoint),
                BottomLeftPoint = Point2DCreator.Create(slice.BottomLeftPoint),
                BottomRightPoint = Point2DCreator.Create(slice.BottomRightPoint),
                Width = slice.Width,
                ArcLength = slice.ArcLength,
                TopAngle = slice.TopAngle,
                BottomAngle = slice.BottomAngle,
                CohesionInput = slice.CohesionInput,
                CohesionOutput = slice.CohesionOutput,
                FrictionAngleInput = slice.FrictionAngleInput,
                FrictionAngleOutput = slice.FrictionAngleOutput,
                YieldStress = slice.YieldStress,
                OCR = slice.OCR,
                POP = slice.POP,
                DegreeOfConsolidationPorePressure = slice.DegreeOfConsolidationPorePressure,
                PorePressureDueToDegreeOfConsolidationLoad = slice.PorePressureDueToDegreeOfConsolidationLoad,
                DilatancyInput = slice.DilatancyInput,
                ExternalLoad = slice.ExternalLoad,
                HydrostaticPorePressure = slice.HydrostaticPorePressure,
                LeftForce = slice.LeftForce,
                LeftForceAngle = slice.LeftForceAngle,
                LeftForceY = slice.LeftForceY,
                RightForce = slice.RightForce,
                RightForceAngle = slice.RightForceAngle,
                RightForceY = slice.RightForceY,
                LoadStress = slice.LoadStress,
                NormalStress = slice.NormalStress,
                PorePressure = slice.PorePressure,
                HorizontalPorePressure = slice.HorizontalPorePressure,
                VerticalPorePressure = slice.VerticalPorePressure,
                PiezometricPorePressure = slice.PiezometricPorePressure,
                EffectiveStress = slice.EffectiveStress,
                ExcessPorePressure = slice.ExcessPorePressure,
                ShearStressInput = slice.ShearStressInput,
                ShearStressOutput = slice.ShearStressOutput,
                SoilStress = slice.SoilStress,
                TotalPorePressure = slice.TotalPorePressure,
                TotalStress = slice.TotalStress,
                Weight = slice.Weight,
                SuInput = slice.SuInput,
                SuOutput = slice.SuOutput,
                HorizontalSoilQuakeStress = slice.HorizontalSoilQuakeStress,
                VerticalSoilQuakeStress = slice.VerticalSoilQuakeStress,
                WaterQuakeStress = slice.WaterQuakeStress,
                StrengthIncreaseExponent = slice.StrengthIncreaseExponent,
                UpliftFactor = slice.UpliftFactor,
                UpliftReductionFactor = slice.UpliftReductionFactor,
                RatioCuPc = slice.RatioCuPc,
                ShearStrengthModelType = Creator.Create(slice.ShearStrengthModel),
                ResultantAngle = slice.ResultantAngle,
                ResultantForce = slice.ResultantForce,
                ResultantMoment = slice.ResultantMoment
            };
        }
    }
}
