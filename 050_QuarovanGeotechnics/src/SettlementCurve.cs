using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// <c>SettlementCurve</c> describes settlement of a soil layer
    /// </summary>
    public class SettlementCurve : GeometryObject, IVisibleEnabled, IDisposable
    {
        /// <summary>
        /// One shared repairer serves every curve; it keeps no per-curve state.
        /// </summary>
        private static readonly SettlementCurveRepairer SettlementCurveRepairer = new SettlementCurveRepairer();
        
        public const string SettlementCurveNegativeMessage = "Some relative settlements are larger than zero";
        public const string RelativePointsProperty = nameof(RelativePoints);
        public const string AbsolutePointsProperty = nameof(AbsolutePoints);
        public const string RelativePointListProperty = nameof(RelativePointList);
        public const string ShowRelativePointsInEditorProperty = nameof(ShowRelativePointsInEditor);
        public const string ShowOnlyUnderReferenceLineProperty = nameof(ShowOnlyUnderReferenceLine);
        public const string ExaggerationProperty = nameof(Exaggeration);
        public const string UniformProperty = nameof(Uniform);
        public const string UniformSettlementProperty = nameof(UniformSettlement);

        private GeometryPointString referenceLine;

        /// <summary>
        /// The geometry of the settlement curve.
        /// </summary>
        private readonly GeometryPointString absolutePoints = new GeometryPointString();


        /// <summary>
        /// The profile of the settlement curve (relative to a reference line).
        /// </summary>
        [UnitAttribute(UnitType.None)]
        [Label("Profile Points")]
        [Description("The Points of the Compaction Profile, relative to the Surface")]
        [Format("F2")]
        public GeometryPointString RelativePoints { get; } = new GeometryPointString();

        /// <summary>
        /// Flag on whether we have to recompute the geometry. We actively manage this flag.
        /// </summary>
        private bool dirty = true;

        private bool showRelativePointsInEditor;
        private double exaggeration = 1.0;
        private bool showOnlyUnderReferenceLine = true;
        private bool uniform;
        private double uniformSettlement;

        public SettlementCurve() 
        {
            // Static event subscriptions keep this instance reachable until Dispose removes them.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnAfterChange;
        }

        public SettlementCurve(GeometryPointString absoluteLine) : this()
        {
            ReferenceLine = absoluteLine;
        }

        /// <summary>
        /// Makes the Settlement Dirty so that it has to be recomputed
        /// </summary>
        public void MakeDirty()
        {
            dirty = true;
        }

        #region Methods on points

        public void ClearRelativePoints()
        {
            RelativePoints.Points.Clear();
            MakeDirty();
        }

        public void AddRelativePoint(GeometryPoint point)
        {
            RelativePoints.Points.Add(point);
            MakeDirty();
        }

        public void AddRelativePoints(IEnumerable<GeometryPoint> points)
        {
            RelativePoints.Points.AddRange(points);
            MakeDirty();
        }

        public void SetRelativePoints(IEnumerable<GeometryPoint> points)
        {
            ClearRelativePoints();
            AddRelativePoints(points);
        }

        public void UpdatePoints()
        {
            if (!dirty)
            {
                return;
            }
            // The flag is cleared before the rebuild, so an early return below still leaves the
            // curve counted as up to date with an empty point list.
            dirty = false;
            absolutePoints.Points.Clear();
            
            var xCoordinates = GetAllAbsoluteXCoordinates();
            if (!xCoordinates.Any())
            {
                return;
            }

            // Starts far below any real x so the first coordinate is never skipped as a duplicate.
            var prevX = double.MinValue;
            var maxX = RelativePoints.GetMaxX();
            var minX = RelativePoints.GetMinX();
            foreach (var x in xCoordinates)
            {
                // Coordinates closer than 0.001 to the last kept one are treated as the same x;
                // with 2.0000 and 2.0004 only the first is used.
                if (Math.Abs(x - prevX) < 1E-3)
                {
                    continue;
                }

                prevX = x;
                // referenceLine is not null here: GetAllAbsoluteXCoordinates returns nothing
                // without it.
                var zBase = referenceLine.GetZAtX(x);
                var z = zBase;
                // Outside the span of the relative points the curve follows the reference line
                // unchanged.
                if (x <= maxX && x >= minX)
                {
                    z += GetExaggeratedRelativeZAtX(x);
                }

                // At both ends of the relative profile an extra point on the reference line is
                // added, so the drawn curve drops from the reference line into the settlement and
                // rises back, closing the shape.
                if (x == minX)
                {
                    absolutePoints.Points.Add(new GeometryPoint(x, 0, zBase));
                }
                absolutePoints.Points.Add(new GeometryPoint(x, 0, z));
                if (x == maxX)
                {
                    absolutePoints.Points.Add(new GeometryPoint(x, 0, zBase));
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the reference line of the settlement curve. 
        /// </summary>
        /// <value>The reference line</value>
        public GeometryPointString ReferenceLine
        {
            get { return referenceLine; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(ReferenceLine));
                referenceLine = value;
                // Only marks the curve dirty; the points are rebuilt lazily on the next
                // AbsolutePoints read.
                MakeDirty();
                DataEventPublisher.AfterChange(this, nameof(ReferenceLine));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the relative points in the editor.
        /// </summary>
        /// <value>If <c>true</c>, interactive editing works on the relative location,
        /// otherwise it works on the absolute location.</value>
        [UnitAttribute(UnitType.None)]
        [Label("Show Relative Points in Editor")]
        [Description("Whether to show the profile, as entered, in the spatial editor")]
        public bool ShowRelativePointsInEditor
        {
            get { return showRelativePointsInEditor; }
            set
            {
                if (showRelativePointsInEditor == value)
                {
                    return;
                }
                DataEventPublisher.BeforeChange(this, nameof(ShowRelativePointsInEditor));
                showRelativePointsInEditor = value;
                DataEventPublisher.AfterChange(this, nameof(ShowRelativePointsInEditor));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the settlement only under the reference line.
        /// </summary>
        /// <value>If <c>true</c>, the settlement is only displayed under the reference line.</value>
        [UnitAttribute(UnitType.None)]
        [Label("Show only under Reference Line")]
        [Description("Whether to only show the settlement under its reference line")]
        public bool ShowOnlyUnderReferenceLine
        {
            get { return showOnlyUnderReferenceLine; }
            set
            {
                if (showOnlyUnderReferenceLine == value)
                {
                    return;
                }
                DataEventPublisher.BeforeChange(this, nameof(ShowOnlyUnderReferenceLine));
                showOnlyUnderReferenceLine = value;
                MakeDirty();
                DataEventPublisher.AfterChange(this, nameof(ShowOnlyUnderReferenceLine));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to the settlement is uniform.
        /// </summary>
        /// <value>If <c>true</c>, the settlement value is uniform.</value>
        [UnitAttribute(UnitType.None)]
        [Description("Whether the settlement is uniform, i.e. has a single value")]
        public bool Uniform
        {
            get { return uniform; }
            set
            {
                if (uniform == value)
                {
                    return;
                }
                DataEventPublisher.BeforeChange(this, nameof(Uniform));
                uniform = value;
                MakeDirty();
                DataEventPublisher.AfterChange(this, nameof(Uniform));
            }
        }

        /// <summary>
        /// Gets or sets the value of the uniform settlement.
        /// </summary>
        /// <value>The value of the uniform settlement.</value>
        [UnitAttribute(UnitType.Length, GeometryLengthUnit.m)]
        [Description("The value of the uniform settlement")]
        [Maximum(0.0, true, 1E-06)]
        [Format("F2")]
        public double UniformSettlement
        {
            get { return uniformSettlement; }
            set
            {
                if (uniformSettlement == value)
                {
                    return;
                }
                DataEventPublisher.BeforeChange(this, nameof(UniformSettlement));
                uniformSettlement = value;
                MakeDirty();
                DataEventPublisher.AfterChange(this, nameof(UniformSettlement));
            }
        }

        /// <summary>
        /// Gets or sets the exaggeration.
        /// </summary>
        /// <value>The exaggeration.</value>
        [UnitAttribute(UnitType.None)]
        [Label("Exaggeration Factor")]
        [Description("The drawing multiplication value for the settlement curve")]
        [Format("F2")]
        [Minimum(0.0, true, 1E-06)]
        public double Exaggeration
        {
            get { return exaggeration; }
            set
            {
                if (exaggeration == value)
                {
                    return;
                }
                DataEventPublisher.BeforeChange(this, nameof(Exaggeration));
                exaggeration = value;
                MakeDirty();
                DataEventPublisher.AfterChange(this, nameof(Exaggeration));
            }
        }

        /// <summary>
        /// Gets the <see cref="GeometryPointString"/> representing
        /// the settlement curve represented by this object, or the
        /// previously generated settlement profile in case nothing
        /// has changed since the last such request.
        /// </summary>
        public GeometryPointString AbsolutePoints
        {
            get
            {
                // UpdatePoints checks the flag itself; the check here only skips the call.
                if (dirty)
                {
                    UpdatePoints();
                }
                return absolutePoints;
            }
        }

        /// <summary>
        /// The points in the settlement curve.
        /// </summary>
        public IList<GeometryPoint> RelativePointList
        {
            get { return RelativePoints.Points; }
        }

        /// <summary>
        /// Gets the (absolute) point count in the settlement curve.
        /// </summary>
        public int AbsolutePointCount
        {
            get
            {
                return AbsolutePoints.Points.Count;
            }
        }
        
        /// <summary>
        /// Gets the (relative) point count in the settlement curve.
        /// </summary>
        public int RelativePointCount
        {
            get
            {
                return RelativePoints.Points.Count;
            }
        }

        #endregion Properties

        #region Methods
        
        /// <summary>
        /// Translates this <see cref="SettlementCurve"/> by a given vector.
        /// </summary>
        /// <param name="v">The translate vector.</param>
        public void Translate(Vector3D v)
        {
            Translate(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Translates this <see cref="SettlementCurve"/> by a given (x,y,z) vector.
        /// </summary>
        /// <param name="x">The x part of the translate vector.</param>
        /// <param name="y">The y part of the translate vector.</param>
        /// <param name="z">The z part of the translate vector.</param>
        public void Translate(double x, double y, double z)
        {
            try
            {
                // Events are held back while every point moves, then one list-modified event is
                // sent, so listeners react once rather than three times per point.
                DataEventPublisher.SuspendThenInvokeAndResumeDataPublishing(() =>
                {
                    foreach (var point in RelativePointList)
                    {
                        point.X += x;
                        point.Y += y;
                        point.Z += z;
                    }
                });
            }
            finally //should always be called once
            {
                // In finally so listeners still hear of a partial move if the loop throws.
                DataEventPublisher.DataListModified(RelativePointList);
            }
        }

        [Validate]
        public ValidationResult[] CheckSettlementCurveOnlyNegative()
        {
            // Settlement is expected to be zero or downward, so any relative Z above 0 is an
            // error; exactly 0 passes.
            var settlementNegative = RelativePointList.Any(point => point.Z > 0.0);
            
            return settlementNegative
                       ? new[]
                         {
                             new ValidationResult(
                                 ValidationResultType.Error,
                                 SettlementCurveNegativeMessage,
                                 this, 
                                 RelativePointListProperty,
                                 SettlementCurveRepairer.LowerRelativePositivePointsRepairAction,
                                 SettlementCurveRepairer)
                         }
                       : new ValidationResult[0];
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnAfterChange;
        }

        #endregion

        #region Private methods

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Already dirty means a rebuild is pending, so further changes need no new notice;
            // this also stops the AfterChange raised below from looping back.
            if (sender == null || dirty)
            {
                return;
            }

            // Reacts to changes of the reference line, its point list, the relative profile or any
            // single point in either.
            if (sender == referenceLine || 
                referenceLine?.Points == sender ||
                sender == RelativePointList || 
                sender == RelativePoints || 
                IsReferencePoint(sender) ||
                IsRelativePoint(sender) ||
                RelativePointList.Contains(sender))
            {
                //any change to the geometry, meaning an update to the settlement, should make it dirty.
                MakeDirty();
                
                //then notify about the "change of myself"
                DataEventPublisher.AfterChange(this);
            }
        }

        private bool IsReferencePoint(object o)
        {
            return referenceLine != null && 
                   referenceLine.Points.Any(point => o == point);
        }

        private bool IsRelativePoint(object o)
        {
            return RelativePoints.Points.Any(point => o == point);
        }

        private IList<double> GetAllAbsoluteXCoordinates()
        {
            if (referenceLine == null)
            {
                return new List<double>();
            }

            // Merges both point sets so the absolute curve has a vertex at every bend of either
            // line, sorted by x for the duplicate check in UpdatePoints.
            var xCoordinates = referenceLine.Points.Concat(RelativePoints.Points)
                                            .Select(point => point.X)
                                            .OrderBy(x => x)
                                            .ToList();
            if (showOnlyUnderReferenceLine)
            {
                var minX = referenceLine.GetMinX();
                var maxX = referenceLine.GetMaxX();
                // Clips to the reference line's span and makes sure both its ends are present;
                // e.g. reference 0..10 with relative points at -2 and 5 gives 0, 5, 10 plus the
                // reference vertices.
                xCoordinates = xCoordinates.Where(x => x >= minX && x <= maxX).ToList();
                if (xCoordinates.First() != minX)
                {
                    xCoordinates.Insert(0, minX);
                }
                if (xCoordinates.Last() != maxX)
                {
                    xCoordinates.Add(maxX);
                }
            }

            return xCoordinates;
        }

        /// <summary>
        /// Gets the exaggerated relative z at x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <returns></returns>
        private double GetExaggeratedRelativeZAtX(double x)
        {
            if (!uniform)
            {
                return Exaggeration*RelativePoints.GetZAtX(x);
            }

            // With a uniform settlement the same offset applies at every x inside the relative
            // span, so the shape of the relative points is ignored.
            return Exaggeration * uniformSettlement;
        }
        #endregion

        #region Overridden methods

        public override bool ContainsPoint(Point3D point, double tolerance)
        {
            return absolutePoints.ContainsPoint(point, tolerance) ||
                   RelativePoints.ContainsPoint(point, tolerance);
        }

        public override GeometryBounds GetGeometryBounds()
        {
            return absolutePoints.GetGeometryBounds() + RelativePoints.GetGeometryBounds();
        }
        #endregion

        #region IVisibleEnabled implementation

        public bool IsVisible(string property)
        {
            // The point list is hidden while the settlement is uniform, and the uniform value is
            // disabled while it is not.
            return !(property == RelativePointListProperty && uniform);
        }

        public bool IsEnabled(string property)
        {
            return !(property == UniformSettlementProperty && !uniform);
        }

        #endregion //IVisibleEnabled implementation
    }

    /// <summary>
    /// <c>SettlementCurveRepairer</c> implements a repairer for the 
    /// <see cref="SettlementCurve"/> object that provides a default
    /// repairer for a settlement curve with positive relative points
    /// (in which case these are lowered to zero).
    /// </summary>
    /// <seealso cref="SimpleRepairer{SettlementCurve}" />
    public class SettlementCurveRepairer : SimpleRepairer<SettlementCurve>
    {
        public const string LowerRelativePositivePointsRepairAction = "LowerRelativePositePoints";

        /// <summary>
        /// Initializes a new instance of the <see cref="SettlementCurveRepairer"/> class.
        /// </summary>
        /// <remarks>
        /// The default constructor adds the standard repair scheme, so any class
        /// requesting a values for the default repair scheme should be met.
        /// </remarks>
        public SettlementCurveRepairer()
        {
            AddRepairAction(
                LowerRelativePositivePointsRepairAction,
                LowerRelativePointsRepair,
                LowerRelativePointsDescription);
        }

        /// <summary>
        /// Returns a the description of the repair of type <see cref="LowerRelativePositivePointsRepairAction"/>
        /// for the <see cref="SettlementCurve"/> <c>subject</c> on the <c>property</c>.
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        private static string LowerRelativePointsDescription(SettlementCurve subject, string property)
        {
            return "Lower any positive relative points in the settlement curve to 0";
        }

        /// <summary>
        /// Performs the repair of type <see cref="LowerRelativePositivePointsRepairAction"/>
        /// for the <see cref="SettlementCurve"/> <c>subject</c> on the <c>property</c>.
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <param name="property">The property.</param>
        private static void LowerRelativePointsRepair(SettlementCurve subject, string property)
        {
            foreach (var point in subject.RelativePointList)
            {
                // Only raises nothing: positive Z becomes 0, zero and negative values stay as they
                // are.
                point.Z = Math.Min(point.Z, 0.0);
            }
        }
    }
}
