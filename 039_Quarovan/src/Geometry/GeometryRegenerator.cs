/*
 * Repairs and re-derives a planar geometry held in a shared GeometryData, in which the plane is
 * spanned by the X and Z coordinates. RegenerateGeometry first merges points that share a
 * location, splits curves that cross or overlap, and deletes curves of zero length or with
 * duplicate endpoints. It then walks the curves from end to end, once in each direction, to trace
 * closed loops. Clockwise loops become surfaces, reusing an existing surface where its curves
 * match, and surfaces that lie inside one another are nested as inner loops. Two dictionaries
 * carry state between these steps: GeometryLoopDirections holds one direction per position of each
 * loop's CurveList, and GeometryCurveIsUsedValue records which direction of each curve has already
 * been walked. Both must be filled before the methods that index them run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geometry
{
    /// <summary>
    /// Every operation reads and changes the GeometryData passed to the constructor; the
    /// regenerator itself keeps only bookkeeping: loop directions, walked flags, and work lists of
    /// curves and surfaces.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.GeotechnicalGeometry.GeometryRegenerator")]
    public class GeometryRegenerator
    {
        /// <summary>
        /// The shared model whose points, curves, loops and surfaces are edited in place by every
        /// method below.
        /// </summary>
        private readonly GeometryData geometryData;

        /// <summary>
        /// Pairs a curve with the direction in which it is walked, so that its head and end are
        /// asked for in that direction; DetectSurfaces gathers these as the candidates for the next
        /// step at a vertex.
        /// </summary>
        internal struct DirectionCurve
        {
            internal DirectionCurve(GeometryCurve aCurve, CurveDirection aDirection)
            {
                Curve = aCurve;
                Direction = aDirection;
            }

            internal GeometryCurve Curve { get; }

            internal CurveDirection Direction { get; }

            internal GeometryPoint GetHeadPoint()
            {
                return Curve.GetHeadPoint(Direction);
            }

            internal GeometryPoint GetEndPoint()
            {
                return Curve.GetEndPoint(Direction);
            }
        }

        /// <summary>
        /// This dictionary returns a list of curve directions for each poisition in GeometryLoop.CurveList.
        /// </summary>
        public Dictionary<GeometryLoop, List<CurveDirection>> GeometryLoopDirections { get; } = new Dictionary<GeometryLoop, List<CurveDirection>>();

        /// <summary>
        /// Dirty flags for the curves during detection
        /// </summary>
        public Dictionary<GeometryCurve, bool[]> GeometryCurveIsUsedValue { get;} = new Dictionary<GeometryCurve, bool[]>();
        
        /// <summary>
        /// This list contains all curves which are influenced by the last operation.
        /// </summary>
        private readonly List<GeometryCurve> effectedCurveList = new List<GeometryCurve>();

        /// <summary>
        /// This list contains all curves which are intersected by the last operation.
        /// </summary>
        private readonly List<GeometryCurve> intersectedCurveList = new List<GeometryCurve>();

        /// <summary>
        /// This list contains all surfaces which are detected after the last operation.
        /// </summary>
        private readonly List<GeometrySurface> newlyDetectedSurfaceList = new List<GeometrySurface>();

        /// <summary>
        /// This list is a temporary storage for surfaces which are regenerated.
        /// </summary>
        private readonly List<GeometrySurface> regeneratedSurfaceList = new List<GeometrySurface>();
        
        public GeometryRegenerator( GeometryData aGeometryData )
        {
            geometryData = aGeometryData;
        }

        /// <summary>
        /// Set to true just before the detection loop in RegenerateGeometry and back to false right
        /// after it.
        /// </summary>
        public bool IsRegenerationOn { get; private set; }

        /// <summary>
        /// IndexOf finds the first position of the curve only, so a curve that appears twice in a
        /// loop (once each way) always reports the direction at its first position; Unknown comes
        /// back when the curve is not in the loop or the loop has no direction list.
        /// </summary>
        public CurveDirection GetCurveDirection(GeometryLoop loop, GeometryCurve curve)
        {
            var index = loop.CurveList.IndexOf(curve);
            if (index >= 0 && GeometryLoopDirections.ContainsKey(loop))
            {
                return GeometryLoopDirections[loop][index];
            }
            return CurveDirection.Unknown;
        }

        /// <summary>
        /// The entry is created lazily as a two-slot array indexed by the integer value of
        /// aDirection, so only direction values 0 and 1 fit.
        /// </summary>
        public void SetIsUsed( GeometryCurve aCurve, CurveDirection aDirection, bool aValue )
        {
            if ( !GeometryCurveIsUsedValue.ContainsKey( aCurve ) )
            {
                GeometryCurveIsUsedValue.Add( aCurve, new [] { false, false });
            }

            if ( aValue != GeometryCurveIsUsedValue[ aCurve ][(int)aDirection] )
            {
                GeometryCurveIsUsedValue[ aCurve ][(int)aDirection] = aValue;
            }
        }

        /// <summary>
        /// Gets all new surfaces of the last regeneration.
        /// </summary>
        public void GetNewlyDetectedSurfaces( ref List<GeometrySurface> aNewSurfaceList )
        {
            // Appends to the caller's list without clearing it, so any entries already in the list
            // stay.
            aNewSurfaceList.AddRange( newlyDetectedSurfaceList );
        }

        /// <summary>
        /// Adds a curve from the full list of curves to the effected curves list.
        /// </summary>
        public void AddToEffectedCurveList( GeometryCurve aCurve )
        {
            // Ignores a curve that is already listed; the list is emptied again at the end of each
            // pass in RegenerateGeometry.
            if ( effectedCurveList.Contains( aCurve ) )
            {
                return;
            }

            effectedCurveList.Add( aCurve );
        }
        
        /// <summary>
        /// Yields one vertex per curve, namely the point where that curve starts in loop order:
        /// HeadPoint when Forward, EndPoint otherwise. For example, A(p1→p2) Forward, B(p3→p2)
        /// Reverse, C(p3→p1) Forward gives p1, p2, p3. The loop must already have a direction list,
        /// because the dictionary is indexed without a check.
        /// </summary>
        public List<Point2D> GetLoopLocalPoint2DList( GeometryLoop aGeometryLoop )
        {
            var numCurves = aGeometryLoop.CurveList.Count;
            var point2Ds  = new List<Point2D>();
            // One Point3D is reused as a buffer; each Point2D is built from its X and Z doubles,
            // so later Init calls do not change earlier entries.
            var point3D   = new Point3D();
            // The loop's Points list is filled as a side effect, with the same start points, only
            // when it is empty on entry; a loop that already has points keeps them unchanged.
            var initPointList = aGeometryLoop.Points.Count == 0;
            for ( var i = 0; i < numCurves; i++ )
            {
                var curve = aGeometryLoop.CurveList[ i ];
                if ( GeometryLoopDirections[ aGeometryLoop ][ i ] == CurveDirection.Forward )
                {
                    point3D.Init( curve.HeadPoint.X, curve.HeadPoint.Y, curve.HeadPoint.Z );
                    if (initPointList)
                    {
                        aGeometryLoop.Points.Add(curve.HeadPoint);
                    }
                }
                else
                {
                    point3D.Init( curve.EndPoint.X, curve.EndPoint.Y, curve.EndPoint.Z );
                    if (initPointList)
                    {
                        aGeometryLoop.Points.Add(curve.EndPoint);
                    }
                }
                // The 2D Y coordinate carries Z, which matches the X–Z plane used by the
                // intersection code.
                point2Ds.Add( new Point2D( point3D.X, point3D.Z ) );
            }
            return point2Ds;
        }

        /// <summary>
        /// The caller must pass a GeometrySurface boxed as object. Its outer polygon is tested
        /// against every other surface's outer polygon in both directions, and a loop is nested as
        /// an inner loop of the other surface when it lies inside that surface.
        /// </summary>
        public void CheckAndAddInnerLoops( ref object aNewSurface )
        {
            var newGeometrySurface = (GeometrySurface)aNewSurface;
            var numSurfaces        = geometryData.Surfaces.Count;
            var outerLoopOfMain    = newGeometrySurface.OuterLoop;
            var numCurvesMain      = outerLoopOfMain.CurveList.Count;
            var point2DListMain    = GetLoopLocalPoint2DList( outerLoopOfMain );
            // Inner loops of the surface under test are rebuilt from scratch here, while those of
            // the other surfaces are only added to.
            newGeometrySurface.RemoveAllInnerLoops();
            for ( var i = 0; i < numSurfaces; i++ )
            {
                // Compared by reference, so the surface is never tested against itself.
                if ( newGeometrySurface == geometryData.Surfaces[ i ] )
                {
                    continue;
                }
                var numInners            = 0;
                var numIndersOfMain      = 0;
                var numLinkedInners      = 0;
                var numLinkedIndersOfMain = 0;
                var outerLoopOfCandidate = geometryData.Surfaces[ i ].OuterLoop;
                var point2DListCandidate = GetLoopLocalPoint2DList( outerLoopOfCandidate );
                var numPoints2D          = point2DListCandidate.Count;
                for ( var n = 0; n < numCurvesMain; n++ ) //try to check our current surface points againts the new surface
                {
                    // Counts how many vertices of the main loop fall strictly inside the candidate
                    // and how many fall on its edge.
                    var numPolygon = Routines2D.CheckIfPointIsInPolygon( point2DListCandidate, point2DListMain[ n ].X, point2DListMain[ n ].Y );
                    if ( numPolygon == PointInPolygon.InsidePolygon )
                    {
                        numInners++;
                    }
                    else if ( numPolygon == PointInPolygon.OnPolygonEdge ) //Point is part of the outerloop... list it
                    {
                        numLinkedInners++;
                    }
                }
                for ( var n = 0; n < numPoints2D; n++ ) //check the outer loop of the new surface points against the current candidate
                {
                    var numPolygon = Routines2D.CheckIfPointIsInPolygon( point2DListMain, point2DListCandidate[ n ].X, point2DListCandidate[ n ].Y );
                    if ( numPolygon == PointInPolygon.InsidePolygon )
                    {
                        numIndersOfMain++;
                    }
                    else if ( numPolygon == PointInPolygon.OnPolygonEdge )
                    {
                        numLinkedIndersOfMain++;
                    }
                }
                // Nested when every vertex is inside, or when at least one is inside and all the
                // rest lie on the edge. For example, 4 vertices with 1 inside and 3 on the edge
                // gives 4 == 1 + 3, so the loop is nested; 4 on the edge with 0 inside does not
                // qualify, so two surfaces sharing a whole boundary are not nested.
                if ( numInners == numCurvesMain || ( numInners > 0 && numCurvesMain == numInners + numLinkedInners ) )
                {
                    geometryData.Surfaces[ i ].AddInnerLoop( outerLoopOfMain );
                }
                // The same test with the roles swapped, so the candidate can become an inner loop
                // of the new surface instead.
                if ( numIndersOfMain == numPoints2D || ( numIndersOfMain > 0 && numPoints2D == numIndersOfMain + numLinkedIndersOfMain ) )
                {
                    newGeometrySurface.AddInnerLoop( outerLoopOfCandidate );
                }
            }
        }

        /// <summary>
        /// Shortens the curve to end at the given point and returns a new curve running from that
        /// point to the old end; for example, A (0,0)-(10,0) split at (4,0) becomes A (0,0)-(4,0)
        /// plus a new (4,0)-(10,0).
        /// </summary>
        public GeometryCurve SplitCurve(GeometryCurve curve, GeometryPoint aPointOnCurve) 
        {
            // A point at either end leaves nothing to split, and null is returned.
            if(aPointOnCurve.LocationEquals(curve.HeadPoint) || aPointOnCurve.LocationEquals(curve.EndPoint))
            {
                return null;
            }
            var secondCurve = geometryData.CreateCurve(null, aPointOnCurve, curve.EndPoint);
            // The old curve takes the new curve's head object, so both halves share one
            // GeometryPoint at the split and the later checks by reference see them as connected.
            curve.EndPoint = secondCurve.HeadPoint;

            // The new half inherits the surfaces assigned to the old curve, and both halves are
            // listed as intersected.
            secondCurve.AssignSurfacesFromCurve(curve);
            CheckAndAddToIntersectedCurveList( curve );
            CheckAndAddToIntersectedCurveList( secondCurve );

            // Added only if CreateCurve did not already register the curve, so Curves gets no
            // duplicate entry.
            if (!geometryData.Curves.Contains(secondCurve))
            {
                geometryData.Curves.Add(secondCurve);
            }

            return secondCurve;
        }

        //coincidentCurves only contains curves where aPoint is positioned on
        public void SplitCurvesAtCoincidentPoint(GeometryPoint aPoint, List<GeometryCurve> aCoincidentCurves)
        {
            // Each curve is split at the same point object; curves for which the point is already
            // an end are left alone because SplitCurve returns null for them.
            for (int i = 0, numCurves = aCoincidentCurves.Count; i < numCurves; i++)
            {
                var curve = aCoincidentCurves[i];
                SplitCurve(curve, aPoint);
            }
        }

        /// <summary>
        /// Directions must exist before any sides are assigned, because
        /// AssignSurfaceAtLeftOrRightToCurves indexes GeometryLoopDirections for each surface's
        /// outer loop.
        /// </summary>
        public void SetupCurveSurfaceAssociations()
        {
            SetUpGeometryLoopDirections();
            // Only loops with at least one curve get an entry, so a non-zero count means at least
            // one non-empty loop was found.
            if ( GeometryLoopDirections.Count > 0 )
            {
                SetupCurveSurfaceAssociation();
            }
        }
        
        /// <summary>
        /// Runs at most two detection passes. On the first pass DetectSurfaces returns -1 when a
        /// loop trace revisits a curve in a direction it has already used without closing at its
        /// start; a second pass then runs in which such a trace is simply stopped.
        /// </summary>
        public void RegenerateGeometry()
        {
            // Can be turned off in order to perform a batch edit. After that, re-enable, and run regeneration manually.
            if (!geometryData.IsAutomaticRegeneration)
            {
                return;
            }
            
            // Curves must share point objects before directions are derived, since
            // SetUpGeometryLoopDirections compares points by reference.
            FilterOutDoublePoints();
            SetupCurveSurfaceAssociations();
            
            var firstIteration = true;
            IsRegenerationOn = true;

            while (true)
            {
                // Clear all cached geometry data:
                intersectedCurveList.Clear();
                // Merges points and splits crossing or overlapping curves before any loop is
                // traced.
                RegenerateAllCurvesIntersection();

                regeneratedSurfaceList.Clear();
                newlyDetectedSurfaceList.Clear();
                // Loops are deleted and rebuilt on each pass, so their direction lists are dropped
                // with them.
                GeometryLoopDirections.Clear();

                int numCurves = geometryData.Curves.Count;
                // Every existing surface is parked in regeneratedSurfaceList; CreateSurfaces takes
                // back those it can match to a new loop and deletes the rest.
                geometryData.DeleteAllLoops();
                for (int i = 0, numSurfaces = geometryData.Surfaces.Count; i < numSurfaces; i++)
                {
                    regeneratedSurfaceList.Add(geometryData.Surfaces[i]);
                }

                // GetIsUsed indexes the dictionary without a check, so every curve needs both
                // flags reset before DetectSurfaces runs.
                for (int i = 0; i < numCurves; i++)
                {
                    SetIsUsed(geometryData.Curves[i], CurveDirection.Forward, false);
                    SetIsUsed(geometryData.Curves[i], CurveDirection.Reverse, false);
                }

                // Returns -1 only on a first-pass trace failure; an exception inside detection
                // yields 0, which does not trigger the second pass.
                int surfaceCount = DetectSurfaces(firstIteration);

                // The work lists are emptied for the next call, while newlyDetectedSurfaceList is
                // kept for GetNewlyDetectedSurfaces until the next pass or
                // ClearNewlyDetectedSurfaces.
                effectedCurveList.Clear();
                intersectedCurveList.Clear();
                regeneratedSurfaceList.Clear();
            
                // If the detection succeeded, we are done.
                if (surfaceCount >= 0 || !firstIteration)
                    break;

                // The second pass tolerates traces that cannot close and stops them instead of
                // failing.
                firstIteration = false;
            }
            IsRegenerationOn = false;
        }
        
        /// <summary>
        ///Clear the list of surfaces that were detected during the last GeometryDataEditor run.
        /// </summary>
        public void ClearNewlyDetectedSurfaces()
        {
            // Does not touch the surfaces themselves, only the list that GetNewlyDetectedSurfaces
            // reports.
            newlyDetectedSurfaceList.Clear();
        }

        #region Methods for manipulating GeometryLoop objects

        /// <summary>
        /// Adds a curve to the given geometry loop.
        /// </summary>
        public bool AddCurve( GeometryCurve aCurve, CurveDirection aDirection, GeometryLoop aEditedLoop )
        {
            // The same curve in the same direction is rejected, while the same curve in the
            // opposite direction is allowed, which is how a dangling curve is walked out and back.
            // FindCurveIndex reads the loop's direction list whenever the curve is already in
            // CurveList, so a loop that has curves needs a direction entry.
            if ( FindCurveIndex( aEditedLoop, aCurve, aDirection ) > -1 )
            {
                return false;
            }
            // Change notifications bracket the edit so that listeners see CurveList and its
            // directions change together.
            DataEventPublisher.BeforeChange( this, "CurveList", "CurveDirectionList" );
            aEditedLoop.CurveList.Add( aCurve );
            // Creating the direction list on first use keeps position i of the directions aligned
            // with CurveList[i].
            if ( !GeometryLoopDirections.ContainsKey( aEditedLoop ) )
            {
                GeometryLoopDirections.Add( aEditedLoop, new List<CurveDirection>() );
            }
            GeometryLoopDirections[ aEditedLoop ].Add( aDirection );
            DataEventPublisher.AfterChange( this, "CurveList", "CurveDirectionList" );
            return true;
        }

        /// <summary>
        /// Inserts a curve at the specified position in the given geomtry loop.
        /// </summary>
        public bool InsertCurveAt( int aIndex, GeometryCurve aCurve, CurveDirection aDirection, GeometryLoop aEditedLoop )
        {
            // Only indices 0 to Count-1 are accepted: for Count 3, positions 0, 1 and 2 pass and 3
            // fails, so appending needs AddCurve and an empty loop rejects every insert.
            if ( aIndex < 0 || aIndex > aEditedLoop.CurveList.Count - 1 )
            {
                return false;
            }
            if ( FindCurveIndex( aEditedLoop, aCurve, aDirection ) > -1 )
            {
                return false;
            }
            DataEventPublisher.BeforeChange( this, "CurveList", "CurveDirectionList" );
            aEditedLoop.CurveList.Insert( aIndex, aCurve );
            if ( !GeometryLoopDirections.ContainsKey( aEditedLoop ) )
            {
                GeometryLoopDirections.Add( aEditedLoop, new List<CurveDirection>() );
            }
            GeometryLoopDirections[ aEditedLoop ].Insert( aIndex, aDirection );
            DataEventPublisher.AfterChange( this, "CurveList", "CurveDirectionList" );
            return true;
        }

        /// <summary>
        /// Removes a curve with the given index and curve object form the given GeometryLoop.
        /// </summary>
        public bool RemoveCurveAt( int aIndex, GeometryCurve aCurve, GeometryLoop aEditedLoop )
        {
            // Returns false when the index is past the end or the curve at that position is a
            // different object.
            if ( aIndex > aEditedLoop.CurveList.Count - 1 )
            {
                return false;
            }
            if ( aCurve != aEditedLoop.CurveList[ aIndex ] )
            {
                return false;
            }
            DataEventPublisher.BeforeChange( this, "CurveList", "CurveDirectionList" );
            aEditedLoop.CurveList.RemoveAt( aIndex );
            // The whole direction list of the loop is dropped, not just one entry; until it is
            // rebuilt, GetCurveDirection returns Unknown for the loop and methods that index its
            // directions throw KeyNotFoundException.
            if ( GeometryLoopDirections.ContainsKey( aEditedLoop ) )
            {
                GeometryLoopDirections.Remove( aEditedLoop );
            }
            DataEventPublisher.AfterChange( this, "CurveList", "CurveDirectionList" );
            return true;
        }

        /// <summary>
        /// Change the given curve at the specified index in the given GeometryLoop.
        /// </summary>
        public void SetCurve( int aIndex, GeometryCurve aCurve, CurveDirection aDirection, GeometryLoop aGeometryLoop )
        {
            // Out-of-range indices are ignored silently.
            if ( aIndex < 0 || aIndex >= aGeometryLoop.CurveList.Count )
            {
                return;
            }
            DataEventPublisher.BeforeChange( this, "CurveList", "CurveDirectionList" );
            aGeometryLoop.CurveList[ aIndex ] = aCurve;
            if ( !GeometryLoopDirections.ContainsKey( aGeometryLoop ) )
            {
                GeometryLoopDirections.Add( aGeometryLoop, new List<CurveDirection>() );
            }
            // The direction list must already hold an entry at aIndex; a freshly created empty
            // list has none.
            GeometryLoopDirections[ aGeometryLoop ][ aIndex ] = aDirection;
            DataEventPublisher.AfterChange( this, "CurveList", "CurveDirectionList" );
        }
        #endregion

        public GeometrySurface CreateSurface( GeometryLoop aLoop )
        {
            // Only a closed loop that encloses area becomes a surface, registered through
            // geometryData.Create; otherwise null is returned.
            if ( aLoop.IsLoop() && aLoop.HasArea() )
            {
                var newSurface = new GeometrySurface();
                newSurface.SetOuterLoop( aLoop );
                geometryData.Create(newSurface);
                return newSurface;
            }
            return null;
        }

        public void GetLoopBoundingRectangle( GeometryLoop aGeometryLoop, out double aLeft, out double aRight, out double aTop, out double aBottom )
        {
            // The sentinels stay in place for an empty loop, leaving Left greater than Right.
            aLeft   = double.MaxValue;
            aRight  = double.MinValue;
            aTop    = double.MaxValue;
            aBottom = double.MinValue;
            for ( int i = 0, numCurves = aGeometryLoop.CurveList.Count; i < numCurves; i++ )
            {
                GeometryPoint geometryPoint;
                // As in GetLoopLocalPoint2DList, the start point of each curve in loop order is
                // used, but here X and Y are read rather than X and Z. Top takes the smallest Y
                // and Bottom the largest; for start points (1,5), (4,2) and (3,9) this gives Left
                // 1, Right 4, Top 2, Bottom 9.
                if ( GeometryLoopDirections[ aGeometryLoop ][ i ] == CurveDirection.Forward )
                {
                    geometryPoint = aGeometryLoop.CurveList[ i ].HeadPoint;
                }
                else
                {
                    geometryPoint = aGeometryLoop.CurveList[ i ].EndPoint;
                }
                if ( geometryPoint.X < aLeft )
                {
                    aLeft = geometryPoint.X;
                }
                if ( geometryPoint.X > aRight )
                {
                    aRight = geometryPoint.X;
                }
                if ( geometryPoint.Y < aTop )
                {
                    aTop = geometryPoint.Y;
                }
                if ( geometryPoint.Y > aBottom )
                {
                    aBottom = geometryPoint.Y;
                }
            }
        }

        /// <summary>
        /// Returns the index of the given curve in the given geometry loop. If the curve is not found -1 will be returned.
        /// </summary>
        public int FindCurveIndex( GeometryLoop aGeometryLoop, GeometryCurve aCurve, CurveDirection aDirection )
        {
            // The Contains test returns -1 early without touching the direction dictionary when
            // the curve is absent.
            if ( !aGeometryLoop.CurveList.Contains( aCurve ) )
            {
                return -1;
            }
            for ( int i = 0, numCurves = aGeometryLoop.CurveList.Count; i < numCurves; i++ )
            {
                // Both the curve and its direction must match; a curve present only in Reverse
                // gives -1 when asked for Forward.
                if ( aGeometryLoop.CurveList[ i ] == aCurve && GeometryLoopDirections[ aGeometryLoop ][ i ] == aDirection )
                {
                    return i;
                }
            }
            return -1;
        }

        public bool CheckAndOrderClockwise( GeometryLoop aGeometryLoop )
        {
            int numCurves  = aGeometryLoop.CurveList.Count;
            bool clockWise = true;
            try
            {
                // When the orientation cannot be determined because of these two exceptions, the
                // loop is treated as clockwise and left unchanged.
                clockWise = aGeometryLoop.IsClockWise();
            }
            catch (GeometryLoop.NotEnoughUniquePointsException)
            {
                // Do nothing
            }
            catch (InvalidOperationException)
            {
                // Do nothing
            }

            // Returns true only when the loop was turned around.
            if ( !clockWise )
            {
                DataEventPublisher.BeforeChange( this, "CurveList", "CurveDirectionList" );

                // Reversing the order and then flipping every direction walks the same path the
                // other way. For example, [A Forward, B Reverse] becomes [B Reverse, A Forward]
                // and then [B Forward, A Reverse].
                aGeometryLoop .CurveList.Reverse();
                GeometryLoopDirections[ aGeometryLoop ]  .Reverse();
                
                for ( int i = 0; i < numCurves; i++ )
                {
                    if ( GeometryLoopDirections[ aGeometryLoop ][ i ] == CurveDirection.Forward )
                    {
                        GeometryLoopDirections[ aGeometryLoop ][ i ] = CurveDirection.Reverse;
                    }
                    else
                    {
                        GeometryLoopDirections[ aGeometryLoop ][ i ] = CurveDirection.Forward;
                    }
                }
                DataEventPublisher.AfterChange( this, "CurveList", "CurveDirectionList" );
                return true;
            }
            return false;
        }

        private bool GetIsUsed( GeometryCurve aCurve, CurveDirection aDirection )
        {
            // Throws KeyNotFoundException for a curve that was never given flags, so flags must be
            // set first.
            return GeometryCurveIsUsedValue[ aCurve ][(int)aDirection];
        }

        private bool CheckAndAddToIntersectedCurveList( GeometryCurve aCurve )
        {
            // Returns false when the curve was already listed; the return value is not used within
            // this class.
            if ( intersectedCurveList.Contains( aCurve ) )
            {
                return false;
            }

            intersectedCurveList.Add( aCurve );
            return true;
        }

        private void RegenerateAllCurvesIntersection()
        {
            try
            {
                intersectedCurveList.Clear();

                // Coincident new points are merged first, so the endpoint comparisons below
                // already see shared point objects.
                MergePoints();
                var curveAdded = false;
                var curvAddedTemp = true;
                // Repeats while the previous sweep split any curve, because the new pieces can
                // cross or overlap again.
                while ( curvAddedTemp )
                {
                    curvAddedTemp = false;
                    // Only curves flagged as newly affected are tested, each against all curves;
                    // the shared list is copied and cleared so that whatever is added to it during
                    // this sweep is picked up by the next one.
                    var newlyEffectedCurvesTemp = new List<GeometryCurve>( geometryData.NewlyEffectedCurves ); //copy the current list
                    geometryData.NewlyEffectedCurves.Clear();
                    foreach ( var curve1 in newlyEffectedCurvesTemp )
                    {
                        // A snapshot is iterated because SplitCurve appends to geometryData.Curves
                        // during the sweep.
                        foreach ( var curve2 in geometryData.Curves.ToArray() )
                        {
                            // Curves are compared as straight segments between their endpoints,
                            // projected onto X–Z.
                            var c1h = curve1.HeadPoint.GetPointXz();
                            var c1e = curve1.EndPoint.GetPointXz();
                            var c2h = curve2.HeadPoint.GetPointXz();
                            var c2e = curve2.EndPoint.GetPointXz();
                            Point2D pnt;
                            //check intersection between line1(c1h-c1e) and line2(c2h-c2e)
                            if ( curve1 != curve2
                                && !RegenerateParallelCurves( curve2, curve1, ref curveAdded )
                                && Routines2D.DetermineIf2DLinesIntersectStrickly( c1h, c1e, c2h, c2e, out pnt, 0.001 ) == LineIntersection.Intersects )
                            {
                                if ( !Routines2D.DetermineIfPointsCoincide( c1h, pnt, 0.001 )
                                    && !Routines2D.DetermineIfPointsCoincide( c1e, pnt, 0.001 ) )
                                {
                                    // The 2D intersection is turned back into 3D with Y set to 0
                                    // and the 2D Y used as Z.
                                    var middle = geometryData.CreatePoint( new Point3D( pnt.X, 0, pnt.Y ), true, false );
                                    // A curve is split only when the crossing is not within 0.001
                                    // of its own ends. For example, (0,0)-(10,0) against
                                    // (5,-5)-(5,5) crosses at (5,0) and splits both curves, each
                                    // at its own new point.
                                    this.SplitCurve( curve1, middle );
                                    curvAddedTemp = true; //to enable break point
                                }
                                if ( !Routines2D.DetermineIfPointsCoincide( c2h, pnt, 0.001 )
                                    && !Routines2D.DetermineIfPointsCoincide( c2e, pnt, 0.001 ) )
                                {
                                    var middle = geometryData.CreatePoint( new Point3D( pnt.X, 0, pnt.Y ), true, false );
                                    this.SplitCurve( curve2, middle );
                                    curvAddedTemp = true; //to enable break point
                                }
                            }
                        }
                    }
                    // Merges the separate points created at the same crossing, which SplitCurve
                    // made for each curve.
                    FilterOutDoublePoints();
                }
                // Any exception in the try block ends it silently through the empty catch, keeping
                // whatever splits were already made.
                geometryData.NewlyEffectedCurves.Clear();

                MergePoints();
                // Splits and merges can leave curves with equal endpoints, so duplicates are
                // removed last.
                DeleteDuplicateCurves();
            }
            catch
            {
            }
        }

        private void DeleteDuplicateCurves()
        {
            // First deletes curves whose head and end are the same point object, meaning zero
            // length.
            var curvesForDeleting = geometryData.Curves.Where(curve => curve.HeadPoint == curve.EndPoint).ToList();
            foreach (var curve in curvesForDeleting)
            {
                geometryData.DeleteCurve(curve, true);
            }
            curvesForDeleting.Clear();

            //find duplicate curve
            for (var i = 0; i < geometryData.Curves.Count; i++)
            {
                var curve1 = geometryData.Curves[i];
                for (var j = i + 1; j < geometryData.Curves.Count; j++)
                {
                    var curve2 = geometryData.Curves[j];
                    // Endpoints are compared by reference in either orientation, and the later
                    // curve of each pair is deleted, so (p,q) and (q,p) count as duplicates.
                    if (curve1.HeadPoint == curve2.HeadPoint && curve1.EndPoint == curve2.EndPoint)
                    {
                        curvesForDeleting.Add(curve2);
                    }
                    else if (curve1.HeadPoint == curve2.EndPoint && curve1.EndPoint == curve2.HeadPoint)
                    {
                        curvesForDeleting.Add(curve2);
                    }
                }
            }

            foreach (var curve in curvesForDeleting)
            {
                geometryData.DeleteCurve(curve, true);
            }

        }

        private bool RegenerateParallelCurves( GeometryCurve line1, GeometryCurve line2, ref bool isCurveInserted ) 
        {
            // Decides how line1 (p0–p1) and line2 (pa–pb) touch or overlap, and trims or splits
            // them so that collinear pieces no longer overlap. True means the pair was handled,
            // and the caller then skips its crossing test.
            var p0 = line1.HeadPoint.GetPointXz();
            var p1 = line1.EndPoint.GetPointXz();
            var pa = line2.HeadPoint.GetPointXz();
            var pb = line2.EndPoint.GetPointXz();

            // clean-up lines with minor error. The small one will be eliminated.
            var contains0a = Routines2D.DoesPointExistInLine(p0, p1, pa, 0.001);
            // Flags use the names as they stand: contains0a and contains0b say whether pa and pb
            // lie on line1, while containsab and containsa1 say whether p0 and p1 lie on line2,
            // each within 0.001.
            var contains0b = Routines2D.DoesPointExistInLine(p0, p1, pb, 0.001);
            var containsab = Routines2D.DoesPointExistInLine(pa, pb, p0, 0.001);
            var containsa1 = Routines2D.DoesPointExistInLine(pa, pb, p1, 0.001);
            double length1, length2;

            // Each value is the change in X per change in Y, set to double.MaxValue for a line
            // with no Y change, so equal values mean parallel lines.
            if ( ComputeDoubles.IsNearEqual( p0.Y, p1.Y ) )
            {
                length1 = double.MaxValue;
            }
            else
            {
                length1 = ( p0.X - p1.X )/( p0.Y - p1.Y );
            }
            if ( ComputeDoubles.IsNearEqual( pa.Y, pb.Y ) )
            {
                length2 = double.MaxValue;
            }
            else
            {
                length2 = ( pa.X - pb.X )/( pa.Y - pb.Y );
            }

            // When the lines are not parallel within 5e-12 but both ends of one lie within
            // tolerance of the other, only the end nearer to the other line keeps its flag.
            if ( Math.Abs( Math.Abs( length1 ) - Math.Abs( length2 ) ) > 5e-12 ) //test ratio of difference to see what is the longer line in the x range.
            {
                if ( containsab && containsa1 )
                {
                    var distance1 = Routines2D.CalculateDistanceToLine( p0.X, p0.Y, pa.X, pa.Y, pb.X, pb.Y );
                    var distance2 = Routines2D.CalculateDistanceToLine( p1.X, p1.Y, pa.X, pa.Y, pb.X, pb.Y );
                    if ( distance1 > distance2 )
                    {
                        containsab = false;
                    }
                    else
                    {
                        containsa1 = false;
                    }
                }
                // The same pruning as above, applied with the roles of the two lines swapped.
                if (contains0a && contains0b )
                {
                    var distance1 = Routines2D.CalculateDistanceToLine( pa.X, pa.Y, p0.X, p0.Y, p1.X, p1.Y );
                    var distance2 = Routines2D.CalculateDistanceToLine( pb.X, pb.Y, p0.X, p0.Y, p1.X, p1.Y );
                    if ( distance1 > distance2 )
                    {
                        contains0a = false;
                    }
                    else
                    {
                        contains0b = false;
                    }
                }
            }

            //check endpoint-endpoint matching.
            var match0a = Routines2D.DetermineIfPointsCoincide( p0, pa, 0.001 );
            // Names as they stand: match0a compares p0 with pa, match0b p0 with pb, match1b p1
            // with pa, and match1a p1 with pb.
            var match0b = Routines2D.DetermineIfPointsCoincide( p0, pb, 0.001 );
            var match1b = Routines2D.DetermineIfPointsCoincide( p1, pa, 0.001 );
            var match1a = Routines2D.DetermineIfPointsCoincide( p1, pb, 0.001 );
            if ( Math.Abs( Math.Abs( length1 ) - Math.Abs( length2 ) ) > 5e-12 ) //test ratio of difference to see what is the longer line in the x range.
            {
                // When a non-parallel short line has both ends near the same end of the other
                // line, only the closer match is kept.
                if ( match0a && match1b )
                {
                    var distance1 = Routines2D.Compute2DDistance( p0.X, p0.Y, pa.X, pa.Y );
                    var distance2 = Routines2D.Compute2DDistance( p1.X, p1.Y, pa.X, pa.Y );
                    if ( distance1 > distance2 )
                    {
                        match0a = false;
                    }
                    else
                    {
                        match1b = false;
                    }
                }
                if ( match0b && match1a )
                {
                    var distance1 = Routines2D.Compute2DDistance( p0.X, p0.Y, pb.X, pb.Y );
                    var distance2 = Routines2D.Compute2DDistance( p1.X, p1.Y, pb.X, pb.Y );
                    if ( distance1 > distance2 )
                    {
                        match0b = false;
                    }
                    else
                    {
                        match1a = false;
                    }
                }
            }

            // The cases below run only when the segments overlap along a stretch: one line holds
            // both ends of the other, or each holds at least one end of the other.
            if ( ( containsab && containsa1 ) || ( contains0a && contains0b ) 
                || ( contains0a || contains0b ) && ( containsab || containsa1 ) )
            {
                // pa lies inside line1, with no end matching pa. Example: line1 (0,0)-(10,0) and
                // line2 (6,0)-(15,0) split line1 at (6,0), then line2's head moves to (10,0),
                // leaving (0,0)-(6,0), (6,0)-(10,0) and (10,0)-(15,0).
                if ( contains0a && !contains0b && !match0a && !match1b )
                {
                    var newLine = SplitCurve(line1, line2.HeadPoint);
                    // If p1 lies on line2, the overlap is the new piece, so line2 is moved to
                    // start at its end; otherwise the overlap runs from p0, and line2 starts at
                    // p0.
                    line2.HeadPoint = containsa1 ? newLine.EndPoint : line1.HeadPoint;
                    CheckAndAddToIntersectedCurveList( line2 );

                    isCurveInserted = true;
                    return true;
                }
                if ( contains0b && !contains0a && !match0b && !match1a )
                {
                    var newLine = SplitCurve(line1, line2.EndPoint);
                    line2.EndPoint = containsa1 ? newLine.EndPoint : line1.HeadPoint;
                    CheckAndAddToIntersectedCurveList( line2 );

                    isCurveInserted = true;
                    return true;
                }
                // line2 lies wholly inside line1. Example: line1 (0,0)-(10,0) and line2
                // (3,0)-(7,0) split at (3,0), the piece nearer p0, and the new piece's head moves
                // to (7,0), giving (0,0)-(3,0), line2, and (7,0)-(10,0).
                if (contains0a && contains0b && !match0a && !match1b && !match1a && !match0b)
                {
                    var distance1 = Routines2D.Compute2DDistance( p0.X, p0.Y, pa.X, pa.Y );
                    var distance2 = Routines2D.Compute2DDistance( p0.X, p0.Y, pb.X, pb.Y );
                    GeometryCurve newLine;
                    if (distance1 < distance2)
                    {
                        newLine = SplitCurve(line1, line2.HeadPoint); 
                        newLine.HeadPoint = line2.EndPoint;
                    }
                    else
                    {
                        newLine = SplitCurve(line1, line2.EndPoint);
                        newLine.HeadPoint = line2.HeadPoint;
                    }
                    CheckAndAddToIntersectedCurveList( line2 );

                    isCurveInserted = true;
                    return true;
                }
                // The mirror case, in which line1 lies wholly inside line2 and line2 is the one
                // split.
                if (containsab && containsa1 && !match0b && !match1a && !match0a && !match1b)
                {
                    var distance1 = Routines2D.Compute2DDistance( pa.X, pa.Y, p0.X, p0.Y );
                    var distance2 = Routines2D.Compute2DDistance( pa.X, pa.Y, p1.X, p1.Y );
                    GeometryCurve newLine;
                    if (distance1 < distance2)
                    {
                        newLine = SplitCurve(line2, line1.HeadPoint); 
                        newLine.HeadPoint = line1.EndPoint;
                    }
                    else
                    {
                        newLine = SplitCurve(line2, line1.EndPoint);
                        newLine.HeadPoint = line1.HeadPoint;
                    }
                    CheckAndAddToIntersectedCurveList( line1 );

                    isCurveInserted = true;
                    return true;
                }
                // Both ends of line2 lie on line1 and one of them shares an end with it, so line1
                // is cut back to the uncovered stretch. Example: line1 (0,0)-(10,0) and line2
                // (0,0)-(4,0) give match0a, and line1 becomes (4,0)-(10,0).
                if ( contains0a && contains0b && !( match1b & match0b ) && !( match1a & match0a ) )
                {
                    if ( match0a )
                    {
                        line1.HeadPoint = line2.EndPoint;
                    }
                    else if ( match1b )
                    {
                        line1.EndPoint = line2.EndPoint;
                    }
                    else if ( match1a )
                    {
                        line1.EndPoint = line2.HeadPoint;
                    }
                    else
                    {
                        line1.HeadPoint = line2.HeadPoint;
                    }
                    CheckAndAddToIntersectedCurveList( line1 );
                    CheckAndAddToIntersectedCurveList( line2 );
                    return true;
                }
                // The mirror trim, in which line2 is cut back to the stretch that line1 does not
                // cover.
                if ( containsab && containsa1 && !( match1b & match0b ) && !( match1a & match0a ) )
                {
                    if ( match0a )
                    {
                        line2.HeadPoint = line1.EndPoint;
                    }
                    else if ( match0b )
                    {
                        line2.EndPoint = line1.EndPoint;
                    }
                    else if ( match1a )
                    {
                        line2.EndPoint = line1.HeadPoint;
                    }
                    else
                    {
                        line2.HeadPoint = line1.HeadPoint;
                    }
                    CheckAndAddToIntersectedCurveList( line1 );
                    CheckAndAddToIntersectedCurveList( line2 );
                    return true;
                }
            }

            // Lines with the same endpoints in either orientation are marked as handled without
            // changes, which keeps them out of the crossing test.
            if ( match0a & match1a || match1b & match0b )
            {
                CheckAndAddToIntersectedCurveList( line1 );
                CheckAndAddToIntersectedCurveList( line2 );
                return true;
            }
            return false;
        }

        /// <summary>
        /// Merges two points if they are coindicent.
        /// </summary>
        private void MergePoints()
        {
            // Coincident points found here are folded into one by moving every curve end off the
            // merged point and then deleting it.
            try
            {
                int numPoints = geometryData.Points.Count;
                var connectedCurveList = new List<GeometryCurve>();
                var connectedAtHeadCurveList = new List<GeometryCurve>();
                // Indices are computed once, up front; the range check below skips any that no
                // longer fall inside Points.
                var indexList = geometryData.NewlyEffectedPoints.Select(newPoint => geometryData.Points.IndexOf(newPoint)).ToList();
                indexList.Reverse();
                foreach (var iPoint in indexList)
                {
                    if (iPoint < 0 || iPoint >= geometryData.Points.Count)
                        continue;

                    // Points are compared in local coordinates within 0.001, against every other
                    // point, scanning from the end of the list.
                    var geometryPoint1 = geometryData.GetLocalCoordinate( new Point3D( geometryData.Points[ iPoint ].X, geometryData.Points[ iPoint ].Y, geometryData.Points[ iPoint ].Z ) );
                    for ( int j = numPoints - 1; j >= 0; j-- )
                    {
                        if ( j == iPoint )
                        {
                            continue;
                        }
                        var geometryPoint2 = geometryData.GetLocalCoordinate( new Point3D( geometryData.Points[ j ].X, geometryData.Points[ j ].Y, geometryData.Points[ j ].Z ) );
                        if ( Routines2D.DetermineIfPointsCoincide( geometryPoint1, geometryPoint2, 0.001 ) )
                        {
                            connectedCurveList     .Clear();
                            connectedAtHeadCurveList      .Clear();
                            var pointForRemoving = geometryData.Points[ iPoint ];
                            // Argument order as it stands: connectedCurveList receives the curves
                            // whose HeadPoint is the point, and connectedAtHeadCurveList those
                            // whose EndPoint is the point, so each end is reassigned to the
                            // matching slot below.
                            GetConnectedCurves( pointForRemoving, ref connectedCurveList, ref connectedAtHeadCurveList );
                            SetPointInCurves( connectedCurveList, geometryData.Points[ j ], true );
                            SetPointInCurves( connectedAtHeadCurveList, geometryData.Points[ j ], false );

                            numPoints--;
                            // Only the first coinciding partner is used, and the inner scan stops
                            // after the deletion.
                            geometryData.DeletePoint(geometryData.Points[iPoint]);
                            break;
                        }
                    }
                }
            }
            catch(Exception exception)
            {
                LogManager.Add(new LogMessage(LogMessageType.FatalError, this, $"{nameof(MergePoints)}: {exception.Message}"));
            }
            // The newly-affected flags are cleared even after a logged exception, so a failed
            // merge is not retried automatically.
            geometryData.NewlyEffectedPoints.Clear();
        }

        /// <summary>
        /// Sets the same point object as the head or the end of every listed curve.
        /// </summary>
        private void SetPointInCurves(List<GeometryCurve> aCurveList, GeometryPoint aPoint, bool aHead)
        {
            int numCurves = aCurveList.Count;
            if ( numCurves < 1 )
            {
                return;
            }
            for ( int i = 0; i < numCurves; i++ )
            {
                if ( aHead )
                {
                    aCurveList[ i ].HeadPoint = aPoint;
                }
                else
                {
                    aCurveList[ i ].EndPoint = aPoint;
                }
            }

        }

        /// <summary>
        /// Looks for connected curves on a point. The resultlists will be filled with the connected curves.
        /// </summary>
        private void GetConnectedCurves( GeometryPoint aPoint, ref List<GeometryCurve> aConnectedAtHeadCurveList, ref List<GeometryCurve> aConnectedAtEndCurveList )
        {
            // Both lists are cleared first; a curve with both ends on the point lands in both
            // lists.
            aConnectedAtHeadCurveList.Clear();
            aConnectedAtEndCurveList.Clear();
            for ( int i = 0, numCurves = geometryData.Curves.Count; i < numCurves; i++ )
            {
                GeometryCurve geometryCurve = geometryData.Curves[ i ];
                if ( geometryCurve.HeadPoint == aPoint )
                {
                    aConnectedAtHeadCurveList.Add( geometryCurve );
                }
                if ( geometryCurve.EndPoint == aPoint )
                {
                    aConnectedAtEndCurveList.Add( geometryCurve );
                }
            }
        }

        private void FilterOutDoublePoints()
        {
            var replacedPoints = new Dictionary<GeometryPoint, GeometryPoint>();

            // Every curve endpoint is made a member of Points first, so the duplicate scan below
            // also sees points that are referenced only by curves.
            foreach (var curve in geometryData.Curves)
            {
                if (!geometryData.Points.Contains(curve.HeadPoint))
                    geometryData.Points.Add(curve.HeadPoint);
                if (!geometryData.Points.Contains(curve.EndPoint))
                    geometryData.Points.Add(curve.EndPoint);
            }

            for ( var iPoint1 = 0; iPoint1 < geometryData.Points.Count; iPoint1++ )
            {
                // Each point maps to the lowest-indexed earlier point at the same location; with
                // a, b and c all equal, both b and c map to a.
                for ( var iPoint2 = 0; iPoint2 < iPoint1; iPoint2++ )
                {
                    if ( iPoint1 != iPoint2
                        && geometryData.Points[ iPoint1 ].LocationEquals( geometryData.Points[ iPoint2 ] ) )
                    {
                        replacedPoints[ geometryData.Points[ iPoint1 ] ] = geometryData.Points[ iPoint2 ];
                        break;
                    }
                }
            }
            // Curve ends are repointed to the kept point, so from here on equal locations share
            // one object.
            foreach ( var geometryPoint in replacedPoints.Keys )
            {
                foreach ( var curve in geometryData.Curves )
                {
                    if ( curve.HeadPoint == geometryPoint )
                    {
                        curve.HeadPoint = replacedPoints[ geometryPoint ];
                    }
                    if ( curve.EndPoint == geometryPoint )
                    {
                        curve.EndPoint = replacedPoints[ geometryPoint ];
                    }
                }
            }

            // A snapshot is iterated because curves are removed from the list during the loop.
            foreach ( var geometryCurve in geometryData.Curves.ToArray() )
            {
                // Verwijder curves waarvan het startpunt languit gaat naar het eindpunt (start punt == eindpunt).
                if ( geometryCurve.HeadPoint == geometryCurve.EndPoint )
                {
                    geometryData.Curves.Remove( geometryCurve );
                    // A removed curve is also dropped from the newly-affected list and from every
                    // outer and inner loop of every surface.
                    if ( geometryData.NewlyEffectedCurves.Contains( geometryCurve ) )
                    {
                        geometryData.NewlyEffectedCurves.Remove( geometryCurve );
                    }
                    foreach ( var geometrySurface in geometryData.Surfaces )
                    {
                        geometrySurface.OuterLoop.CurveList.Remove( geometryCurve );
                        foreach ( var geometryLoop in geometrySurface.InnerLoops )
                        {
                            geometryLoop.CurveList.Remove( geometryCurve );
                        }
                    }
                }
            }

            // Removing curves can leave an outer loop without area, and such surfaces are removed
            // as well.
            foreach ( var geometrySurface in geometryData.Surfaces.ToArray() )
            {
                //also delete surfaces without area
                if ( !geometrySurface.OuterLoop.HasArea() )
                {
                    geometryData.Surfaces.Remove( geometrySurface );
                }
            }
            // The replaced points leave Points, and a newly-affected flag moves to the kept point
            // so MergePoints still examines that location.
            foreach ( var geometryPoint in replacedPoints.Keys )
            {
                geometryData.Points.Remove( geometryPoint );
                if ( geometryData.NewlyEffectedPoints.Contains( geometryPoint ) )
                {
                    geometryData.NewlyEffectedPoints.Remove( geometryPoint );
                    if ( !geometryData.NewlyEffectedPoints.Contains( replacedPoints[ geometryPoint ] ) )
                    {
                        geometryData.NewlyEffectedPoints.Add( replacedPoints[ geometryPoint ] );
                    }
                }
            }
        }

        /// <summary>
        /// Detects surfaces from the innerloops and outerloops in the given list. Returns the number of detected surfaces, or -1 when the detection failed.
        /// </summary>
        private int DetectSurfaces(bool aFirstRegeneration)
        {
            // Traces candidate loops and hands them to CreateSurfaces. Every curve direction
            // starts at most one trace, and a direction already walked by an earlier trace is
            // skipped, so each direction ends up in at most one loop.
            try
            {
                var numCurves = geometryData.Curves.Count;
                var listTempForLoops = new List<GeometryLoop>();
                var curvesListForTemp = new List<DirectionCurve>();

                // The trick is to run the inner iteration once for two different settings for CurveDirection :
                // 'Forward' and 'Reverse', so that together they run over all possibilities.

                for (var i = 0; i < numCurves * 2; i++)
                {
                    // In each iteration, point is made to the 'next' start curve

                    var curveIndex = i / 2;

                    // Index i runs over twice the curve count: i / 2 selects the curve and i % 2
                    // selects Forward or Reverse. For 3 curves, i = 0..5 gives (0,F), (0,R),
                    // (1,F), (1,R), (2,F), (2,R).
                    GeometryCurve workingCurve = geometryData.Curves[curveIndex];
                    if (workingCurve == null)
                    {
                        continue;
                    }

                    CurveDirection workingDirection;
                    if ((i % 2) == 0)
                    {
                        if (GetIsUsed(workingCurve, CurveDirection.Forward))
                            continue;
                        workingDirection = CurveDirection.Forward;
                    }
                    else
                    {
                        if (GetIsUsed(workingCurve, CurveDirection.Reverse)) 
                            continue;
                        workingDirection = CurveDirection.Reverse;
                    }

                    // Each trace gets a fresh loop, even if it later proves not to close;
                    // CreateSurfaces filters such loops.
                    var loop = new GeometryLoop();
                    listTempForLoops.Add(loop);

                    // The starting curve and direction are remembered so the trace can tell when
                    // it has come full circle.
                    var startcurve = geometryData.Curves[curveIndex];
                    var startDirection = workingDirection;

                    while (true)
                    {
                        //a vertex with two concerned curves is found. Consider which of the two curves to follow, so avoid this curve directly. 
                        // The question is: follow the curve at the left or the right side

                        SetIsUsed(workingCurve, workingDirection, true);
                        // AddCurve fails when this curve direction is already in the loop but is
                        // not the start, meaning the trace entered a cycle that bypasses its
                        // start.
                        if (!AddCurve(workingCurve, workingDirection, loop))
                        {
                            // On the second pass the loop is kept as it stands; on the first pass
                            // the whole detection reports -1.
                            if (!aFirstRegeneration)
                                break;

                            return -1;
                        }

                        // The walk continues from the end of the current curve in its walking
                        // direction.
                        var connectingPoint = workingCurve.GetEndPoint(workingDirection);

                        curvesListForTemp.Clear();

                        double noUnusedCurveCoinides = 365.0;
                        int angleTempIndex = 0;

                        // Candidates are the other curves that touch the vertex by reference, each
                        // oriented away from it: Forward when it starts there, Reverse when it
                        // ends there.
                        for (var j = 0; j < numCurves; j++)
                        {
                            GeometryCurve tempCurve = geometryData.Curves[j];
                            if (tempCurve == workingCurve) continue;

                            if (tempCurve.HeadPoint == connectingPoint)
                            {
                                curvesListForTemp.Add(new DirectionCurve(tempCurve, CurveDirection.Forward));
                            }
                            else if (tempCurve.EndPoint == connectingPoint)
                            {
                                curvesListForTemp.Add(new DirectionCurve(tempCurve, CurveDirection.Reverse));
                            }
                        }

                  
                        // A dead end makes the walk turn back along the same curve, unless that
                        // direction is already used; a dangling curve is therefore walked out and
                        // back, which CheckIfLoopEnclosesOpenPolyline later recognises.
                        if (curvesListForTemp.Count == 0)
                        {
                            CurveDirection testDirection = workingDirection == CurveDirection.Forward
                                ? CurveDirection.Reverse
                                : CurveDirection.Forward;

                            if (GetIsUsed(workingCurve, testDirection))
                                break;

                            workingDirection = testDirection;
                            continue;
                        }

                        // With a single candidate, index 0 is followed without any angle test.
                        if (curvesListForTemp.Count > 1)
                        {
                            angleTempIndex = -1;
                            Point3D point1 = workingCurve.GetEndPoint(workingDirection).GetPoint3D();
                            Point3D point2 = workingCurve.GetHeadPoint(workingDirection).GetPoint3D();
                            for (var j = 0; j < curvesListForTemp.Count; j++)
                            {
                                Point3D point3 = new Point3D();
                                Point3D point4 = new Point3D();
                                point3.Init(curvesListForTemp[j].GetHeadPoint().GetPoint3D());
                                point4.Init(curvesListForTemp[j].GetEndPoint().GetPoint3D());

                                // Among several candidates, the one with the smallest FindAngle
                                // result against the current curve is followed; 365.0 is the
                                // starting bound that the first qualifying angle replaces.
                                double tempAngle = Routines3D.FindAngle(point1, point2, point3, point4);
                                if (tempAngle < noUnusedCurveCoinides)
                                {
                                    noUnusedCurveCoinides = tempAngle;
                                    angleTempIndex = j;
                                }
                            }
                        }

                        // The trace ends when the next step would repeat the starting curve in the
                        // starting direction.
                        DirectionCurve directionCurveObj = curvesListForTemp[angleTempIndex];

                        // if a loop is detected, stop following curves. 

                        if (directionCurveObj.Curve == startcurve && directionCurveObj.Direction == startDirection)
                            break;

                        workingCurve = directionCurveObj.Curve;
                        workingDirection = directionCurveObj.Direction;

                    }
                }
                // The loops are turned into surfaces only once all traces have finished.
                return CreateSurfaces(listTempForLoops);
            }
            catch
            {
                // Any exception during tracing or surface creation yields 0, which
                // RegenerateGeometry treats as success.
                return 0;
            }
        }

        /// <summary>
        /// Connects the loops in the given list as outer and inner loops. Returns the number of detected surface objects.
        /// </summary>
        private int CreateSurfaces(List<GeometryLoop> aNewLoopList)
        {
            // Keeps only closed, clockwise loops that enclose something and matches each one to an
            // existing surface where possible. Surfaces left unmatched are deleted, curve sides
            // are reassigned, inner loops are rebuilt, and the number of kept or created surfaces
            // is returned.
            var changedObjects = new List<IGeometryObject>();
            int numLoops = aNewLoopList.Count;
            int numCurves;
            GeometrySurface surface;
            var modifiedSurfaces = new List<GeometrySurface>();

            for (var i = 0; i < numLoops; i++)
            {
                GeometryLoop loop = aNewLoopList[i];
                numCurves = loop.CurveList.Count;
                // A loop needs at least two curves, and two curves that are one object walked out
                // and back enclose nothing.
                if (numCurves < 2)
                {
                    continue;
                }
                if (numCurves == 2 && loop.CurveList[0] == loop.CurveList[1])
                {
                    continue;
                }
                // Counter-clockwise traces are dropped, so each region is kept once in clockwise
                // form; an exception from IsClockWise here reaches DetectSurfaces' catch.
                if (!loop.IsLoop() || !loop.IsClockWise() || CheckIfLoopEnclosesOpenPolyline(loop))
                {
                    continue;
                }
                // Uses the surface that current curve-side assignments most often place on this
                // loop's inner side.
                surface = GetReassignmentSurfaceFromCurves(loop);
                if (surface != null)
                {
                    // A surface still parked from before regeneration is reused with the new outer
                    // loop, so its identity survives; removing it from the list keeps it from
                    // being deleted below or reused for a second loop.
                    if (regeneratedSurfaceList.Contains(surface))
                    {
                        surface.SetOuterLoop(loop);
                        regeneratedSurfaceList.Remove(surface);
                    }
                    else
                    {
                        // If the matched surface was already reused, a fresh surface is created,
                        // and it is not reported as newly detected.
                        surface = CreateSurface(loop);
                    }
                }
                else
                {
                    surface = CreateSurface(loop);
                    // Only surfaces with no match are reported as newly detected and trigger the
                    // change notification below.
                    newlyDetectedSurfaceList.Add( surface );
                    changedObjects.Add( surface );
                }
                modifiedSurfaces.Add(surface);
                // Sides are assigned right away, so loops handled later in this pass can match
                // against this surface.
                AssignSurfaceAtLeftOrRightToCurves(surface);
            }

            //clean up all surfaces without outerloop
            for (int i = regeneratedSurfaceList.Count - 1; i >= 0; i--)
            {
                var tempSurface = regeneratedSurfaceList[i];
                var toListenerObjectsList = new List<IGeometryObject> { tempSurface };
                //inform listeners -> delete gui points object
                if (geometryData.GeometryBuilderListenersList.ContainsKey(GeometryType.Stability))
                {
                    // Listeners of the Stability geometry type are told before the unmatched
                    // surface is deleted.
                    geometryData.GeometryBuilderListenersList[GeometryType.Stability].DeleteGeometryListenerObjects(toListenerObjectsList);
                }

                geometryData.DeleteSurface(regeneratedSurfaceList[i], false);
            }

            // reset all surfaces:
            numCurves = geometryData.Curves.Count;
            // All curve sides are cleared, so sides left from deleted surfaces or earlier passes
            // do not remain.
            for (var i = 0; i < numCurves; i++)
            {
                geometryData.Curves[i].SurfaceAtRight = null;
                geometryData.Curves[i].SurfaceAtLeft = null;
            }

            int count = modifiedSurfaces.Count;
            for (int index = 0; index < count; index++)
            {
                surface = modifiedSurfaces[index];
                // Sides are reassigned from the kept surfaces only, and then inner loops are
                // computed for each of them against all surfaces.
                AssignSurfaceAtLeftOrRightToCurves(surface);
                object aFeature = surface;
                CheckAndAddInnerLoops(ref aFeature);
                surface = (GeometrySurface)aFeature;
            }

            // DataListModified is raised only when new surfaces were detected.
            if ( changedObjects.Count > 0 )
            {
                var surfaceList = new List<GeometrySurface>();
                GetNewlyDetectedSurfaces( ref surfaceList );
                if ( surfaceList.Count > 0 )
                {
                    DataEventPublisher.DataListModified( geometryData.Surfaces, surfaceList.ToArray() );
                }
            }

            // The count covers reused, recreated and new surfaces alike.
            return count;
        }

        private bool CheckIfLoopEnclosesOpenPolyline(GeometryLoop aLoop)
        {
            // Returns true when the loop encloses nothing: it has fewer than 3 curves, or every
            // curve also appears in the opposite direction. For example, A F, B F, B R, A R is a
            // polyline walked out and back, while a triangle A, B, C returns false at its first
            // curve.
            int numCurves = aLoop.CurveList.Count;
            if (numCurves < 3)
            {
                return true;
            }

            for (var i = 0; i < numCurves; i++)
            {
                GeometryCurve currentCurve = aLoop.CurveList[i];
                CurveDirection currentDirection = GeometryLoopDirections[aLoop][i];

                // Now try to find another curve with the same geometry but opposite
                // direction.
                bool foundOpposite = false;
                for (var j = 0; j < numCurves; j++)
                {
                    if (i != j
                        && aLoop.CurveList[j] == currentCurve
                        && GeometryLoopDirections[aLoop][j] != currentDirection)
                    {
                        foundOpposite = true;
                        break;
                    }
                }

                // If the opposite isn't there either, then we are done.
                if (!foundOpposite)
                {
                    // One curve walked in only one direction is enough to show the loop bounds
                    // real area.
                    return false;
                }
            }

            return true; // Loop has no problems with internal open polyline.
        }

        /// <summary>
        /// Searches for other previously created loops which can be reassigned by the given loop.
        /// </summary>
        private GeometrySurface GetReassignmentSurfaceFromCurves(GeometryLoop aLoop)
        {
            // The candidate reference is not reset between curves, so a curve with no surface on
            // the relevant side is counted against the last surface found.
            GeometrySurface nearestSurfaceReference = null;
            GeometrySurface nearestSurface = null;
            int nearestNumberOfCoincident = 0;
            int numCurves = aLoop.CurveList.Count;

            if ( !GeometryLoopDirections.ContainsKey( aLoop ) )
            {
                return null;
            }
            for ( int i = 0; i < numCurves; i++ )
            {
                GeometryCurve geometryCurve = aLoop.CurveList[ i ];
                // A Forward curve is checked on its right side and a Reverse curve on its left,
                // matching how AssignSurfaceAtLeftOrRightToCurves stores clockwise surfaces.
                if ( GeometryLoopDirections[ aLoop ][ i ] == CurveDirection.Forward )
                {
                    if ( geometryCurve.SurfaceAtRight != null )
                    {
                        nearestSurfaceReference = geometryCurve.SurfaceAtRight;
                    }
                }
                else
                {
                    if ( geometryCurve.SurfaceAtLeft != null )
                    {
                        nearestSurfaceReference = geometryCurve.SurfaceAtLeft;
                    }
                }

                if ( nearestSurfaceReference == null )
                {
                    continue;
                }
                int numberOfCoincident = 0;
                // Counts the loop's curves that have this surface on the relevant side; for
                // example, 3 of 4 curves with S1 beat 1 curve with S2.
                for ( int j = 0; j < numCurves; j++ )
                {
                    GeometryCurve otherCurve = aLoop.CurveList[ j ];
                    if ( GeometryLoopDirections[ aLoop ][ j ] == CurveDirection.Forward )
                    {
                        if ( otherCurve.SurfaceAtRight == nearestSurfaceReference )
                        {
                            numberOfCoincident++;
                        }
                    }
                    else
                    {
                        if ( otherCurve.SurfaceAtLeft == nearestSurfaceReference )
                        {
                            numberOfCoincident++;
                        }
                    }
                }
                // Only a strictly higher count replaces the current best, so in a tie the surface
                // found first wins.
                if ( numberOfCoincident > nearestNumberOfCoincident )
                {
                    nearestNumberOfCoincident = numberOfCoincident;
                    nearestSurface = nearestSurfaceReference;
                }
            }
            return nearestSurface;
        }

        private void AssignSurfaceAtLeftOrRightToCurves(GeometrySurface surface)
        {
            var numCurves = surface.OuterLoop.CurveList.Count;
            var isClockWiseOrder = true;

            try
            {
                // If the orientation cannot be determined, the loop is treated as clockwise.
                isClockWiseOrder = surface.OuterLoop.IsClockWise();
            }
            catch (GeometryLoop.NotEnoughUniquePointsException)
            {
                // Do nothing
            }
            catch (InvalidOperationException)
            {
                // Do nothing
            }
            
            // For a clockwise loop, Forward curves get the surface on their right and Reverse
            // curves on their left; a counter-clockwise loop swaps both sides.
            for (var i = 0; i < numCurves; i++)
            {
                if (isClockWiseOrder)
                {
                    if (GeometryLoopDirections[surface.OuterLoop][i] == CurveDirection.Forward)
                    {
                        surface.OuterLoop.CurveList[i].SurfaceAtRight = surface;
                    }
                    else
                    {
                        surface.OuterLoop.CurveList[i].SurfaceAtLeft = surface;
                    }
                }
                else
                {
                    if (GeometryLoopDirections[surface.OuterLoop][i] == CurveDirection.Forward)
                    {
                        surface.OuterLoop.CurveList[i].SurfaceAtLeft = surface;
                    }
                    else
                    {
                        surface.OuterLoop.CurveList[i].SurfaceAtRight = surface;
                    }
                }
            }
        }

        private void SetupCurveSurfaceAssociation()
        {
            // All sides are cleared and then set from each surface's outer loop only; every outer
            // loop needs a direction entry, or the indexing throws.
            int numCurves = geometryData.Curves.Count;
            for ( int i = 0; i < numCurves; i++ )
            {
                geometryData.Curves[ i ].SurfaceAtLeft = null;
                geometryData.Curves[ i ].SurfaceAtRight = null;
            }
            int numSurfaces = geometryData.Surfaces.Count;
            for ( int i = 0; i < numSurfaces; i++ )
            {
                AssignSurfaceAtLeftOrRightToCurves(geometryData.Surfaces[ i ]);
            }
        }

        private void SetUpGeometryLoopDirections()
        {
            // Directions are rebuilt from scratch; the ContainsKey test skips a loop object that
            // appears twice in Loops.
            GeometryLoopDirections.Clear();
            foreach ( var geometryLoop in geometryData.Loops )
            {
                if ( !GeometryLoopDirections.ContainsKey( geometryLoop ) )
                {
                    SetUpGeometryLoopDirections( geometryLoop );
                }
            }
        }

        private void SetUpGeometryLoopDirections( GeometryLoop aLoop )
        {
            // Empty loops get no entry; a loop with exactly one curve fails at CurveList[1], so a
            // non-empty loop needs at least two curves.
            if ( aLoop.CurveList.Count > 0 )
            {
                GeometryLoopDirections.Add( aLoop, new List<CurveDirection>() );
                GeometryPoint firstPoint;
                // The first curve is Forward when its EndPoint touches the second curve. After
                // that, each curve is Forward when its head is the running point and Reverse
                // otherwise. For example, A(p1→p2), B(p3→p2), C(p3→p1) gives Forward, Reverse,
                // Forward.
                if ( aLoop.CurveList[ 0 ].EndPoint == aLoop.CurveList[ 1 ].HeadPoint || aLoop.CurveList[ 0 ].EndPoint == aLoop.CurveList[ 1 ].EndPoint )
                {
                    GeometryLoopDirections[ aLoop ].Add( CurveDirection.Forward );
                    firstPoint = aLoop.CurveList[ 0 ].EndPoint;
                }
                else
                {
                    GeometryLoopDirections[ aLoop ].Add( CurveDirection.Reverse );
                    firstPoint = aLoop.CurveList[ 0 ].HeadPoint;
                }
                for ( int i = 1; i < aLoop.CurveList.Count; i++ )
                {
                    if ( firstPoint == aLoop.CurveList[ i ].HeadPoint )
                    {
                        GeometryLoopDirections[ aLoop ].Add( CurveDirection.Forward );
                        firstPoint = aLoop.CurveList[ i ].EndPoint;
                    }
                    else
                    {
                        GeometryLoopDirections[ aLoop ].Add( CurveDirection.Reverse );
                        firstPoint = aLoop.CurveList[ i ].HeadPoint;
                    }
                }

            }
        }

        private void ForceTotalRebuild()
        {
            // Make a copy:
            var newlyEffectedPoints = new List<GeometryPoint>();
            // The current flags are kept aside so they can be merged back after every point has
            // been flagged.
            newlyEffectedPoints.AddRange(geometryData.NewlyEffectedPoints);
            geometryData.NewlyEffectedPoints.Clear();

            // Flagging every point and curve means the next intersection pass tests all curves
            // against all curves, and MergePoints checks every point.
            foreach (var point in geometryData.Points)
            {
                geometryData.NewlyEffectedPoints.Add(point);
            }

            // A kept point is added back only when no flagged point shares its location, which
            // covers points no longer in Points.
            foreach (var point1 in newlyEffectedPoints)
            {
                var localExist = false;
                foreach (var point2 in geometryData.NewlyEffectedPoints)
                {
                    localExist = point2.LocationEquals(point1);
                    if (localExist)
                    {
                        break;
                    }
                }
                if (!localExist)
                {
                    geometryData.NewlyEffectedPoints.Add(point1);
                }
            }

            newlyEffectedPoints.Clear();

            var newlyEffectedCurves = new List<GeometryCurve>();
            newlyEffectedCurves.AddRange(geometryData.NewlyEffectedCurves);
            geometryData.NewlyEffectedCurves.Clear();

            foreach (var curve in geometryData.Curves)
            {
                geometryData.NewlyEffectedCurves.Add(curve);
            }

            // The same merge for curves, using LocationEquals on curves.
            foreach (var curve1 in newlyEffectedCurves)
            {
                var localExist = false;
                foreach (var curve2 in geometryData.NewlyEffectedCurves)
                {
                    localExist = curve2.LocationEquals(curve1);
                    if (localExist)
                    {
                        break;
                    }
                }
                if (!localExist)
                {
                    geometryData.NewlyEffectedCurves.Add(curve1);
                }
            }

            newlyEffectedCurves.Clear();
        }
    } // class
} // namespace
