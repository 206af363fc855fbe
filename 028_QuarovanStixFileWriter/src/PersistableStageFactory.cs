using Components.Persistence.Stability.Version2.Data;

namespace Quarovan.StixFileWriter;

internal class PersistableStageFactory
{
    /// <summary>
    /// Accepts nullable ids but throws if any is null, so the single stage always references
    /// geometry, layers, waternet, loads and state.
    /// </summary>
    public IEnumerable<PersistableStage> Create(string? geometryId, string? soilLayersId, string? waterNetId, string? loadsId, string? stateId, IdFactory idFactory)
    {
        ArgumentNullException.ThrowIfNull(geometryId);
        ArgumentNullException.ThrowIfNull(soilLayersId);
        ArgumentNullException.ThrowIfNull(waterNetId);
        ArgumentNullException.ThrowIfNull(loadsId);
        ArgumentNullException.ThrowIfNull(stateId);
        ArgumentNullException.ThrowIfNull(idFactory);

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
