/*
 * Builds the single scenario that links the stored parts by id. It holds one stage that references
 * the geometry, soil layers, waternet, loads and state, plus calculations that reference the
 * calculation settings. Because initialisers run in order, ids are drawn for the scenario first,
 * then the stages, then the calculations.
 */
using System;
using Components.Persistence.Stability.Version2.Data;
using System.Collections.Generic;

namespace Quarovan.StixFileWriter;

internal class PersistableScenarioFactory
{
    public static IEnumerable<PersistableScenario> Create(string calculationSettingsId, string? geometryId, string? soilLayersId, string? waterNetId, string? loadsId, string? stateId, IdFactory idFactory)
    {
        // Only idFactory is checked here. The nullable part ids are checked by
        // PersistableStageFactory.Create, which throws ArgumentNullException for the first null it
        // finds.
        if (idFactory == null) throw new ArgumentNullException(nameof(idFactory));

        return [CreatePersistableScenario(calculationSettingsId, geometryId, soilLayersId, waterNetId, loadsId, stateId, idFactory)];
    }

    private static PersistableScenario CreatePersistableScenario(string calculationSettingsId, string? geometryId, string? soilLayersId, string? waterNetId, string? loadsId, string? stateId, IdFactory idFactory)
    {
        var stageFactory = new PersistableStageFactory();
        var calculationFactory = new PersistableCalculationFactory();
        return new PersistableScenario
        {
            Id = idFactory.Create(),
            Label = "Scenario1",
            Stages = stageFactory.Create(geometryId, soilLayersId, waterNetId, loadsId, stateId, idFactory),
            Calculations = calculationFactory.Create(calculationSettingsId, idFactory)
        };
    }
}
