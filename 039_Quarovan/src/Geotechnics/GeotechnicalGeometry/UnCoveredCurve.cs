/*
 * Converts one curve's head and end points into the local coordinates of a GeometryData and stores
 * them as a part whose start has the smaller local X. The constructor builds the list and adds
 * this single part, so a new instance always holds exactly one part.
 */
using System.Collections.Generic;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics.GeotechnicalGeometry
{
    [XmlOldName("Quarovan.Geotechnics.UnCoveredCurve")]
    public class UnCoveredCurve
    {
        private readonly GeometryData geometryData;

        public UnCoveredCurve(GeometryCurve aGeometryCurve, GeometryData aGeometryData)
        {
            AssociatedCurve = aGeometryCurve;
            geometryData = aGeometryData;
            UnCoveredPartList = new List<UnCoveredPart>();
            // AddUnCoveredPart reads both AssociatedCurve and geometryData, so they must be
            // assigned before this call; a null curve, head point or end point throws here.
            AddUnCoveredPart();
        }

        internal List<UnCoveredPart> UnCoveredPartList { get; }

        internal GeometryCurve AssociatedCurve { get; set; }

        private void AddUnCoveredPart()
        {
            var localHeadPoint = new Point2D();
            var localEndPoint = new Point2D();
            var localStartPointForCurve = new Point2D();
            var localEndPointForCurve = new Point2D();
            localHeadPoint = geometryData.GetLocalCoordinate(new Point3D(AssociatedCurve.HeadPoint.X,
                                                                         AssociatedCurve.HeadPoint.Y,
                                                                         AssociatedCurve.HeadPoint.Z));
            localEndPoint = geometryData.GetLocalCoordinate(new Point3D(AssociatedCurve.EndPoint.X, AssociatedCurve.EndPoint.Y,
                                                                        AssociatedCurve.EndPoint.Z));
            // Orders the part by local X. A head at local X 5 and an end at 2 give start 2 and end
            // 5, and equal X values put the end point first.
            if (localHeadPoint.X < localEndPoint.X)
            {
                localStartPointForCurve = localHeadPoint;
                localEndPointForCurve = localEndPoint;
            }
            else
            {
                localEndPointForCurve = localHeadPoint;
                localStartPointForCurve = localEndPoint;
            }

            UnCoveredPartList.Add(new UnCoveredPart(localStartPointForCurve, localEndPointForCurve));
        }
    }
}
