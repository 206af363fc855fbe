/*
 * Runs macro stability calculations by turning the wrapper input into the kernel's XML input model
 * once, in the constructor, and then passing that shared model to a new kernel interface on each
 * call. Calculate also keeps the serialized input and output XML for inspection, and can write the
 * input to FileName before it runs. The other methods use the same input model to compute stresses
 * on a vertical, a yield stress POP value, or the waternet of one stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.CSharpWrapper.Output.WaternetCreator;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Interface;
using Quarovan.MacroStability.Io;
using Quarovan.MacroStability.Io.XmlInput;
using FullOutputModelType = Quarovan.MacroStability.Io.XmlOutput.FullOutputModelType;
using WaternetCreatorOutputType = Quarovan.MacroStability.Io.XmlWaternetCreatorOutput.WaternetCreatorOutputType;
using MacroStabilityInput = Quarovan.MacroStability.CSharpWrapper.Input.MacroStabilityInput;
using MacroStabilityInterface = Quarovan.MacroStability.Interface.MacroStabilityInterface;

namespace Quarovan.MacroStability.CSharpWrapper
{
    /// <inheritdoc/>
    public class Calculator : ICalculator
    {
        /// <summary>
        /// Built once in the constructor and never replaced, so every calculation method works from
        /// the same kernel input.
        /// </summary>
        private readonly FullInputModelType kernelInput;

        /// <summary>
        /// Creates a new instance of <see cref="Calculator"/>.
        /// </summary>
        /// <param name="input">Input object.</param>
        public Calculator(MacroStabilityInput input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            // A fresh registry hands out the ids that link objects to each other inside this input
            // model, and it is used only for this conversion.
            var objectRegistry = new ObjectRegistry();
            kernelInput = FullInputModelTypeCreator.Create(input, objectRegistry);

            KernelInputXml = MacroStabilityXmlSerialization.SaveInputAsXmlString(kernelInput);
            // Only the encoding declaration in the XML text changes from utf-16 to utf-8, so that
            // saved copies declare utf-8; the characters of the string stay the same.
            KernelInputXml = KernelInputXml.Replace("encoding=\"utf-16\"", "encoding=\"utf-8\"");
        }

        /// <summary>
        /// Gets the xml string representing the input of the kernel.
        /// </summary>
        public string KernelInputXml { get; }

        /// <summary>
        /// Gets or sets the FileName.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the KernelOutputXml.
        /// </summary>
        public string KernelOutputXml { get; set; }

        /// <inheritdoc/>
        public MacroStabilityOutput Calculate()
        {
            var macroStabilityInterface = new MacroStabilityInterface(kernelInput);

            // The input file is written before the kernel runs, so it is on disk even if the
            // calculation fails.
            if (!string.IsNullOrEmpty(FileName))
            {
                MacroStabilityXmlSerialization.SaveInputAsXmlFile(FileName, kernelInput);
            }
            // Cleared before the run so that, if the kernel call throws, the property no longer
            // holds the previous run's output.
            KernelOutputXml = "";

            Result result = macroStabilityInterface.Calculate(out FullOutputModelType fullOutputModelType);

            KernelOutputXml = MacroStabilityXmlSerialization.SaveOutputAsXmlString(fullOutputModelType);
            KernelOutputXml = KernelOutputXml.Replace("encoding=\"utf-16\"", "encoding=\"utf-8\"");

            // The result status and the full output model are combined into the wrapper output
            // object.
            return MacroStabilityOutputCreator.Create(fullOutputModelType, result);
        }

        /// <inheritdoc/>
        public IEnumerable<StressPoint> CalculateStressesOnVertical(double x)
        {
            var macroStabilityInterface = new MacroStabilityInterface(kernelInput);

            // Stresses are always taken in the last construction stage: with three stages, the
            // index passed is 3 - 1 = 2.
            macroStabilityInterface.CalculateStressesOnVertical(kernelInput.StabilityModel.ConstructionStages.Length - 1, x, out StressesOnVertical stressesOnVertical);

            // Each stress data item is converted in kernel order, and the array is filled at once
            // rather than left as a lazy query.
            return stressesOnVertical.StressDataList.Select(StressPointCreator.Create).ToArray();
        }

        /// <inheritdoc/>
        public double CalculateYieldStressPointPop(YieldStressPoint yieldStressPoint, StressValue stressValueType)
        {
            var macroStabilityInterface = new MacroStabilityInterface(kernelInput);

            // This registry is separate from the one used in the constructor, so ids given to the
            // yield stress point here start again at 0.
            var registry = new ObjectRegistry();

            YieldStressPointType yieldStressPointType = YieldStressPointTypeCreator.Create(yieldStressPoint, registry);
            StressValueType stressType = StressValueTypeCreator.Create(stressValueType);

            macroStabilityInterface.CalculateYieldStressPointPop(yieldStressPointType, stressType, 0d);

            // The result is read from Value on the same object that was passed to the kernel call
            // above, whose third argument is fixed at 0.
            return yieldStressPointType.Value;
        }

        /// <inheritdoc/>
        public WaternetCreatorOutput CalculateWaternet(int stageIndex)
        {
            var macroStabilityInterface = new MacroStabilityInterface(kernelInput);

            // stageIndex is passed to the kernel unchecked and indexes the construction stages of
            // the shared input.
            macroStabilityInterface.CalculateWaternet(stageIndex, out WaternetCreatorOutputType waternetCreatorOutput);

            return new WaternetCreatorOutput
            {
                Waternet = Output.WaternetCreator.WaternetCreator.Create(waternetCreatorOutput.Waternet),
                Messages = waternetCreatorOutput.Messages?.Select(MessageCreator.Create).ToArray()
            };
        }
    }
}
