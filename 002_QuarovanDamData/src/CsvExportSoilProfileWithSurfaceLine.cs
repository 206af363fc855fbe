/*
 * Pairs a one-dimensional soil profile with a surface line in one serializable holder, used for
 * export.
 */
using System;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    [Serializable]
    public class CsvExportSoilProfileWithSurfaceLine
    {
        public SoilProfile1D SoilProfile { get; set; }
        public Geotechnics.SurfaceLines.SurfaceLine2 SurfaceLine { get; set; }
    }
}
