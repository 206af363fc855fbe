/*
 * Plain data holder grouping a boundary's geometry curves with curve indices, a curve count, a
 * soil name and a handled flag.
 */
using System.Collections.Generic;

using Quarovan.Geometry;

namespace Quarovan.Geotechnics.IO.Importers
{
    public class OldBoundary
    {
        public List<GeometryCurve> Curves = new List<GeometryCurve>();
        public List<int> CurveIndices;
        public bool Handled;
        public int NCurves;
        public string SoilName;
    }
}
