using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Data
{
#if STRESSMOMENTSMODEL_017 // Quarovan.MacroStability.CSharpWrapper builds 040's StressMomentsModel; this copy stays out.
    public class StressMomentsModel
    {
        /// <summary>
        /// Defaults to 9.81 kN/m³ (1000 kg/m³ times 9.81 m/s²), so a model that never sets the
        /// weight still has one.
        /// </summary>
        private double unitWeightWater = 9.81;
        /// <summary>
        /// Surface line, phreatic line and earthquake start as empty instances rather than null,
        /// but their setters take any value, including null.
        /// </summary>
        private GeometryPointString surfaceLine = new GeometryPointString();
        private HeadLine phreaticLine = new HeadLine();
        /// <summary>
        /// The collection fields are readonly and their properties have no setter, so callers
        /// change the contents but never swap the list; any reference a caller holds stays the live
        /// list.
        /// </summary>
        private readonly List<LineLoad> lineLoads = new List<LineLoad>();
        private readonly List<UniformLoad> uniformLoads = new List<UniformLoad>();
        private readonly List<TreeOnSlope> treeOnSlopes = new List<TreeOnSlope>();
        private Earthquake earthquake = new Earthquake();
        private readonly List<Geotextile> geotextiles = new List<Geotextile>();
        private readonly List<Nail> nails = new List<Nail>(); 

        /// <summary>
        /// Weight of water in kN/m³
        /// </summary>
        public double UnitWeightWater
        {
            get { return unitWeightWater; }
            set { unitWeightWater = value; }
        }

        /// <summary>
        /// The surface line as defined in the model.
        /// </summary>
        public GeometryPointString SurfaceLine
        {
            get { return surfaceLine; }
            set { surfaceLine = value; }
        }

        /// <summary>
        /// Replaces the whole head line instance; code that kept the old reference keeps reading
        /// the old line.
        /// </summary>
        public HeadLine PhreaticLine
        {
            get { return phreaticLine; }
            set { phreaticLine = value; }
        }

        public List<Geotextile> Geotextiles
        {
            get { return geotextiles; }
        }

        public List<Nail> Nails
        {
            get { return nails; }
        }

        public List<LineLoad> LineLoads
        {
            get { return lineLoads; }
        }

        public List<UniformLoad> UniformLoads
        {
            get { return uniformLoads; }
        }

        public List<TreeOnSlope> TreeOnSlopes
        {
            get { return treeOnSlopes; }
        }

        public Earthquake Earthquake
        {
            get { return earthquake; }
            set { earthquake = value; }
        }
    }
#endif

    public enum GridOrientation
    {
        /// <summary>
        /// Place the left and right extremes of the grid of points closer to the middle of the slope.
        /// </summary>
        Inwards,
        /// <summary>
        /// Place the left and right extremes of the list of points beyond the borders of the grid of
        /// points.
        /// </summary>
        Outwards
    }

    public enum ModelOptions {
        Bishop, UpliftVan, Spencer, Fellenius, Janbu, UpliftVan2P
    }

    public interface ITangentLinesBoundaries {
        /// <summary>
        /// XLeft and XRight are horizontal coordinates bounding where tangent lines are placed.
        /// </summary>
        double XLeft { get; }
        double XRight { get; }
    }

    /// <summary>
    /// The side where the tangent line for circle intersection order lays
    /// </summary>
    public enum ActiveSideType {
        Left, Right
    }

    /// <summary>
    /// interface which defines the geometry for a slip circle search grid
    /// </summary>
    public interface ISlipCircleGridOwner {

        /// <summary>
        /// active slip line for a 'calculation core'; for temporary search a second instance is needed
        /// </summary>
        SlipCircleTangentLine SlipCircleTangentLine {
            get;
        }

        /// <summary>
        /// access to stability model
        /// </summary>
        StabilityModel StabilityModel {
            get;
        }
    }

    public enum StressMode
    {
        CriticalCircle,
        TotalStress,
        EffectiveStress,
        ShearStress,
        HydrostaticPorePressure,
        PiezometricPorePressure,
        TotalPorePressure,
        DegreeOfConsolidationPorePressure
    }

    public enum SearchAlgorithm
    {
        Single,
        Grid,
        Genetic,
        Beeswarm,
        LevenbergMarquardt,
        RandomWalk,
        FinalSearchAlgorithm
    }
}
