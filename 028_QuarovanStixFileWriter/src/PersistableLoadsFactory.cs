/*
 * Converts uniform loads and their consolidation values into one persistable loads set. Create
 * checks its arguments and wraps a single PersistableLoads, whose id comes from the shared
 * IdFactory. For each load, the code keeps only the consolidation values whose Consolidator is
 * that load. CreateConsolidations then turns them into one degree per persistable soil layer.
 * Layers are tied back to input surfaces by a reverse lookup in surfaceDictionary, so that
 * dictionary must map each surface to the same LayerId strings the soil layers carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.Persistence.Stability.Version2.Data;
using Quarovan.MacroStability.CSharpWrapper.Input;

namespace Quarovan.StixFileWriter;

internal static class PersistableLoadsFactory
{
    public static IEnumerable<PersistableLoads> Create(List<UniformLoad> loads, IdFactory idFactory, List<PersistableSoilLayer> surfaces, List<ConsolidationValue> consolidationValues, Dictionary<Surface, string> surfaceDictionary)
    {
        // Empty lists pass these checks, so an empty loads list still yields one loads set with no
        // uniform loads.
        if (loads == null) throw new ArgumentNullException(nameof(loads));
        if (idFactory == null) throw new ArgumentNullException(nameof(idFactory));
        if (surfaces == null) throw new ArgumentNullException(nameof(surfaces));
        if (consolidationValues == null) throw new ArgumentNullException(nameof(consolidationValues));
        if (surfaceDictionary == null) throw new ArgumentNullException(nameof(surfaceDictionary));

        // The result always holds exactly one PersistableLoads.
        return [CreateLoads(loads, idFactory, surfaces, consolidationValues, surfaceDictionary)];
    }

    private static PersistableLoads CreateLoads(List<UniformLoad> uniformLoads, IdFactory idFactory, List<PersistableSoilLayer> surfaces, List<ConsolidationValue> consolidationValues, Dictionary<Surface, string> surfaceDictionary)
    {
        var persistableUniformLoads = CreateUniformLoads(uniformLoads, surfaces, consolidationValues, surfaceDictionary);

        return new PersistableLoads
        {
            Id = idFactory.Create(),
            UniformLoads = persistableUniformLoads
        };
    }

    private static List<PersistableUniformLoad> CreateUniformLoads(List<UniformLoad> uniformLoads, List<PersistableSoilLayer> persistableSoilLayers, List<ConsolidationValue> consolidationValues, Dictionary<Surface, string> surfaceDictionary)
    {
        var persistableUniformLoads = new List<PersistableUniformLoad>();
        foreach (var uniformLoad in uniformLoads)
        {
            // The swap writes back to the caller's UniformLoad objects, so the input is left
            // normalised as well. For example, XStart 10 and XEnd 4 become Start 4 and End 10,
            // while equal ends are left alone.
            if (uniformLoad.XEnd < uniformLoad.XStart)
            {
                ( uniformLoad.XEnd, uniformLoad.XStart ) = ( uniformLoad.XStart, uniformLoad.XEnd );
            }

            // Values are matched to the load with ==. The whole consolidation list is rescanned
            // for every load.
            var uniformLoadConsolidationValues = consolidationValues
                                                 .Where(consolidationValue => consolidationValue.Consolidator == uniformLoad)
                                                 .ToList();
            var persistableConsolidations = CreateConsolidations(persistableSoilLayers, uniformLoadConsolidationValues, surfaceDictionary);
            // Note: The xCore, xCoreTop and xCoreBottom can be calculated after reading the STIX file again.
            var persistableUniformLoad = new PersistableUniformLoad
            {
                Label = uniformLoad.Name,
                Magnitude = uniformLoad.Pressure,
                Spread = uniformLoad.DistributionAngle,
                Start = uniformLoad.XStart,
                End = uniformLoad.XEnd,
                Consolidations = persistableConsolidations
            };
            persistableUniformLoads.Add(persistableUniformLoad);
        }

        return persistableUniformLoads;
    }

    /// <summary>
    /// Emits one consolidation per soil layer, in layer order, even when no value targets that
    /// layer.
    /// </summary>
    private static List<PersistableConsolidation> CreateConsolidations(List<PersistableSoilLayer> persistableSoilLayers, List<ConsolidationValue> consolidationValues, Dictionary<Surface, string> surfaceDictionary)
    {
        var consolidations = new List<PersistableConsolidation>();

        foreach (var soilLayer in persistableSoilLayers)
        {
            double degree = 100.0; // Default to 100% consolidation
            // Scans the dictionary for the surface whose value equals this layer's id. When no
            // entry matches, FirstOrDefault yields a default pair with a null Key, so the degree
            // stays at 100.
            var surface = surfaceDictionary.FirstOrDefault(kvp => kvp.Value == soilLayer.LayerId).Key;
            if (surface != null)
            {
                // The first value whose Consolidated is a SoilProfileSurface with this surface
                // wins, and later values for the same surface are ignored. Values that target
                // anything else, or whose Surface is null, are skipped.
                foreach (var consolidationValue in consolidationValues)
                {
                    if (consolidationValue.Consolidated is SoilProfileSurface { Surface: not null } soilProfileSurface &&
                        soilProfileSurface.Surface == surface)
                    {
                        degree = consolidationValue.Value;
                        break;
                    }
                }
            }

            var persistableConsolidation = new PersistableConsolidation
            {
                Degree = degree,
                LayerId = soilLayer.LayerId
            };
            consolidations.Add(persistableConsolidation);
        }

        return consolidations;
    }
}
