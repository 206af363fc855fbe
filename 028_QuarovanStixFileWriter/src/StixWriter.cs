using System;
using System.IO;
using Components.Persistence.Stability.Version2;
using Components.Persistence.Stability.Version2.Data;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.CSharpWrapper.Output;
using DGeoSuite.Components.Persistence;

namespace Quarovan.StixFileWriter
{
    /// <summary>
    /// The stix file writer. It is used to write the input, output and circle data from the MacroStabilityInwaard 
    /// executable to a .stix file.
    /// 
    /// The circle data, such as the center(s) and the radius (or radii when using dual circles), must be
    /// completely filled before WriteStixFile is called and must reside inside the <see cref="MacroStabilityInput"/> object.
    /// 
    /// Beware: this class is heavily dependent on the current version of the schema (but this class does not contain a value). 
    /// As a result, the class behaviour will change accordingly when:
    /// - new mandatory field(s) are added to the schema;
    /// - an optional field becomes mandatory;
    /// - an optional field is changed to having a default value.
    /// It is the resposibility of the caller to check for required and optional inputs.
    /// </summary>
    public class StixWriter
    {
        /// <summary>
        /// One persistence factory is reused for every file this writer produces.
        /// </summary>
        private readonly PersistenceFactory persistenceFactory = new PersistenceFactory();

        private PersistableProjectInfo persistableProjectInfo;
        /// <summary>
        /// The circle fields keep their last values across WriteStixFile calls until they are
        /// filled again.
        /// </summary>
        private SlidingCircleMinimumSafetyCurve slidingCircleMinimumSafetyCurve;
        private DualSlidingCircleMinimumSafetyCurve dualSlidingCircleMinimumSafetyCurve;

        /// <summary>
        /// Fills the project information.
        /// </summary>
        /// <param name="applicationName">Name of the application.</param>
        /// <param name="calculationPath">Calculation path of the calculation.</param>
        /// <param name="projectName">Name of the project.</param>
        public void FillInfo(string applicationName, string calculationPath, string projectName, bool isValidated)
        {
            // Created uses local time.
            persistableProjectInfo = new PersistableProjectInfo
            {
                ApplicationCreated = applicationName,
                Project = projectName,
                Created = DateTime.Now,
                Path = calculationPath,
                IsDataValidated = isValidated,
                Remarks = "Created by the stix file writer tool."
            };
        }

        /// <summary>
        /// Fills the calculated circle.
        /// </summary>
        /// <param name="x">The x-coordinate of the center of the circle.</param>
        /// <param name="z">The z-coordinate of the center of the circle.</param>
        /// <param name="radius">The radius.</param>
        public void FillCalculatedCircle(double x, double z, double radius)
        {
            slidingCircleMinimumSafetyCurve = new SlidingCircleMinimumSafetyCurve
            {
                Center = new Point2D(x, z),
                Radius = radius
            };
        }

        /// <summary>
        /// Fills the calculated dual circle.
        /// </summary>
        /// <param name="xActive">The x-coordinate of the center of the active part of the circle.</param>
        /// <param name="zActive">The z-coordinate of the center of the active part of the circle.</param>
        /// <param name="activeRadius">The active radius.</param>
        /// <param name="xPassive">The x-coordinate of the center of the passive part of the circle.</param>
        /// <param name="zPassive">The z-coordinate of the center of the passive part of the circle.</param>
        public void FillCalculatedDualCircle(double xActive, double zActive, double activeRadius, double xPassive, double zPassive)
        {
            // No passive radius is stored for the dual circle.
            dualSlidingCircleMinimumSafetyCurve = new DualSlidingCircleMinimumSafetyCurve
            {
                ActiveCircleCenter = new Point2D(xActive, zActive),
                ActiveCircleRadius = activeRadius,
                PassiveCircleCenter = new Point2D(xPassive, zPassive)
            };
        }

        /// <summary>
        /// Writes the stix file containing all the input and output of a MacroStabilityInwaard calculation.
        /// The data is obtained from the MacroStabilityInput, SlidingCircleMinimumSafetyCurve and the
        /// DualSlidingCircleMinimumSafetyCurve objects, which were obtained via the .gen file.
        /// </summary>
        /// <param name="fileNameForCalculation">The .stix file name.</param>
        /// <param name="input">The input read from MacroStability.gen file.</param>
        public void WriteStixFile(string fileNameForCalculation, MacroStabilityInput input)
        {
            try
            {
                string fullPathFileName = Path.GetFullPath(fileNameForCalculation);

                var stixModelData = new StixModelData();

                PersistableDataModel dataModel = stixModelData.FillDataModel(fileNameForCalculation, input,
                    slidingCircleMinimumSafetyCurve, dualSlidingCircleMinimumSafetyCurve);

                if (persistableProjectInfo != null)
                {
                    // Info from FillInfo replaces the info that FillDataModel derives from the
                    // file name.
                    dataModel.Info = persistableProjectInfo;
                }

                using (IPersister persister = persistenceFactory.CreateArchivePersister(fullPathFileName, dataModel))
                {
                    persister.Persist();
                }
            }
            catch (Exception persistingException)
            {
                // The log sits beside the .stix file with the same base name, and messages are
                // appended. ChangeExtension returns null for a null file name, and then
                // InvalidOperationException takes the place of the original exception.
                using (var writer = new StreamWriter(Path.ChangeExtension(fileNameForCalculation, ".log") ?? throw new InvalidOperationException()
                                        , true))
                {
                    writer.WriteLine(persistingException.Message);
                }
                // Validation failures (StixWriterException) and missing arguments are only logged.
                // Every other exception is logged and then rethrown to the caller.
                if (!(persistingException is StixWriterException) &&
                    !(persistingException is ArgumentNullException))
                {
                    throw;
                }
            }
        }
    }
}
