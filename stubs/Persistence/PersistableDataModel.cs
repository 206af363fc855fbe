// Stand-in for the stability persistence library: the data model of a .stix file, with the
// members 028 (StixFileWriter) fills. Ids are strings that tie the sections together.
using System;
using System.Collections.Generic;

namespace Components.Persistence.Stability.Version2.Data
{
    /// <summary>
    /// This stub holds only the sections the writer fills, unlike the library's data model, which
    /// has further sections such as reinforcements and decorations.
    /// </summary>
    public class PersistableDataModel
    {
        public PersistableProjectInfo Info { get; set; }
        public IEnumerable<PersistableCalculationSettings> CalculationSettings { get; set; }
        public PersistableSoilCollection Soils { get; set; }
        public IEnumerable<PersistableGeometry> Geometry { get; set; }
        public IEnumerable<PersistableSoilLayerCollection> SoilLayers { get; set; }
        public IEnumerable<PersistableWaternet> Waternets { get; set; }
        public IEnumerable<PersistableLoads> Loads { get; set; }
        public IEnumerable<PersistableState> States { get; set; }
        public IEnumerable<PersistableScenario> Scenarios { get; set; }
    }

    public class PersistableProjectInfo
    {
        public string Path { get; set; }
        public string Project { get; set; }
        public string ApplicationCreated { get; set; }
        public string Remarks { get; set; }
        public DateTime Created { get; set; }
        public bool IsDataValidated { get; set; }
    }

    public class PersistableCalculationSettings
    {
        public string Id { get; set; }
        public PersistableAnalysisType AnalysisType { get; set; }
        public PersistableBishopSettings Bishop { get; set; }
        public PersistableUpliftVanSettings UpliftVan { get; set; }
        public PersistableSpencerSettings Spencer { get; set; }
        public PersistableSlipPlaneConstraints SlipPlaneConstraints { get; set; }
    }

    public enum PersistableAnalysisType
    {
        Bishop,
        UpliftVan,
        Spencer
    }

    /// <summary>The calculated circle (null when not known), its search grid and tangent lines.</summary>
    public class PersistableBishopSettings
    {
        public PersistableCircle Circle { get; set; }
        public PersistableSearchGrid Grid { get; set; }
        public IEnumerable<double> TangentLines { get; set; }
    }

    public class PersistableUpliftVanSettings
    {
        public PersistableTwoCirclesOnTangentLine SlipPlane { get; set; }
        public PersistableSearchGrid LeftGrid { get; set; }
        public PersistableSearchGrid RightGrid { get; set; }
        public IEnumerable<double> TangentLines { get; set; }
    }

    public class PersistableSpencerSettings
    {
        public string SearchAlgorithm { get; set; }
        public IEnumerable<PersistablePoint> UpperSlipPlane { get; set; }
        public IEnumerable<PersistablePoint> LowerSlipPlane { get; set; }
    }

    public class PersistableCircle
    {
        public PersistablePoint Center { get; set; }
        public double Radius { get; set; }
    }

    /// <summary>Two circles on one tangent line: the second circle's radius follows from it.</summary>
    public class PersistableTwoCirclesOnTangentLine
    {
        public PersistablePoint FirstCircleCenter { get; set; }
        public double FirstCircleRadius { get; set; }
        public PersistablePoint SecondCircleCenter { get; set; }
    }

    public class PersistableSearchGrid
    {
        public double XLeft { get; set; }
        public double XRight { get; set; }
        public int NumberOfPointsInX { get; set; }
        public double ZTop { get; set; }
        public double ZBottom { get; set; }
        public int NumberOfPointsInZ { get; set; }
    }

    /// <summary>Entry and exit ranges of the slip plane; NaN is an unset bound.</summary>
    public class PersistableSlipPlaneConstraints
    {
        public double XEntryMin { get; set; }
        public double XEntryMax { get; set; }
        public double XExitMin { get; set; }
        public double XExitMax { get; set; }
        public double MinimumSlipPlaneDepth { get; set; }
        public double MinimumSlipPlaneLength { get; set; }
    }

    public class PersistableScenario
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public IEnumerable<PersistableStage> Stages { get; set; }
        public IEnumerable<PersistableCalculation> Calculations { get; set; }
    }

    public class PersistableCalculation
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public string CalculationSettingsId { get; set; }
    }

    public class PersistableStage
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public string GeometryId { get; set; }
        public string SoilLayersId { get; set; }
        public string WaternetId { get; set; }
        public string WaterMeshId { get; set; }
        public string WaternetCreatorSettingsId { get; set; }
        public string StateId { get; set; }
        public string LoadsId { get; set; }
    }

    public class PersistablePoint
    {
        public PersistablePoint(double x, double z)
        {
            X = x;
            Z = z;
        }

        public double X { get; }
        public double Z { get; }
    }

    public class PersistableGeometry
    {
        public string Id { get; set; }
        public IEnumerable<PersistableLayer> Layers { get; set; }
    }

    public class PersistableLayer
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public IEnumerable<PersistablePoint> Points { get; set; }
    }

    public class PersistableSoilLayerCollection
    {
        public string Id { get; set; }
        public IEnumerable<PersistableSoilLayer> SoilLayers { get; set; }
    }

    public class PersistableSoilLayer
    {
        public string LayerId { get; set; }
        public string SoilId { get; set; }
    }

    public class PersistableWaternet
    {
        public string Id { get; set; }
        public double UnitWeightWater { get; set; }
        public string PhreaticLineId { get; set; }
        public IEnumerable<PersistableHeadLine> HeadLines { get; set; }
        public IEnumerable<PersistableReferenceLine> ReferenceLines { get; set; }
    }

    public class PersistableHeadLine
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public IEnumerable<PersistablePoint> Points { get; set; }
    }

    public class PersistableReferenceLine
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public IEnumerable<PersistablePoint> Points { get; set; }
        public string TopHeadLineId { get; set; }
        public string BottomHeadLineId { get; set; }
    }

    public class PersistableLoads
    {
        public string Id { get; set; }
        public IEnumerable<PersistableUniformLoad> UniformLoads { get; set; }
    }

    public class PersistableUniformLoad
    {
        public string Label { get; set; }
        public double Magnitude { get; set; }
        public double Spread { get; set; }
        public double Start { get; set; }
        public double End { get; set; }
        public IEnumerable<PersistableConsolidation> Consolidations { get; set; }
    }

    public class PersistableConsolidation
    {
        public double Degree { get; set; }
        public string LayerId { get; set; }
    }

    public class PersistableState
    {
        public string Id { get; set; }
        public IEnumerable<PersistableStatePoint> StatePoints { get; set; }
        public IEnumerable<PersistableStateLine> StateLines { get; set; }
    }

    public class PersistableStatePoint
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public string LayerId { get; set; }
        public bool IsProbabilistic { get; set; }
        public PersistablePoint Point { get; set; }
        public PersistableStress Stress { get; set; }
    }

    public class PersistableStateLine
    {
        public IEnumerable<PersistablePoint> Points { get; set; }
    }

    public class PersistableStress
    {
        public PersistableStateType StateType { get; set; }
        public double Pop { get; set; }
    }

    public enum PersistableStateType
    {
        POP,
        OCR,
        YieldStress
    }
}
