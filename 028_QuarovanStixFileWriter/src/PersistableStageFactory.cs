/*
 * Builds the single stage, labelled "Stage1", which references the geometry, soil layers,
 * waternet, state and loads by id. The water mesh and waternet creator settings are left unset.
 */
using System;
using System.Collections.Generic;
using Components.Persistence.Stability.Version2.Data;

namespace Quarovan.StixFileWriter;

internal class PersistableStageFactory
{
    public IEnumerable<PersistableStage> Create(string? geometryId, string? soilLayersId, string? waterNetId, string? loadsId, string? stateId, IdFactory idFactory)
    {
        // Every id is required despite the nullable signature. They are checked in parameter
        // order, so the first null one names the exception. Passing these checks is what lets the
        // private Create take non-nullable strings.
        if (geometryId == null) throw new ArgumentNullException(nameof(geometryId));
        if (soilLayersId == null) throw new ArgumentNullException(nameof(soilLayersId));
        if (waterNetId == null) throw new ArgumentNullException(nameof(waterNetId));
        if (loadsId == null) throw new ArgumentNullException(nameof(loadsId));
        if (stateId == null) throw new ArgumentNullException(nameof(stateId));
        if (idFactory == null) throw new ArgumentNullException(nameof(idFactory));

        return [ Create("Stage1", geometryId, soilLayersId, waterNetId, loadsId, stateId, idFactory) ];
    }

    private static PersistableStage Create(string label, string geometryId, string soilLayersId, string waterNetId, string loadsId, string stateId, IdFactory idFactory)
    {
        return new PersistableStage
        {
            Id = idFactory.Create(),
            Label = label,
            GeometryId = geometryId,
            SoilLayersId = soilLayersId,
            WaternetId = waterNetId,
            WaterMeshId = null,
            WaternetCreatorSettingsId = null,
            StateId = stateId,
            LoadsId = loadsId,
        };
    }
}
