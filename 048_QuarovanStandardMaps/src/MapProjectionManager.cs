/*
 * Process-wide singleton that records the active map projection and maps each MapProjection value
 * to a DotSpatial ProjectionInfo. The mapping table is built lazily on the first lookup and
 * checked to cover every enum value. The Custom entry holds the last ProjectionInfo supplied
 * through SetActiveMapProjectionAsDotSpatial and is null until then.
 */
using System;
using System.Collections.Generic;
using DotSpatial.Projections;

namespace Quarovan.Standard.Maps
{
    public class MapProjectionManager
    {
        public static MapProjectionManager Instance { get; } = new MapProjectionManager();

        private const MapProjection DefaultMapProjection = MapProjection.DutchRD;
        /// <summary>
        /// Holds the enum's default value until one of the two setters runs.
        /// </summary>
        private MapProjection _activeMapProjection;
        private ProjectionInfo _customMapProjectionInfo;
        private Dictionary<MapProjection, ProjectionInfo> dotSpatialMapping;

        public ProjectionInfo GetActiveMapProjectionAsDotSpatial()
        {
            InitializeMappings();
            // Returns null when the active projection is Custom and no custom ProjectionInfo has
            // been supplied.
            return dotSpatialMapping[_activeMapProjection];
        }

        public void SetActiveMapProjection(MapProjection mapProjection)
        {
            // Only records the choice and does not build or check the table.
            _activeMapProjection = mapProjection;
        }

        public void SetActiveMapProjectionAsDotSpatial(ProjectionInfo mapProjection)
        {
            InitializeMappings();
            _activeMapProjection = MapProjection.Custom;
            _customMapProjectionInfo = mapProjection;
            // Writing into the table makes GetMapProjectionAsDotSpatial(MapProjection.Custom)
            // return the same ProjectionInfo.
            dotSpatialMapping[MapProjection.Custom] = _customMapProjectionInfo;
        }

        public ProjectionInfo GetMapProjectionAsDotSpatial(MapProjection mapProjection)
        {
            InitializeMappings();
            return dotSpatialMapping[mapProjection];
        }

        private void InitializeMappings()
        {
            // The table is built once. After that, the Custom entry changes only through
            // SetActiveMapProjectionAsDotSpatial.
            if (dotSpatialMapping == null)
            {
                dotSpatialMapping = new Dictionary<MapProjection, ProjectionInfo>
                    {
                        {MapProjection.DutchRD, KnownCoordinateSystems.Projected.NationalGrids.DutchRD},
                        {MapProjection.WebMercator, KnownCoordinateSystems.Projected.World.WebMercator},
                        {MapProjection.WGS1984, KnownCoordinateSystems.Geographic.World.WGS1984},
                        {
                            MapProjection.Belge_Lambert_1972, ProjectionInfo.FromEsriString("PROJCS[\"Belge_Lambert_1972\",GEOGCS[\"GCS_Belge_1972\",DATUM[\"D_Belge_1972\",SPHEROID[\"International_1924\",6378388.0,297.0]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Lambert_Conformal_Conic\"],PARAMETER[\"False_Easting\",150000.01256],PARAMETER[\"False_Northing\",5400088.4378],PARAMETER[\"Central_Meridian\",4.367486666666666],PARAMETER[\"Standard_Parallel_1\",49.8333339],PARAMETER[\"Standard_Parallel_2\",51.16666723333333],PARAMETER[\"Latitude_Of_Origin\",90.0],UNIT[\"Meter\",1.0]]")
                        },
                        {MapProjection.Custom, _customMapProjectionInfo}
                    };

                // Validate whether all mappings are available
                foreach (MapProjection mapProjection in Enum.GetValues(typeof(MapProjection)))
                {
                    try
                    {
                        // Any enum value without an entry fails here on first use, so each new
                        // MapProjection member needs a matching table entry.
                        _ = dotSpatialMapping[mapProjection];
                    }
                    catch (KeyNotFoundException ex)
                    {
                        throw new MapProjectionManagerException("Requested map projection '" + mapProjection + "' not found in the dictionary. Please add it. \n\nFull exception message:\n\n" + ex);
                    }
                }
            }
        }
    }
}
