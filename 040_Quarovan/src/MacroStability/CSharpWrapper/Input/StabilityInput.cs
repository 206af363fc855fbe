using System.Collections.Generic;
using Quarovan.MacroStability.CSharpWrapper.Output;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Class that contains all the input required to run a stability calculation.
    /// </summary>
    public class StabilityInput
    {
        /// <summary>
        /// Gets or sets the geometry of the bishop calculation circle.
        /// </summary>
        public BishopCalculationCircle BishopCalculationCircle { get; set; } = new BishopCalculationCircle();

        /// <summary>
        /// Gets or sets the geometry of the lower and upper slip planes for spencer calculation.
        /// </summary>
        public SpencerSlipPlanes SpencerSlipPlanes { get; set; } = new SpencerSlipPlanes();

        /// <summary>
        /// Gets or sets the calculation grid of the uplift van calculation.
        /// </summary>
        public UpliftVanCalculationGrid UpliftVanCalculationGrid { get; set; } = new UpliftVanCalculationGrid();

        /// <summary>
        /// Gets or sets the slip plane constraints where these are set like slip entry minimum and slip exit maximum.
        /// </summary>
        public SlipPlaneConstraints SlipPlaneConstraints { get; set; } = new SlipPlaneConstraints();

        /// <summary>
        /// Gets or sets the Levenberg Marquardt settings that will be used in the calculation.
        /// </summary>
        public LevenbergMarquardtOptions LevenbergMarquardtOptions { get; set; }

        /// <summary>
        /// Gets or sets the Beeswarm settings that will be used in the calculation.
        /// </summary>
        public BeeSwarmAlgorithmOptions BeeswarmAlgorithmOptions { get; set; } = new BeeSwarmAlgorithmOptions();

        /// <summary>
        /// Gets or sets the GeneticAlgorithmOptions settings that will be used in the calculation.
        /// </summary>
        public GeneticAlgorithmOptions GeneticAlgorithmOptions { get; set; } = new GeneticAlgorithmOptions();

        /// <summary>
        /// Gets the collection of construction stages to be calculated in the calculation.
        /// </summary>
        public ICollection<ConstructionStage> ConstructionStages { get; set; } = new List<ConstructionStage>();

        /// <summary>
        /// Gets or sets the orientation of the calculation.
        /// </summary>
        public Orientation Orientation { get; set; }

        /// <summary>
        /// Gets the collection of soils used in the calculation.
        /// </summary>
        public ICollection<Soil> Soils { get; set; } = new List<Soil>();

        /// <summary>
        /// Gets or sets the stability model that will be used in the calculation.
        /// </summary>
        public StabilityModelOptionType ModelOption { get; set; }

        /// <summary>
        /// Gets or sets the search algorithm that will be used in the calculation.
        /// </summary>
        public SearchAlgorithm SearchAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the grid gets moved after a calculation (true = grid is moved).
        /// </summary>
        public bool MoveGrid { get; set; }

        /// <summary>
        /// Gets or sets the maximum slice width of the calculation.
        /// </summary>
        public double MaximumSliceWidth { get; set; } = 1.0;

        /// <summary>
        /// Gets or sets the maximum allowed angle between the slices (normally 12) (in degrees).
        /// </summary>
        public double MaxAllowedAngleBetweenSlices { get; set; }

        /// <summary>
        /// Gets or sets the required amount of points in the slice (normally 4).
        /// </summary>
        public double RequiredForcePointsInSlices { get; set; }

        /// <summary>
        /// Gets or sets the number of grid points per horizontal traversal (normally 2).
        /// </summary>
        public int TraversalGridPoints { get; set; } = 2;

        /// <summary>
        /// Gets or sets the number of traversal refinements (normally 0).
        /// </summary>
        public int TraversalRefinements { get; set; }

        /// <summary>
        /// Gets or sets the number of grid refinements (normally 0).
        /// </summary>
        public int NumberOfRefinementsGrid { get; set; }

        /// <summary>
        /// Gets or sets the number of tangent lines refinements (normally 0).
        /// </summary>
        public int NumberOfRefinementsTangentLines { get; set; }

        /// <summary>
        /// Gets or sets the maximum amount of grid moves (normally 50).
        /// </summary>

        public int MaxGridMoves { get; set; } = 50;

        /// <summary>
        /// Gets or sets the Minimum Horizontal earth pressure
        /// </summary>
        public double MinimumEffectiveStress { get; set; }
    }
}
