/*
 * Holds the input of a stability calculation: the construction stages, soils, slip surface
 * definitions for each model option and the search settings. Validation goes through one
 * StabilityModelValidator, built with this model in the constructor, and each [Validate] method
 * forwards to a single check on it. The slip circle and uplift-Van objects keep a back reference
 * to this model, and that reference is set again whenever they are assigned. Several properties
 * route to the grid or tangent line of whichever object matches ModelOption: the slip circle for
 * Bishop and Fellenius, the uplift-Van slip plane for UpliftVan, and nothing for Spencer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SearchAlgorithms;

namespace Quarovan.MacroStability.Data
{
    public class StabilityModel
    {
        /// <summary>
        /// Backing list for SpencerSlipPlanes, which hands out this same instance, so planes added
        /// there or through CreateSpencerSlipPlane end up here.
        /// </summary>
        private readonly List<SpencerSlipPlane> spencerSlipPlaneList = new List<SpencerSlipPlane>();
        /// <summary>
        /// Backing list for ConstructionStages; FirstStage and LastStage add an empty stage to it
        /// when it has none.
        /// </summary>
        private readonly DelegatedList<ConstructionStage> constructionStages = new DelegatedList<ConstructionStage>();
        /// <summary>
        /// Incremented before use, so the planes created get the names Slip plane 1, Slip plane 2
        /// and so on; within this class only CreateSpencerSlipPlane changes it.
        /// </summary>
        private long curveDescriptionCounter;
        private ModelOptions modelOption;
        /// <summary>
        /// Created eagerly so the SlipCircle and SlipPlaneUpliftVan getters return an object on a
        /// new model.
        /// </summary>
        private SlipCircle slipCircle = new SlipCircle();
        private SlipPlaneUpliftVan slipPlaneUpliftVan = new SlipPlaneUpliftVan();

        /// <summary>
        /// autoSearchArea is only handed on to the validator. The back references are set here
        /// because the initial slip circle and uplift-Van objects are created by the field
        /// initializers, not through the property setters. The genetic algorithm starts with a
        /// fixed seed of 1.
        /// </summary>
        public StabilityModel(bool autoSearchArea = false)
        {
            IsDailyWaternetRequired = false;
            MinimumSafetyCurve = null;
            Validator = new StabilityModelValidator(this, autoSearchArea);
            SlipPlaneUpliftVan.StabilityModel = this;
            SlipCircle.StabilityModel = this;
            slipPlaneUpliftVan.StabilityModel = this;
            GeneticAlgorithmOptions = new GeneticAlgorithmOptions { Seed = 1 };
            BeeswarmOptions = new BeeswarmOptions();
        }

        /// <summary>
        /// The plane is added to the list and named before any points are set, so an empty
        /// pointList still yields a registered, named plane with no points. Each point is passed
        /// with its running index 0, 1, 2 and so on, in the order of pointList.
        /// </summary>
        public SpencerSlipPlane CreateSpencerSlipPlane(List<GeometryPoint> pointList)
        {
            var curve = new SpencerSlipPlane();
            spencerSlipPlaneList.Add(curve);
            curve.Name = "Slip plane " + (++curveDescriptionCounter);
            int index = 0;
            foreach (GeometryPoint point in pointList)
            {
                curve.AddOrRemoveListObject(point, true, index);
                index++;
            }
            return curve;
        }

        #region Validation + Errors

        /// <summary>
        /// The validation methods below forward to Validator one to one; ValidateDailyInfo is the
        /// only one that doesn't call it.
        /// </summary>
        [Validate]
        public IValidationResult[] ValidateLoads()
        {
            return Validator.ValidateLoads();
        }

        [Validate]
        public IValidationResult[] ValidateSlipPlaneUpliftVan()
        {
            return Validator.ValidateSlipPlaneUpliftVan();
        }

        [Validate]
        public IValidationResult[] ValidateSlipCircle()
        {
            return Validator.ValidateSlipCircle();
        }

        [Validate]
        public IValidationResult[] ValidateIntersectionCircleAndSurfaceLine()
        {
            return Validator.ValidateIntersectionCircleAndSurfaceLine();
        }

        [Validate]
        public IValidationResult[] ValidateAllSlidingCurvesWithinSurfaceLine()
        {
            return Validator.ValidateAllSlidingCurvesWithinSurfaceLine();
        }

        [Validate]
        public IValidationResult[] ValidateTangentLine()
        {
            return Validator.ValidateTangentLine();
        }

        [Validate]
        public IValidationResult[] ValidateUniformLoads()
        {
            return Validator.ValidateUniformLoads();
        }

        [Validate]
        public IValidationResult[] ValidateSlipPlaneConstraints()
        {
            return Validator.ValidateSlipPlaneConstraints();
        }

        [Validate]
        public IValidationResult[] ValidateSpencerSlipPlane()
        {
            return Validator.ValidateSpencerSlipPlane();
        }

        [Validate]
        public IValidationResult[] ValidateSpencer()
        {
            return Validator.ValidateSpencer();
        }

        [Validate]
        public IValidationResult[] ValidateGeneticAlgorithmOptions()
        {
            return Validator.ValidateGeneticAlgorithmOptions();
        }

        [Validate]
        public IValidationResult[] ValidateSoilSurfaces()
        {
            return Validator.ValidateSoilSurfaces();
        }

        [Validate]
        public IValidationResult[] ValidatePreconsolidationStresses()
        {
            return Validator.ValidatePreconsolidationStresses();
        }

        [Validate]
        public IValidationResult[] ValidateGeometryBoundaries()
        {
            return Validator.ValidateGeometryBoundaries();
        }

        /// <summary>
        /// Forwards to the validator's water definition check, which has a different name from this
        /// method.
        /// </summary>
        [Validate]
        public IValidationResult[] ValidateWaternetInfo()
        {
            return Validator.ValidateWaterDefinition();
        }

        [Validate]
        public IValidationResult[] ValidateDailyInfo()
        {
            // The kernel's validator has no separate check of a daily waternet; each stage's water
            // definition is checked by ValidateWaternetInfo.
            return new IValidationResult[0];
        }

        [Validate]
        public IValidationResult[] ValidateModelOptions()
        {
            return Validator.ValidateModelOptions();
        }

        [Validate]
        public IValidationResult[] ValidateMinimumEffectiveStress()
        {
            return Validator.ValidateMinimumEffectiveStress();
        }

        /// <summary>
        /// Lowers the bottom of every stage's geometry so sliding curves stay inside the soil.
        /// </summary>
        public void AdjustBottomForProfile()
        {
            foreach (var constructionStage in ConstructionStages)
            {
                constructionStage.AdjustBottomForProfile();
            }
        }

        /// <summary>
        /// Passes the target straight to the validator and returns its results.
        /// </summary>
        public IEnumerable<IValidationResult> GetErrorList(object target)
        {
            return Validator.GetErrorList(target);
        }

        #endregion

        /// <summary>
        /// Updates the stages one by one in list order.
        /// </summary>
        public void Update()
        {
            foreach (var constructionStage in ConstructionStages)
            {
                constructionStage.Update();
            }
        }

        #region Properties

        public SlipPlaneConstraints SlipPlaneConstraints { get; set; } = new SlipPlaneConstraints();

        #region SlidingCurves

        /// <summary>
        /// Set to null by the constructor.
        /// </summary>
        public SlidingCurve MinimumSafetyCurve { get; set; }

        [XmlIgnore]
        public StabilityModelValidator Validator { get; }

        public bool IsImportedWithUsePopInSoilParameter { get; set; }

        /// <summary>
        /// Only setting true changes ModelOption; setting false leaves the current option
        /// unchanged, so the getter still returns true if Spencer was already the option.
        /// </summary>
        public bool IsSpencer
        {
            get
            {
                return ModelOption == ModelOptions.Spencer;
            }
            set
            {
                if (value)
                {
                    ModelOption = ModelOptions.Spencer;
                }
            }
        }

        /// <summary>
        /// As with IsSpencer, assigning false does nothing, so a model set to UpliftVan stays
        /// UpliftVan.
        /// </summary>
        public bool IsUpliftVan
        {
            get
            {
                return (ModelOption == ModelOptions.UpliftVan);
            }
            set
            {
                if (value)
                {
                    ModelOption = ModelOptions.UpliftVan;
                }
            }
        }

        #endregion

        #region Geometry

        public GridOrientation GridOrientation { get; set; }

        [Validate]
        [XmlIgnore]
        public IList<Soil> Soils
        {
            get;
        } = new List<Soil>();

        /// <summary>
        /// Defaults to 1.0 in length units.
        /// </summary>
        [Unit(UnitType.Length)]
        public double MaximumSliceWidth { get; set; } = 1.0;

        /// <summary>
        /// Lower limit of the effective stress used in the calculations, in kPa.
        /// </summary>
        public double MinimumEffectiveStress { get; set; }

        #endregion

        #region Variables

        public bool IsDailyWaternetRequired { get; set; }

        /// <summary>
        /// Returns the backing list itself, not a copy.
        /// </summary>
        public IList<SpencerSlipPlane> SpencerSlipPlanes
        {
            get
            {
                return spencerSlipPlaneList;
            }
        }

        /// <summary>
        /// With two or more planes, the first calc point X of the first two planes is compared and
        /// the plane that starts further right counts as inner; any later planes are not looked at.
        /// For example, a start at X 2 for plane 0 and X 5 for plane 1 makes plane 1 inner. With a
        /// single plane, inner and outer are the same plane; with none the result is null.
        /// </summary>
        public SpencerSlipPlane InnerSpencerSlipPlane
        {
            get
            {
                if (SpencerSlipPlanes.Count < 1)
                {
                    return null;
                }
                if (SpencerSlipPlanes.Count > 1)
                {
                    return SpencerSlipPlanes[0].CalcPoints[0].X < SpencerSlipPlanes[1].CalcPoints[0].X ?
                        SpencerSlipPlanes[1] : SpencerSlipPlanes[0];
                }
                return SpencerSlipPlanes[0];
            }
        }

        /// <summary>
        /// Mirrors InnerSpencerSlipPlane and picks the plane with the smaller start X. On equal X
        /// the comparison is false, so outer is plane 1 and inner is plane 0, which keeps the two
        /// properties from returning the same plane.
        /// </summary>
        public SpencerSlipPlane OuterSpencerSlipPlane
        {
            get
            {
                if (SpencerSlipPlanes.Count < 1)
                {
                    return null;
                }
                if (SpencerSlipPlanes.Count > 1)
                {
                    return SpencerSlipPlanes[0].CalcPoints[0].X < SpencerSlipPlanes[1].CalcPoints[0].X ?
                        SpencerSlipPlanes[0] : SpencerSlipPlanes[1];
                }
                return SpencerSlipPlanes[0];
            }
        }

        /// <summary>
        /// A null value is stored as is; the back reference is only set on a non-null plane.
        /// </summary>
        public SlipPlaneUpliftVan SlipPlaneUpliftVan
        {
            get
            {
                return slipPlaneUpliftVan;
            }
            set
            {
                slipPlaneUpliftVan = value;
                if (value != null)
                {
                    slipPlaneUpliftVan.StabilityModel = this;
                }
            }
        }

        /// <summary>
        /// Each read sets the back reference again. The setter disposes the circle it replaces
        /// before storing the new one and linking it to this model.
        /// </summary>
        public SlipCircle SlipCircle
        {
            get
            {
                if (slipCircle != null)
                {
                    slipCircle.StabilityModel = this;
                }
                return slipCircle;
            }
            set
            {
                if (slipCircle != null)
                {
                    slipCircle.Dispose();
                }
                slipCircle = value;
                if (slipCircle != null)
                {
                    slipCircle.StabilityModel = this;
                }
            }
        }

        /// <summary>
        /// Bishop and Fellenius share the slip circle's tangent line and UpliftVan uses its own;
        /// Spencer and any other option give null.
        /// </summary>
        public SlipCircleTangentLine GetTangentLine()
        {
            switch (ModelOption)
            {
                case ModelOptions.Bishop:
                case ModelOptions.Fellenius:
                    return SlipCircle.SlipCircleTangentLine;
                case ModelOptions.UpliftVan:
                    return SlipPlaneUpliftVan.SlipPlaneTangentLine;
                default:
                    return null;
            }
        }

        /// <summary>
        /// For <see cref="ModelOptions.Spencer"/> grid is found in <see cref="SpencerSlipPlane"/>
        /// </summary>
        public bool MoveGrid
        {
            get
            {
                switch (ModelOption)
                {
                    case ModelOptions.Bishop:
                    case ModelOptions.Fellenius:
                        return slipCircle.SlipCircleGrid.MoveGrid;
                    case ModelOptions.UpliftVan:
                        return SlipPlaneUpliftVan.SlipPlaneLeftGrid.MoveGrid
                               || SlipPlaneUpliftVan.SlipPlaneRightGrid.MoveGrid;
                    default:
                        return false;
                }
            }
            set
            {
                switch (ModelOption)
                {
                    case ModelOptions.Bishop:
                    case ModelOptions.Fellenius:
                        SlipCircle.SlipCircleGrid.MoveGrid = value;
                        break;
                    case ModelOptions.UpliftVan:
                        SlipPlaneUpliftVan.SlipPlaneLeftGrid.MoveGrid = value;
                        SlipPlaneUpliftVan.SlipPlaneRightGrid.MoveGrid = value;
                        break;
                    case ModelOptions.Spencer:
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// For <see cref="ModelOptions.Spencer"/> grid is found in <see cref="SpencerSlipPlane"/>
        /// </summary>
        public int NumberOfRefinementsGrid
        {
            get
            {
                switch (ModelOption)
                {
                    case ModelOptions.Bishop:
                    case ModelOptions.Fellenius:
                        return slipCircle.SlipCircleGrid.NumberOfRefinements;
                    case ModelOptions.UpliftVan:
                        return SlipPlaneUpliftVan.SlipPlaneLeftGrid.NumberOfRefinements;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (ModelOption)
                {
                    case ModelOptions.Bishop:
                    case ModelOptions.Fellenius:
                        slipCircle.SlipCircleGrid.NumberOfRefinements = value;
                        break;
                    case ModelOptions.UpliftVan:
                        SlipPlaneUpliftVan.SlipPlaneLeftGrid.NumberOfRefinements = value;
                        SlipPlaneUpliftVan.SlipPlaneRightGrid.NumberOfRefinements = value;
                        break;
                    case ModelOptions.Spencer:
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Uplift-Van has one tangent line, so here get and set both act on a single object;
        /// Spencer reads as 0 and ignores writes.
        /// </summary>
        public int NumberOfRefinementsTangentLines
        {
            get
            {
                switch (ModelOption)
                {
                    case ModelOptions.Bishop:
                    case ModelOptions.Fellenius:
                        return slipCircle.SlipCircleTangentLine.NumberOfRefinements;
                    case ModelOptions.UpliftVan:
                        return SlipPlaneUpliftVan.SlipPlaneTangentLine.NumberOfRefinements;
                    default:
                        return 0;
                }
            }
            set
            {
                switch (ModelOption)
                {
                    case ModelOptions.Bishop:
                    case ModelOptions.Fellenius:
                        slipCircle.SlipCircleTangentLine.NumberOfRefinements = value;
                        break;
                    case ModelOptions.UpliftVan:
                        SlipPlaneUpliftVan.SlipPlaneTangentLine.NumberOfRefinements = value;
                        break;
                    case ModelOptions.Spencer:
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Routed like NumberOfRefinementsTangentLines; Spencer reads as false and ignores writes.
        /// </summary>
        public bool MoveTangentLines
        {
            get
            {
                switch (ModelOption)
                {
                    case ModelOptions.Bishop:
                    case ModelOptions.Fellenius:
                        return slipCircle.SlipCircleTangentLine.MoveTangentLines;
                    case ModelOptions.UpliftVan:
                        return SlipPlaneUpliftVan.SlipPlaneTangentLine.MoveTangentLines;
                    default:
                        return false;
                }
            }
            set
            {
                switch (ModelOption)
                {
                    case ModelOptions.Bishop:
                    case ModelOptions.Fellenius:
                        SlipCircle.SlipCircleTangentLine.MoveTangentLines = value;
                        break;
                    case ModelOptions.UpliftVan:
                        SlipPlaneUpliftVan.SlipPlaneTangentLine.MoveTangentLines = value;
                        break;
                    case ModelOptions.Spencer:
                    default:
                        return;
                }
            }

        }

        public bool FinalizeWithLevenbergMarquardt { get; set; }

        #endregion

        #region Calculation

        [Validate]
        public GeneticAlgorithmOptions GeneticAlgorithmOptions { get; set; }

        [Validate]
        public BeeswarmOptions BeeswarmOptions { get; set; }

        /// <summary>
        /// The slip circle's back reference is set again only when the option actually changes;
        /// assigning the current value does nothing.
        /// </summary>
        public ModelOptions ModelOption
        {
            get { return modelOption; }
            set
            {
                if (value != modelOption)
                {
                    modelOption = value;
                    slipCircle.StabilityModel = this;
                }
            }
        }

        /// <summary>
        /// Defaults to the grid search.
        /// </summary>
        public SearchAlgorithm SearchAlgorithm { get; set; } = SearchAlgorithm.Grid;

        /// <summary>
        /// Defines the minimum percentage of an arc that need to have a force point.
        /// </summary>
        [Unit(UnitType.Percentage)]
        [XmlOldName("MinReqPercForcePointsInSlices")]
        public double RequiredForcePointsInSlices { get; set; } = 0.8;

        /// <summary>
        /// Default of 60 in angle units.
        /// </summary>
        [Unit(UnitType.Angle)]
        public double MaxAllowedAngleBetweenSlices { get; set; } = 60;

        [Validate]
        public LevenbergMarquardtOptions LevenbergMarquardtOptions { get; set; } = new LevenbergMarquardtOptions();

        public int TraversalRefinements { get; set; }

        #endregion

        #region ConstructionStages + WaternetConstructionStage

        #region Validate

        /// <summary>
        /// Returns the backing list itself, so stages added or removed here change the model
        /// directly.
        /// </summary>
        [Validate]
        public IList<ConstructionStage> ConstructionStages
        {
            get
            {
                return constructionStages;
            }
        }

        /// <summary>
        /// Reading this on an empty model adds an empty stage first, so the getter never returns
        /// null; reading FirstStage and then LastStage on an empty model returns the same newly
        /// added stage.
        /// </summary>
        public ConstructionStage FirstStage
        {
            get
            {
                if (constructionStages.Count == 0)
                {
                    constructionStages.Add(new ConstructionStage());
                }
                return constructionStages[0];
            }
        }

        /// <summary>
        /// Adds an empty stage when none exist, like FirstStage; with a single stage, first and
        /// last are the same object.
        /// </summary>
        public ConstructionStage LastStage
        {
            get
            {
                if (constructionStages.Count == 0)
                {
                    constructionStages.Add(new ConstructionStage());
                }
                return constructionStages[constructionStages.Count - 1];
            }
        }
        #endregion

        /// <summary>
        /// Determines the number of grids that should be checked for a better solution.
        /// </summary>
        public int MaxGridMoves { get; set; } = 50;

        /// <summary>
        /// Defaults to 2.
        /// </summary>
        public int TraversalGridPoints { get; set; } = 2;

        #endregion // ConstructionStages

        #endregion
    }
}
