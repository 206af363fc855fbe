using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.MacroStabilityIo;
using Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityInwards;
using Quarovan.DamEngine.Data.General;
using Waternet = Quarovan.DamEngine.Data.Geometry.Waternet;
using Quarovan.DamEngine.Data.Standard.Logging;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.StixFileWriter;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon
{
    /// <summary>
    /// Writes the input of a stability calculation (soil profile, waternet and the search grid
    /// the kernel used, of the last output item) as a .stix file through the stix file writer,
    /// next to the kernel file: "name_Input.stix" with the input only, "name.stix" with the slip
    /// circle found as well. A file that can not be written is reported as a warning.
    /// </summary>
    public static class StixFileWriterConnector
    {
        public static void WriteStixFileWithInput(DamKernelInput damKernelInput, MStabParameters mStabParameters, Waternet waterNet, double xCoordinateLowestUpliftFactorPoint,
                                                  MacroStabilityOutput macroStabilityOutput, string fileName, List<LogMessage> messages)
        {
            WriteStixFile(damKernelInput, waterNet, macroStabilityOutput, Path.ChangeExtension(fileName, null) + "_Input.stix", false, messages);
        }

        public static void WriteStixFileWithInputAndResults(DamKernelInput damKernelInput, MStabParameters mStabParameters, Waternet waterNet, double xCoordinateLowestUpliftFactorPoint,
                                                            MacroStabilityOutput macroStabilityOutput, string fileName, List<LogMessage> messages)
        {
            WriteStixFile(damKernelInput, waterNet, macroStabilityOutput, Path.ChangeExtension(fileName, ".stix"), true, messages);
        }

        private static void WriteStixFile(DamKernelInput damKernelInput, Waternet waterNet, MacroStabilityOutput macroStabilityOutput, string stixFileName, bool withResults,
                                          List<LogMessage> messages)
        {
            var item = macroStabilityOutput.StabilityOutputItems.LastOrDefault();
            if (item == null)
            {
                return;
            }
            try
            {
                var input = FillMacroStabilityWrapperInputFromEngine.CreateMacroStabilityInput(damKernelInput, item.StabilityModelType,
                    item.InputBishopCalculationGrid, item.InputUpliftVanCalculationGrid, waterNet);
                foreach (var loop in input.StabilityModel.ConstructionStages.SelectMany(s => s.SoilProfile.Geometry.Loops))
                {
                    DirectCurves(loop);
                }
                var writer = new StixWriter();
                writer.FillInfo("DAM Engine", Path.GetDirectoryName(stixFileName), Path.GetFileName(stixFileName), true);
                if (withResults && item.ActiveCenterPoint != null)
                {
                    if (item.PassiveCenterPoint != null)
                    {
                        writer.FillCalculatedDualCircle(item.ActiveCenterPoint.X, item.ActiveCenterPoint.Z, item.ActiveCenterPointRadius,
                                                        item.PassiveCenterPoint.X, item.PassiveCenterPoint.Z);
                    }
                    else
                    {
                        writer.FillCalculatedCircle(item.ActiveCenterPoint.X, item.ActiveCenterPoint.Z, item.ActiveCenterPointRadius);
                    }
                }
                writer.WriteStixFile(stixFileName, input);
            }
            catch (Exception e)
            {
                messages.Add(new LogMessage(LogMessageType.WarningMessage, null, $"The stix file {stixFileName} could not be written: {e.Message}"));
            }
        }

        /// <summary>
        /// The stix writer reads the points of a loop from curves that follow each other head to end;
        /// a curve that two areas share runs one way, so in one of them it is taken reversed.
        /// </summary>
        private static void DirectCurves(Loop loop)
        {
            var curves = loop.Curves.ToList();
            var next = curves[1 % curves.Count];
            var first = curves[0];
            var end = first.EndPoint == next.HeadPoint || first.EndPoint == next.EndPoint ? first.EndPoint : first.HeadPoint;
            var directed = new List<Curve> { end == first.EndPoint ? first : new Curve { HeadPoint = first.EndPoint, EndPoint = first.HeadPoint } };
            foreach (var curve in curves.Skip(1))
            {
                directed.Add(curve.HeadPoint == end ? curve : new Curve { HeadPoint = curve.EndPoint, EndPoint = curve.HeadPoint });
                end = directed[directed.Count - 1].EndPoint;
            }
            loop.Curves = directed;
        }
    }
}
