using System.Collections.Generic;
using Geometry = Quarovan.MacroStability.CSharpWrapper.Input.Geometry;
using Waternet = Quarovan.MacroStability.CSharpWrapper.Water.Waternet;
using WaterMesh = Quarovan.MacroStability.CSharpWrapper.Water.WaterMesh;

namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Defines the data for each construction stage in a calculation.
    /// </summary>
    public class ConstructionStage
    {
        /// <summary>
        /// Properties to determine the soil profile like SoilLayers, PiezoLines etc. 
        /// </summary>
        public SoilProfile SoilProfile { get; set; } = new SoilProfile();

        /// <summary>
        /// <see cref="ForbiddenLine"/>. Identifies a region where the slip plane is not allowed to lie within. 
        /// </summary>
        public ICollection<ForbiddenLine> ForbiddenLines { get; set; } = new List<ForbiddenLine>();

        /// <summary>
        /// Coefficients to determine the earthquake effect which influences a calculation.
        /// </summary>
        public Earthquake Earthquake { get; set; } = new Earthquake();

        /// <summary>
        /// The <see cref="TreeOnSlope"/>s which can be part of the input in  a stage calculation.
        /// </summary>
        public ICollection<TreeOnSlope> TreesOnSlope { get; set; } = new List<TreeOnSlope>();

        /// <summary>
        /// The <see cref="UniformLoad"/>s which can be part of the input in a stage calculation.
        /// </summary>
        public ICollection<UniformLoad> UniformLoads { get; set; } = new List<UniformLoad>();

        /// <summary>
        /// The <see cref="Geotextile"/>s which can be part of the input in a stage calculation.
        /// </summary>
        public ICollection<Geotextile> Geotextiles { get; set; } = new List<Geotextile>();

        /// <summary>
        /// The <see cref="LineLoad"/>s which can be part of the input in a stage calculation.
        /// </summary>
        public ICollection<LineLoad> LineLoads { get; set; } = new List<LineLoad>();

        /// <summary>
        /// The <see cref="Nail"/>s which can be part of the input in a stage calculation.
        /// </summary>
        public ICollection<Nail> Nails { get; set; } = new List<Nail>();

        /// <summary>
        /// The <see cref="WaterDefinition"/> which can be part of the input in a stage calculation.
        /// </summary>
        public WaterDefinition WaterDefinition { get; set; }

        /// <summary>
        /// The <see cref="Waternet"/> which can be part of the input in a stage calculation.
        /// </summary>
        public Waternet Waternet { get; set; }

        /// <summary>
        /// The <see cref="WaterMesh"/> which can be part of the input in a stage calculation.
        /// </summary>
        public WaterMesh WaterMesh { get; set; }

        /// <summary>
        /// The <see cref="YieldStressField"/> which can be part of the input in a stage calculation.
        /// </summary>
        public YieldStressField YieldStressField { get; set; } = new YieldStressField();

        /// <summary>
        /// The <see cref="PreconsolidationStress"/> which can be part of the input in a stage calculation.
        /// </summary>
        public ICollection<PreconsolidationStress> PreconsolidationStresses { get; set; } = new List<PreconsolidationStress>();

        /// <summary>
        /// The <see cref="MultiplicationFactorsCPhiForUplift"/>s which can be part of the input in a stage calculation.
        /// </summary>
        public ICollection<MultiplicationFactorsCPhiForUplift> MultiplicationFactorsCPhiForUplift { get; set; } = new List<MultiplicationFactorsCPhiForUplift>();

        /// <summary>
        /// The <see cref="ConsolidationValue"/>s which can be part of the input in a stage calculation.
        /// </summary>
        public ICollection<ConsolidationValue> ConsolidationValues { get; set; } = new List<ConsolidationValue>();

        /// <summary>
        /// The <see cref="FixedSoilStress"/>s which can be part of the input in a stage calculation.
        /// </summary>
        public ICollection<FixedSoilStress> FixedSoilStresses { get; set; } = new List<FixedSoilStress>();

    }
}
