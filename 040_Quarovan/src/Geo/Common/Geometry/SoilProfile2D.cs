using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// 2D soil profile
    /// </summary>
    [XmlOldName(new []{"Quarovan.Geotechnics.SoilProfile2D"})]
    public class SoilProfile2D : SoilProfile
    {
        #region Fields

        // Keyed by the exact x, so 1D profiles are reused only for bit-identical x values; cleared
        // when the geometry is updated from the surfaces.
        private readonly Dictionary<double, SoilProfile1D> cachedSoilProfiles1D = new Dictionary<double, SoilProfile1D>();
        private readonly List<SoilLayer2D> surfaces = new List<SoilLayer2D>();
        // Remembers the layer found per (x, z), including null for points outside all layers; the
        // cache is cleared when the geometry is updated from the surfaces.
        private readonly MultiDictionary<double, double, SoilLayer2D> surfacesDictionary = new MultiDictionary<double, double, SoilLayer2D>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="SoilProfile2D"/>
        /// </summary>
        public SoilProfile2D() : base()
        {
            
        }

        #endregion

        #region Properties

        #region Xml serializable properties

        /// <summary>
        /// The <see cref="GeometryData"/> of the <see cref="SoilProfile2D"/>. 
        /// This will contain all points, curves, loops and surface.
        /// </summary>
        [XmlOrder(1)]
        public GeometryData Geometry { get; set; } = new GeometryData();

        /// <summary>
        /// All <see cref="SoilLayer2D"/> that are defined in the <see cref="SoilProfile2D"/>
        /// </summary>
        [Validate]
        [XmlOrder(2)]
        public IList<SoilLayer2D> Surfaces
        {
            get { return surfaces; }
        }

        #endregion

        /// <summary>
        /// Creates a <see cref="SoilProfile1D"/> from a <see cref="SoilProfile2D"/>
        /// </summary>
        /// <param name="x">
        /// The horizontal location of the 1D profile on the 2D profile.
        /// </param>
        /// <param name="addVeryThinLayers">If true, will add very thin layers to the profile.</param>
        public SoilProfile1D GetSoilProfile1D(double x, bool addVeryThinLayers = false)
        {
            SoilProfile1D profile1D = GetCachedSoilProfile1D(x);
            if (profile1D != null)
            {
                return profile1D;
            }

            profile1D = new SoilProfile1D
                           {
                               Name = "Generated at x = " + x + " from " + Name
                           };

            double original = double.NaN;
            var layerBuilder = new LayerDetector(Surfaces);

            // x outside the geometry is moved 0.001 inside the nearest edge, so a vertical line
            // still crosses the layers.
            if (x > Geometry.Right)
            {
                x = Geometry.Right - 0.001;
                // original receives the clamped x, so the second cache entry below stores the same
                // key again.
                original = x;
            }

            if (x < Geometry.Left)
            {
                x = Geometry.Left + 0.001;
                original = x;
            }

            layerBuilder.DetermineMaterials(x, addVeryThinLayers);
            if (layerBuilder.LayerList.Count > 0)
            {
                // The profile bottom is the end point of the lowest detected layer, so the 20
                // default does not apply.
                profile1D.BottomLevel = layerBuilder.LayerList.Last().EndPoint.Z;
                for (int i = 0; i < layerBuilder.LayerList.Count; i++)
                {
                    var soillayer =
                        new SoilLayer1D(layerBuilder.LayerList[i].Soil, layerBuilder.LayerList[i].StartPoint.Z)
                            {IsAquifer = layerBuilder.LayerList[i].IsAquifer, NewInStage = layerBuilder.LayerList[i].NewInStage};
                    profile1D.Layers.Add(soillayer);
                }
            }

            // An empty result is cached as well, so a later call at the same x does not rerun
            // detection.
            cachedSoilProfiles1D[x] = profile1D; //always set with new x or with corrected original x!
            if (!double.IsNaN(original))
            {
                cachedSoilProfiles1D[original] = profile1D;
            }

            return profile1D;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the <see cref="SoilLayer2D"/> at the given <see cref="Point2D"/>
        /// </summary>
        /// <param name="point">The point to get the <see cref="SoilLayer2D"/> for</param>
        /// <returns>The <see cref="SoilLayer2D"/></returns>
        public SoilLayer2D GetSoilLayer(Point2D point)
        {
            if (surfacesDictionary.ContainsKey(point.X, point.Z))
            {
                return surfacesDictionary[point.X, point.Z];
            }

            for (int i = 0; i < Surfaces.Count; i++)
            {
                SoilLayer2D layer = Surfaces[i];
                // Surfaces are tried in list order and the first that contains the point wins.
                bool isIn = layer.GeometrySurface.OuterLoop.IsPointInLoopArea(point);
                if (isIn)
                {
                    bool isInInner = true;
                    foreach (GeometryLoop innerloop in layer.GeometrySurface.InnerLoops)
                    {
                        if (innerloop.IsPointInLoopArea(point))
                        {
                            // A point inside a hole belongs not to this layer; the search goes on
                            // with the next surface.
                            isInInner = false;
                        }
                    }
                    if (isInInner)
                    {
                        surfacesDictionary[point.X, point.Z] = layer;
                        return layer;
                    }
                }
            }
            surfacesDictionary[point.X, point.Z] = null;
            return null;
        }

        /// <summary>
        /// Update all geometry elements found in all surfaces of profiles
        /// </summary>
        public void UpdateGeometryFromSurfaces()
        {
            Geometry.Points.Clear();
            Geometry.Curves.Clear();
            Geometry.Loops.Clear();
            Geometry.Surfaces.Clear();
            cachedSoilProfiles1D.Clear();
            surfacesDictionary.Clear();

            // Rebuilds from outer loops only, so inner-loop curves and points are not added to
            // Geometry.
            Geometry.Surfaces.AddRange(Surfaces.Select(p => p.GeometrySurface));

            Geometry.Loops.AddRange(Geometry.Surfaces.Select(p => p.OuterLoop));
            // Distinct drops curves and points shared between neighbouring loops, compared by the
            // equality those types define.
            Geometry.Curves.AddRange(Geometry.Loops.SelectMany(p => p.CurveList).Distinct());
            Geometry.Points.AddRange(Geometry.Curves.SelectMany(p => new[]{p.HeadPoint, p.EndPoint}).Distinct());

            // With no points the bounds keep their previous values.
            if (Geometry.Points.Count > 0)
            {
                Geometry.Left = Geometry.Points.Min(p => p.X);
                Geometry.Right = Geometry.Points.Max(p => p.X);
                Geometry.Bottom = Geometry.Points.Min(p => p.Z);
            }
        }

        /// <summary>
        /// Returns a string that represents the current <see cref="SoilProfile2D"/>.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Private & Protected Methods

        private SoilProfile1D GetCachedSoilProfile1D(double x)
        {
            if (cachedSoilProfiles1D.ContainsKey(x))
            {
                return cachedSoilProfiles1D[x];
            }

            return null;
        }

        #endregion
    }
}
