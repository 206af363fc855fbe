/*
 * Builds the wrapper's circular minimum safety curve from the XML output. The centre, radius,
 * moment breakdown and safety factor are copied, the slices are mapped one by one through
 * SliceCreator, and the nail results are rebuilt as a list of NailOutput.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Io.XmlOutput;
using Point2DCreator = Quarovan.MacroStability.CSharpWrapper.Point2DCreator;
using SliceCreator = Quarovan.MacroStability.CSharpWrapper.SliceCreator;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class SlidingCircleMinimumSafetyCurveCreator
    {
        public static Output.SlidingCircleMinimumSafetyCurve Create(SlidingCircleMinimumSafetyCurveType input)
        {
            if(input == null)
            {
                return null;
            }

            // Slices keep their XML order. A null slice array stays null rather than becoming
            // empty.
            var output = new Output.SlidingCircleMinimumSafetyCurve
            {
                Center = Point2DCreator.Create(input.Center),
                Radius = input.Radius,
                DrivingMoment = input.DrivingMoment,
                ResistingMoment = input.ResistingMoment,
                LoadMoment = input.LoadMoment,
                EarthquakeMoment = input.EarthquakeMoment,
                HorizontalEarthquakeMoment = input.HorizontalEarthquakeMoment,
                VerticalEarthquakeMoment = input.VerticalEarthquakeMoment,
                FreeWaterEarthquakeMoment = input.FreeWaterEarthquakeMoment,
                NonIteratedResistingMoment = input.NonIteratedResistingMoment,
                SoilMoment = input.SoilMoment,
                WaterMoment = input.WaterMoment,
                NailMoment = input.NailMoment,
                GeoTextileMoment = input.GeoTextileMoment,
                SafetyFactor = input.SafetyFactor,
                Slices = input.Slices?.Select(SliceCreator.Create).ToArray()
            };

            // Nails stays unset when the XML carries no nail output, so readers find null there,
            // not an empty list.
            if (input.NailsOutput != null)
            {
                output.Nails = new List<NailOutput>();
                foreach (var nailOutput in input.NailsOutput)
                {
                    // Each XML nail entry gives one NailOutput with its key, resisting moment,
                    // normal force and shear force. For example, three XML entries give a list of
                    // three, in the same order.
                    output.Nails.Add(new NailOutput
                    {
                        Key = nailOutput.Key,
                        ResistingMoment = nailOutput.ResistingMoment,
                        NormalForce = nailOutput.NormalForce,
                        ShearForce = nailOutput.ShearForce
                    });
                }
            }

            return output;
        }
    }
}
