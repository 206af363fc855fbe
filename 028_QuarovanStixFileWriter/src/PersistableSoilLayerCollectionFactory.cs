/*
 * Builds one soil layer collection with one layer per surface of the soil profile, in the order of
 * SoilSurfaces. Each layer pairs the surface's id from surfaceDictionary with the soil's id from
 * soilDictionary. Both dictionaries must already hold every surface and soil of the profile. The
 * private methods receive them as read-only views and never add to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.Persistence.Stability.Version2.Data;
using Quarovan.MacroStability.CSharpWrapper.Input;

namespace Quarovan.StixFileWriter;

internal class PersistableSoilLayerCollectionFactory
{
    public static IEnumerable<PersistableSoilLayerCollection> Create(SoilProfile soilProfile, IdFactory idFactory, Dictionary<Soil, string> soilDictionary, Dictionary<Surface, string> surfaceDictionary)
    {
        if (soilProfile == null) throw new ArgumentNullException(nameof(soilProfile));
        if (idFactory == null) throw new ArgumentNullException(nameof(idFactory));
        if (soilDictionary == null) throw new ArgumentNullException(nameof(soilDictionary));
        if (surfaceDictionary == null) throw new ArgumentNullException(nameof(surfaceDictionary));

        return [CreateSoilLayerCollection(soilProfile, idFactory, soilDictionary, surfaceDictionary)];
    }

    private static PersistableSoilLayerCollection CreateSoilLayerCollection(SoilProfile soilProfile, IdFactory idFactory, IReadOnlyDictionary<Soil, string> soilDictionary, IReadOnlyDictionary<Surface, string> surfaceDictionary)
    {
        return new PersistableSoilLayerCollection
        {
            Id = idFactory.Create(),
            SoilLayers = CreateSoilLayer(soilProfile, soilDictionary, surfaceDictionary)
        };
    }

    private static List<PersistableSoilLayer> CreateSoilLayer(SoilProfile soilProfile, IReadOnlyDictionary<Soil, string> soilDictionary, IReadOnlyDictionary<Surface, string> surfaceDictionary)
    {
        // A surface or soil missing from its dictionary makes the indexer throw
        // KeyNotFoundException, and no collection is built.
        return soilProfile.SoilSurfaces
                          .Select(soilSurface => new PersistableSoilLayer
                          {
                              LayerId = surfaceDictionary[soilSurface.Surface],
                              SoilId = soilDictionary[soilSurface.Soil]
                          }).ToList();
    }
}
