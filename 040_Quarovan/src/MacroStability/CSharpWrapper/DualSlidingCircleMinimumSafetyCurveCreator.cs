/*
 * Converts an XML dual sliding circle result into the wrapper's
 * DualSlidingCircleMinimumSafetyCurve. The active and passive circle centres go through
 * Point2DCreator and each slice through SliceCreator, while the moments, forces, tangent line and
 * safety factor are copied as they are. Nail results are copied separately into NailOutput
 * objects. MinimumSafetyCurveCreator calls this when a curve has the dual circle type.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io.XmlOutput;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class DualSlidingCircleMinimumSafetyCurveCreator
    {
        public static Output.DualSlidingCircleMinimumSafetyCurve Create(Io.XmlOutput.DualSlidingCircleMinimumSafetyCurveType input)
        {
            if (input == null)
            {
                return null;
            }

            var output = new Output.DualSlidingCircleMinimumSafetyCurve
            {
                ActiveCircleCenter = Point2DCreator.Create(input.ActiveCircleCenter),
                ActiveCircleRadius = input.ActiveCircleRadius,
                PassiveCircleCenter = Point2DCreator.Create(input.PassiveCircleCenter),
                PassiveCircleRadius = input.PassiveCircleRadius,
                TangentLine = input.TangentLine,
                NailMoment = input.NailMoment,
                GeoTextileMoment = input.GeoTextileMoment,
                ResistingPassiveMoment = input.ResistingPassiveMoment,
                ResistingActiveMoment = input.ResistingActiveMoment,
                DrivingPassiveMoment = input.DrivingPassiveMoment,
                DrivingActiveMoment = input.DrivingActiveMoment,
                IteratedPassiveForce = input.IteratedPassiveForce,
                IteratedActiveForce = input.IteratedActiveForce,
                IteratedHorizontalForce = input.IteratedHorizontalForce,
                NonIteratedPassiveForce = input.NonIteratedPassiveForce,
                NonIteratedActiveForce = input.NonIteratedActiveForce,
                NonIteratedHorizontalForce = input.NonIteratedHorizontalForce,
                SafetyFactor = input.SafetyFactor,
                Slices = input.Slices?.Select(SliceCreator.Create).ToArray()
            };

            // Without a nail list, Nails keeps whatever value the new output object starts with;
            // an empty nail list gives an empty Nails list.
            if (input.NailsOutput != null)
            {
                output.Nails = new List<NailOutput>();
                foreach (var nail in input.NailsOutput)
                {
                    // Each nail keeps its key, resisting moment, normal force and shear force; two
                    // XML nails give two NailOutput entries in the same order.
                    output.Nails.Add(new NailOutput
                    {
                        Key = nail.Key,
                        ResistingMoment = nail.ResistingMoment,
                        NormalForce = nail.NormalForce,
                        ShearForce = nail.ShearForce
                    });
                }
            }

            return output;
        }
    }
}
