/*
 * Holds the inputs of one kernel run: a stability model, a preprocessing model linked to it, an
 * output model and version information. The constructor sets that link, and both model setters
 * renew it, so replacing either model keeps them connected.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Preprocessing;

namespace Quarovan.MacroStability.Kernel
{
    public class KernelModel
    {
        public VersionInfo ModelVersionInfo { get; } = new VersionInfo();

        private StabilityModel stabilityModel = new StabilityModel(false);
        private PreprocessingModel preprocessingModel = new PreprocessingModel();

        public StabilityOutputModel StabilityOutputModel { get; set; } = new StabilityOutputModel();

        public KernelModel()
        {
            preprocessingModel.StabilityModel = stabilityModel;
        }

        [Validate]
        public StabilityModel StabilityModel
        {
            get { return stabilityModel; }
            set
            {
                stabilityModel = value;
                // A null preprocessing model is allowed here; the new stability model is linked
                // once a preprocessing model is assigned again.
                if (preprocessingModel != null)
                {
                    preprocessingModel.StabilityModel = stabilityModel; // Make sure the links are ok
                }
            }
        }

        [Validate]
        public PreprocessingModel PreprocessingModel
        {
            get { return preprocessingModel; }
            set
            {
                preprocessingModel = value;
                if (preprocessingModel != null)
                {
                    preprocessingModel.StabilityModel = stabilityModel; // Make sure the links are ok
                }
            }
        }

        /// <summary>
        /// Adds the soil only when Contains does not find it already, so a duplicate is skipped
        /// silently.
        /// </summary>
        public void AddSoil(IList<Soil> soils, Soil soil)
        {
            if (!soils.Contains(soil))
            {
                soils.Add(soil);
            }
        }
    }
}
