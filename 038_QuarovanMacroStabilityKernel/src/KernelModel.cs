/*
 * Holds what a kernel run works on: a stability model, a preprocessing model linked to it, an
 * output model and version information. The constructor and both model setters keep the
 * preprocessing model's StabilityModel pointing at this instance's stability model, so replacing
 * either one keeps the pair linked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;
using Quarovan.MacroStability.Preprocessing;
namespace Quarovan.MacroStability.Kernel
{
    public class KernelModel
    {
        private StabilityModel stabilityModel = new StabilityModel();
        private StabilityOutputModel stabilityOutputModel = new StabilityOutputModel();
        private PreprocessingModel preprocessingModel = new PreprocessingModel();

        public VersionInfo ModelVersionInfo { get; } = new VersionInfo();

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
                // Skipped while the preprocessing model is null, so a null preprocessing model is
                // accepted without error.
                if (preprocessingModel != null)
                {
                    preprocessingModel.StabilityModel = stabilityModel;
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
                    preprocessingModel.StabilityModel = stabilityModel;
                }
            }
        }

        public void AddSoil(IList<Soil> soils, Soil soil) 
        {
            // A soil that Contains already reports as present is not added again, so repeated
            // calls leave a single entry in the caller's list.
            if (!soils.Contains(soil)) 
            {
                soils.Add(soil);
            }
        }

        public StabilityOutputModel StabilityOutputModel 
        {
            get { return stabilityOutputModel;}
            set { stabilityOutputModel = value;}
        }
    }
}
