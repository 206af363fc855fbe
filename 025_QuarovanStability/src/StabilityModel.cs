/*
 * Holds the input of a slope stability calculation and keeps its parts consistent while they are
 * edited. Create adds soil layers, loads, nails, slip planes and search grids and names them from
 * per-kind counters; Remove and HandleDelete take objects out or reset them to their defaults, and
 * the geometry listener methods route geometry edits into these two paths. The constructor
 * subscribes three handlers to static DataEventPublisher events, and Dispose removes them again.
 * The handlers mark the consolidation matrix dirty, rebuild the stochast list and schedule
 * UpdateAutomaticDefinitions, which regenerates grids, slip planes, zones and the waternet.
 * IsVisible and IsEnabled gate properties by CalculationModel and ModelOption.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Consolidation;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.Validation;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Mathematics;
using PointInPolygon = Quarovan.Mathematics.PointInPolygon;
using Quarovan.Probabilistic;
using StochastAttribute = Quarovan.Probabilistic.StochastAttribute;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Data;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Project;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using ValidationIgnore = Quarovan.Standard.Validation.ValidationIgnore;

namespace Quarovan.Stability
{
    [Impact(Impact.Calculation)]
    public class StabilityModel : IGeometryModel, IGeometryBuilderListeners, IVisibleEnabled, ISoilPropertyManager,
        IDescriptive, IDomain, IVisibleEnabledProvider, IDisposable
    {
        /// <summary>
        /// Built once in the constructor around this model. Every Validate method, GetErrorList,
        /// IsGeometryPointValid and the error-list properties forward to this one instance, so all
        /// validation runs against the model's current fields.
        /// </summary>
        private readonly StabilityModelValidator validator;
        /// <summary>
        /// Builder for the automatic grid, zones and Spencer slip planes that
        /// UpdateAutomaticDefinitions uses. It is created in the constructor before any setter
        /// feeds it. SurfaceLine2 hands it the new line, SoilProfile calls SetSoilProfile2D and
        /// GridOrientation sets its InwardStability flag. The SoilProfile and GridOrientation
        /// setters use it without a null check, so it must exist before they run.
        /// </summary>
        internal RTOCalculationgrid rtoCalculationgrid;
        private bool autoGenerateGeneticSpencer;
        private CalculationModel calculationModel;
        /// <summary>
        /// Holds the surface line that the constructor created. The SurfaceLine2 setter disposes it
        /// and clears this field as soon as a different line is assigned, and Dispose disposes it
        /// if it is still held. Lines assigned from outside are never stored here, so the model
        /// disposes only its own initial line.
        /// </summary>
        private IDisposable createdSurfaceLineToDispose;
        /// <summary>
        /// Starts at 0, and Create pre-increments it, so the first slip plane is named "Slip plane
        /// 1". RemoveSlipPlaneCurve decrements it. UpdateCounters sets it to the plane count or the
        /// highest number found in the names, with no extra +1. RenumberGeometryObjects resets it
        /// to 1 before renumbering.
        /// </summary>
        private long curveDescriptionCounter;
        private ReliabilityAnalysisOption defaultInputModeAnalysisOption;
        private bool generateSlipPlane;
        private GeneticAlgorithmOptions geneticAlgorithmOptions;
        private bool hasGeotextile;
        private bool hasNails;
        private bool hasZonePlot;
        private HorizontalBalance horizontalBalance;
        private bool isEndSectionFrictionUsed;
        private SlidingCurve minimumSafetyCurve;
        private ModelOptions modelOption;
        private NailLateralStress nailLateralStress;
        private NailShearStress nailShearStress;
        private bool onlyMinimumSafetyCurve;
        private bool preciseGA;
        private int previousSoilCount;
        private ReferenceLevelLine referenceLevelLine;
        private SearchAlgorithm searchAlgorithm;
        private SlidingModel slidingModel;
        private int slipInterval;
        private SurfaceLine2 surfaceLine2;
        private TreeOnSlope treeOnSlope;
        /// <summary>
        /// Reentrancy guard around waternet generation. UpdateAutomaticDefinitions sets it in a
        /// try/finally for the duration of UpdateWaternet. While it is set, a second
        /// UpdateAutomaticDefinitions skips the waternet step and OnAfterChangePublisher ignores
        /// changes from the location. Without it, changes raised during the update could schedule
        /// the update again and again.
        /// </summary>
        private bool updatingWaternet;

        /// <summary>
        /// Each collection is created once, and its property hands out this same instance. Create
        /// adds to these instances, the Remove helpers take items out of them, and the
        /// list-modified notifications are raised with them as the sender.
        /// </summary>
        private readonly List<ForbiddenLines> forbiddenLinesList = new List<ForbiddenLines>();
        private readonly List<Geotextile> geotextiles = new List<Geotextile>();
        private readonly List<LineLoad> lineLoads = new List<LineLoad>();
        /// <summary>
        /// The constructor sets the AddMethod of these two lists to AddNail and AddSlipPlane. Those
        /// methods give an added nail this model as its visibility provider, and give an added slip
        /// plane its back-link and surface line attachment.
        /// </summary>
        private readonly DelegatedList<Nail> nails = new DelegatedList<Nail>();
        private readonly DelegatedList<SlipPlane> slipPlaneList = new DelegatedList<SlipPlane>();
        private readonly List<Stochast> stochasts = new List<Stochast>();
        private readonly List<UniformLoad> uniformLoadsData = new List<UniformLoad>();
        private Project projectInfo = new Project();
        /// <summary>
        /// Named "Load" in the constructor. Together with the earthquake and every soil layer it
        /// acts as a consolidator in the consolidation matrix. The ConsolidationLoad and Earthquake
        /// setters swap their own entry in the matrix, so the matrix does not keep a replaced
        /// object.
        /// </summary>
        private UniformLoad consolidationLoad = new UniformLoad();
        private DegreeofConsolidationMatrix consolidationMatrix = new DegreeofConsolidationMatrix();
        /// <summary>
        /// Starts true, so the first read of ConsolidationMatrix builds the matrix. The SoilProfile
        /// setter and any list change of the profile's Surfaces set it again.
        /// UpdateConsolidationMatrix clears it before it rebuilds anything.
        /// </summary>
        private bool consolidationMatrixDirty = true;
        private Nail defaultNail = new Nail();
        private ShearStrengthModel defaultShearStrengthModel = ShearStrengthModel.CPhi;
        private Earthquake earthquake = new Earthquake();
        /// <summary>
        /// Create numbers new line loads, nails, uniform loads and soil surfaces by appending the
        /// current counter and then incrementing it. Each counter starts at 1, so the first line
        /// load is "Line load 1" and the next "Line load 2". The forbidden line counter is used
        /// only by RenumberGeometryObjects. UpdateCounters re-derives all of these counters from
        /// existing names.
        /// </summary>
        private long forbiddenLineCounter = 1;
        private LevenbergMarquardtOptions levenbergMarquardtOptions = new LevenbergMarquardtOptions();
        private long lineLoadDescriptionCounter = 1;
        private StabilityLocation location = new StabilityLocation();
        /// <summary>
        /// The defaults lie inside the ranges declared on their properties. The slice angle of 60
        /// lies in 0..180, the slice width of 1.0 in 0.01..100, the force point ratio of 0.8 in
        /// 0..1 and the start safety factor of 1.0 in 0..100. The 50 grid moves lie in 0..1000, and
        /// the 2 traversal grid points sit at the minimum of 2..100.
        /// </summary>
        private double maxAllowedAngleBetweenSlices = 60.0;
        private double maximumSliceWidth = 1.0;
        private Measurement measurement = Measurement.DirectSimpleShear;
        private bool moveGrid = true;
        private List<MultiplicationFactorOnCPhiForUplift> multiplicationFactorsCPhiForUpliftList = new List<MultiplicationFactorOnCPhiForUplift>();
        private long nailDescriptionCounter = 1;
        private int numberOfGridMoves = 50;
        private double preconsolidationStressModelFactor = 1.0;
        private ProbabilisticCalculationType probabilisticCalculationType = ProbabilisticCalculationType.Probabilistic;
        private ProbabilisticDefaults probabilisticDefaults = new ProbabilisticDefaults();
        private double requiredForcePointsInSlices = 0.8;
        private SlidingSimpleCurve resultSlidingCurve = new SlidingSimpleCurve();
        private SliceData sliceData = new SliceData();
        private SlipCircle slipCircle = new SlipCircle();
        private SlipPlanePosition slipPlanePosition = SlipPlanePosition.High;
        private SlipPlaneUpliftVan slipPlaneUpliftVan = new SlipPlaneUpliftVan();
        private SlipplaneConstraints slipplaneConstraints = new SlipplaneConstraints();
        private SoilModel soilModel = new SoilModel();
        private SoilProfile2D soilProfile = new SoilProfile2D();
        private long soilSurfaceDescriptionCounter = 1;
        /// <summary>
        /// UpdateProbabilisticTransformer installs this instance as TransformerManager.Transformer
        /// only for reliability runs that use deterministic design or a deterministic default input
        /// option. The ModelUncertaintyParameter accessors read and write through whichever
        /// transformer is installed at that moment.
        /// </summary>
        private StabilityTransformer stabilityTransformer = new StabilityTransformer();
        private double startValueSafetyFactor = 1.0;
        private StressesInGeometry stressesInGeometry = new StressesInGeometry();
        /// <summary>
        /// Gets the profile geometry as its surface line provider, and each slip plane passed to
        /// AddSlipPlane as a points provider. Only the GeometryData setter re-points the provider
        /// when the geometry is replaced.
        /// </summary>
        private GeometryPointStringAttacher surfaceLineAttacher = new GeometryPointStringAttacher();
        /// <summary>
        /// Base of GeneratedPlanes. With 2 grid points and a first slip plane of 4 points,
        /// GeneratedPlanes reports 2^4 = 16.
        /// </summary>
        private int traversalGridPoints = 2;
        private long uniformLoadDescriptionCounter = 1;
        private GeotechnicsModel waterData = new GeotechnicsModel();
        /// <summary>
        /// A deterministic stochast with the single value 1.0. Its Mean backs
        /// ModelUncertaintyParameter, and the constructor sets this model as its Owner.
        /// UpdateStochasts adds it to the stochast list when its visibility rule allows.
        /// </summary>
        private Stochast modelUncertaintyParameterStochast = new Stochast("ModelUncertaintyParameter", DistributionType.Deterministic, new[] { 1.0 });
        private ZoneAreas zoneAreas = new ZoneAreas();

        public StabilityModel()
        {
            // The three static DataEventPublisher subscriptions below keep a reference to this
            // instance until Dispose removes them. A model that is dropped without Dispose
            // therefore keeps reacting to events from other objects.
            validator = new StabilityModelValidator(this);
            IsStressCreated = false;
            
            DataEventPublisher.OnChanged += OnPublisherChanged;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += OnAfterChangePublisher;
            location.StabilityModel = this;
            // The initial surface line does not require its characteristic points to lie on its
            // geometry, and it starts with an empty point string. The SurfaceLine2 getter fills it
            // from the profile's surface line on first read. It is also stored in
            // createdSurfaceLineToDispose because this model created it.
            surfaceLine2 = new SurfaceLine2() { CharacteristicPoints = { GeometryMustContainPoint = false}, Geometry = new LocalizedGeometryPointString() };
            createdSurfaceLineToDispose = surfaceLine2;
            
            // Created before the SoilProfile, SurfaceLine2 and GridOrientation setters can run.
            // The SoilProfile and GridOrientation setters call into it directly.
            rtoCalculationgrid = new RTOCalculationgrid(this);
            zoneAreas.StabilityModel = this;

            slipPlaneUpliftVan.StabilityModel = this;
            slipCircle.StabilityModel = this;

            // Stress output is tied to the default profile and the current waternet at
            // construction. The SoilProfile setter and the GeotechnicsData setter refresh these
            // links when those objects are replaced.
            stressesInGeometry.SoilProfile2D = SoilProfile;
            stressesInGeometry.WaternetModel = waterData.CurrentWaternet;
            nails.AddMethod = AddNail;
            slipPlaneList.AddMethod = AddSlipPlane;
            slipPlaneUpliftVan.StabilityModel = this;
            modelUncertaintyParameterStochast.Owner = this;
            consolidationLoad.Name = "Load";
            stabilityTransformer.StabilityModel = this;
            // GeometryData is read through SoilProfile, so both links point at the geometry of the
            // default profile here. The GeometryData setter refreshes both of them, while the
            // SoilProfile setter refreshes only waterData.
            surfaceLineAttacher.SurfaceLineProvider = GeometryData;
            waterData.Geometry = Geometry;
            geneticAlgorithmOptions = new GeneticAlgorithmOptions {Seed = 1};
        }

        /// <summary>
        /// A tree counts as visible only when one exists, the model is not Spencer and its wind
        /// force is nonzero. RemoveTreeOnSlope only sets WindForce to 0, so a removed tree keeps
        /// its object but reports false here. The IsVisible("TreeOnSlope") case ignores wind force.
        /// </summary>
        public bool IsTreeOnSlopeVisible()
        {
            bool treeOnSlopeVisible = false;
            if ((treeOnSlope != null) && (ModelOption != ModelOptions.Spencer))
            {
                treeOnSlopeVisible = treeOnSlope.WindForce != 0 ? true : false;
            }

            return treeOnSlopeVisible;

        }

        /// <summary>
        /// Returns the existing layer when one already covers a surface with the same outer-loop
        /// curves, so calling this twice for one surface adds a single layer. A new layer goes
        /// through Create, which appends it to soilProfile.Surfaces and names it "Soil surface N".
        /// It then gets the soil model's default stability material when one is set. The change
        /// notifications name SoilSurfaces as the changed property.
        /// </summary>
        public SoilLayer2D CreateSoilSurface(GeometrySurface aNewSurface)
        {
            SoilLayer2D soilSurface = GetExistingSoilSurface(aNewSurface);

            if (soilSurface != null)
            {
                return soilSurface;
            }

            DataEventPublisher.BeforeChange(this, "SoilSurfaces");

            soilSurface = new SoilLayer2D {GeometricObject = aNewSurface};
            Create(soilSurface);

            if (soilModel.DefaultStabilitySoilMaterial != null)
            {
                soilSurface.Soil = soilModel.DefaultStabilitySoilMaterial;
            }

            DataEventPublisher.Changed(soilSurface);
            DataEventPublisher.AfterChange(this, "SoilSurfaces");

            return soilSurface;
        }

        /// <summary>
        /// Two surfaces match when their outer loops have the same number of curves and every
        /// stored curve also occurs in the new loop, so curve order and starting curve do not
        /// matter. For example, a stored loop [a, b, c] matches a new loop [c, a, b] but not [a, b,
        /// d]. Inner loops are not compared. Returns the first matching layer, or null.
        /// </summary>
        public SoilLayer2D GetExistingSoilSurface(GeometrySurface aNewSurface)
        {
            foreach (SoilLayer2D soilSurface in soilProfile.Surfaces)
            {
                if (soilSurface.GeometrySurface.OuterLoop.CurveList.Count ==
                    aNewSurface.OuterLoop.CurveList.Count)
                {
                    Boolean surfacesEqual = true;

                    foreach (GeometryCurve gc in soilSurface.GeometrySurface.OuterLoop.CurveList)
                    {
                        if (!aNewSurface.OuterLoop.CurveList.Contains(gc))
                        {
                            surfacesEqual = false;
                            break;
                        }
                    }

                    if (surfacesEqual)
                    {
                        return soilSurface;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Bubble sort on X, ascending and in place. Each outer pass shrinks the range by one
        /// because the largest remaining X has moved to the end. Example: X values [3, 1, 2] become
        /// [1, 3, 2] and then [1, 2, 3] in the first pass, and the second pass changes nothing.
        /// Points with equal X are swapped too, because the test is &gt;=.
        /// </summary>
        public void SortPointListX(ref List<GeometryPoint> pointList)
        {
            int size = pointList.Count;
            for (int i = size - 1; i >= 0; i--)
            {
                for (int j = 1; j <= i; j++)
                {
                    if (pointList[j - 1].X >= pointList[j].X)
                    {
                        GeometryPoint point = pointList[j - 1];
                        pointList[j - 1] = pointList[j];
                        pointList[j] = point;
                    }
                }
            }
        }

        /// <summary>
        /// Clears every reference to the deleted objects. A deleted point is removed from every slip
        /// plane that holds it, and every forbidden line, reference-level point and geotextile that
        /// uses it is removed. The other object kinds are reset to their defaults rather than
        /// removed. Always returns true.
        /// </summary>
        public Boolean HandleDelete(List<IGeometryObject> aList)
        {
            // Set whenever an item is handled by one of the branches below that mark it. Only if
            // none of the items hits such a branch does the whole list fall through to Remove at
            // the end. The geotextile and reference level line branches remove their object
            // without setting the flag.
            Boolean isObjectStabilityModel = false;
            foreach (IGeometryObject aObject in aList)
            {
                var p = aObject as GeometryPoint;

                if (p != null)
                {
                    // The loop only finds whether any slip plane contains the point; each slip
                    // plane then removes the point at its own index.
                    int aToBeRemovedSlipPlanePointsIndex = -1;
                    foreach (SlipPlane lSlipPlane in SlipPlanes)
                    {
                        if (lSlipPlane.Points.Contains(p))
                        {
                            aToBeRemovedSlipPlanePointsIndex =
                                lSlipPlane.Points.IndexOf(p);
                        }
                    }

                    if (aToBeRemovedSlipPlanePointsIndex > -1)
                    {
                        // Each slip plane looks up its own index because the point may sit at a
                        // different position in each plane. The point is announced as deleted and
                        // then taken out through AddOrRemoveListObject with false.
                        for (int i = 0; i < SlipPlanes.Count; i++)
                        {
                            aToBeRemovedSlipPlanePointsIndex = SlipPlanes[i].Points.IndexOf(p);
                            if (aToBeRemovedSlipPlanePointsIndex < 0)
                            {
                                continue;
                            }

                            DataEventPublisher.Delete(
                                SlipPlanes[i].Points[aToBeRemovedSlipPlanePointsIndex]);

                            SlipPlanes[i].AddOrRemoveListObject(
                                SlipPlanes[i].Points[aToBeRemovedSlipPlanePointsIndex], false, 0);

                            // A plane left with a single point no longer forms a line. That point
                            // is deleted and removed from GeometryData, and the plane itself goes
                            // through Remove. The --i keeps the loop on the plane that moved into
                            // slot i.
                            if (SlipPlanes[i].Points.Count <= 1)
                            {
                                DataEventPublisher.Delete(SlipPlanes[i].Points[0]);
                                GeometryData.Remove(SlipPlanes[i].Points[0], false);
                                Remove(SlipPlanes[i], false);
                                --i;
                            }
                        }
                    }

                    // A forbidden line that has the deleted point as either end is removed
                    // entirely. The --i compensates for the list shrinking.
                    for (int i = 0; i < ForbiddenLinesList.Count; i++)
                    {
                        if (ForbiddenLinesList[i].StartPoint == p || ForbiddenLinesList[i].EndPoint == p)
                        {
                            ForbiddenLines bl = ForbiddenLinesList[i];
                            Remove(bl, false);
                            --i;
                        }
                    }

                    // Only the deleted point is taken out of the reference level line and
                    // announced as deleted. The line keeps its other points and is not removed
                    // here, however few points remain.
                    if (ReferenceLevelLine != null)
                    {
                        int toRemovePointIndex = -1;

                        if (ReferenceLevelLine.Points.Contains(p))
                        {
                            toRemovePointIndex =
                                ReferenceLevelLine.Points.IndexOf(
                                    p);
                        }

                        if (ReferenceLevelLine.Points.Contains(p))
                        {
                            referenceLevelLine.Points.RemoveAt(toRemovePointIndex);
                            DataEventPublisher.Delete(p);

                        }
                    }

                    // This pass walks the whole input list rather than only p, so any deleted
                    // point that ends a geotextile removes that geotextile. The --i compensates
                    // for the removal, and repeating the pass for later points finds nothing more
                    // to remove.
                    if (Geotextiles.Count >= 1)
                    {
                        foreach (IGeometryObject iGeometryObject in aList)
                        {
                            for (int i = 0; i < Geotextiles.Count; i++)
                            {
                                if (Geotextiles[i].StartPoint == (iGeometryObject as GeometryPoint) ||
                                    Geotextiles[i].EndPoint == (iGeometryObject as GeometryPoint))
                                {
                                    Geotextile geo = Geotextiles[i];
                                    Remove(geo, false); --i;
                                }
                            }
                        }
                    }

                    isObjectStabilityModel = true;
                }
                else if (aObject is SoilLayer2D)
                {
                    // When the geometry has no surfaces left, every slip plane is removed before
                    // the layer. ToList takes a copy first, because Remove changes slipPlaneList
                    // during the loop.
                    if (GeometryData.Surfaces.Count == 0)
                    {
                        foreach (SlipPlane geoSlipPlane in slipPlaneList.ToList())
                        {
                            Remove(geoSlipPlane, false);
                        }
                    }
                    Remove(aObject, false);
                    isObjectStabilityModel = true;
                } 
                else if (aObject is SlipPlane)
                {
                    SlipPlane slipPlane = aObject as SlipPlane;
                    Remove(slipPlane, false);
                    isObjectStabilityModel = true;
                }
                else if (aObject is ForbiddenLines)
                {
                    ForbiddenLines fl = aObject as ForbiddenLines;
                    Remove(fl, false);
                    isObjectStabilityModel = true;
                } 
                else if (aObject is HorizontalBalance)
                {
                    // The horizontal balance object stays, but its bounds are zeroed and
                    // NZInterval set to 1, which is exactly the pattern
                    // IsCalculationAreaDefaultValues recognises as unset.
                    HorizontalBalance cab = aObject as HorizontalBalance;
                    cab.XLeft = 0;
                    cab.XRight = 0;
                    cab.ZBottom = 0;
                    cab.ZTop = 0;
                    cab.NZInterval = 1;
                    isObjectStabilityModel = true;
                }
                else if (aObject is SlipCircleTangentLine)
                {
                    SlipCircleTangentLine sctl = aObject as SlipCircleTangentLine;

                    // For the uplift models the whole uplift definition returns to its defaults.
                    // For the circle models only the tangent line is zeroed. Under Spencer or
                    // HorizontalBalance the tangent line keeps its values, yet the item still
                    // counts as handled.
                    if (ModelOption == ModelOptions.UpliftVan || ModelOption == ModelOptions.UpliftSpencer)
                    {
                        SetDefaultValuesForSlipPlaneUpliftVan();
                        DataEventPublisher.Changed(SlipPlaneUpliftVan);
                    }
                    else if (ModelOption == ModelOptions.Bishop || ModelOption == ModelOptions.BishopProbabilityRandomField || ModelOption == ModelOptions.Fellenius)
                    {
                        sctl.TangentLineNumber = 0;
                        sctl.TangentLineZBottom = 0; 
                        sctl.TangentLineZTop = 0; 

                        if (SlipCircle != null)
                        {
                            DataEventPublisher.Changed(SlipCircle);
                        }
                    }

                    isObjectStabilityModel = true;
                }
                else if (aObject is SlipCircleFixedPoint)
                {
                    // Deleting the fixed point only switches it off. XFixed and ZFixed keep their
                    // values until CreateSlipCircleFixedPoint overwrites them.
                    SlipCircleFixedPoint scfp = aObject as SlipCircleFixedPoint;

                    scfp.UseFixedPoint = false;
                    DataEventPublisher.Changed(SlipCircle);
                    isObjectStabilityModel = true;
                }
                else if (aObject is SlipCircleGrid)
                {
                    // Grids are told apart by the names Create gives them: "Calculation grid -
                    // Left" and "Calculation grid - Right" for the uplift pair, and "Calculation
                    // Grid" for the slip circle. Changing those names in Create would break this
                    // dispatch. The circle reset writes the values that IsSlipCircleDefaultValues
                    // checks for, and also clears the fixed point.
                    if (aObject.Name == "Calculation grid - Left" ||
                        aObject.Name == "Calculation grid - Right")
                    {
                        SetDefaultValuesForSlipPlaneUpliftVan();
                        DataEventPublisher.Changed(SlipPlaneUpliftVan);
                    }
                    else if (aObject.Name == "Calculation Grid")
                    {
                        SlipCircle.SlipCircleGrid.GridXLeft = 0;
                        SlipCircle.SlipCircleGrid.GridXNumber = 1;
                        SlipCircle.SlipCircleGrid.GridXRight = 0;
                        SlipCircle.SlipCircleGrid.GridZTop = 0;
                        SlipCircle.SlipCircleGrid.GridZBottom = 0;
                        SlipCircle.SlipCircleGrid.GridZNumber = 1;
                        SlipCircle.SlipCircleGrid.GridZBottom = 0;
                        SlipCircle.SlipCircleTangentLine.TangentLineZTop = 0;
                        SlipCircle.SlipCircleTangentLine.TangentLineZBottom = 0;
                        SlipCircle.SlipCircleTangentLine.TangentLineNumber = 0;
                        SlipCircle.SlipCircleFixedPoint.UseFixedPoint=false;
                        SlipCircle.SlipCircleFixedPoint.XFixed = 0;
                        SlipCircle.SlipCircleFixedPoint.ZFixed = 0;
                        DataEventPublisher.Changed(SlipCircle);
                    }
                    isObjectStabilityModel = true;
                }
                else if (aObject is Geotextile)
                {
                    // The exact type test means a subclass of Geotextile matches the is-check but
                    // is not removed here.
                    if (aObject.GetType() == typeof(Geotextile))
                    {
                        Geotextile child = aObject as Geotextile;
                        Remove(child, false);
                    }
                }
                else if (aObject is ReferenceLevelLine)
                {
                    Remove(aObject, false);
                }
                // Runs after every item, so the slip plane list is announced as modified once per
                // item while planes remain.
                if (SlipPlanes.Count > 0)
                {
                    DataEventPublisher.DataListModified(SlipPlanes);
                }
            }

            if (!isObjectStabilityModel)
            {
                Remove(aList, false);
            }
            // The result is always true, whatever was handled.
            return true;
        }

        /// <summary>
        /// Places a 5 × 5 grid of centres spanning ±1 around the clicked point, with 5 tangent
        /// lines. The point is converted to local 2D, where Y holds the height. With a surface line
        /// the tangent lines run from 1 to 4 below the surface at the click X. Example: a click at
        /// local (20, 3) over a surface at Z 2.5 gives grid X 19..21, grid Z 2..4 and tangent lines
        /// from 1.5 down to −1.5. Each branch is one undo action.
        /// </summary>
        public void CreateSlipCircle(Point3D vertex3D)
        {
            Point2D lVertex2D = GeometryData.GetLocalCoordinate(vertex3D);
            // Without a circle a new one is made through Create, which names its parts and stores
            // it. Otherwise the existing circle is placed again at the click.
            if (SlipCircle == null)
            {
                UndoRedoManager.Instance.BeginAction();
                var sc = new SlipCircle();
                Create(sc);

                sc.SlipCircleGrid.GridZNumber = 5;
                sc.SlipCircleTangentLine.TangentLineNumber = 5;
                sc.SlipCircleGrid.GridXNumber = 5;
                sc.SlipCircleGrid.GridXLeft = lVertex2D.X - 1.0;
                sc.SlipCircleGrid.GridZTop = lVertex2D.Y + 1.0;
                sc.SlipCircleGrid.GridXRight = lVertex2D.X + 1.0;
                sc.SlipCircleGrid.GridZBottom = lVertex2D.Y - 1.0;

                // Only points with a numeric X are copied into a plain point string before GetZAtX
                // reads the surface level. The characteristic point placeholders that
                // AddMissingCharacteristicPoints adds carry NaN coordinates.
                if (SurfaceLine2 != null && SurfaceLine2.Geometry.Count > 0)
                {
                    var surfaceLine = new GeometryPointString();
                    surfaceLine.Points.AddRange(SurfaceLine2.Geometry.Points.Where(p => !double.IsNaN(p.X)));
                    var zValue = surfaceLine.GetZAtX(lVertex2D.X);
                    sc.SlipCircleTangentLine.TangentLineZTop = zValue - 1d;
                    sc.SlipCircleTangentLine.TangentLineZBottom = zValue - 4d;
                }
                else
                {
                    // Without a surface line the tangent range is placed relative to the click
                    // instead. Example: a click at Z 3 gives tangent lines from −7 down to −9.
                    sc.SlipCircleTangentLine.TangentLineZTop = lVertex2D.Y - 10.0;
                    sc.SlipCircleTangentLine.TangentLineZBottom = lVertex2D.Y - 12.0;
                }
                
                SlipCircle = sc;

                DataEventPublisher.Changed(SlipCircle);
                UndoRedoManager.Instance.EndAction();
            }
            else
            {
                UndoRedoManager.Instance.BeginAction();

                SlipCircle.SlipCircleGrid.GridZNumber = 5;
                SlipCircle.SlipCircleTangentLine.TangentLineNumber = 5;
                SlipCircle.SlipCircleGrid.GridXNumber = 5;
                SlipCircle.SlipCircleGrid.GridXLeft = lVertex2D.X - 1.0;
                SlipCircle.SlipCircleGrid.GridZTop = lVertex2D.Y + 1.0;
                SlipCircle.SlipCircleGrid.GridXRight = lVertex2D.X + 1.0;
                SlipCircle.SlipCircleGrid.GridZBottom = lVertex2D.Y - 1.0;
                
                if (SurfaceLine2 != null && SurfaceLine2.Geometry.Count > 0)
                {
                    var surfaceLine = new GeometryPointString();
                    surfaceLine.Points.AddRange(SurfaceLine2.Geometry.Points.Where(p => !double.IsNaN(p.X)));
                    var zValue = surfaceLine.GetZAtX(lVertex2D.X);
                    slipCircle.SlipCircleTangentLine.TangentLineZTop = zValue - 1d;
                    slipCircle.SlipCircleTangentLine.TangentLineZBottom = zValue - 4d;
                }
                else
                {
                    SlipCircle.SlipCircleTangentLine.TangentLineZTop = lVertex2D.Y - 10.0;
                    SlipCircle.SlipCircleTangentLine.TangentLineZBottom = lVertex2D.Y - 12.0;
                    
                }

                // Assigning the same instance back still goes through the setter, which raises the
                // change events.
                SlipCircle = slipCircle;
                
                DataEventPublisher.Changed(SlipCircle);
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// A new uplift definition goes through Create, which names its two grids and tangent line
        /// and stores it, and is then placed around the click by
        /// SetDefaultValuesForUpliftVanSlipPlane. An existing one is placed again the same way. In
        /// both cases the assignment to SlipPlaneUpliftVan runs the setter, which passes on
        /// ModelOption and the back-link.
        /// </summary>
        public void CreateUpliftVanSlipPlane(Point3D point)
        {
            if (SlipPlaneUpliftVan == null)
            {
                var slipPlaneUplift = new SlipPlaneUpliftVan();
                UndoRedoManager.Instance.BeginAction();
                Create(slipPlaneUplift);
                SetDefaultValuesForUpliftVanSlipPlane(point, slipPlaneUplift);
                SlipPlaneUpliftVan = slipPlaneUplift;
                DataEventPublisher.Changed(SlipPlaneUpliftVan);
                UndoRedoManager.Instance.EndAction();
            }
            else
            {
                UndoRedoManager.Instance.BeginAction();
                // The existing instance is passed to Create again, which renames its parts and
                // stores it again.
                Create(SlipPlaneUpliftVan);
                SetDefaultValuesForUpliftVanSlipPlane(point, SlipPlaneUpliftVan);
                SlipPlaneUpliftVan = slipPlaneUpliftVan;
                DataEventPublisher.Changed(SlipPlaneUpliftVan);
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// The layer is found by reference to its GeometrySurface. The dry weight comes from the
        /// soil's AbovePhreaticLevel and the wet weight from BelowPhreaticLevel. The surface must
        /// belong to a layer with a soil.
        /// </summary>
        public void GetGammaFromSurface(GeometrySurface aSurface, ref double AGammaDry, ref double AGammaWet)
        {
            SoilLayer2D soilSurface = soilProfile.Surfaces.FirstOrDefault(x => x.GeometrySurface == aSurface);
            AGammaDry = soilSurface.Soil.AbovePhreaticLevel;
            AGammaWet = soilSurface.Soil.BelowPhreaticLevel;
        }

        /// <summary>
        /// Does nothing without a slip circle. Otherwise the fixed point moves to the click in
        /// local coordinates and is switched on, all in one undo action.
        /// </summary>
        public void CreateSlipCircleFixedPoint(Point3D vertex3D)
        {
            Point2D lVertex2D = GeometryData.GetLocalCoordinate(vertex3D);

            if (SlipCircle != null)
            {
                UndoRedoManager.Instance.BeginAction();
                SlipCircle.SlipCircleFixedPoint.XFixed = lVertex2D.X;
                SlipCircle.SlipCircleFixedPoint.ZFixed = lVertex2D.Y;
                SlipCircle.SlipCircleFixedPoint.UseFixedPoint = true;
                DataEventPublisher.Changed(SlipCircle);
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// Centres a 2 × 2 area on the click with NZInterval 3, creating the area through Create if
        /// none exists. Example: a click at local (12, −1) gives X 11..13 and Z −2..0. The
        /// assignment back through the HorizontalBalance property raises its change notifications
        /// in both branches.
        /// </summary>
        public void CreateHorizontalBalance(Point3D vertex3D)
        {
            var vertex2D = GeometryData.GetLocalCoordinate(vertex3D);
            if (horizontalBalance == null)
            {
                UndoRedoManager.Instance.BeginAction();
                var horizontalBalanceArea = new HorizontalBalance();
                Create(horizontalBalanceArea);
                horizontalBalanceArea.NZInterval = 3;
                horizontalBalanceArea.XLeft = vertex2D.X - 1.0;
                horizontalBalanceArea.XRight = vertex2D.X + 1.0;
                horizontalBalanceArea.ZTop = vertex2D.Y + 1.0;
                horizontalBalanceArea.ZBottom = vertex2D.Y - 1.0;
                HorizontalBalance = horizontalBalanceArea;
                UndoRedoManager.Instance.EndAction();
            }
            else
            {
                UndoRedoManager.Instance.BeginAction();
                horizontalBalance.NZInterval = 3;
                horizontalBalance.XLeft = vertex2D.X - 1.0;
                horizontalBalance.XRight = vertex2D.X + 1.0;
                horizontalBalance.ZTop = vertex2D.Y + 1.0;
                horizontalBalance.ZBottom = vertex2D.Y - 1.0;
                HorizontalBalance = horizontalBalance;
                UndoRedoManager.Instance.EndAction();
            }

            // Raised after the undo action has ended, for both branches.
            DataEventPublisher.Changed(HorizontalBalance);
        }

        /// <summary>
        /// Creates and registers a new uplift definition only when the field is null. An existing
        /// definition is left untouched.
        /// </summary>
        public void CreateSlipPlaneUpliftVan()
        {
            if (slipPlaneUpliftVan == null)
            {
                slipPlaneUpliftVan = new SlipPlaneUpliftVan();
                Create(slipPlaneUpliftVan);
            }
        }

        /// <summary>
        /// Create has no branch for this type, so the first call only raises a change notification
        /// on the model before placing the stress location. On that first call X goes to the middle
        /// of the geometry, ignoring the point. Example: geometry from 0 to 50 gives X 25. Later
        /// calls move X to the point's X.
        /// </summary>
        public void CreateStressInGeometry(Point3D point)
        {
            if (!IsStressCreated)
            {
                Create(StressesInGeometry);
                StressesInGeometry.X = (GeometryData.Left + GeometryData.Right) / 2.0;
                IsStressCreated = true;
            }
            else
            {
                StressesInGeometry.X = point.X;
                    
            }
        }

        /// <summary>
        /// Matches the reset that HandleDelete applies to "Calculation Grid": zero grid bounds, one
        /// grid point in each direction and no tangent lines. The fixed point is not checked.
        /// Returns false when there is no circle.
        /// </summary>
        public bool IsSlipCircleDefaultValues()
        {
            bool sliceDataIsDefaultValue = false;
            if (SlipCircle != null && SlipCircle.SlipCircleGrid.GridXLeft == 0
                && SlipCircle.SlipCircleGrid.GridXRight == 0
                && SlipCircle.SlipCircleGrid.GridXNumber == 1
                && SlipCircle.SlipCircleGrid.GridZBottom == 0
                && SlipCircle.SlipCircleGrid.GridZTop == 0
                && SlipCircle.SlipCircleGrid.GridZNumber == 1 
                && SlipCircle.SlipCircleTangentLine.TangentLineNumber==0 
                && SlipCircle.SlipCircleTangentLine.TangentLineZBottom==0 
                && SlipCircle.SlipCircleTangentLine.TangentLineZTop==0)
            {
                sliceDataIsDefaultValue = true;
            }
            return sliceDataIsDefaultValue;
        }

        /// <summary>
        /// Matches what SetDefaultValuesForSlipPlaneUpliftVan writes for both grids and the tangent
        /// range. A tangent line count of 0 is accepted as well as the 1 that method writes.
        /// Returns false when there is no uplift definition.
        /// </summary>
        public bool IsUpliftVanSlipPlaneDefaultValues()
        {
            bool sliceDataIsDefaultValue = false;
            if (SlipPlaneUpliftVan != null
                && SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft == 0
                && SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight == 0
                && SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXNumber == 1
                && SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop == 0
                && SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom == 0
                && SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZNumber == 1

                && SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft == 0
                && SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight == 0
                && SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXNumber == 1
                && SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop == 0
                && SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom == 0
                && SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZNumber == 1
                && SlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineZTop == 0
                && SlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineZBottom == 0 
                && SlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineNumber <= 1)
            {
                sliceDataIsDefaultValue = true;
            }
            return sliceDataIsDefaultValue;
        }

        /// <summary>
        /// True only for an existing area whose bounds are all 0 and whose NZInterval is 1, which
        /// is the state HandleDelete leaves behind.
        /// </summary>
        public bool IsCalculationAreaDefaultValues()
        {
            bool sliceDataIsDefaultValue = false;
            if (horizontalBalance != null && horizontalBalance.XLeft == 0
                && horizontalBalance.XRight == 0
                && horizontalBalance.ZBottom == 0
                && horizontalBalance.ZTop == 0
                && horizontalBalance.NZInterval == 1)
            {
                sliceDataIsDefaultValue = true;
            }
            return sliceDataIsDefaultValue;
        }

        /// <summary>
        /// Create registers the plane and names it "Slip plane N". The points are then appended in
        /// list order at indices 0, 1, 2 and so on. The points themselves are not copied, so the
        /// plane holds the caller's GeometryPoint instances.
        /// </summary>
        public SlipPlane CreateSlipPlane(List<GeometryPoint> pointList, Boolean aValidate)
        {
            var slipPlane = new SlipPlane();
            Create(slipPlane);
            var pointCounter = 0;
            foreach (var spPoint in pointList)
            {
                slipPlane.AddOrRemoveListObject(spPoint, true, pointCounter);
                pointCounter++;
            }
            return slipPlane;
        }

        /// <summary>
        /// Returns the description of the layer's soil, so the layer must have a soil assigned.
        /// </summary>
        public string SurfaceToSoilName(SoilLayer2D surfaceobject)
        {
            return surfaceobject.Soil.Description;
        }

        /// <summary>
        /// Succeeds only when exactly one layer contains the point, counting the outer-loop edge as
        /// inside and any inner loop as outside. Example: layer A has a hole that layer B fills,
        /// and the point lies in the hole. A counts once and is taken back, B counts once, so the
        /// count is 1 and B is returned in either order. A point on the edge shared by two layers
        /// gives a count of 2, and the method returns false.
        /// </summary>
        public Boolean IsSoilMaterialLayerFoundOnClick(Double aX, Double aY,
                                                       ref SoilLayer2D aSoilSurface)
        {
            if (soilProfile.Surfaces.Count == 0)
            {
                return false;
            }

            int counter = 0;
            SoilLayer2D soilSurface = null;
            Boolean isOutwardsCounted = false;
            Boolean isInnerPointsFoundInList = false;
            Boolean isInnerLoopsFound = false;
            PointInPolygon isPointInOuterLoop;
            PointInPolygon isPointInInnerLoops;
            foreach (SoilLayer2D soilLayer in soilProfile.Surfaces)
            {
                isOutwardsCounted = false;
                isInnerPointsFoundInList = false;
                isPointInOuterLoop = Routines2D.CheckIfPointIsInPolygon(
                    soilLayer.GeometrySurface.OuterLoop.GetLocalPoint2DList(), aX, aY);
                if (isPointInOuterLoop == PointInPolygon.InsidePolygon
                    || isPointInOuterLoop == PointInPolygon.OnPolygonEdge)
                {
                    // Once a layer has really contained the point, later layers no longer replace
                    // the candidate, though they still change the count.
                    if (!isInnerLoopsFound)
                    {
                        soilSurface = soilLayer;
                    }
                    isOutwardsCounted = true;
                    ++counter;
                }

                if (isOutwardsCounted)
                {
                    for (int i = 0; i < soilLayer.GeometrySurface.InnerLoops.Count; i++)
                    {
                        isPointInInnerLoops =
                            Routines2D.CheckIfPointIsInPolygon(
                                soilLayer.GeometrySurface.InnerLoops[i]
                                         .GetLocalPoint2DList(), aX, aY);
                        // A point inside a hole undoes this layer's count. The candidate is
                        // dropped only if no earlier layer had already claimed the point.
                        if (isPointInInnerLoops == PointInPolygon.InsidePolygon
                            || isPointInInnerLoops == PointInPolygon.OnPolygonEdge)
                        {
                            if (!isInnerLoopsFound)
                            {
                                soilSurface = null;
                            }
                            counter--;
                            isInnerPointsFoundInList = true;
                            break;
                        }
                    }
                }

                if (isOutwardsCounted && !isInnerPointsFoundInList)
                {
                    isInnerLoopsFound = true;
                }
            }

            // aSoilSurface is written only on success. On false it keeps the value the caller
            // passed in.
            if (counter == 1)
            {
                aSoilSurface = soilSurface;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each item is cast to IGeometryObject without a type check, so a non-geometry object
        /// makes the cast throw. DeleteGeometryObjects filters such items out instead.
        /// </summary>
        public void HandleObjectDelete(List<Object> aObjectList)
        {
            var geometryObjectList = new List<IGeometryObject>();
            foreach (Object aGeometryObject in aObjectList)
            {
                geometryObjectList.Add((IGeometryObject) aGeometryObject);
            }
            Remove(geometryObjectList, false);
        }

        /// <summary>
        /// Intersects a vertical segment at the given X, from Z −9999 up to 9999, with each segment
        /// of the reference level line in order, and returns the Z of the first hit. Example: a
        /// line through (0, −2) and (10, −4) gives −3 at X 5. An X outside the line's extent finds
        /// no segment and returns −1. Having no line at all throws.
        /// </summary>
        public double DetermineZReferenceLevelCu(double aXCoord)
        {
            if (ReferenceLevelLine == null)
            {
                throw new Exception(" ReferenceLevelLine in DetermineZReferenceLevelCu");
            }
            for (int i = 0; i < ReferenceLevelLine.Points.Count - 1; i++)
            {
                var aP1 = new Double[] {ReferenceLevelLine.Points[i].X, ReferenceLevelLine.Points[i].Z};
                var aP2 = new Double[]
                              {
                                  ReferenceLevelLine.Points[i + 1].X,
                                  ReferenceLevelLine.Points[i + 1].Z
                              };
                var aP3 = new Double[] {aXCoord, -9999};
                var aP4 = new Double[] {aXCoord, 9999};
                var aIntersectionPoint = new Double[2];
                if (GeometryData.CheckIfIntersect(aP1, aP2, aP3, aP4, ref aIntersectionPoint))
                {
                    return aIntersectionPoint[1];
                }
            }
            return -1;
        }

        /// <summary>
        /// Main input drops the load onto the surface line: Z is the surface level at the click X,
        /// or 0 when GetZAtX yields NaN. Other input keeps all three click coordinates. Create
        /// appends the load to LineLoads and names it "Line load N". The whole step is one undo
        /// action.
        /// </summary>
        public void CreateLineLoad(Point3D vertex3D, Boolean aIsMainInput)
        {
            Double lZCoord;
            if (aIsMainInput)
            {
                UndoRedoManager.Instance.BeginAction();
                var lLineLoad = new LineLoad();
                Create(lLineLoad);
                lZCoord = GeometryData.SurfaceLine.GetZAtX(vertex3D.X);
                if (!Double.IsNaN(lZCoord))
                {
                    lLineLoad.Z = lZCoord;
                }
                else
                {
                    lLineLoad.Z = 0;
                }
                lLineLoad.X = vertex3D.X;
                lLineLoad.Y = vertex3D.Y;
                DataEventPublisher.Changed(typeof (GeometryPoint), lLineLoad, true);
                UndoRedoManager.Instance.EndAction();
            }
            else
            {
                UndoRedoManager.Instance.BeginAction();
                var lLineLoad = new LineLoad();
                Create(lLineLoad);
                lLineLoad.X = vertex3D.X;
                lLineLoad.Y = vertex3D.Y;
                lLineLoad.Z = vertex3D.Z;
                DataEventPublisher.Changed(typeof (GeometryPoint), lLineLoad, true);
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// Same placement rule as CreateLineLoad: on the surface at the click X for main input,
        /// with Z 0 when the surface gives NaN, or at the raw click otherwise. Create adds the nail
        /// to the nails list, whose add hook makes this model its visibility provider, and names it
        /// "Nail N".
        /// </summary>
        public void CreateNail(Point3D vertex3D, Boolean aIsMainInput)
        {
            Double lZCoord;
            if (aIsMainInput)
            {
                UndoRedoManager.Instance.BeginAction();
                var lNail = new Nail();
                Create(lNail);

                lZCoord = GeometryData.SurfaceLine.GetZAtX(vertex3D.X);
                if (!Double.IsNaN(lZCoord))
                {
                    lNail.Z = lZCoord;
                }
                else
                {
                    lNail.Z = 0;
                }

                lNail.X = vertex3D.X;
                lNail.Y = vertex3D.Y;

                DataEventPublisher.Changed(typeof (GeometryPoint), lNail, true);
                UndoRedoManager.Instance.EndAction();
            }
            else
            {
                UndoRedoManager.Instance.BeginAction();
                var lNail = new Nail();
                Create(lNail);

                lNail.X = vertex3D.X;
                lNail.Y = vertex3D.Y;
                lNail.Z = vertex3D.Z;

                DataEventPublisher.Changed(typeof (GeometryPoint), lNail, true);
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// Only one reference level line can exist. A second call, or a call with a null or empty
        /// list, does nothing. The geometry's Left and Right are handed to the line's constructor,
        /// and UpdateGeometryBounds keeps the end points on those bounds later.
        /// </summary>
        public void CreateReferenceLevelLine(List<Point3D> points)
        {
            if (ReferenceLevelLine == null && points != null && points.Count > 0)
            {
                UndoRedoManager.Instance.BeginAction();
                var aReferenceLevelLine = new ReferenceLevelLine(points, Geometry.Left, Geometry.Right);

                Create(aReferenceLevelLine);
                referenceLevelLine = aReferenceLevelLine;

                DataEventPublisher.Changed(typeof (GeometryPoint), referenceLevelLine, true);
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// The first call needs a point and creates the tree with wind force 10. Later calls move
        /// the existing tree and set its wind force back to 10. That also makes a tree that
        /// RemoveTreeOnSlope had hidden by zeroing its wind force visible again.
        /// </summary>
        public void CreateTreeOnSlope(Point3D vertex3D)
        {
            if (TreeOnSlope == null)
            {
                if (vertex3D != null)
                {
                    UndoRedoManager.Instance.BeginAction();
                    var tl = new TreeOnSlope();
                    Create(tl);

                    tl.X = vertex3D.X;
                    tl.Y = vertex3D.Y;
                    tl.Z = vertex3D.Z;

                    tl.WindForce = 10.0;

                    TreeOnSlope = tl;
                    DataEventPublisher.Changed(typeof (GeometryPoint), TreeOnSlope, true);
                    UndoRedoManager.Instance.EndAction();
                }
            }
            else
            {
                UndoRedoManager.Instance.BeginAction();
                TreeOnSlope.X = vertex3D.X;
                TreeOnSlope.Y = vertex3D.Y;
                TreeOnSlope.Z = vertex3D.Z;

                TreeOnSlope.WindForce = 10.0;
                
                DataEventPublisher.Changed(typeof(GeometryPoint), TreeOnSlope, true);
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// Only the line load and nail counters can be stepped back. Any other type is ignored.
        /// </summary>
        public void DecrementIndex(Type aType)
        {
            if (aType == typeof (LineLoad))
            {
                lineLoadDescriptionCounter--;
            }

            if (aType == typeof (Nail))
            {
                nailDescriptionCounter--;
            }
        }

        /// <summary>
        /// Uses the X values of the first two points as start and end, in the order drawn, with
        /// magnitude 10. Fewer than two points do nothing. Create appends the load to UniformLoads
        /// and names it "Uniform load N".
        /// </summary>
        public void CreateUniformLoad(List<Point3D> vertexPointList)
        {
            if (vertexPointList.Count >= 2)
            {
                UndoRedoManager.Instance.BeginAction();
                var uniformLoad = new UniformLoad();
                uniformLoad.XStart = vertexPointList[0].X;
                uniformLoad.XEnd = vertexPointList[1].X;
                uniformLoad.Magnitude = 10.0;
                Create(uniformLoad);
                DataEventPublisher.Changed(typeof (GeometryPoint), uniformLoad, true);
                UndoRedoManager.Instance.EndAction();
            }
        }
        
        /// <summary>
        /// Each of these methods forwards to the validator and returns its results unchanged.
        /// </summary>
        [Validate]
        public IValidationResult[] ValidateProbabilisticDefaults()
        {
            return validator.ValidateProbabilisticDefaults();
        }

        [Validate]
        public IValidationResult[] ValidateHorizontalBalance()
        {
            return validator.ValidateHorizontalBalance();
        }

        [Validate]
        public IValidationResult[] ValidateReferenceLevelLine()
        {
            return validator.ValidateReferenceLevelLine();
        }

        [Validate]
        public IValidationResult[] ValidateEarthquake()
        {
            return validator.ValidateEarthquake();
        }

        [Validate]
        public IValidationResult[] ValidateTreeOnSlope()
        {
            return validator.ValidateTreeOnSlope();
        }

        [Validate]
        public IValidationResult[] ValidateSlipPlaneUpliftVan()
        {
            return validator.ValidateSlipPlaneUpliftVan();
        }

        [Validate]
        public IValidationResult[] ValidateSlipCircle()
        {
            return validator.ValidateSlipCircle();
        }

        [Validate]
        public IValidationResult[] ValidateIntersectionCircleAndSurfaceLine()
        {
            return validator.ValidateIntersectionCircleAndSurfaceLine();
        }

        [Validate]
        public IValidationResult[] ValidateAllSlidingCurvesWithinSurfaceLine()
        {
            return validator.ValidateAllSlidingCurvesWithinSurfaceLine();
        }

        public IValidationResult[] ValidateTangentLine()
        {
            return validator.ValidateTangentLine();
        }

        [Validate]
        public IValidationResult[] ValidateForbiddenLines()
        {
            return validator.ValidateForbiddenLines();
        }

        [Validate]
        public IValidationResult[] ValidateGeotextile()
        {
            return validator.ValidateGeotextile();
        }

        [Validate]
        public IValidationResult[] ValidateUniformLoads()
        {
            return validator.ValidateUniformLoads();
        }

        [Validate]
        public IValidationResult[] ValidateNail()
        {
            return validator.ValidateNails();
        }

        [Validate]
        public IValidationResult[] ValidateLineLoad()
        {
            return validator.ValidateLineLoad();
        }

        [Validate]
        public IValidationResult[] ValidateSlipPlane()
        {
            return validator.ValidateSlipPlane();
        }

        [Validate]
        public IValidationResult[] ValidateSpencer()
        {
            return validator.ValidateSpencer();
        }

        [Validate]
        public IValidationResult[] ValidateZoneAreas()
        {
            return validator.ValidateZoneAreas();
        }

        [Validate]
        public IValidationResult[] ValidateSoilSurfaces()
        {
            return validator.ValidateSoilSurfaces();
        }

        [Validate]
        public IValidationResult[] ValidateProperties()
        {
            return validator.ValidateProperties();
        }

        /// <summary>
        /// Aquifer validation applies only while RequiresAquifer holds, that is with an automatic
        /// slip circle, automatic Spencer planes or a generated waternet. Otherwise an empty array
        /// is returned.
        /// </summary>
        [Validate]
        public IValidationResult[] validateAquifer()
        {
            if (RequiresAquifer())
            {
                return validator.ValidateAquifer();
            }
            return new IValidationResult[0];
        }

        [Validate]
        public IValidationResult[] ValidatePreconsolidationStresses()
        {
            return validator.ValidatePreconsolidationStresses();
        }

        public IEnumerable<IValidationResult> GetErrorList(object target)
        {
            return validator.GetErrorList(target);
        }
        
        /// <summary>
        /// Annotates a surface line that lacks characteristic points. Each found point is cloned,
        /// so characteristic points never share GeometryPoint instances with the geometry. Types
        /// that are already defined are skipped. Every type still missing at the end gets a NaN
        /// placeholder from AddMissingCharacteristicPoints.
        /// </summary>
        public static void GenerateCharacteristicPoints(SurfaceLine2 surfaceLine)
        {
            // Working copy of the geometry points. Points are removed from it once they are
            // annotated, so later searches do not pick them again. The surface line's own geometry
            // is left untouched.
            var cloneList = new List<GeometryPoint>(surfaceLine.Geometry.Points);

            // With exactly two points the first becomes SurfaceLevelOutside and the last
            // SurfaceLevelInside, each only when that type has no annotation yet.
            if (surfaceLine.Geometry.Count == 2)
            {
                if (!surfaceLine.HasAnnotation(CharacteristicPointType.SurfaceLevelOutside))
                {
                    surfaceLine.AddCharacteristicPoint(cloneList[0].Clone() as GeometryPoint, 
                        CharacteristicPointType.SurfaceLevelOutside);
                    cloneList.Remove(cloneList[0]);
                }

                if (!surfaceLine.HasAnnotation(CharacteristicPointType.SurfaceLevelInside))
                {
                    surfaceLine.AddCharacteristicPoint(cloneList[cloneList.Count - 1].Clone() as GeometryPoint,
                        CharacteristicPointType.SurfaceLevelInside);
                }
            }
            else if (surfaceLine.Geometry.Count > 2)
            {
                // deltaHeight is a tenth of the line's height range and is the tolerance for every
                // search below. Example: Z from −2 to 6 gives 0.8, so a point counts as crest
                // height above 5.2. A perfectly flat line gives 0, and then none of the toe or
                // crest searches finds a point.
                var firstHeight = surfaceLine.Geometry.Points[0].Z;
                var lastHeight = surfaceLine.Geometry.Points[surfaceLine.Geometry.Count - 1].Z;
                var maxHeight = surfaceLine.Geometry.GetMaxZ();
                var minHeight = surfaceLine.Geometry.GetMinZ();
                var deltaHeight = (maxHeight - minHeight) / 10.0;
                var previousAnnotatedPointIndex = 0;
                // previousAnnotatedPointIndex marks where the next forward search in cloneList may
                // start, and it moves on after each annotation.
                if (!surfaceLine.IsDefined(CharacteristicPointType.SurfaceLevelOutside))
                {
                    surfaceLine.AddCharacteristicPoint(cloneList[0].Clone() as GeometryPoint, 
                        CharacteristicPointType.SurfaceLevelOutside);
                    cloneList.Remove(cloneList[0]);
                    previousAnnotatedPointIndex = 1;
                }

                // If only one point is left after the outside level was taken, that point becomes
                // SurfaceLevelInside at once.
                if (cloneList.Count == 1 && !surfaceLine.IsDefined(CharacteristicPointType.SurfaceLevelInside))
                {
                    surfaceLine.AddCharacteristicPoint(cloneList[cloneList.Count - 1].Clone() as GeometryPoint,
                        CharacteristicPointType.SurfaceLevelInside);
                }

                // Scans forward for the first point that rises more than deltaHeight above the
                // first point's height, and annotates the point before it as the river toe. A
                // candidate that already backs a characteristic point is passed over and the scan
                // goes on.
                if (!surfaceLine.IsDefined(CharacteristicPointType.DikeToeAtRiver))
                {
                    for (var i = previousAnnotatedPointIndex + 1; i < cloneList.Count; i++)
                    {
                        if (cloneList[i].Z - firstHeight > deltaHeight)
                        {
                            if (!surfaceLine.CharacteristicPoints.Select(cp => cp.GeometryPoint)
                                            .Contains(cloneList[i - 1]))
                            {
                                surfaceLine.AddCharacteristicPoint(cloneList[i - 1].Clone() as GeometryPoint, CharacteristicPointType.DikeToeAtRiver);
                                cloneList.Remove(cloneList[i - 1]);
                                previousAnnotatedPointIndex = i;
                                break;
                            }
                        }
                    }
                }

                // From the last annotated position, the first point within deltaHeight of the
                // maximum height becomes the crest on the river side.
                if (!surfaceLine.IsDefined(CharacteristicPointType.DikeTopAtRiver))
                {
                    for (var i = previousAnnotatedPointIndex; i < cloneList.Count; i++)
                    {
                        if (Math.Abs(cloneList[i].Z - maxHeight) < deltaHeight)
                        {
                            surfaceLine.AddCharacteristicPoint(cloneList[i].Clone() as GeometryPoint, 
                                CharacteristicPointType.DikeTopAtRiver);
                            cloneList.Remove(cloneList[i]);
                            previousAnnotatedPointIndex = i + 1;
                            break;
                        }
                    }
                }

                // Scans backward from the second-to-last point, not past the last annotated
                // position, for a point within deltaHeight of the maximum height, so the polder
                // crest is the crest point nearest the polder side.
                if (!surfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder))
                {
                    for (var i = cloneList.Count - 2; i >= previousAnnotatedPointIndex; i--)
                    {
                        if (Math.Abs(cloneList[i].Z - maxHeight) < deltaHeight)
                        {
                            surfaceLine.AddCharacteristicPoint(cloneList[i].Clone() as GeometryPoint, 
                                CharacteristicPointType.DikeTopAtPolder);
                            cloneList.Remove(cloneList[i]);
                            previousAnnotatedPointIndex = i + 1;
                            break;
                        }
                    }
                }
                // Scans backward from the third-to-last point for the first point more than
                // deltaHeight above the last point's height, and annotates the point after it as
                // the polder toe.
                if (!surfaceLine.IsDefined(CharacteristicPointType.DikeToeAtPolder))
                {
                    for (var i = cloneList.Count - 3; i >= previousAnnotatedPointIndex - 1; i--)
                    {
                        if (cloneList[i].Z - lastHeight > deltaHeight)
                        {
                            surfaceLine.AddCharacteristicPoint(cloneList[i + 1].Clone() as GeometryPoint, 
                                CharacteristicPointType.DikeToeAtPolder);
                            cloneList.Remove(cloneList[i + 1]);
                            break;
                        }
                    }
                }
                // The last point still unannotated becomes SurfaceLevelInside, if any point
                // remains.
                if (!surfaceLine.IsDefined(CharacteristicPointType.SurfaceLevelInside) &&
                    cloneList.Count > 0)
                {
                    surfaceLine.AddCharacteristicPoint(cloneList[cloneList.Count - 1].Clone() as GeometryPoint,
                        CharacteristicPointType.SurfaceLevelInside);
                }
            }

            AddMissingCharacteristicPoints(surfaceLine);
        }

        /// <summary>
        /// Gives every visible characteristic point type other than None a point, so later code can
        /// look up each type. A type without an annotation gets a placeholder at (NaN, 0, NaN).
        /// Types that MechanismSupport reports as not visible are skipped.
        /// </summary>
        public static void AddMissingCharacteristicPoints(SurfaceLine2 line)
        {
            foreach (CharacteristicPointType characteristicPointType in Enum.GetValues(typeof(CharacteristicPointType)))
            {
                if (characteristicPointType != CharacteristicPointType.None
                    && MechanismSupport.IsMechanismVisible(characteristicPointType)
                    && !line.HasAnnotation(characteristicPointType))
                {
                    var nanPoint = new GeometryPoint(double.NaN, 0.0, double.NaN);
                    line.AddCharacteristicPoint(nanPoint, characteristicPointType);
                }
            }
        }

        /// <summary>
        /// Answers per property name, and any name that is not listed counts as visible. The match
        /// is on exact strings, so renaming a property without updating its case makes it always
        /// visible. Most cases split between DSerie and the RTO or WBI models, and then on
        /// ModelOption.
        /// </summary>
        public Boolean IsVisible(string property)
        {
            switch (property)
            {
                case "CalculationModel":
                    // The calculation model choice is shown only when UserCalculationModel is set,
                    // and that flag is not serialized.
                    return UserCalculationModel;
                case "SafetyZoneAreas":
                    return HasZonePlot;
                case "PreciseGA":
                    if (SearchAlgorithm == SearchAlgorithm.Genetic
                        || SearchAlgorithm == SearchAlgorithm.GeneticAndLevenbergMarquardt)
                    {
                        return true;
                    }
                    return false;
                case "MoveGrid":
                    return SearchAlgorithm == SearchAlgorithm.Grid;
                case "GeneticAlgorithmOptions":
                    if (SearchAlgorithm == SearchAlgorithm.Genetic
                        || SearchAlgorithm == SearchAlgorithm.GeneticAndLevenbergMarquardt)
                    {
                        return true;
                    }
                    return false;
                case "DefaultInputModeAnalysisOption":
                    return IsReliability;
                case "UseDefaultShearStrengthInput":
                    return IsReliability;
                case "ProbabilisticCalculationType":
                    return IsReliability;
                case "Measurement":
                    return DefaultShearStrengthModel == ShearStrengthModel.Anisotropic;
                // The switches for nails and geotextiles appear only for DSerie with Bishop,
                // Fellenius or UpliftVan. The Nails and Geotextiles lists further down need their
                // switch plus one of those options, under any calculation model.
                case "HasNails":
                    if (CalculationModel == CalculationModel.DSerie
                        && (ModelOption == ModelOptions.Bishop || ModelOption == ModelOptions.Fellenius
                            || ModelOption == ModelOptions.UpliftVan))
                    {
                        return true;
                    }
                    return false;
                case "HasGeotextile":
                    if (CalculationModel == CalculationModel.DSerie
                        && (ModelOption == ModelOptions.Bishop || ModelOption == ModelOptions.Fellenius
                            || ModelOption == ModelOptions.UpliftVan))
                    {
                        return true;
                    }
                    return false;
                case "HorizontalBalance":
                    return ModelOption == ModelOptions.HorizontalBalance;
                case "LineLoads":
                    if (ModelOption == ModelOptions.Bishop || ModelOption == ModelOptions.Fellenius
                        || ModelOption == ModelOptions.UpliftVan)
                    {
                        return true;
                    }
                    return false;
                case "Nails":
                    return HasNails == true ?
                                            (ModelOption == ModelOptions.Bishop
                                             || ModelOption == ModelOptions.Fellenius
                                             || ModelOption == ModelOptions.UpliftVan)
                                            : false;
                case "Geotextiles":
                    return HasGeotextile == true ?
                                                 (ModelOption == ModelOptions.Bishop
                                                  || ModelOption == ModelOptions.Fellenius
                                                  || ModelOption == ModelOptions.UpliftVan)
                                                 : false;
                case "UniformLoads":
                    return (ModelOption != ModelOptions.BishopProbabilityRandomField);
                case "StressCurves":
                    return (ModelOption != ModelOptions.BishopProbabilityRandomField);
                case "BondStressCurves":
                    return (ModelOption != ModelOptions.BishopProbabilityRandomField);
                // Unlike IsTreeOnSlopeVisible, this ignores the wind force, so a tree zeroed by
                // RemoveTreeOnSlope still shows here as long as the model is not Spencer.
                case "TreeOnSlope":
                    return TreeOnSlope != null
                               ? (ModelOption != ModelOptions.Spencer)
                               : false;
                case "SlipPlaneUpliftVan":
                    if (ModelOption == ModelOptions.UpliftVan ||
                        ModelOption == ModelOptions.UpliftSpencer)
                    {
                        return true;
                    }
                    return false;
                case "SlipPlanes":
                    if (ModelOption == ModelOptions.Spencer)
                    {
                        return true;
                    }
                    return false;
                case "Stochasts":
                    if (IsReliability)
                    {
                        return true;
                    }
                    return false;
                // The result curve is shown only while a calculation is running.
                case "ResultSlidingCurve":
                    return ResultSlidingCurve.Running;
                // These are the model option choices. Bishop, Spencer and UpliftVan are always
                // offered, while Fellenius, UpliftSpencer, BishopProbabilityRandomField and
                // HorizontalBalance are offered only under DSerie.
                case "IsBishop":
                    return true;
                case "IsSpencer":
                    return true;
                case "IsFellenius":
                    return CalculationModel == CalculationModel.DSerie ? true : false;
                case "IsUpliftSpencer":
                    return CalculationModel == CalculationModel.DSerie ? true : false;
                case "IsUpliftVan":
                    return true;
                case "IsBishopProbabilityRandomField":
                    return CalculationModel == CalculationModel.DSerie ? true : false;
                case "IsHorizontalBalance":
                    return CalculationModel == CalculationModel.DSerie ? true : false;
                // Genetic search is offered under DSerie for every model option except
                // HorizontalBalance, and under RTO or WBI only for Spencer.
                case "UseGenetic":
                    if (CalculationModel == CalculationModel.DSerie
                        && ModelOption != ModelOptions.HorizontalBalance)
                    {
                        return true;
                    }
                    return (CalculationModel == CalculationModel.RTO || CalculationModel == CalculationModel.WBI)
                           && ModelOption == ModelOptions.Spencer;
                // The genetic plus Levenberg-Marquardt search and plain Levenberg-Marquardt are
                // offered only under RTO or WBI with Spencer.
                case "UseGaAndLevenbergMarquardt":
                    if (CalculationModel == CalculationModel.RTO
                        || CalculationModel == CalculationModel.WBI)
                    {
                        if (ModelOption == ModelOptions.Spencer)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                case "UseLevenbergMarquardt":
                    if (CalculationModel == CalculationModel.RTO
                        || CalculationModel == CalculationModel.WBI)
                    {
                        if (ModelOption == ModelOptions.Spencer)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                // The surface line, its characteristic points and most of the settings below
                // belong to RTO and WBI, which build grids, planes and waternets automatically
                // from them.
                case "SurfaceLine":
                    if (CalculationModel == CalculationModel.RTO
                        || CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;

                case "CharacteristicPoints":
                    if (CalculationModel == CalculationModel.RTO
                        || CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;

                case "NailShearStress":
                    return HasNails;
                case "NailLateralStress":
                    return HasNails;
                case "GridOrientation":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;
                // These five DSerie-only settings share one answer through the fall-through cases.
                case "TraversalGridPoints":
                case "SlipInterval":
                case "SlipPlaneMinDepth":
                case "SlipPlaneMinLength":
                case "RequestedNumberOfSlices":
                    return CalculationModel == CalculationModel.DSerie;
                case "IsEndSectionFrictionUsed":
                    return CalculationModel == CalculationModel.DSerie;
                case "MaximumSliceWidth":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;
                case "StartValueSafetyFactor":
                    return ModelOption != ModelOptions.Spencer;
                case "OnlyMinimumSafetyCurve":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;
                case "Location":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;
                case "ModelFactor":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;
                case "ModelFactorStochast":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;

                // The force point ratio and the slice angle limit apply only to Spencer under RTO
                // or WBI.
                case "RequiredForcePointsInSlices":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return ModelOption == ModelOptions.Spencer;
                    }
                    return false;
                case "MaxAllowedAngleBetweenSlices":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return ModelOption == ModelOptions.Spencer;
                    }
                    return false;
                case "AutoGenerateGeneticSpencer":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;
                case "IsHighSlipPlanes":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;
                case "IsLowSlipPlanes":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return true;
                    }
                    return false;
                case "PreConsolidationStressList":
                    return (CalculationModel == CalculationModel.RTO || CalculationModel == CalculationModel.WBI);
                case "MultiplicationFactorsCPhiForUpliftList":
                    if ((CalculationModel == CalculationModel.RTO || CalculationModel == CalculationModel.WBI))
                    {
                        return true;
                    }
                    return false;
                // The editable surface line appears for RTO or WBI only when an automatic feature
                // needs its characteristic points in ascending order or in the expected shape.
                case "SurfaceLine2":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return RequiresRightOrder() || RequiresRightShape();
                    }
                    return false;
                // Under RTO or WBI exactly one of the two appears: the plain value outside
                // reliability mode, and the stochast inside it.
                case "ModelUncertaintyParameter":
                    if (CalculationModel == CalculationModel.RTO ||
                        CalculationModel == CalculationModel.WBI)
                    {
                        return !ReliabilityView.IsReliability;
                    }
                    return false;
                case "ModelUncertaintyParameterStochast":
                    return (CalculationModel == CalculationModel.RTO || CalculationModel == CalculationModel.WBI)
                           && ReliabilityView.IsReliability;
            }

            return true;
        }

        public bool IsEnabled(string property)
        {
            switch (property)
            {
                // Mirrors the HasZonePlot getter: for BishopProbabilityRandomField and
                // HorizontalBalance the switch is disabled and reads false anyway.
                case "HasZonePlot":
                    if (ModelOption == ModelOptions.BishopProbabilityRandomField
                        || ModelOption == ModelOptions.HorizontalBalance)
                    {
                        return false;
                    }
                    return true;

                // Search algorithm choices are enabled for the model options whose stored
                // SearchAlgorithm the getter honours: Bishop, UpliftVan and Spencer. The combined
                // genetic and Levenberg-Marquardt search is enabled only for Spencer.
                case "UseGenetic":
                case "GeneticAlgorithm":
                    return CanEnableGeneticAlgorithmGuiOptions();
                case "UseGaAndLevenbergMarquardt":
                    return CanEnableGaLevenbergMarquardtGuiOptions();
                case "UseLevenbergMarquardt":
                    return CanEnableGeneticAlgorithmGuiOptions();
                case "ExpectedLength":
                    return IsEndSectionFrictionUsed;
                // Mirrors the MoveGrid getter. Grid moving never applies to Spencer and otherwise
                // needs grid search.
                case "MoveGrid":
                    if (ModelOption == ModelOptions.Spencer)
                    {
                        return false;
                    }
                    return SearchAlgorithm == SearchAlgorithm.Grid;
                case "DefaultShearStrengthModel":
                    return ModelOption != ModelOptions.BishopProbabilityRandomField;
                case "IsBishop":
                    return true;
                case "IsSpencer":
                    return true;
                case "IsFellenius":
                    return true;
                case "IsUpliftSpencer":
                    return true;
                case "IsUpliftVan":
                    return true;
                case "IsBishopProbabilityRandomField":
                    return true;
                case "IsHorizontalBalance":
                    return true;
                // The high and low slip plane position choices are editable only while Spencer
                // planes are generated automatically. The traversal settings follow
                // GenerateSlipPlane.
                case "IsHighSlipPlanes":
                    return AutoGenerateGeneticSpencer;
                case "IsLowSlipPlanes":
                    return AutoGenerateGeneticSpencer;
                case "TraversalGridPoints":
                case "SlipInterval":
                case "GeneratedPlanes":
                    return GenerateSlipPlane;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Same set of options for which the SearchAlgorithm getter returns the stored algorithm
        /// instead of Grid.
        /// </summary>
        private bool CanEnableGeneticAlgorithmGuiOptions()
        {
            return ModelOption == ModelOptions.Bishop || ModelOption == ModelOptions.UpliftVan
                || ModelOption == ModelOptions.Spencer;
        }

        private bool CanEnableGaLevenbergMarquardtGuiOptions()
        {
            return ModelOption == ModelOptions.Spencer;
        }

        public Mechanism Mechanism
        {
            get { return Mechanism.Stability; }
        }

        /// <summary>
        /// Only three names are answered, and any other name gives null.
        /// </summary>
        public object GetValue(string property)
        {
            switch (property)
            {
                case "UseNails":
                    return HasNails;
                case "UseNailShearStress":
                    return UseNailShearStress;
                case "UseLateralShearStress":
                    return UseLateralShearStress;
            }

            return null;
        }

        /// <summary>
        /// Supplies the choice lists for stress tables, bond stress tables and soils from the soil
        /// model. Other names give null.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "StressTable":
                    return SoilModel.StressCurves;
                case "BondStressTable":
                    return SoilModel.BondStressCurves;
                case "Soil":
                    return (ICollection)SoilModel.ResourceSoils;
            }

            return null;
        }

        /// <summary>
        /// Returns null when there is no soil profile, as GeometryData does.
        /// </summary>
        public GeometryData Geometry
        {
            get { return GeometryData; }
        }

        /// <summary>
        /// Get or set the surfaceline. Will not be null. When setting a surfaceline that contains points but no characteristic points, 
        /// it will generate characteristicpoints.
        /// </summary>
        [Validate]
        [XmlOrder(3)]
        public SurfaceLine2 SurfaceLine2
        {
            // Reading can change the line. An empty geometry is filled from the profile's surface
            // line once, and a line without characteristic points gets them generated. The
            // generation runs inside InvokeWithoutPublishingEvents, so it raises no change events.
            // After the first fill, DataEventPublisher_OnDataListModified keeps the geometry in
            // step with the profile points.
            get
            {
                if (surfaceLine2 != null)
                {
                    if (surfaceLine2.Geometry.Count == 0)
                    {
                        surfaceLine2.Geometry.Points.AddRange(GeometryData.SurfaceLine.Points);
                    }
                    
                    if (surfaceLine2.CharacteristicPoints.Count == 0)
                    {
                        DataEventPublisher.InvokeWithoutPublishingEvents(
                                    () => GenerateCharacteristicPoints(surfaceLine2));
                    }
                }
                return surfaceLine2;
            }
            // Replacing the line disposes the one this model created, and only that one, once,
            // since the field is cleared afterwards. The grid builder receives the new line before
            // the field changes.
            set
            {
                if (value != createdSurfaceLineToDispose && createdSurfaceLineToDispose != null)
                {
                    createdSurfaceLineToDispose.Dispose();
                    createdSurfaceLineToDispose = null;
                }

                if (rtoCalculationgrid != null)
                {
                    rtoCalculationgrid.SurfaceLine = value;
                }
                surfaceLine2 = value;
            }
        }

        /// <summary>
        /// Goes through the SurfaceLine2 getter, so reading this may fill and annotate the line
        /// first.
        /// </summary>
        [XmlIgnore]
        public IList<CharacteristicPoint> CharacteristicPoints
        {
            get
            {
                return SurfaceLine2.CharacteristicPoints;
            }
        }

        [Label("Safety curve"), XmlOrder(100)]
        public SlidingCurve MinimumSafetyCurve
        {
            get { return minimumSafetyCurve; }
            set { minimumSafetyCurve = value; }
        }

        [Browsable(false)]
        public Boolean OnlyMinimumSafetyCurve
        {
            get { return onlyMinimumSafetyCurve; }
            set { onlyMinimumSafetyCurve = value; }
        }

        /// <summary>
        /// The setter links the new location back to this model. OnAfterChangePublisher compares
        /// senders with this field, so only changes from the stored location schedule automatic
        /// updates.
        /// </summary>
        [XmlOrder(90), Validate]
        public StabilityLocation Location
        {
            get { return location; }
            set
            {
                location = value;
                location.StabilityModel = this;
            }
        }

        [XmlOrder(50)]
        public SlipplaneConstraints SlipPlaneConstraints
        {
            get { return slipplaneConstraints; }
            set { slipplaneConstraints = value; }
        }

        [XmlOrder(48)]
        public NailLateralStress NailLateralStress
        {
            get { return nailLateralStress; }
            set
            {
                DataEventPublisher.BeforeChange(this, "NailLateralStress");
                nailLateralStress = value;
                DataEventPublisher.AfterChange(this, "NailLateralStress");
            }
        }

        [XmlOrder(49)]
        public NailShearStress NailShearStress
        {
            get { return nailShearStress; }
            set
            {
                DataEventPublisher.BeforeChange(this, "NailShearStress");
                nailShearStress = value;
                DataEventPublisher.AfterChange(this, "NailShearStress");
            }
        }

        /// <summary>
        /// True only for the Ultimate lateral stress setting.
        /// </summary>
        public Boolean UseLateralShearStress
        {
            get { return (NailLateralStress == NailLateralStress.Ultimate); }
        }

        [XmlOrder(47), Browsable(false)]
        public Nail DefaultNail
        {
            get { return defaultNail; }
            set { defaultNail = value; }
        }

        [XmlOrder(99)]
        public SlidingModel SlidingModel
        {
            get { return slidingModel; }
            set { slidingModel = value; }
        }

        public double PreconsolidationStressModelFactor
        {
            get { return preconsolidationStressModelFactor; }
            set
            {
                DataEventPublisher.BeforeChange(this, "PreconsolidationStressModelFactor");
                preconsolidationStressModelFactor = value;
                DataEventPublisher.AfterChange(this, "PreconsolidationStressModelFactor");
            }
        }

        /// <summary>
        /// Replacing the stochast goes through DataEventPublisherHelper.SetAndNotify, which is told
        /// that ModelUncertaintyParameter is the affected property.
        /// </summary>
        [Stochast(AutoAssociatedProperty = true)]
        [TranslationAttribute("ModelUncertaintyParameter")]
        public Stochast ModelUncertaintyParameterStochast
        {
            get { return modelUncertaintyParameterStochast; }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out modelUncertaintyParameterStochast, value, p=>p.ModelUncertaintyParameter);
            }
        }

        [Unit(UnitType.None)]
        [Format("F3")]
        [Browsable(false)]
        public virtual double ModelUncertaintyParameter
        {
            // The stochast's Mean is passed through TransformerManager before it is returned, so
            // the value seen depends on the transformer that UpdateProbabilisticTransformer
            // installed.
            get
            {
                return TransformerManager.GetTransformedValue(this, s => s.ModelUncertaintyParameter,
                    ModelUncertaintyParameterStochast.Mean);
            }
            // The incoming value is transformed first, and Mean is written and announced only when
            // the transformed value differs from it.
            set
            {
                value = TransformerManager.SetTransformedValue(this, s => s.ModelUncertaintyParameter, value);
                if (value != ModelUncertaintyParameterStochast.Mean)
                {
                    DataEventPublisher.BeforeChange(this, "ModelUncertaintyParameter");
                    ModelUncertaintyParameterStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, "ModelUncertaintyParameter");
                }
            }
        }

        #region ILabels members

        public string GetCategory(string property)
        {
            return null;
        }

        public string GetDescription(string property)
        {
            return null;
        }

        /// <summary>
        /// Every property of this model reports calculation impact.
        /// </summary>
        public Impact? GetImpact(string property)
        {
            return Impact.Calculation;
        }

        /// <summary>
        /// Turns the model option choices into their enum names, for example "IsUpliftVan" gives
        /// "UpliftVan". Other names give null.
        /// </summary>
        public string GetName(string property)
        {
            switch (property)
            {
                case "IsBishop":
                    return ModelOptions.Bishop.ToString();
                case "IsSpencer":
                    return ModelOptions.Spencer.ToString();
                case "IsFellenius":
                    return ModelOptions.Fellenius.ToString();
                case "IsUpliftVan":
                    return ModelOptions.UpliftVan.ToString();
                case "IsUpliftSpencer":
                    return ModelOptions.UpliftSpencer.ToString();
                case "IsBishopProbabilityRandomField":
                    return ModelOptions.BishopProbabilityRandomField.ToString();
                case "IsHorizontalBalance":
                    return ModelOptions.HorizontalBalance.ToString();

            }
            return null;
        }

        public string GetFormat(string property)
        {
            return null;
        }

        public UnitType? GetUnit(string property)
        {
            return null;
        }

        #endregion ILabels members

        #region IDisposable Members

        public virtual void Dispose()
        {
            // The static event subscriptions are removed first, so no handler runs against the
            // model while its parts are being disposed. The soil list's delete hook is released
            // next.
            DataEventPublisher.OnChanged -= OnPublisherChanged;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange -= OnAfterChangePublisher;
            ((DelegatedList<Soil>)soilModel.Soils).DeleteRequestMethod = null;
            slipCircle.StabilityModel = null;
            slipPlaneUpliftVan.StabilityModel = this;
            zoneAreas.StabilityModel = null;

            // The profile, the self-created surface line, the search definitions, the zones, the
            // attacher, the stresses, the location, the water data and the soil model are
            // disposed. Lines assigned through SurfaceLine2 from outside are not disposed here.
            if (soilProfile != null)
            {
                soilProfile.Dispose(GeometryType.Soils);
            }
            if (createdSurfaceLineToDispose != null)
            {
                createdSurfaceLineToDispose.Dispose();
                createdSurfaceLineToDispose = null;
            }
            slipPlaneUpliftVan.Dispose();
            slipCircle.Dispose();
            zoneAreas.Dispose();
            surfaceLineAttacher.Dispose();
            stressesInGeometry.Dispose();
            location.Dispose();
            if (waterData != null)
            {
                waterData.Dispose();
            }
            if (soilModel != null)
            {
                soilModel.Dispose();
            }
        }

        #endregion IDisposable Members

        /// <summary>
        /// Moves the first and last point of the reference level line onto the geometry's Left and
        /// Right. CreateReferenceLevelLine builds the line only from a non-empty point list, so
        /// both ends exist.
        /// </summary>
        public void UpdateGeometryBounds()
        {
            if (ReferenceLevelLine != null)
            {
                ReferenceLevelLine.Points[0].X = GeometryData.Left;
                ReferenceLevelLine.Points[ReferenceLevelLine.Points.Count - 1].X =
                    GeometryData.Right;
            }
        }

        /// <summary>
        /// Answers for the nails, which get this model as their visibility provider through
        /// AddNail. A nail's shear stress curve shows only when nails are on and the shear stress
        /// is Ultimate. Everything else is visible.
        /// </summary>
        public bool IsVisible(object source, string property)
        {
            if (source is Nail)
            {
                switch (property)
                {
                    case "ShearStressCurve":
                        return HasNails ? UseNailShearStress : false;
                    case "LateralStressCurve":
                        return true;
                }
            }
            return true;
        }

        public bool IsEnabled(object source, string property)
        {
            return true;
        }

        /// <summary>
        /// Decides whether IsVisible offers the CalculationModel choice. It is not serialized.
        /// </summary>
        [Impact(Impact.Both), XmlIgnore]
        public Boolean UserCalculationModel { get; set; }

        /// <summary>
        /// Notifies only on a real change, so assigning the current model raises nothing.
        /// </summary>
        [XmlOrder(60)]
        public CalculationModel CalculationModel
        {
            get { return calculationModel; }
            set
            {
                if (calculationModel != value)
                {
                    DataEventPublisher.BeforeChange(this, "CalculationModel");
                    calculationModel = value;
                    DataEventPublisher.AfterChange(this, "CalculationModel");
                }
            }
        }

        /// <summary>
        /// Works as a radio button. Assigning true switches to DSerie, and assigning false does
        /// nothing.
        /// </summary>
        [XmlIgnore, Label("D-Serie")]
        public Boolean IsDSerie
        {
            get { return (CalculationModel == CalculationModel.DSerie); }
            set
            {
                if (value)
                {
                    CalculationModel = CalculationModel.DSerie;
                }
            }
        }

        /// <summary>
        /// Reads true for both RTO and WBI, but assigning true always selects RTO, so a WBI model
        /// becomes RTO when its RTO choice is set.
        /// </summary>
        [Label("RTO"), XmlIgnore]
        public Boolean IsRTO
        {
            get { return (CalculationModel == CalculationModel.RTO) || (CalculationModel == CalculationModel.WBI); }
            set
            {
                if (value)
                {
                    CalculationModel = CalculationModel.RTO;
                }
            }
        }

        /// <summary>
        /// The transformer is re-evaluated between the two notifications, so listeners of
        /// AfterChange already see the new transformer.
        /// </summary>
        [XmlElement("ProbabilisticCalculationType"), Label("Calculation")]
        public ProbabilisticCalculationType ProbabilisticCalculationType
        {
            get { return probabilisticCalculationType; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ProbabilisticCalculationType");
                probabilisticCalculationType = value;
                UpdateProbabilisticTransformer();
                DataEventPublisher.AfterChange(this, "ProbabilisticCalculationType");
            }
        }

        /// <summary>
        /// Curve that is created while stability is running.
        /// </summary>
        [XmlIgnore, Impact(Impact.Both)]
        public SlidingSimpleCurve ResultSlidingCurve
        {
            get
            {
                return resultSlidingCurve;
            }
        }

        /// <summary>
        /// The old soil model loses its delete hook and is disposed. The new one receives the
        /// current ModelOption and DeleteSoil as its delete hook.
        /// </summary>
        [XmlOrder(1)]
        public SoilModel SoilModel
        {
            get { return soilModel; }
            set
            {
                if (soilModel != null)
                {
                    ((DelegatedList<Soil>)soilModel.Soils).DeleteRequestMethod = null;
                    soilModel.Dispose();
                }

                soilModel = value;
                soilModel.ModelOption = ModelOption;
                ((DelegatedList<Soil>)soilModel.Soils).DeleteRequestMethod = DeleteSoil;
            }
        }

        /// <summary>
        /// Setting a geometry with a profile present puts it into the profile, registers this model
        /// as the Soils listener of that geometry and hands it to the water data. The surface line
        /// attacher is updated even without a profile.
        /// </summary>
        [XmlIgnore]
        public GeometryData GeometryData
        {
            get { return SoilProfile == null ? null : SoilProfile.Geometry; }
            set
            {
                if (SoilProfile != null)
                {
                    SoilProfile.Geometry = value;
                    SoilProfile.Geometry.GeometryBuilderListenersList[GeometryType.Soils] = this;
                    waterData.Geometry = value;
                }

                surfaceLineAttacher.SurfaceLineProvider = value;
            }
        }

        /// <summary>
        /// The previous water data is disposed. The new one shows the external water level only for
        /// BishopProbabilityRandomField, and the stress output is re-linked to its current
        /// waternet.
        /// </summary>
        [XmlOrder(5)]
        public GeotechnicsModel GeotechnicsData
        {
            get
            {
                return waterData;
            }
            set
            {
                if (waterData != null)
                {
                    waterData.Dispose();
                }
                waterData = value;
                waterData.IsExternalWaterLevelVisible = (ModelOption == ModelOptions.BishopProbabilityRandomField);
                stressesInGeometry.WaternetModel = waterData.CurrentWaternet;
            }
        }

        [Validate, XmlIgnore]
        public IList<Soil> Soils
        {
            get { return SoilModel.Soils; }
        }

        [XmlIgnore]
        public List<StressCurve> StressCurves
        {
            get { return SoilModel.StressCurves; }
        }

        [XmlIgnore]
        public List<BondStressCurve> BondStressCurves
        {
            get { return SoilModel.BondStressCurves; }
        }

        [XmlOrder(70)]
        public ProbabilisticDefaults ProbabilisticDefaults
        {
            get { return probabilisticDefaults; }
            set { probabilisticDefaults = value; }
        }

        /// <summary>
        /// A null profile is stored as it is, with no further wiring. A real profile gets this
        /// model as its Soils listener and is handed to the stress output, the grid builder and the
        /// water data, and the consolidation matrix is marked for rebuilding.
        /// </summary>
        [Validate, NotClear, XmlOrder(2)]
        public SoilProfile2D SoilProfile
        {
            get { return soilProfile; }
            set
            {
                soilProfile = value;
                if (soilProfile != null)
                {
                    DataEventPublisher.BeforeChange(this, "SoilProfile");
                    soilProfile.AddGeometryListener(GeometryType.Soils, this);
                    stressesInGeometry.SoilProfile2D = soilProfile;
                    rtoCalculationgrid.SetSoilProfile2D(soilProfile);
                    waterData.Geometry = soilProfile.Geometry;
                    consolidationMatrixDirty = true;
                    DataEventPublisher.AfterChange(this, "SoilProfile");
                }
            }
        }

        [XmlOrder(35)]
        public List<MultiplicationFactorOnCPhiForUplift> MultiplicationFactorsCPhiForUpliftList
        {
            get
            {
                return multiplicationFactorsCPhiForUpliftList;
            }
        }

        /// <summary>
        /// Counts the profile layers that have no soil assigned yet.
        /// </summary>
        public int NonMaterialSurfaceCount
        {
            get
            {
                int counter = 0;
                foreach (SoilLayer2D soilSurface in soilProfile.Surfaces)
                {
                    if (soilSurface.Soil == null)
                    {
                        counter++;
                    }
                }
                return counter;
            }
        }

        [XmlIgnore]
        public StabilityModelValidator Validator
        {
            get { return validator; }
        }

        [XmlIgnore]
        public long SoilSurfaceNameCounter
        {
            get { return soilSurfaceDescriptionCounter; }
            set { soilSurfaceDescriptionCounter = value; }
        }

        [XmlIgnore]
        public Boolean IsStressCreated { get; set; }

        [XmlOrder(20)]
        public List<LineLoad> LineLoads
        {
            get { return lineLoads; }
        }

        [XmlOrder(19)]
        public DelegatedList<Nail> Nails
        {
            get { return nails; }
        }

        [XmlOrder(28)]
        public TreeOnSlope TreeOnSlope
        {
            get { return treeOnSlope; }
            set
            {
                treeOnSlope = value;
                if (treeOnSlope != null)
                {
                    treeOnSlope.StabilityModel = this;
                }
            }
        }

        [XmlOrder(21)]
        public List<UniformLoad> UniformLoads
        {
            get { return uniformLoadsData; }
        }

        /// <summary>
        /// Filled on first read, and again whenever the list is empty. The soil list handler
        /// rebuilds it, and the soil change handler updates it for a single soil.
        /// </summary>
        [ReadOnly(true), XmlOrder(61)]
        public List<Stochast> Stochasts
        {
            get
            {
                if (stochasts.Count == 0)
                {
                    UpdateStochasts();
                }
                return stochasts;
            }
        }

        /// <summary>
        /// Swaps the earthquake inside the matrix's consolidators so the matrix never refers to a
        /// replaced object. It uses the field rather than the ConsolidationMatrix property, which
        /// avoids triggering a rebuild.
        /// </summary>
        [XmlOrder(29)]
        public Earthquake Earthquake
        {
            get { return earthquake; }
            set
            {
                consolidationMatrix.Consolidators.Remove(earthquake);
                earthquake = value;
                consolidationMatrix.Consolidators.Add(earthquake);
            }
        }

        /// <summary>
        /// Same swap as Earthquake, for the consolidation load.
        /// </summary>
        [Browsable(false), XmlOrder(30)]
        public UniformLoad ConsolidationLoad
        {
            get { return consolidationLoad; }
            set
            {
                consolidationMatrix.Consolidators.Remove(consolidationLoad);
                consolidationLoad = value;
                consolidationMatrix.Consolidators.Add(consolidationLoad);
            }
        }

        [XmlOrder(24)]
        public List<Geotextile> Geotextiles
        {
            get { return geotextiles; }
        }

        /// <summary>
        /// Reads the field directly, skipping the dirty check, so serializing the values does not
        /// rebuild the matrix.
        /// </summary>
        [XmlElement("ConsolidationValues"), Browsable(false), XmlOrder(35)]
        public IList<ConsolidationValue> XMLConsolidationValues
        {
            get { return consolidationMatrix.ConsolidationValues ; }
        }

        /// <summary>
        /// Rebuilds the matrix from the current load, earthquake and layers first when it is marked
        /// dirty.
        /// </summary>
        [XmlIgnore]
        public DegreeofConsolidationMatrix ConsolidationMatrix
        {
            get
            {
                if (consolidationMatrixDirty)
                {
                    UpdateConsolidationMatrix();
                }

                return consolidationMatrix;
            }
        }

        [XmlIgnore]
        public List<IValidationResult> ForbiddenLineErrorList
        {
            get { return validator.ForbiddenLineErrorList; }
        }

        [XmlIgnore]
        public List<IValidationResult> GeoTextileErrorList
        {
            get { return validator.GeoTextileErrorList; }
        }

        [XmlIgnore]
        public List<IValidationResult> SlipPlaneErrorList
        {
            get { return validator.SlipPlaneErrorList; }
        }

        [XmlIgnore]
        public List<IValidationResult> LineLoadErrorList
        {
            get { return validator.LineLoadErrorList; }
        }

        [XmlIgnore]
        public List<IValidationResult> NailErrorList
        {
            get { return validator.NailErrorList; }
        }

        [XmlIgnore]
        public List<IValidationResult> UniformLoadErrorList
        {
            get { return validator.UniformLoadErrorList; }
        }

        [XmlIgnore]
        public List<IValidationResult> ReferenceLevelLineErrorList
        {
            get { return validator.ReferenceLevelLineErrorList; }
        }

        [XmlIgnore]
        public StressesInGeometry StressesInGeometry
        {
            get { return stressesInGeometry; }
        }

        /// <summary>
        /// Reading restores the back-link when Dispose had cleared it. Assigning links the new
        /// zones to this model between the change notifications. The ZoneAreas property further
        /// down sets the same field without either.
        /// </summary>
        [XmlOrder(66)]
        public ZoneAreas SafetyZoneAreas
        {
            get
            {
                if (zoneAreas.StabilityModel == null)
                {
                    zoneAreas.StabilityModel = this;
                }
                return zoneAreas;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SafetyZoneAreas");
                zoneAreas = value;
                zoneAreas.StabilityModel = this;
                DataEventPublisher.AfterChange(this, "SafetyZoneAreas");
            }
        }

        /// <summary>
        /// Each of these model option properties reads ModelOption and acts only when true is
        /// assigned, so several can be bound as one radio group.
        /// </summary>
        [Label("Bishop")]
        public Boolean IsBishop
        {
            get { return ModelOption == ModelOptions.Bishop; }
            set
            {
                if (value)
                {
                    ModelOption = ModelOptions.Bishop;
                }
            }
        }

        [Label("Spencer")]
        public Boolean IsSpencer
        {
            get { return ModelOption == ModelOptions.Spencer; }
            set
            {
                if (value)
                {
                    ModelOption = ModelOptions.Spencer;
                }
            }
        }

        [Label("Fellenius")]
        public Boolean IsFellenius
        {
            get { return ModelOption == ModelOptions.Fellenius; }
            set
            {
                if (value)
                {
                    ModelOption = ModelOptions.Fellenius;
                }
            }
        }

        [Label("UpliftVan")]
        public Boolean IsUpliftVan
        {
            get { return ModelOption == ModelOptions.UpliftVan; }
            set
            {
                if (value)
                {
                    ModelOption = ModelOptions.UpliftVan;
                }
            }
        }

        [Label("UpliftSpencer")]
        public Boolean IsUpliftSpencer
        {
            get { return ModelOption == ModelOptions.UpliftSpencer; }
            set
            {
                if (value)
                {
                    ModelOption = ModelOptions.UpliftSpencer;
                }
            }
        }

        [Label("BishopProbabilityRandomField")]
        public Boolean IsBishopProbabilityRandomField
        {
            get { return ModelOption == ModelOptions.BishopProbabilityRandomField; }
            set
            {
                if (value)
                {
                    ModelOption = ModelOptions.BishopProbabilityRandomField;
                }
            }
        }

        [Label("HorizontalBalance")]
        public Boolean IsHorizontalBalance
        {
            get { return ModelOption == ModelOptions.HorizontalBalance; }
            set
            {
                if (value)
                {
                    ModelOption = ModelOptions.HorizontalBalance;
                }
            }
        }

        /// <summary>
        /// For BishopProbabilityRandomField and HorizontalBalance the getter reports false without
        /// touching the stored flag, so switching back to another model restores the user's choice.
        /// </summary>
        [Label("Has zone plot")]
        public Boolean HasZonePlot
        {
            get
            {
                if (modelOption == ModelOptions.BishopProbabilityRandomField
                    || modelOption == ModelOptions.HorizontalBalance)
                {
                    return false;
                }
                return hasZonePlot;
            }
            set
            {
                if (value != hasZonePlot)
                {
                    DataEventPublisher.BeforeChange(this, "HasZonePlot");
                    hasZonePlot = value;
                    DataEventPublisher.AfterChange(this, "HasZonePlot");
                }
            }
        }

        [Label("Has geotextiles")]
        public Boolean HasGeotextile
        {
            get { return hasGeotextile; }
            set
            {
                if (value != hasGeotextile)
                {
                    DataEventPublisher.BeforeChange(this, "HasGeotextile");
                    hasGeotextile = value;
                    DataEventPublisher.AfterChange(this, "HasGeotextile");
                }
            }
        }

        /// <summary>
        /// A separate slice count is kept per model family in SliceData: StriveCircle for Bishop,
        /// Fellenius and BishopProbabilityRandomField, StriveSpencer for Spencer, and StriveLift
        /// for all other options. Example: setting 30 under Bishop and then switching to Spencer
        /// reads StriveSpencer, not 30. Without SliceData, as after DisposeObjects, the getter
        /// returns 0.
        /// </summary>
        [Minimum(1.0, true, 1e-6), Maximum(Constants.CMaxSlices, true, 1e-6), ValidationIgnore, XmlIgnore,
         PropertyOrder(1), Unit(UnitType.Count)]
        public int RequestedNumberOfSlices
        {
            get
            {
                if (sliceData != null)
                {
                    if (modelOption == ModelOptions.Bishop ||
                        modelOption == ModelOptions.Fellenius ||
                        modelOption == ModelOptions.BishopProbabilityRandomField)
                    {
                        return sliceData.StriveCircle;
                    }
                    if (modelOption == ModelOptions.Spencer)
                    {
                        return sliceData.StriveSpencer;
                    }
                    return sliceData.StriveLift;
                }

                return 0;
            }
            set
            {
                if (modelOption == ModelOptions.Bishop ||
                    modelOption == ModelOptions.Fellenius ||
                    modelOption == ModelOptions.BishopProbabilityRandomField)
                {
                    if (value != sliceData.StriveCircle)
                    {
                        DataEventPublisher.BeforeChange(this, "RequestedNumberOfSlices");
                        sliceData.StriveCircle = value;
                        DataEventPublisher.AfterChange(this, "RequestedNumberOfSlices");
                    }
                }
                else if (modelOption == ModelOptions.Spencer)
                {
                    if (value != sliceData.StriveSpencer)
                    {
                        DataEventPublisher.BeforeChange(this, "RequestedNumberOfSlices");
                        sliceData.StriveSpencer = value;
                        DataEventPublisher.AfterChange(this, "RequestedNumberOfSlices");
                    }
                }
                else
                {
                    if (value != sliceData.StriveLift)
                    {
                        DataEventPublisher.BeforeChange(this, "RequestedNumberOfSlices");
                        sliceData.StriveLift = value;
                        DataEventPublisher.AfterChange(this, "RequestedNumberOfSlices");
                    }
                }
            }
        }

        [Minimum(0.01, true, 1e-6), Maximum(100.0, true, 1e-6), Unit(UnitType.M), PropertyOrder(1), Format("F3")]
        public Double MaximumSliceWidth
        {
            get { return maximumSliceWidth; }
            set
            {
                DataEventPublisher.BeforeChange(this, "MaximumSliceWidth");
                maximumSliceWidth = value;
                DataEventPublisher.AfterChange(this, "MaximumSliceWidth");
            }
        }

        /// <summary>
        /// Stored on the slip circle. The grid builder's InwardStability is true only for the
        /// Inwards orientation.
        /// </summary>
        public GridOrientation GridOrientation
        {
            get { return slipCircle.Orientation; }
            set
            {
                DataEventPublisher.BeforeChange(this, "GridOrientation");
                slipCircle.Orientation = value;
                rtoCalculationgrid.InwardStability = value == GridOrientation.Inwards;
                DataEventPublisher.AfterChange(this, "GridOrientation");
            }
        }

        [XmlOrder(101)]
        public SliceData SliceData
        {
            get
            {
                return sliceData;
            }
            set
            {
                sliceData = value;
            }
        }

        [XmlOrder(70), XmlArray("SlipPlanes")]
        public IList<SlipPlane> SlipPlanes
        {
            get { return slipPlaneList; }
        }

        [XmlOrder(71)]
        public SlipPlaneUpliftVan SlipPlaneUpliftVan
        {
            get { return slipPlaneUpliftVan; }
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipPlaneUpliftVan");
                slipPlaneUpliftVan = value;
                slipPlaneUpliftVan.ModelOption = ModelOption;
                slipPlaneUpliftVan.StabilityModel = this;
                DataEventPublisher.AfterChange(this, "SlipPlaneUpliftVan");
            }
        }

        [XmlOrder(25)]
        public List<ForbiddenLines> ForbiddenLinesList
        {
            get { return forbiddenLinesList; }
        }

        [XmlOrder(110)]
        public HorizontalBalance HorizontalBalance
        {
            get { return horizontalBalance; }
            set
            {
                DataEventPublisher.BeforeChange(this, "HorizontalBalance");
                horizontalBalance = value;
                DataEventPublisher.AfterChange(this, "HorizontalBalance");
            }
        }

        [Validate, XmlOrder(72)]
        public ReferenceLevelLine ReferenceLevelLine
        {
            get { return referenceLevelLine; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ReferenceLevelLine");
                referenceLevelLine = value;
                DataEventPublisher.AfterChange(this, "ReferenceLevelLine");
            }
        }

        /// <summary>
        /// Picks the search definition for the model option: the circle for Bishop and Fellenius,
        /// the uplift pair for UpliftVan, the area for HorizontalBalance. Under Spencer, reading
        /// this creates a one-point slip plane at the origin when none exists.
        /// CreateSlipPlane(List&lt;Point3D&gt;) later clears such a lone one-point plane. All other
        /// options give null.
        /// </summary>
        public GeometryObject CurrentSlipCircle
        {
            get
            {
                if (modelOption == ModelOptions.Bishop || modelOption == ModelOptions.Fellenius)
                {
                    return SlipCircle;
                }
                if (modelOption == ModelOptions.UpliftVan)
                {
                    return SlipPlaneUpliftVan;
                }
                if (modelOption == ModelOptions.HorizontalBalance)
                {
                    return HorizontalBalance;
                }
                if (modelOption == ModelOptions.Spencer)
                {
                    if (SlipPlanes.Count < 1)
                    {
                        var pointList = new List<GeometryPoint> {new GeometryPoint(0, 0, 0)};
                        CreateSlipPlane(pointList, false);
                    }
                    return SlipPlanes[0];
                }
                return null;
            }
        }

        /// <summary>
        /// Every read re-links the circle to this model. Assigning a different circle disposes the
        /// old one, while assigning the same instance, as CreateSlipCircle does, only re-raises the
        /// notifications.
        /// </summary>
        [XmlOrder(79)]
        public SlipCircle SlipCircle
        {
            get 
            { 
                slipCircle.StabilityModel = this;
                return slipCircle;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipCircle");
                if (slipCircle != null && slipCircle != value)
                {
                    slipCircle.Dispose();
                }
                slipCircle = value;
                if (slipCircle != null)
                {
                    slipCircle.StabilityModel = this;
                }
                DataEventPublisher.AfterChange(this, "SlipCircle");
            }
        }

        [XmlIgnore]
        public Int32 CurrentDegreeOfConsolidationIndex { get; set; }
        
        [XmlIgnore]
        public Boolean IsFixedPointVisble { get; set; }

        /// <summary>
        /// Plain access to the same field as SafetyZoneAreas, without the back-link or
        /// notifications.
        /// </summary>
        [XmlIgnore]
        public ZoneAreas ZoneAreas
        {
            get
            {
                return zoneAreas;
            }
            set
            {
                zoneAreas = value;
            }
        }

        [Label("SlipIntervalCaption")]
        public int SlipInterval
        {
            get
            {
                return slipInterval;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipInterval");
                slipInterval = value;
            }
        }

        /// <summary>
        /// Enables the traversal settings in IsEnabled.
        /// </summary>
        [Browsable(false)]
        public Boolean GenerateSlipPlane
        {
            get
            {
                return generateSlipPlane;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "GenerateSlipPlane");
                generateSlipPlane = value;
                DataEventPublisher.AfterChange(this, "GenerateSlipPlane");
            }
        }

        /// <summary>
        /// While this is on and the model is Spencer, changing it or SlipPlanePosition schedules
        /// UpdateAutomaticDefinitions through OnAfterChangePublisher.
        /// </summary>
        [Browsable(false)]
        public Boolean AutoGenerateGeneticSpencer
        {
            get
            {
                return autoGenerateGeneticSpencer;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "AutoGenerateGeneticSpencer");
                autoGenerateGeneticSpencer = value;
                DataEventPublisher.AfterChange(this, "AutoGenerateGeneticSpencer");
            }
        }

        public SlipPlanePosition SlipPlanePosition
        {
            get
            {
                return slipPlanePosition;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SlipPlanePosition");
                slipPlanePosition = value;
                DataEventPublisher.AfterChange(this, "SlipPlanePosition");
            }
        }

        /// <summary>
        /// Radio-style views of SlipPlanePosition. Assigning false does nothing.
        /// </summary>
        [XmlIgnore]
        public Boolean IsLowSlipPlanes
        {
            get { return SlipPlanePosition == SlipPlanePosition.Low; }
            set
            {
                if (value)
                {
                    SlipPlanePosition = SlipPlanePosition.Low;    
                }
            }
        }

        [XmlIgnore]
        public Boolean IsHighSlipPlanes
        {
            get { return SlipPlanePosition == SlipPlanePosition.High; }
            set
            {
                if (value)
                {
                    SlipPlanePosition = SlipPlanePosition.High;
                }
            }
        }

        [Minimum(2.0, true, 1e-6), Maximum(100.0, true, 1e-6), Category("TraversalGridPointCategory")]
        public int TraversalGridPoints
        {
            get { return traversalGridPoints; }
            set
            {
                DataEventPublisher.BeforeChange(this, "TraversalGridPoints");
                traversalGridPoints = value;
                DataEventPublisher.AfterChange(this, "TraversalGridPoints");
            }
        }


        /// <summary>
        /// Number of candidate planes: traversalGridPoints raised to the point count of the first
        /// slip plane. Example: 3 grid points and a 3-point plane give 27. It is 0 without slip
        /// planes.
        /// </summary>
        [Browsable(false)]
        public int GeneratedPlanes
        {
            get
            {
                if (SlipPlanes.Count > 0)
                {
                    return (int) (Math.Pow(Convert.ToDouble(traversalGridPoints),
                                           Convert.ToDouble(SlipPlanes[0].Points.Count)));
                }
                return 0;
            }
        }
        
        /// <summary>
        /// Spencer never moves the grid, whatever the stored flag says.
        /// </summary>
        public Boolean MoveGrid
        {
            get { return (ModelOption != ModelOptions.Spencer) && moveGrid; }
            set
            {
                DataEventPublisher.BeforeChange(this, "MoveGrid");
                moveGrid = value;
                DataEventPublisher.AfterChange(this, "MoveGrid");
            }
        }

        public bool PreciseGA
        {
            get { return preciseGA; }
            set
            {
                DataEventPublisher.BeforeChange(this, "PreciseGA");
                preciseGA = value;
                DataEventPublisher.AfterChange(this, "PreciseGA");
            }
        }

        /// <summary>
        /// Kept only as an old alias. Assigning true selects genetic search through UseGenetic, and
        /// false is ignored.
        /// </summary>
        [Obsolete("Use SearchAlgorithm instead")]
        [XmlIgnore, Label("PreciseGA")]
        public bool GeneticAlgorithm
        {
            get { return SearchAlgorithm == SearchAlgorithm.Genetic; }
            set
            {
                if (value)
                {
                    UseGenetic = true;
                }
            }
        }

        /// <summary>
        /// The stored algorithm counts only for Bishop, Spencer and UpliftVan, and every other
        /// option reads Grid. The stored value survives such a switch, so changing back restores
        /// it.
        /// </summary>
        public SearchAlgorithm SearchAlgorithm
        {
            get
            {
                if (ModelOption == ModelOptions.Bishop
                    || ModelOption == ModelOptions.Spencer
                    || ModelOption == ModelOptions.UpliftVan)
                {
                    return searchAlgorithm;
                }
                return SearchAlgorithm.Grid;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SearchAlgorithm");
                searchAlgorithm = value;
                DataEventPublisher.AfterChange(this, "SearchAlgorithm");
            }
        }

        /// <summary>
        /// Radio-style views of SearchAlgorithm. Assigning true selects the algorithm, assigning
        /// false is ignored, and each reads through the getter's model-option rule.
        /// </summary>
        public bool UseGrid
        {
            get { return SearchAlgorithm == SearchAlgorithm.Grid; }
            set
            {
                if (value)
                {
                    SearchAlgorithm = SearchAlgorithm.Grid;
                }
            }
        }

        public bool UseGenetic
        {
            get { return SearchAlgorithm == SearchAlgorithm.Genetic; }
            set
            {
                if (value)
                {
                    SearchAlgorithm = SearchAlgorithm.Genetic;
                }
            }
        }

        public bool UseLevenbergMarquardt
        {
            get { return SearchAlgorithm == SearchAlgorithm.LevenbergMarquardt; }
            set
            {
                if (value)
                {
                    SearchAlgorithm = SearchAlgorithm.LevenbergMarquardt;
                }
            }
        }

        public bool UseGaAndLevenbergMarquardt
        {
            get { return SearchAlgorithm == SearchAlgorithm.GeneticAndLevenbergMarquardt; }
            set
            {
                if (value)
                {
                    SearchAlgorithm = SearchAlgorithm.GeneticAndLevenbergMarquardt;
                }
            }
        }

        [Minimum(0.0, true, 1e-6), Maximum(1.0, true, 1e-6), PropertyOrder(1), Format("F3"), XmlOldName("MinReqPercForcePointsInSlices"), Unit(UnitType.Ratio)]
        public double RequiredForcePointsInSlices
        {
            get { return requiredForcePointsInSlices; }
            set
            {
                DataEventPublisher.BeforeChange(this, "RequiredForcePointsInSlices");
                requiredForcePointsInSlices = value;
                DataEventPublisher.AfterChange(this, "RequiredForcePointsInSlices");
            }
        }

        [Minimum(0.0, true, 1e-6), Maximum(180.0, true, 1e-6), PropertyOrder(1), Format("F3"), Unit(UnitType.Angle)]
        public double MaxAllowedAngleBetweenSlices
        {
            get { return maxAllowedAngleBetweenSlices; }
            set
            {
                DataEventPublisher.BeforeChange(this, "MaxAllowedAngleBetweenSlices");
                maxAllowedAngleBetweenSlices = value;
                DataEventPublisher.AfterChange(this, "MaxAllowedAngleBetweenSlices");
            }
        }

        [Validate, XmlOrder(77)]
        public GeneticAlgorithmOptions GeneticAlgorithmOptions
        {
            get { return geneticAlgorithmOptions; }
            set { geneticAlgorithmOptions = value; }
        }

        [Validate, XmlOrder(78)]
        public LevenbergMarquardtOptions LevenbergMarquardtOptions
        {
            get { return levenbergMarquardtOptions; }
            set { levenbergMarquardtOptions = value; }
        }

        [Minimum(0.0, true, 1e-6), Maximum(1000.0, true, 1e-6)]
        public int NumberOfGridMoves
        {
            get { return numberOfGridMoves; }
            set
            {
                DataEventPublisher.BeforeChange(this, "NumberOfGridMoves");
                numberOfGridMoves = value;
            }
        }

        [PropertyOrder(2), Format("F3"), Minimum(0.0, true, 1e-6), Maximum(100.0, true, 1e-6), Unit(UnitType.None)]
        public Double StartValueSafetyFactor
        {
            get { return startValueSafetyFactor; }
            set
            {
                DataEventPublisher.BeforeChange(this, "StartValueSafetyFactor");
                startValueSafetyFactor = value;
                DataEventPublisher.AfterChange(this, "StartValueSafetyFactor");
            }
        }

        public Boolean IsEndSectionFrictionUsed
        {
            get { return isEndSectionFrictionUsed; }
            set
            {
                DataEventPublisher.BeforeChange(this, "IsEndSectionFrictionUsed");
                isEndSectionFrictionUsed = value;
                DataEventPublisher.AfterChange(this, "IsEndSectionFrictionUsed");
            }
        }

        #region Model

        /// <summary>
        /// The field changes first, so every dependent update below already sees the new option.
        /// The soil model, the water data's external level flag, the slip circle link and the
        /// uplift definition are all brought in line before AfterChange is raised.
        /// </summary>
        public ModelOptions ModelOption
        {
            get
            {
                return modelOption;
            }
            set
            {
                if (value != modelOption)
                {
                    DataEventPublisher.BeforeChange(this, "ModelOption");
                    modelOption = value;
                    DataEventPublisher.Changed(this);
                    if (SoilModel != null)
                    {
                        SoilModel.ModelOption = ModelOption;
                    }
                    if (GeotechnicsData != null)
                    {
                        GeotechnicsData.IsExternalWaterLevelVisible = (ModelOption == ModelOptions.BishopProbabilityRandomField);
                    }
                    slipCircle.StabilityModel = this;
                    slipPlaneUpliftVan.ModelOption = value;
                    DataEventPublisher.AfterChange(this, "ModelOption");
                }
            }
        }

        /// <summary>
        /// After its own notification, each soil that follows the default shear strength model gets
        /// an AfterChange for ShearStrengthModel, since its effective model has just changed too.
        /// </summary>
        public ShearStrengthModel DefaultShearStrengthModel
        {
            get
            {
                return defaultShearStrengthModel;
            }
            set
            {
                if (value != defaultShearStrengthModel)
                {
                    DataEventPublisher.BeforeChange(this, "DefaultShearStrengthModel");
                    defaultShearStrengthModel = value;
                    DataEventPublisher.AfterChange(this, "DefaultShearStrengthModel");

                    foreach(var soil in SoilModel.Soils)
                    {
                        if (soil.UseDefaultShearStrengthModel)
                        {
                            DataEventPublisher.AfterChange(soil, "ShearStrengthModel");    
                        }
                    }
                }
            }
        }

        public Measurement Measurement
        {
            get
            {
                return measurement;
            }
            set
            {
                if (value != measurement)
                {
                    DataEventPublisher.BeforeChange(this, "Measurement");
                    measurement = value;
                    DataEventPublisher.AfterChange(this, "Measurement");
                }
            }
        }

        /// <summary>
        /// The flag lives in ReliabilityView.IsReliability, not in this model. Switching it
        /// re-evaluates the transformer before the AfterChange notification.
        /// </summary>
        [Label("IsReliabilityCaption"), Description("IsReliabilityDescription")]
        public Boolean IsReliability
        {
            get { return ReliabilityView.IsReliability; }
            set
            {
                if (value != ReliabilityView.IsReliability)
                {
                    DataEventPublisher.BeforeChange(this, "IsReliability");
                    ReliabilityView.IsReliability = value;
                    UpdateProbabilisticTransformer();
                    DataEventPublisher.AfterChange(this, "IsReliability");
                    
                    // Unless event publishing is stopped, every soil and every preconsolidation
                    // stress of the profile also receives an AfterChange, so their listeners learn
                    // of the switch.
                    if(!DataEventPublisher.IsDataEventPublishStopped)
                    {
                        foreach (Soil soil in Soils)
                        {
                            DataEventPublisher.AfterChange(soil);
                        }
                        
                        foreach (PreConsolidationStress preConsolidationStress in SoilProfile.PreconsolidationStresses)
                        {
                            DataEventPublisher.AfterChange(preConsolidationStress);
                        }
                    }
                }
            }
        }
        
        [Label("Default input model option"), XmlElement("DefaultInputModeAnalysisOption")]
        public ReliabilityAnalysisOption DefaultInputModeAnalysisOption
        {
            get { return defaultInputModeAnalysisOption; }
            set
            {
                DataEventPublisher.BeforeChange(this, "DefaultInputModeAnalysisOption");
                defaultInputModeAnalysisOption = value;
                UpdateProbabilisticTransformer();
                DataEventPublisher.AfterChange(this, "DefaultInputModeAnalysisOption");
            }
        }

        public Boolean UseNailShearStress
        {
            get { return (NailShearStress == NailShearStress.Ultimate); }
        }

        [Label("Has nails")]
        public Boolean HasNails
        {
            get { return hasNails; }
            set
            {
                DataEventPublisher.BeforeChange(this, "HasNails");
                hasNails = value;
                DataEventPublisher.AfterChange(this, "HasNails");
            }
        }

        [Browsable(false), XmlOrder(0)]
        public Project ProjectInfo
        {
            get { return projectInfo; }
            set { projectInfo = value; }
        }

        #endregion Model

        #region Private methods

        /// <summary>
        /// The stability transformer is installed only when reliability is on and either the
        /// calculation type is DeterministicDesign or the default input option is Deterministic.
        /// Every other combination clears the transformer. The ProbabilisticCalculationType,
        /// IsReliability and DefaultInputModeAnalysisOption setters all call this.
        /// </summary>
        private void UpdateProbabilisticTransformer()
        {
            if (IsReliability)
            {
                if ((probabilisticCalculationType == ProbabilisticCalculationType.DeterministicDesign) 
                    || defaultInputModeAnalysisOption == ReliabilityAnalysisOption.Deterministic)
                {
                    TransformerManager.Transformer = stabilityTransformer;
                    return;
                }
                TransformerManager.Transformer = null;
            }
            else
            {
                TransformerManager.Transformer = null;
            }
        }

        /// <summary>
        /// Installed as the soil list's delete hook. It returns true only when no profile layer
        /// uses the soil, and an empty profile gives true.
        /// </summary>
        private Boolean DeleteSoil(Soil soil)
        {
                return SoilProfile.Surfaces.All(p => p.Soil != soil);
        }

        /// <summary>
        /// Full rebuild of the stochast list. First each soil's visible Stochast properties are
        /// collected, then the preconsolidation stress stochasts when that list is visible and
        /// reliability is on, and finally the model uncertainty stochast when its visibility rule
        /// allows.
        /// </summary>
        private void UpdateStochasts()
        {
            stochasts.Clear();
            foreach (var soil in Soils)
            {
                UpdateStochasts(soil);
            }
            if (IsVisible("PreConsolidationStressList") && ReliabilityView.IsReliability)
            {
               stochasts.AddRange(SoilProfile.PreconsolidationStresses.Select(p => p.StressStochast));
            }
            if (IsVisible("ModelUncertaintyParameterStochast"))
            {
                stochasts.Add(ModelUncertaintyParameterStochast);
            }
        }

        /// <summary>
        /// Uses reflection over the owner's public properties whose type is exactly Stochast. An
        /// owner that implements IVisibleEnabled decides per property name. A visible stochast is
        /// added once, and a hidden one is taken out. The full rebuild and the per-soil update
        /// after a soil change both use this.
        /// </summary>
        private void UpdateStochasts(object stochastOwner)
        {
            if (stochastOwner != null)
            {
                foreach (var propertyInfo in stochastOwner.GetType().GetProperties())
                {
                    if (propertyInfo.PropertyType.Equals(typeof(Stochast)))
                    {
                        var stochast = (Stochast)propertyInfo.GetValue(stochastOwner, null);
                        var isVisible = true;
                        if(stochastOwner is IVisibleEnabled)
                        {
                            isVisible = ((IVisibleEnabled)stochastOwner).IsVisible(propertyInfo.Name);    
                        }
                        
                        if (isVisible)
                        {
                            if (!stochasts.Contains(stochast))
                            {
                                stochasts.Add(stochast);
                            }
                        }
                        else
                        {
                            stochasts.Remove(stochast);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dirty flag is cleared before the rebuild because the remapping step writes through
        /// the ConsolidationMatrix property. With the flag still set, that property would start
        /// this rebuild again from inside itself.
        /// </summary>
        private void UpdateConsolidationMatrix()
        {
            // generate matrix and fill with current consolidation values
            consolidationMatrixDirty = false;
            
            // Consolidators are the load, the earthquake and then every layer in profile order.
            // Every layer is also listed as consolidated.
            consolidationMatrix.Consolidators.Clear();
            consolidationMatrix.Consolidated.Clear();
            consolidationMatrix.ConsolidationValues.Clear();
            
            consolidationMatrix.Consolidators.Add(ConsolidationLoad);
            consolidationMatrix.Consolidators.Add(Earthquake);
            foreach (SoilLayer2D soilLayer in SoilProfile.Surfaces)
            {
                consolidationMatrix.Consolidators.Add(soilLayer);
            }
            foreach (SoilLayer2D soilLayer in SoilProfile.Surfaces)
            {
                consolidationMatrix.Consolidated.Add(soilLayer);
            }
            UpdateConsolidatorsAndConsolidated();

            DataEventPublisher.AfterChange(consolidationMatrix);
        }

        private void UpdateConsolidatorsAndConsolidated()
        {
            // map stored consolidators and consolidated objects onto the current objects in the model
            foreach (ConsolidationValue consolidationValue in consolidationMatrix.ConsolidationValues)
            {
                object consolidator = consolidationValue.Consolidator;
                object consolidated = consolidationValue.Consolidated;
                
                // Any stored UniformLoad or Earthquake entry is redirected to the model's current
                // load or earthquake object.
                if (consolidator is UniformLoad)
                {
                    consolidator = ConsolidationLoad;
                }
                if (consolidator is Earthquake)
                {
                    consolidator = Earthquake;
                }
                // Layers no longer in the profile are looked up by FindSoilLayer, which gives null
                // when nothing matches.
                if (consolidator is SoilLayer2D && !SoilProfile.Surfaces.Contains((SoilLayer2D)consolidator))
                {
                    consolidator = FindSoilLayer((SoilLayer2D)consolidator);
                }

                if (consolidated is SoilLayer2D && !SoilProfile.Surfaces.Contains((SoilLayer2D)consolidated))
                {
                    consolidated = FindSoilLayer((SoilLayer2D)consolidated);
                }

                ConsolidationMatrix.SetConsolidation(consolidator, consolidated, consolidationValue.Value);
            }
        }

        /// <summary>
        /// First looks for a layer sharing the same GeometrySurface instance. Failing that, it
        /// looks for one whose bounds equal the original's on all four sides within 1e-5. Example:
        /// a rebuilt surface whose box is still left 0, right 10, top 2, bottom −3 matches the
        /// original layer. Returns null when neither test finds a layer.
        /// </summary>
        private SoilLayer2D FindSoilLayer(SoilLayer2D originalLayer)
        {
            foreach (SoilLayer2D currentLayer in SoilProfile.Surfaces)
            {
                if (currentLayer.GeometrySurface == originalLayer.GeometrySurface)
                {
                    return currentLayer;
                }
            }
            // surfaces might have been updated, try to find a layer with identical bounding box

            var originalLayerGeometryBounds = originalLayer.GeometrySurface.GetGeometryBounds();
            foreach (SoilLayer2D currentLayer in SoilProfile.Surfaces)
            {
                var currentLayerGeometryBounds = currentLayer.GeometrySurface.GetGeometryBounds();

                if (Routines2D.AreEqual(currentLayerGeometryBounds.Left, originalLayerGeometryBounds.Left,1e-5) &&
                    Routines2D.AreEqual(currentLayerGeometryBounds.Right, originalLayerGeometryBounds.Right,1e-5) &&
                    Routines2D.AreEqual(currentLayerGeometryBounds.Top, originalLayerGeometryBounds.Top,1e-5) &&
                    Routines2D.AreEqual(currentLayerGeometryBounds.Bottom, originalLayerGeometryBounds.Bottom,1e-5))
                {
                    return currentLayer;
                }
            }
            return null;
        }

        /// <summary>
        /// After Dispose the main fields are nulled. From then on GeometryData returns null and
        /// RequestedNumberOfSlices reads 0.
        /// </summary>
        public void DisposeObjects()
        {
            Dispose();
            referenceLevelLine = null;
            soilProfile = null;
            horizontalBalance = null;
            slipCircle = null;
            slipPlaneUpliftVan = null;
            sliceData = null;
            zoneAreas = null;
            stressesInGeometry = null;
        }

        /// <summary>
        /// Re-derives every name counter from existing names.
        /// GeneralMathRoutines.GetContainingValue extracts a name's number, and the counter becomes
        /// that highest number when it exceeds the item count, otherwise the count plus one.
        /// Example: line loads named 1 and 2 give a counter of 3, so the next is "Line load 3".
        /// </summary>
        public void UpdateCounters()
        {
            Int64 maxItemCount = lineLoads.Count;
            Int64 maxCounterValue = 1;
            foreach (LineLoad lineLoad in lineLoads)
            {
                var aCounterValue = "";
                if (GeneralMathRoutines.GetContainingValue(lineLoad.Name, ref aCounterValue))
                {
                    if (maxCounterValue < Int64.Parse(aCounterValue))
                    {
                        maxCounterValue = Int64.Parse(aCounterValue);
                    }                    
                }      
            }
               
            if (maxCounterValue > maxItemCount)
            {
                lineLoadDescriptionCounter = maxCounterValue;
            }
            else
            {
                lineLoadDescriptionCounter = maxItemCount + 1;
            }

            maxItemCount = Nails.Count;
            maxCounterValue = 1;
            foreach (Nail nail in nails)
            {
                var aCounterValue = "";
                if (GeneralMathRoutines.GetContainingValue(nail.Name, ref aCounterValue))
                {
                    if (maxCounterValue < Int64.Parse(aCounterValue))
                    {
                        maxCounterValue = Int64.Parse(aCounterValue);
                    }
                }
            }

            if (maxCounterValue > maxItemCount)
            {
                nailDescriptionCounter = maxCounterValue;
            }
            else
            {
                nailDescriptionCounter = maxItemCount + 1;
            }

            maxItemCount = uniformLoadsData.Count;
            maxCounterValue = 1;
            foreach (UniformLoad uniformLoad in uniformLoadsData)
            {
                var aCounterValue = "";
                if (GeneralMathRoutines.GetContainingValue(uniformLoad.Name, ref aCounterValue))
                {
                    if (maxCounterValue < Int64.Parse(aCounterValue))
                    {
                        maxCounterValue = Int64.Parse(aCounterValue);
                    }
                }
            }

            if (maxCounterValue > maxItemCount)
            {
                uniformLoadDescriptionCounter = maxCounterValue;
            }
            else
            {
                uniformLoadDescriptionCounter = maxItemCount + 1;
            }

            // Slip planes start the search at 0 and take the count itself, with no +1, because
            // Create pre-increments their counter. Example: two planes named 1 and 2 give 2, and
            // the next plane is "Slip plane 3".
            maxItemCount = SlipPlanes.Count;
            maxCounterValue = 0;
            foreach (SlipPlane slipPlanei in slipPlaneList)
            {
                var aCounterValue = "";
                if (GeneralMathRoutines.GetContainingValue(slipPlanei.Name, ref aCounterValue))
                {
                    if (maxCounterValue < Int64.Parse(aCounterValue))
                    {
                        maxCounterValue = Int64.Parse(aCounterValue);
                    }
                }
            }

            if (maxCounterValue > maxItemCount)
            {
                curveDescriptionCounter = maxCounterValue;
            }
            else
            {
                curveDescriptionCounter = maxItemCount;
            }

            maxItemCount = forbiddenLinesList.Count;
            maxCounterValue = 1;
            foreach (ForbiddenLines forbiddenLine in forbiddenLinesList)
            {
                var aCounterValue = "";
                if (GeneralMathRoutines.GetContainingValue(forbiddenLine.Name, ref aCounterValue))
                {
                    if (maxCounterValue < Int64.Parse(aCounterValue))
                    {
                        maxCounterValue = Int64.Parse(aCounterValue);
                    }
                }
            }

            if (maxCounterValue > maxItemCount)
            {
                forbiddenLineCounter = maxCounterValue;
            }
            else
            {
                forbiddenLineCounter = maxItemCount + 1;
            }

            maxItemCount = Geotextiles.Count;
            maxCounterValue = 1;
            foreach (Geotextile geotextileLines in Geotextiles)
            {
                var aCounterValue = "";
                if (GeneralMathRoutines.GetContainingValue(geotextileLines.Name, ref aCounterValue))
                {
                    if (maxCounterValue < Int64.Parse(aCounterValue))
                    {
                        maxCounterValue = Int64.Parse(aCounterValue);
                    }
                }
            }

            // Soil surfaces follow the same rule: the highest number found if it exceeds the layer
            // count, otherwise the count plus one.
            maxItemCount = soilProfile.Surfaces.Count;
            maxCounterValue = 1;
            foreach (SoilLayer2D soilLayer in soilProfile.Surfaces)
            {
                var aCounterValue = "";
                if (GeneralMathRoutines.GetContainingValue(soilLayer.Name, ref aCounterValue))
                {
                    if (maxCounterValue < Int64.Parse(aCounterValue))
                    {
                        maxCounterValue = Int64.Parse(aCounterValue);
                    }
                }
            }

            if (maxCounterValue > maxItemCount)
            {
                soilSurfaceDescriptionCounter = maxCounterValue;
            }
            else
            {
                soilSurfaceDescriptionCounter = maxItemCount + 1;
            }
        }

        /// <summary>
        /// Dispatches on the exact runtime type, so a subclass of any listed type gets no handling.
        /// An unlisted type only gets the BeforeChange on the model and is returned unchanged. A
        /// null argument returns null without any notification.
        /// </summary>
        public IGeometryObject Create(IGeometryObject aData)
        {
            if (aData == null)
            {
                return null;
            }
            DataEventPublisher.BeforeChange(this);
            // When the counter equals the layer count it is bumped once more before use, so a new
            // name always stays above the count. Example: counter 3 with 3 layers names the new
            // layer "Soil surface 4" and leaves the counter at 5.
            if (aData.GetType() == typeof(SoilLayer2D))
            {
                DataEventPublisher.BeforeChange(soilProfile.Surfaces);
                if (soilSurfaceDescriptionCounter == soilProfile.Surfaces.Count)
                {
                    soilSurfaceDescriptionCounter++;
                }
                SoilLayer2D soilLayer = aData as SoilLayer2D;
                soilProfile.Surfaces.Add(soilLayer);
                soilLayer.Name = "Soil surface " + soilSurfaceDescriptionCounter++;
                DataEventPublisher.DataListModified(soilProfile.Surfaces);
            }
            else if (aData.GetType() == typeof(LineLoad))
            {
                LineLoad lLineLoad = aData as LineLoad;
                lineLoads.Add(lLineLoad);
                lLineLoad.Name = "Line load " + lineLoadDescriptionCounter++;
                DataEventPublisher.DataListModified(lineLoads);
            }
            else if (aData.GetType() == typeof(Nail))
            {
                var lNail = aData as Nail;
                nails.Add(lNail);
                lNail.Name = "Nail " + nailDescriptionCounter++;
                DataEventPublisher.DataListModified(nails);
            }
            else if (aData.GetType() == typeof(TreeOnSlope))
            {
                TreeOnSlope treeOnSlopeData = aData as TreeOnSlope;
                treeOnSlopeData.Name = "Tree on slope";
                TreeOnSlope = treeOnSlopeData;
                DataEventPublisher.Create(treeOnSlopeData);
            }
            else if (aData.GetType() == typeof(ReferenceLevelLine))
            {
                ReferenceLevelLine aReferenceLevelLine = aData as ReferenceLevelLine;
                aReferenceLevelLine.Name = "Reference level line";
                referenceLevelLine = aReferenceLevelLine;
                DataEventPublisher.Create(aReferenceLevelLine);
            }
            else if (aData.GetType() == typeof(UniformLoad))
            {
                UniformLoad uniformLoad = aData as UniformLoad;
                uniformLoadsData.Add(uniformLoad);
                uniformLoad.Name = "Uniform load " + uniformLoadDescriptionCounter++;
                DataEventPublisher.DataListModified(uniformLoadsData);
            }
            else if (aData.GetType() == typeof(Earthquake))
            {
                Earthquake earthquake = aData as Earthquake;
                earthquake.Name = "Earthquake";
                Earthquake = earthquake;
                
            }
            else if (aData.GetType() == typeof(SlipPlane))
            {
                SlipPlane slipPlaneCurve = (aData as SlipPlane);
                slipPlaneList.Add(slipPlaneCurve);
                slipPlaneCurve.Name = "Slip plane " + ++curveDescriptionCounter;
                DataEventPublisher.DataListModified(slipPlaneList);
            }
            else if (aData.GetType() == typeof(HorizontalBalance))
            {
                HorizontalBalance calculationArea = aData as HorizontalBalance;
                calculationArea.Name = "Calculation Area";
                horizontalBalance = calculationArea;
                DataEventPublisher.Create(calculationArea);
            }
            else if (aData.GetType() == typeof(SlipCircle))
            {
                SlipCircle lSlipCircle = aData as SlipCircle;
                lSlipCircle.SlipCircleGrid.Name = "Calculation Grid";
                lSlipCircle.SlipCircleTangentLine.Name = "Calculation Tangent Lines";
                lSlipCircle.SlipCircleFixedPoint.Name = "Fixed Point";
                lSlipCircle.StabilityModel = this;
                lSlipCircle.Name = "Calculation Grid";
                DataEventPublisher.Create(lSlipCircle);
                slipCircle.Dispose();
                slipCircle = lSlipCircle;
            }
            else if (aData.GetType() == typeof(SlipPlaneUpliftVan))
            {
                SlipPlaneUpliftVan lSlipPlaneUpliftVan = aData as SlipPlaneUpliftVan;
                lSlipPlaneUpliftVan.SlipPlaneLeftGrid.Name = "Calculation grid - Left";
                lSlipPlaneUpliftVan.SlipPlaneRightGrid.Name = "Calculation grid - Right";
                lSlipPlaneUpliftVan.SlipPlaneTangentLine.Name = "Calculation Tangent Lines";
                lSlipPlaneUpliftVan.Name = "SlipPlane Uplift Van";
                DataEventPublisher.Create(lSlipPlaneUpliftVan);
                if (slipPlaneUpliftVan != lSlipPlaneUpliftVan)
                {
                    slipPlaneUpliftVan.Dispose();
                }
                slipPlaneUpliftVan = lSlipPlaneUpliftVan;
                slipPlaneUpliftVan.StabilityModel = this;
            }
            return aData;
        }

        /// <summary>
        /// The single search and load objects, in fixed order. Any of them may be null.
        /// </summary>
        public Object[] GetModelObjects()
        {
            return new Object[]
                       {
                        horizontalBalance, slipCircle, slipPlaneUpliftVan, treeOnSlope, 
                        ReferenceLevelLine
                       };
        }

        /// <summary>
        /// The object lists, in order: soil layers, forbidden lines, then geotextiles.
        /// </summary>
        public IEnumerable[] GetModelLists()
        {
            return new IEnumerable[]
                       {
                        soilProfile.Surfaces, forbiddenLinesList, Geotextiles
                       };
        }

        /// <summary>
        /// Tries each kind in a fixed order and stops at the first remover that accepts the object.
        /// Not every remover deletes: a tree only loses its wind force and an uplift definition is
        /// reset. The slip circle, horizontal balance and reference level line fields are nulled.
        /// Null or unknown objects give false.
        /// </summary>
        public Boolean Remove(IGeometryObject geometryObject, Boolean aValidate)
        {
            if (geometryObject == null)
            {
                return false;
            }

            if (RemoveSoilSurface(geometryObject))
            {
                return true;
            }

            if (RemoveLineLoad(geometryObject))
            {
                return true;
            }

            if (RemoveNail(geometryObject))
            {
                return true;
            }

            if (RemoveTreeOnSlope(geometryObject))
            {
                return true;
            }

            if (RemoveUniformLoad(geometryObject))
            {
                return true;
            }

            if (RemoveSlipPlaneCurve(geometryObject, aValidate))
            {
                return true;
            }

            var geotexTile = geometryObject as Geotextile;
            if (geotexTile != null)
            {
                Geotextiles.RemoveAndNotify(geotexTile);
                return true;
            }

            var forbiddenLine = geometryObject as ForbiddenLines;
            if (forbiddenLine != null)
            {
                ForbiddenLinesList.RemoveAndNotify(forbiddenLine);
                return true;
            }

            if (RemoveReferenceLevelLine(geometryObject))
            {
                return true;
            }

            if (RemoveSlipCircle(geometryObject))
            {
                return true;
            }

            if (RemoveHorizontalBalance(geometryObject))
            {
                return true;
            }

            if (RemoveSlipPlaneUpliftVan(geometryObject))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The result reflects only the last item, and an empty list gives false.
        /// </summary>
        public Boolean Remove(List<IGeometryObject> aList, Boolean aValidate)
        {
            var success = false;

            foreach (IGeometryObject geoObject in aList)
            {
                success = Remove((GeometryObject)geoObject, aValidate);
            }

            return success;

        }

        /// <summary>
        /// Brackets the removal with BeforeChange and AfterChange on the model, so listeners see
        /// one model change around it.
        /// </summary>
        private void DoRemove(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            DataEventPublisher.BeforeChange(this);
            action();
            DataEventPublisher.AfterChange(this);   
        }

        private void DoRemoveItemFromCollection(object item, IEnumerable collection)
        {
            DoRemoveItemFromCollection(item, collection, null);
        }

        /// <summary>
        /// Raises BeforeChange on the collection, then inside the model bracket runs the optional
        /// action and, for IList collections only, removes the item and announces the deletion and
        /// the list change. Other collection types get only the surrounding notifications.
        /// </summary>
        private void DoRemoveItemFromCollection(object item, IEnumerable collection, Action action)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            DataEventPublisher.BeforeChange(collection);
            DoRemove(() =>
            {
                if (action != null)
                {
                    action();
                }
                
                if (collection is IList)
                {
                    (collection as IList).Remove(item);
                    DataEventPublisher.Delete(item);
                    DataEventPublisher.DataListModified(collection);
                }
            });
        }

        /// <summary>
        /// A null item returns false instead of throwing, so the Remove helpers can pass the result
        /// of an as-cast straight in.
        /// </summary>
        private static bool CanRemoveItem(object item, IEnumerable<object> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            if (item == null)
            {
                return false;
            }

            return collection.Contains(item);
        }

        /// <summary>
        /// Accepts the uplift definition itself or either of its two grids, but not its tangent
        /// line. The definition is not removed: it gets fresh grids and a fresh tangent line linked
        /// to this model.
        /// </summary>
        private bool RemoveSlipPlaneUpliftVan(IGeometryObject geometryObject)
        {
            SlipPlaneUpliftVan lSlipPlane = geometryObject as SlipPlaneUpliftVan;

            if (SlipPlaneUpliftVan != null)
            {
                if (geometryObject == SlipPlaneUpliftVan.SlipPlaneLeftGrid
                    || geometryObject == SlipPlaneUpliftVan.SlipPlaneRightGrid)
                {
                    lSlipPlane = SlipPlaneUpliftVan;
                }
            }
            if (lSlipPlane != null)
            {
                lSlipPlane.SlipPlaneLeftGrid = new SlipCircleGrid();
                lSlipPlane.SlipPlaneRightGrid = new SlipCircleGrid();
                lSlipPlane.SlipPlaneTangentLine = new SlipCircleTangentLine();
                lSlipPlane.SlipPlaneTangentLine.StabilityModel = this;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any HorizontalBalance argument clears the model's single area, which is announced as
        /// deleted first.
        /// </summary>
        private bool RemoveHorizontalBalance(IGeometryObject geometryObject)
        {
            HorizontalBalance lCAB = geometryObject as HorizontalBalance;

            if (lCAB != null)
            {
                DoRemove(() =>
                {
                    DataEventPublisher.Delete(horizontalBalance);
                    horizontalBalance = null;
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Announces the grid, the tangent line, the fixed point and the circle as deleted, then
        /// clears the field.
        /// </summary>
        private bool RemoveSlipCircle(IGeometryObject geometryObject)
        {
            SlipCircle lSlipCircle = geometryObject as SlipCircle;

            if (lSlipCircle != null)
            {
                DoRemove(() =>
                {
                    DataEventPublisher.Delete(slipCircle.SlipCircleGrid);
                    DataEventPublisher.Delete(slipCircle.SlipCircleTangentLine);
                    DataEventPublisher.Delete(slipCircle.SlipCircleFixedPoint);
                    DataEventPublisher.Delete(slipCircle);
                    slipCircle = null;
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// The line's points are removed from the geometry first, then the line is announced as
        /// deleted and the field cleared.
        /// </summary>
        private bool RemoveReferenceLevelLine(IGeometryObject geometryObject)
        {
            var referenceLine = geometryObject as ReferenceLevelLine;
            if (referenceLine != null)
            {
                DoRemove(() =>
                {
                    for (var i = 0; i < referenceLine.Points.Count; i++)
                    {
                        GeometryData.Remove(referenceLine.Points[i], false);
                    }
                    DataEventPublisher.Delete(referenceLine);
                    referenceLevelLine = null;
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only a plane held in the list is removed. Its points leave GeometryData, using the
        /// caller's aValidate, and the name counter drops by one.
        /// </summary>
        private bool RemoveSlipPlaneCurve(IGeometryObject geometryObject, bool aValidate)
        {
            var slipPlaneCurve = geometryObject as SlipPlane;
            if (slipPlaneCurve != null && slipPlaneList.Contains(slipPlaneCurve))
            {
                DoRemove(() =>
                {
                    for (var i = 0; i < slipPlaneCurve.Points.Count; i++)
                    {
                        GeometryData.Remove(slipPlaneCurve.Points[i], aValidate);
                    }
                    curveDescriptionCounter--;
                    slipPlaneList.Remove(slipPlaneCurve);
                    DataEventPublisher.Delete(slipPlaneCurve);
                    DataEventPublisher.DataListModified(slipPlaneList);
                    // The first remaining plane is renamed with the decremented counter. Example:
                    // planes 1 and 2 with counter 2, removing plane 2, leave counter 1 and the
                    // first plane named "Slip Plane 1".
                    if (slipPlaneList.Count != 0)
                    {
                        SlipPlanes[0].Name = "Slip Plane " + curveDescriptionCounter;
                    }
                });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only a load held in the list is removed.
        /// </summary>
        private bool RemoveUniformLoad(IGeometryObject geometryObject)
        {
            var uniformLoad = geometryObject as UniformLoad;
            if (uniformLoad != null && uniformLoadsData.Contains(uniformLoad))
            {
                DoRemoveItemFromCollection(uniformLoad, uniformLoadsData);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any tree argument acts on the model's own tree. It is kept, and a wind force of 0 is
        /// what hides it from IsTreeOnSlopeVisible.
        /// </summary>
        private bool RemoveTreeOnSlope(IGeometryObject geometryObject)
        {
            if (geometryObject is TreeOnSlope && treeOnSlope != null)
            {
                DoRemove(()=>
                             {
                                 treeOnSlope.WindForce = 0;
                                 DataEventPublisher.Changed(treeOnSlope);
                             });
                return true;
            }
            return false;
        }

        /// <summary>
        /// CanRemoveItem limits this to line loads actually in the list. Nails and soil layers
        /// below use the same pattern.
        /// </summary>
        private bool RemoveLineLoad(IGeometryObject geometryObject)
        {
            var lineLoad = geometryObject as LineLoad;
            if (CanRemoveItem(lineLoad, lineLoads))
            {
                DoRemoveItemFromCollection(lineLoad, lineLoads);
                return true;
            }
            return false;
        }

        private bool RemoveNail(IGeometryObject geometryObject)
        {
            var nail = geometryObject as Nail;
            if (CanRemoveItem(nail, nails))
            {
                DoRemoveItemFromCollection(nail, nails);
                return true;
            }
            return false;
        }

        private bool RemoveSoilSurface(IGeometryObject geometryObject)
        {
            var soilLayer = geometryObject as SoilLayer2D;
            if (CanRemoveItem(soilLayer, soilProfile.Surfaces))
            {
                DoRemoveItemFromCollection(soilLayer, soilProfile.Surfaces);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Makes a soil layer for every GeometrySurface in the list. CreateSoilSurface reuses the
        /// layer of a surface that already has one. The result is true when at least one surface
        /// was present.
        /// </summary>
        public Boolean CreateGeometryObject(List<IGeometryObject> geometryList, IGeometryObject identifierObject)
        {
            var hasSoilLayer = false;
            for (var i = 0; i < geometryList.Count; i++)
            {
                if (geometryList[i] is GeometrySurface)
                {
                    CreateSoilSurface((GeometrySurface)geometryList[i]);
                    hasSoilLayer = true;
                }
            }
            return hasSoilLayer;
        }

        /// <summary>
        /// When no surfaces remain, all slip planes go through HandleDelete first. After that,
        /// every layer whose geometric object is in the deleted list is removed.
        /// </summary>
        public void DeleteGeometryListenerObjects(List<IGeometryObject> aGeometryList)
        {
            if (GeometryData.Surfaces.Count == 0)
            {
                var geoList = new List<IGeometryObject>();
                for (var i = 0; i < SlipPlanes.Count; i++)
                {
                    geoList.Add(SlipPlanes[i]);
                }
                HandleDelete(geoList);
            }

            var childList = new List<IGeometryObject>();

            foreach (SoilLayer2D soilSurface in soilProfile.Surfaces)
            {
                foreach (IGeometryObject geoObject in aGeometryList)
                {
                    if (geoObject == soilSurface.GeometricObject)
                    {
                        childList.Add(soilSurface);
                    }
                }
            }
            if (childList.Count > 0)
            {
                Remove(childList, false);
            }
        }
        /// <summary>
        /// Assigns a moved point back to the end of each forbidden line it already occupies, so
        /// that end's setter runs again with the moved point.
        /// </summary>
        public void UpdateGeometryObject(Object aSender)
        {
            if (aSender.GetType() == typeof(GeometryPoint))
            {
                foreach (var forbiddenLine in forbiddenLinesList)
                {
                    var sd = aSender as GeometryPoint;
                    if (sd == forbiddenLine.StartPoint)
                    {
                        forbiddenLine.StartPoint = sd;
                    }
                    else if (sd == forbiddenLine.EndPoint)
                    {
                        forbiddenLine.EndPoint = sd;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing. The start index is left as passed in.
        /// </summary>
        public void ReNumberObjects(Type aObjectType, ref Int64 aStartIndex)
        {
        }

        public Boolean IsGeometryPointValid(GeometryPoint pointToBeValidated, String property)
        {
            return validator.IsGeometryPointValid(pointToBeValidated, property);
        }

        /// <summary>
        /// Creates or reuses the layer for the new surface and copies the soil of the first layer
        /// whose surface is the sender. Without such a layer the new layer keeps its own soil.
        /// </summary>
        public void ReassignModelObjects(IGeometryObject aSender, IGeometryObject aReassignmentObject)
        {
            SoilLayer2D newSoilLayer = CreateSoilSurface(aReassignmentObject as GeometrySurface);

            foreach (SoilLayer2D lSoilSurface in soilProfile.Surfaces)
            {
                if (lSoilSurface.GeometrySurface == (GeometrySurface) aSender)
                {
                    newSoilLayer.Soil = lSoilSurface.Soil;
                    break;
                }
            }
        }

        /// <summary>
        /// Inserts the point into the highlighted slip plane at the index from GetPointInsertIndex,
        /// which may also snap the point onto a segment. Any other highlighted object gives false.
        /// </summary>
        public Boolean AddPoint(GeometryPoint addedPoint, IGeometryObject hilightedObject)
        {
            if (hilightedObject is SlipPlane && addedPoint != null)
            {
                var lSlipPlane = hilightedObject as SlipPlane;
                var iLSlipPlane = lSlipPlane.Points;
                var pointInsertIndex = GetPointInsertIndex(iLSlipPlane, addedPoint);
                lSlipPlane.AddOrRemoveListObject(addedPoint, true, pointInsertIndex);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null or empty list is ignored. Most kinds use only the first point, forbidden lines
        /// and geotextiles need two, and slip planes, uniform loads and reference level lines
        /// receive the whole list.
        /// </summary>
        public void CreateGeometryObject(List<Point3D> points, Object aObjectType)
        {
            if (points == null || points.Count == 0) return;
            var objectType = (StabilityType) aObjectType;
            switch (objectType)
            {
                case StabilityType.SlipPlane:
                    CreateSlipPlane(points);
                    break;
                case StabilityType.SlipCircle:
                    CreateSlipCircle(points[0]);
                    break;
                case StabilityType.HorizontalBalance:
                    CreateHorizontalBalance(points[0]);
                    break;
                case StabilityType.SlipCircleFixedPoint:
                    CreateSlipCircleFixedPoint(points[0]);
                    break;
                case StabilityType.UpliftVanSlipPlane:
                    CreateUpliftVanSlipPlane(points[0]);
                    break;
                case StabilityType.LineLoad:
                    CreateLineLoad(points[0], true);
                    break;
                case StabilityType.Nail:
                    CreateNail(points[0], true);
                    break;
                case StabilityType.TreeOnSlope:
                    CreateTreeOnSlope(points[0]);
                    break;
                case StabilityType.UniformLoad:
                    CreateUniformLoad(points);
                    break;
                case StabilityType.ForbiddenLine:
                    if (points.Count >= 2)
                    {
                        CreateForbiddenLines(points[0], points[1]);
                    }
                    break;
                case StabilityType.Geotextiles:
                    if (points.Count >= 2)
                    {
                        CreateGeotextile(points[0], points[1]);
                    }
                    break;
                case StabilityType.StressesInGeometry:
                    CreateStressInGeometry(points[0]);
                    break;
                case StabilityType.ReferenceLevel:
                    CreateReferenceLevelLine(points);
                    break;
            }
        }

        /// <summary>
        /// Non-geometry items are filtered out before HandleDelete and Remove. The full, unfiltered
        /// list then also goes to the geometry and the geotechnics data.
        /// </summary>
        public void DeleteGeometryObjects(List<object> list)
        {
            var geometryObjectList = new List<IGeometryObject>();

            foreach (var item in list)
            {
                if (item is IGeometryObject)
                {
                    var geometryObject = (IGeometryObject)item;
                    geometryObjectList.Add(geometryObject);
                }
            }
            HandleDelete(geometryObjectList);
            Remove(geometryObjectList, false);

            GeometryData.DeleteGeometryObjects(list);
            GeotechnicsData.DeleteGeometryObjects(list);
        }

        /// <summary>
        /// Dropping a soil layer regenerates the geometry.
        /// </summary>
        public void DragDropEnd(Object aGeoDataObject)
        {
            if (aGeoDataObject is SoilLayer2D)
            {
                GeometryData.RegenerateGeometry();
            }
        }

        /// <summary>
        /// A dragged point is assigned back to the geotextile ends it occupies. A dragged
        /// geotextile copies its stored StartX, StartZ, EndX and EndZ into its two points, so those
        /// stored values drive the point positions.
        /// </summary>
        public void OnDragging(Object aSender)
        {
            if (aSender.GetType() == typeof(GeometryPoint))
            {
                foreach (var geotextile in Geotextiles)
                {
                    var sd = aSender as GeometryPoint;
                    if (sd == geotextile.StartPoint)
                    {
                        geotextile.StartPoint = sd;
                    }
                    else if (sd == geotextile.EndPoint)
                    {
                        geotextile.EndPoint = sd;
                    }
                }
            }
            else if (aSender.GetType() == typeof(Geotextile))
            {

                    ((Geotextile)aSender).StartPoint.X = ((Geotextile)aSender).StartX;
                    ((Geotextile)aSender).StartPoint.Z = ((Geotextile)aSender).StartZ;
                    ((Geotextile)aSender).EndPoint.X = ((Geotextile)aSender).EndX;
                    ((Geotextile)aSender).EndPoint.Z = ((Geotextile)aSender).EndZ;

            }
        }

        public void CreatingGeometryObject(ref Object TopPoint, bool aIs2dPoint, bool aIsNearestToppoint)
        {
        }

        /// <summary>
        /// Renumbers the object names of all geometry objects
        /// </summary>
        public void RenumberGeometryObjects()
        {
            // Slip planes and forbidden lines are renumbered from 1. Line loads, nails and uniform
            // loads continue from their current counters. Each counter is passed by reference so
            // RenumberGeometryItems can update it.
            curveDescriptionCounter = 1;
            GeometryData.RenumberGeometryItems(slipPlaneList.ConvertAll<IGeometryObject>(item => item), 
                                               "Slip plane", ref curveDescriptionCounter, false);

            forbiddenLineCounter = 1;
            GeometryData.RenumberGeometryItems(forbiddenLinesList.ConvertAll(item => (IGeometryObject) item), 
                                               "Forbidden line",
                                               ref forbiddenLineCounter, false);
            GeometryData.RenumberGeometryItems(lineLoads.ConvertAll(item => (IGeometryObject) item), 
                                               "Line load",
                                               ref lineLoadDescriptionCounter, false);
            GeometryData.RenumberGeometryItems(nails.ConvertAll<IGeometryObject>(item => item), "Nail", ref nailDescriptionCounter, false);
            GeometryData.RenumberGeometryItems(
                uniformLoadsData.ConvertAll(item => (IGeometryObject) item),
                "Uniform load", ref uniformLoadDescriptionCounter, false);
        }

        #endregion

        #region Event members

        /// <summary>
        /// Opens one undo action and raises BeforeChange on the model. EndObserveChange closes both
        /// in reverse order, so the two must be called as a pair.
        /// </summary>
        private void StartObserveChange()
        {
            UndoRedoManager.Instance.BeginAction();
            DataEventPublisher.BeforeChange(this);
        }

        private void EndObserveChange()
        {
            DataEventPublisher.AfterChange(this);
            UndoRedoManager.Instance.EndAction();
        }

        #endregion Event members

        #region Private members

        /// <summary>
        /// The endpoints are new GeometryPoint objects copied from the clicked coordinates. A
        /// unique name is given before the line joins the list, and the whole step is one undo
        /// action.
        /// </summary>
        private void CreateForbiddenLines(Point3D start, Point3D end)
        {
            StartObserveChange();

            var forbiddenLines = new ForbiddenLines
                                     {
                                         StartPoint = new GeometryPoint
                                                          {
                                                              X = start.X,
                                                              Y = start.Y,
                                                              Z = start.Z
                                                          },
                                         EndPoint = new GeometryPoint
                                                        {
                                                            X = end.X,
                                                            Y = end.Y,
                                                            Z = end.Z
                                                        }
                                     };

            // The name is made unique against the existing forbidden lines before the new line is
            // added to that list.
            UniqueNameProvider.ProvideUniqueName(ForbiddenLinesList, forbiddenLines);
            ForbiddenLinesList.AddAndNotify(forbiddenLines);

            EndObserveChange();
        }

        /// <summary>
        /// Same steps as CreateForbiddenLines, applied to the geotextile list.
        /// </summary>
        private void CreateGeotextile(Point3D start, Point3D end)
        {
            StartObserveChange();

            var geotextile = new Geotextile
                                 {
                                     StartPoint = new GeometryPoint
                                                      {
                                                          X = start.X,
                                                          Y = start.Y,
                                                          Z = start.Z
                                                      },
                                     EndPoint = new GeometryPoint
                                                    {
                                                        X = end.X,
                                                        Y = end.Y,
                                                        Z = end.Z
                                                    }
                                 };

            UniqueNameProvider.ProvideUniqueName(Geotextiles, geotextile);
            Geotextiles.AddAndNotify(geotextile);
            EndObserveChange();
        }

        /// <summary>
        /// Update the automatic definitions.
        /// </summary>
        public void UpdateAutomaticDefinitions()
        {
            // DSerie keeps everything manual, so nothing is generated for it.
            if (calculationModel == CalculationModel.DSerie)
            {
                return;
            }

            // surfaceLineValid gates every automatic step below. Characteristic point X values
            // must ascend when RequiresRightOrder holds, their shape must be correct when
            // RequiresRightShape holds, and an aquifer layer must exist when RequiresAquifer
            // holds.
            Boolean surfaceLineValid = true;
            if (RequiresRightOrder() && !SurfaceLine2Validator.AreAllCharacteristicPointsXCoordinatesAscending(SurfaceLine2))
            {
                surfaceLineValid = false;
            }
            if (surfaceLineValid && RequiresRightShape() && !SurfaceLine2Validator.AreAllCharacteristicPointsInCorrectShape(SurfaceLine2))
            {
                surfaceLineValid = false;
            }
            if (surfaceLineValid && RequiresAquifer())
            {
                // Without an aquifer layer all slip planes are cleared and announced, and the
                // remaining automatic steps are skipped.
                if (!SoilProfile.Surfaces.Any(p => p.IsAquifer))
                {
                    surfaceLineValid = false;
                    SlipPlanes.Clear();
                    DataEventPublisher.DataListModified(SlipPlanes);
                }
            }
            if (surfaceLineValid && AutoGenerateGeneticSpencer && modelOption == ModelOptions.Spencer)
            {
                rtoCalculationgrid.GenerateSpencerSlipPlanes(this);
            }

            // An automatic grid needs soil layers. With none, the method returns here and the zone
            // and waternet steps are skipped as well.
            if (surfaceLineValid && SlipCircle.Auto)
            {
                if (!SoilProfile.Surfaces.Any())
                {
                    return;
                }
                rtoCalculationgrid.CreateGrid(this);
            }

            if (surfaceLineValid && SlipPlaneConstraints.CreateZones)
            {
                rtoCalculationgrid.CreateZone(this);
            }

            // The waternet is regenerated only outside Manual mode and never from inside a running
            // update. If the creator cannot generate for the location, or the surface line is
            // invalid, the existing waternet is cleared instead of being left stale.
            if (location.WaternetCreationMode != WaternetCreationMode.Manual && !updatingWaternet)
            {
                var waternetCreator = GetWaternetCreator(location.PlLineCreationMethod);
                
                if (calculationModel != CalculationModel.DSerie && surfaceLineValid && 
                    waternetCreator.CanGenerateWaternet(location))
                {
                    // The try/finally resets the guard even when UpdateWaternet throws, so later
                    // updates are not blocked.
                    updatingWaternet = true;
                    try
                    {
                        waternetCreator.UpdateWaternet(GeotechnicsData.CurrentWaternet, location);
                    }
                    finally
                    {
                        updatingWaternet = false;
                    }
                }
                else
                {
                    ClearWaternet(GeotechnicsData.CurrentWaternet);
                }
            }
        }

        /// <summary>
        /// A new creator per call: the WTI creator for Wti2011, and the general creator for every
        /// other method.
        /// </summary>
        private IWaternetCreator GetWaternetCreator(PlLineCreationMethod plLineCreationMethod)
        {
            switch (plLineCreationMethod)
            {
                case PlLineCreationMethod.Wti2011:
                    return new WaternetCreatorWTI();
                default:
                    return new WaternetCreator();
            }
        }

        /// <summary>
        /// Each part is cleared only when it has content, so an empty waternet raises no
        /// notifications. The phreatic line keeps its object and loses only its points.
        /// </summary>
        private void ClearWaternet(Waternet waternet)
        {
            if (waternet.WaternetLineList.Any())
            {
                DataEventPublisher.BeforeChange(waternet.WaternetLineList);
                waternet.WaternetLineList.Clear();
                DataEventPublisher.DataListModified(waternet.WaternetLineList);
            }

            if (waternet.HeadLineList.Any())
            {
                DataEventPublisher.BeforeChange(waternet.HeadLineList);
                waternet.HeadLineList.Clear();
                DataEventPublisher.DataListModified(waternet.HeadLineList);
            }

            if (waternet.PhreaticLine != null && waternet.PhreaticLine.Points.Any())
            {
                DataEventPublisher.BeforeChange(waternet.PhreaticLine.Points);
                waternet.PhreaticLine.Points.Clear();
                DataEventPublisher.AfterChange(waternet, "PhreaticLine");
                DataEventPublisher.DataListModified(waternet.PhreaticLine.Points);
            }
        }

        #endregion Private members

        #region Event Handling

        /// <summary>
        /// Reacts to changes published for any object. Most branches hand
        /// UpdateAutomaticDefinitions to Delayed.Invoke instead of running it inline, and several
        /// also check the RTO or WBI models.
        /// </summary>
        private void OnAfterChangePublisher(object sender, PublishEventArgs e)
        {
            // After a change to a search definition, each definition that now holds its default
            // values gets a Changed notification.
            if (sender is SlipCircle || sender is HorizontalBalance || sender is SlipCircleFixedPoint 
                || sender is SlipCircleTangentLine || sender is SlipPlaneUpliftVan)
            {
                if (IsSlipCircleDefaultValues())
                {
                    DataEventPublisher.Changed(SlipCircle);
                }
                if (IsCalculationAreaDefaultValues())
                {
                    DataEventPublisher.Changed(HorizontalBalance);
                }
                if (IsUpliftVanSlipPlaneDefaultValues())
                {
                    DataEventPublisher.Changed(SlipPlaneUpliftVan);
                }
            }
            else if (sender is StabilityModel)
            {
                // Regenerates the Spencer planes when their switch or position changes. The return
                // skips the slip circle and characteristic point checks at the end.
                if (AutoGenerateGeneticSpencer && modelOption == ModelOptions.Spencer)
                {
                    if (e.Properties.Length > 0 && 
                        (e.Properties[0] == "AutoGenerateGeneticSpencer" || 
                        e.Properties[0] == "SlipPlanePosition"))
                    {
                        Delayed.Invoke(UpdateAutomaticDefinitions);
                        return;
                    }
                }
            }
            else if (sender is SlipplaneConstraints)
            {
                if (e.Properties[0] == "CreateZones")
                {
                    Delayed.Invoke(UpdateAutomaticDefinitions);
                }
            }
            else if (sender is Soil)
            {
                // When a soil's description changes, each layer using that soil is renamed to the
                // description plus its 1-based position in the profile. Example: soil "Clay" on
                // the third layer makes that layer "Clay 3".
                if (e.Objects != null && e.Objects.Length > 0 && e.Objects[0].ToString() == "Description")
                {
                    foreach (var layer in soilProfile.Surfaces)
                    {
                        if(layer.Soil == sender)
                        {
                            layer.Name = (sender as Soil).Description + " " + (soilProfile.Surfaces.IndexOf(layer) + 1);
                            DataEventPublisher.Changed(layer.GeometrySurface);
                        }
                    }
                }

                // Any soil change refreshes that soil's stochasts and announces the stochast list.
                UpdateStochasts(sender);
                DataEventPublisher.DataListModified(Stochasts);
            }
            else if (sender is SoilLayer2D)
            {
                // A layer that was given a soil unknown to the soil model adds that soil to the
                // model. A change of IsAquifer on a profile layer schedules an update, because the
                // aquifer gates the automatic steps.
                var layer = (SoilLayer2D)sender;
                if (layer.Soil != null && soilProfile.Surfaces.Contains(layer) && !soilModel.Soils.Contains(layer.Soil))
                {
                    DataEventPublisher.BeforeChange(soilModel.Soils);
                    soilModel.Soils.Add(layer.Soil);
                    DataEventPublisher.DataListModified(soilModel.Soils, layer.Soil);
                }

                if (e.Properties.Length > 0 && e.Properties[0] == "IsAquifer" && soilProfile.Surfaces.Contains(layer))
                {
                    Delayed.Invoke(UpdateAutomaticDefinitions);
                }
            }
            else if (sender == location && !updatingWaternet)
            {
                Delayed.Invoke(UpdateAutomaticDefinitions);
            }

            // This check runs after the branch above. Switching the circle's Auto on schedules an
            // update only when layers exist and the model is RTO or WBI.
            if (sender == this.SlipCircle && e.Properties[0] == "Auto")
            {
                if(((SlipCircle)sender).Auto)
                {
                    if (!SoilProfile.Surfaces.Any())
                    {
                        return;
                    }
                    if (this.CalculationModel == CalculationModel.RTO ||
                        this.CalculationModel == CalculationModel.WBI)
                    {
                        Delayed.Invoke(UpdateAutomaticDefinitions);
                    }

                }
            }
            else if (sender is CharacteristicPoint)
            {
                // Only X or Z changes of this model's own characteristic points trigger an update,
                // and only under RTO or WBI.
                var cp = (CharacteristicPoint) sender;
                if (SurfaceLine2 != null && cp.PointSet == SurfaceLine2.CharacteristicPoints)
                {
                    if (e.Property == "Z" || e.Property == "X")
                    {
                        if (this.CalculationModel == CalculationModel.RTO ||
                            this.CalculationModel == CalculationModel.WBI)
                        {
                            Delayed.Invoke(UpdateAutomaticDefinitions);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tracks the highest soil count seen when a soil changes. It is only ever raised.
        /// </summary>
        private void OnPublisherChanged(Object aSender, EventArgs aResult)
        {
            var soil = aSender as Soil;
            if ((soil != null) && SoilModel.Soils.Count > previousSoilCount)
            {
                previousSoilCount = SoilModel.Soils.Count;
            }
        }

        /// <summary>
        /// Senders are compared by reference, so only this model's own soil list, profile layer
        /// list, profile point list and surface line react.
        /// </summary>
        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // A changed soil list means the stochasts must be rebuilt and announced.
            if (ReferenceEquals(sender, Soils))
            {
                UpdateStochasts();
                DataEventPublisher.DataListModified(Stochasts);
            }
            else if (SoilProfile != null && sender is IList<SoilLayer2D> &&
                ReferenceEquals(sender, SoilProfile.Surfaces))
            {
                // Layer list changes mark the consolidation matrix for rebuilding on its next read
                // and announce ConsolidationMatrix as changed.
                consolidationMatrixDirty = true;
                DataEventPublisher.AfterChange(this, "ConsolidationMatrix");
            }
            else if (sender is IList<GeometryPoint> && ReferenceEquals(sender, soilProfile.Geometry.Points))
            {
                // When the profile points change, the surface line's geometry is refilled from the
                // profile's current surface line.
                if (surfaceLine2 != null)
                {
                    surfaceLine2.Geometry.Points.Clear();
                    surfaceLine2.Geometry.Points.AddRange(GeometryData.SurfaceLine.Points);
                }
            }
            else if(sender is LocalizedGeometryPointString && sender == GeometryData.SurfaceLine)
            {
                // A changed profile surface line schedules an update under RTO or WBI.
                if (this.CalculationModel == CalculationModel.RTO ||
                    this.CalculationModel == CalculationModel.WBI)
                {
                    Delayed.Invoke(UpdateAutomaticDefinitions);
                }
            }
        }

        /// <summary>
        /// RequiresAquifer and RequiresRightOrder hold under the same three conditions.
        /// RequiresRightShape leaves out the automatic slip circle. Example: an automatic circle
        /// with a Manual waternet and no Spencer generation needs ordered points and an aquifer but
        /// no shape check.
        /// </summary>
        private bool RequiresAquifer()
        {
            return SlipCircle.Auto || (AutoGenerateGeneticSpencer && modelOption == ModelOptions.Spencer) 
                || location.WaternetCreationMode != WaternetCreationMode.Manual;
        }

        private bool RequiresRightOrder()
        {
            return SlipCircle.Auto || (AutoGenerateGeneticSpencer && modelOption == ModelOptions.Spencer)
                || location.WaternetCreationMode != WaternetCreationMode.Manual;
        }
        
        private bool RequiresRightShape()
        {
            return (AutoGenerateGeneticSpencer && modelOption == ModelOptions.Spencer)
                || location.WaternetCreationMode != WaternetCreationMode.Manual;
        }

        #endregion

        /// <summary>
        /// Makes this model the nail's visibility provider, so IsVisible(source, property) answers
        /// for nail properties.
        /// </summary>
        private void AddNail(Nail nail)
        {
            nail.VisibleEnabledProvider = this;
        }

        /// <summary>
        /// Links the plane back to this model and registers it as a points provider of the surface
        /// line attacher.
        /// </summary>
        private void AddSlipPlane(SlipPlane slipPlane)
        {
            slipPlane.StabilityModel = this;
            surfaceLineAttacher.PointsProviders.Add(slipPlane);
        }

        /// <summary>
        /// Acts only while fewer than two slip planes exist. The drawing is one undo action, ended
        /// after the new plane is added.
        /// </summary>
        private void CreateSlipPlane(List<Point3D> vertexPointList)
        {
            if (SlipPlanes.Count < 2)
            {
                UndoRedoManager.Instance.BeginAction();
                var pointList = new List<GeometryPoint>();
                // A lone plane with a single point is the placeholder CurrentSlipCircle creates
                // for Spencer. It is cleared so the drawn plane replaces it.
                if (SlipPlanes.Count == 1 && SlipPlanes[0].Points.Count == 1)
                {
                    SlipPlanes.Clear();
                }

                // With one real plane present, the new plane takes only as many vertices as that
                // plane has points. Example: an existing 4-point plane and 6 drawn vertices use
                // the first 4.
                var useExistingSlipPlane = SlipPlanes.Count == 1;

                if (vertexPointList.Count < 1)
                {
                    return;
                }
                for (var j = 0; j < vertexPointList.Count; j++)
                {
                    if (useExistingSlipPlane && SlipPlanes[0].Points.Count == j)
                    {
                        break;
                    }
                    var vPoint = vertexPointList[j];
                    var spPoint = new GeometryPoint();
                    GeometryData.Create(spPoint);
                    spPoint.X = vPoint.X;
                    spPoint.Y = vPoint.Y;
                    spPoint.Z = vPoint.Z;
                    pointList.Add(spPoint);
                }

                // A plane drawn right to left, with its first X beyond its last, is sorted to
                // ascending X. Example: drawn at X 30, 20, 10, it is stored as 10, 20, 30.
                if (pointList[0].X > pointList[pointList.Count - 1].X)
                {
                    SortPointListX(ref pointList);
                }

                // CreateSlipPlane registers the plane in slipPlaneList, and AddSlipPlane then
                // links it to this model and the surface line attacher.
                AddSlipPlane(CreateSlipPlane(pointList, true));
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// Point2D holds Z in its Y slot throughout.
        /// </summary>
        private int GetPointInsertIndex(IList<GeometryPoint> pointList, GeometryPoint point)
        {
            for (var i = 0; (i + 1) < pointList.Count; i++)
            {
                var pList1 = new Point2D(pointList[i].X, pointList[i].Z);
                var pList2 = new Point2D(pointList[(i + 1)].X, pointList[(i + 1)].Z);
                var pAdd = new Point2D(point.X, point.Z);
                // A point within 0.001 of a segment is moved onto its closest point on that
                // segment, which changes the caller's point, and goes after that segment's start.
                // Example: plane X 0, 10, 20 at Z 0 with (5, 0.0005) added snaps to (5, 0) and
                // returns 1.
                if (Routines2D.DoesPointExistInLine(pList1, pList2, pAdd, 0.001))
                {
                    double newX;
                    double newZ;
                    Routines2D.GetPointOnLineClosestTo(pAdd.X, pAdd.Y, pList1.X, pList1.Y,
                                                        pList2.X, pList2.Y, out newX, out newZ);
                    point.X = newX;
                    point.Z = newZ;
                    return i + 1;
                }
            }
            // A point on no segment gets Count − 1, the index of the last point. Example: a
            // 3-point plane gives 2.
            return pointList.Count - 1;
        }

        /// <summary>
        /// Writes exactly the values IsUpliftVanSlipPlaneDefaultValues looks for and switches off
        /// AutomaticAtBoundaries. No events are raised here, so the callers announce the change.
        /// </summary>
        private void SetDefaultValuesForSlipPlaneUpliftVan()
        {
            SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft = 0;
            SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight = 0;
            SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXNumber = 1;
            SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop = 0;
            SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom = 0;
            SlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZNumber = 1;
            SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft = 0;
            SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = 0;
            SlipPlaneUpliftVan.SlipPlaneRightGrid.GridXNumber = 1;
            SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop = 0;
            SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom = 0;
            SlipPlaneUpliftVan.SlipPlaneRightGrid.GridZNumber = 1;
            SlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineZTop = 0;
            SlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineZBottom = 0;
            SlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineNumber = 1;
            SlipPlaneUpliftVan.SlipPlaneTangentLine.AutomaticAtBoundaries = false;
        }

        /// <summary>
        /// Lays both grids out relative to the click in local coordinates. The grid values below
        /// are fixed offsets from that point.
        /// </summary>
        private void SetDefaultValuesForUpliftVanSlipPlane(Point3D lVertex3D, SlipPlaneUpliftVan aSlipPlaneUpliftVan)
        {
            Point2D lVertex2D = GeometryData.GetLocalCoordinate(lVertex3D);

            // The right grid runs from 10 to 13 right of the click with 3 columns, and from the
            // click height down 5 with 5 rows.
            aSlipPlaneUpliftVan.SlipPlaneRightGrid.GridXLeft = lVertex2D.X + 10;
            aSlipPlaneUpliftVan.SlipPlaneRightGrid.GridXRight = lVertex2D.X + 13;
            aSlipPlaneUpliftVan.SlipPlaneRightGrid.GridXNumber = 3;
            aSlipPlaneUpliftVan.SlipPlaneRightGrid.GridZTop = lVertex2D.Y;
            aSlipPlaneUpliftVan.SlipPlaneRightGrid.GridZBottom = lVertex2D.Y - 5;
            aSlipPlaneUpliftVan.SlipPlaneRightGrid.GridZNumber = 5;

            // The left grid spans ±5 around the click, with 5 columns and 10 rows.
            aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXLeft = lVertex2D.X - 5;
            aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXRight = lVertex2D.X + 5;
            aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridXNumber = 5;
            aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop = lVertex2D.Y + 5;
            aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom = lVertex2D.Y - 5;
            aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZNumber = 10;

            Double zValue;
            // With a surface line, 3 tangent lines run from 1 to 4 below the surface at the click
            // X. NaN-X placeholders are dropped before the lookup.
            if (SurfaceLine2 != null && SurfaceLine2.Geometry.Count > 0)
            {
                var surfaceLine = new GeometryPointString();
                surfaceLine.Points.AddRange(SurfaceLine2.Geometry.Points.Where(p => !double.IsNaN(p.X)));
                zValue = surfaceLine.GetZAtX(lVertex2D.X);
                aSlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineZTop = zValue - 1;
                aSlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineZBottom = zValue - 4;
                aSlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineNumber = 3;
            }
            else
            {
                // Without a surface line a single tangent line sits below the left grid by the
                // grid's own height. Example: a click at Z 2 gives a left grid from 7 down to −3,
                // and the tangent at −3 + (−3 − 7) = −13.
                zValue = aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZTop;
                aSlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineZTop = aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom
                    + (aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom - zValue);
                aSlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineZBottom = aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom
                    + (aSlipPlaneUpliftVan.SlipPlaneLeftGrid.GridZBottom - zValue);
                aSlipPlaneUpliftVan.SlipPlaneTangentLine.TangentLineNumber = 1;
            }
            DataEventPublisher.Changed(aSlipPlaneUpliftVan.SlipPlaneLeftGrid);
            DataEventPublisher.Changed(aSlipPlaneUpliftVan.SlipPlaneRightGrid);
        }
    }
}
