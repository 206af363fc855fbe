/*
 * Assembles the complete persistable data model for a .stix file from a macro stability input that
 * has exactly one construction stage, together with the minimum safety curve that fits the chosen
 * model. After it checks the file name and the stage count, it runs the factories for soils,
 * calculation settings, geometry, soil layers, water net, loads and states. All of them share one
 * IdFactory, so every id in the model comes from the same source. The soil and surface
 * dictionaries pass object-to-id mappings from one factory to the next. The scenario is then built
 * from the id of the first entry in each list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Components.Persistence.Stability.Version2.Data;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.CSharpWrapper.Output;
using SpencerSlipPlanes = Quarovan.MacroStability.CSharpWrapper.Input.SpencerSlipPlanes;

namespace Quarovan.StixFileWriter
{
    public class StixModelData
    {
        /// <summary>
        /// Maps each soil to its id. It is filled through the soil collection factory and also
        /// passed to the soil layer collection factory.
        /// </summary>
        private readonly Dictionary<Soil, string> soilDictionary = new Dictionary<Soil, string>();

        /// <summary>
        /// Maps each surface to its id. The geometry, soil layer, loads and state factories all
        /// receive this same instance.
        /// </summary>
        private readonly Dictionary<Surface, string> surfaceDictionary = new Dictionary<Surface, string>();

        private const string stixExtension = ".stix";

        public PersistableDataModel FillDataModel(string fileNameForCalculation, MacroStabilityInput input,
            SlidingCircleMinimumSafetyCurve slidingCircleMinimumSafetyCurve,
            DualSlidingCircleMinimumSafetyCurve dualSlidingCircleMinimumSafetyCurve)
        {
            // The extension comparison is ordinal, so "calc.stix" passes, while "calc.STIX" or
            // "calc" throws a StixWriterException.
            if (string.IsNullOrEmpty(fileNameForCalculation) || Path.GetExtension(fileNameForCalculation) != stixExtension)
            {
                throw new StixWriterException("Filename must be specified and have extension .stix",
                    "fileNameForCalculation");
            }

            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // With two stages the message reads "Number of construction stages which are present
            // is 2, but only 1 is allowed."
            if (input.StabilityModel.ConstructionStages.Count != 1)
            {
                throw new NumberOfConstructionStagesNotEqualToOneException(
                    string.Format(StixWriterErrorStrings.NumberOfConstructionStagesNotEqualToOneErrorString,
                        input.StabilityModel.ConstructionStages.Count), "ConstructionStages");
            }

            var soils = input.StabilityModel.Soils.ToList();
            // Index 0 is the only stage, as the check above guarantees.
            var waternet = input.StabilityModel.ConstructionStages.ElementAt(0).Waternet;
            var soilProfile = input.StabilityModel.ConstructionStages.ElementAt(0).SoilProfile;
            var uniformLoads = input.StabilityModel.ConstructionStages.ElementAt(0).UniformLoads.ToList();
            var consolidationValues = input.StabilityModel.ConstructionStages.ElementAt(0).ConsolidationValues.ToList();
            var fixedSoilStresses = input.StabilityModel.ConstructionStages.ElementAt(0).FixedSoilStresses.ToList();

            // One factory instance is used for the whole model, so ids are drawn in the order the
            // factories below run.
            var idFactory = new IdFactory();

            PersistableSoilCollection persistableSoilCollection = PersistableSoilCollectionFactory.Create(soils,
                idFactory, soilDictionary);
            
            var calculationSettingsFactory = new PersistableCalculationSettingsFactory();
            // Each branch materializes its result with ToList. The factory therefore runs once at
            // this point, and the later ElementAt(0) reads the same objects instead of running the
            // factory again.
            IEnumerable<PersistableCalculationSettings> persistableCalculationSettings;
            // Bishop receives the single-circle curve and Uplift-Van the dual-circle curve.
            // Spencer receives neither, and any other option throws.
            switch (input.StabilityModel.ModelOption)
            {
                case StabilityModelOptionType.Bishop:
                    BishopCalculationCircle bishopCalculationCircle = input.StabilityModel.BishopCalculationCircle;
                    SlipPlaneConstraints slipPlaneConstraints = input.StabilityModel.SlipPlaneConstraints;
                    persistableCalculationSettings =
                        calculationSettingsFactory.Create(bishopCalculationCircle, idFactory,
                            slidingCircleMinimumSafetyCurve, slipPlaneConstraints).ToList();
                    break;
                case StabilityModelOptionType.UpliftVan:
                    UpliftVanCalculationGrid upliftVanCalculationGrid = input.StabilityModel.UpliftVanCalculationGrid;
                    persistableCalculationSettings = calculationSettingsFactory.Create(upliftVanCalculationGrid,
                        idFactory, dualSlidingCircleMinimumSafetyCurve, input.StabilityModel.SlipPlaneConstraints).ToList();
                    break;
                case StabilityModelOptionType.Spencer:
                    SpencerSlipPlanes spencerSlipPlanes = input.StabilityModel.SpencerSlipPlanes;
                    SearchAlgorithm searchAlgorithm = input.StabilityModel.SearchAlgorithm;
                    persistableCalculationSettings = calculationSettingsFactory.Create(searchAlgorithm
                        , spencerSlipPlanes
                        , idFactory).ToList();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            var geometryFactory = new PersistableGeometryFactory();

            var persistableWaternetsFactory = new PersistableWaternetFactory();

            // Geometry is created before the layers, loads and states, which receive the same
            // surfaceDictionary afterwards.
            List<PersistableGeometry> persistableGeometries =
                geometryFactory.Create(soilProfile, idFactory, surfaceDictionary).ToList();

            List<PersistableSoilLayerCollection> persistableSoilLayerCollections =
                PersistableSoilLayerCollectionFactory
                    .Create(soilProfile, idFactory, soilDictionary, surfaceDictionary).ToList();
            List<PersistableWaternet> persistableWaternets =
                persistableWaternetsFactory.Create(waternet, idFactory).ToList();

            // Loads are built against the soil layers of the first layer collection only. First
            // throws if the layer factory returned no collection.
            List<PersistableSoilLayer> persistableSoilLayers =
                persistableSoilLayerCollections.First().SoilLayers.ToList();

            List<PersistableLoads> persistableLoadsCollections =
                PersistableLoadsFactory.Create(uniformLoads, idFactory, persistableSoilLayers,
                    consolidationValues, surfaceDictionary).ToList();

            List<Components.Persistence.Stability.Version2.Data.PersistableState> persistableStates =
                PersistableStateFactory.Create(fixedSoilStresses, soilProfile, idFactory, surfaceDictionary).ToList();
            
            // Scenarios reference the first entry of each list, and any empty list makes
            // ElementAt(0) throw. Info is derived here from the file name alone.
            return new PersistableDataModel
            {
                Info = PersistableProjectInfoFactory.Create(fileNameForCalculation),
                CalculationSettings = persistableCalculationSettings,
                Soils = persistableSoilCollection,
                Geometry = persistableGeometries,
                SoilLayers = persistableSoilLayerCollections,
                Waternets = persistableWaternets,
                Loads = persistableLoadsCollections,
                States = persistableStates,
                Scenarios = PersistableScenarioFactory.Create(persistableCalculationSettings.ElementAt(0).Id, 
                    persistableGeometries.ElementAt(0).Id, persistableSoilLayerCollections.ElementAt(0).Id, persistableWaternets.ElementAt(0).Id,
                    persistableLoadsCollections.ElementAt(0).Id, persistableStates.ElementAt(0).Id, idFactory)
            };
        }
    }
}
