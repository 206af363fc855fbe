/*
 * Holds a pair of 2D points as a start and an end, prints them as "<start , end>", and compares
 * two parts by the values of both points.
 */
using Quarovan.Mathematics;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics.GeotechnicalGeometry
{
    [XmlOldName("Quarovan.Geotechnics.UnCoveredPart")]
    public class UnCoveredPart
    {
        public UnCoveredPart(Point2D aStartPoint, Point2D aEndPoint)
        {
            StartPoint = aStartPoint;
            EndPoint = aEndPoint;
        }

        public Point2D StartPoint { get; set; }

        public Point2D EndPoint { get; set; }

        public override string ToString()
        {
            return "<" + StartPoint + " , " + EndPoint + ">";
        }

        public override bool Equals(object obj)
        {
            var uncoveredPart = obj as UnCoveredPart;
            // A null or non-UnCoveredPart argument gives false. The points are compared in the
            // same order, so a part with its start and end swapped is not equal.
            return uncoveredPart != null && object.Equals(StartPoint, uncoveredPart.StartPoint) &&
                   object.Equals(EndPoint, uncoveredPart.EndPoint);
        }
    }
}
