using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// A soil profile in 1D (i.e. a vertical cross-section).
    /// </summary>
    [XmlOldName(new[] {"Quarovan.Geotechnics.SoilProfile1D"})]
    public class SoilProfile1D : SoilProfile
    {
        #region Fields

        // When no bottom is set, the profile is assumed to extend 20 below the top of the last
        // layer.
        private const double defaultBottomLayerHeight = 20.0;
        // Layers are expected top-down; adding a layer through this list sets its SoilProfile via
        // AddLayer.
        private readonly DelegatedList<SoilLayer1D> layers = new DelegatedList<SoilLayer1D>();
        private SoilLayer1D bottomAquiferLayer;
        // aquiferlayers, bottomAquiferLayer, reversedLayers and topLevelOfHighestAquifer are
        // recomputed on each request, so later layer changes are reflected in them.
        private List<SoilLayer1D> aquiferlayers;
        private double bottomLevel = double.NaN;
        private double topLevelOfHighestAquifer = double.NaN;
        private List<SoilLayer1D> reversedLayers;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="SoilProfile1D"/>
        /// </summary>
        public SoilProfile1D()
        {
            Name = "DefaultNameSoilProfile1D";
            layers.AddMethod = AddLayer;
        }

        #endregion

        #region Properties

        /// <summary>
        /// All <see cref="SoilLayer1D"/> that are defined in the <see cref="SoilProfile1D"/>
        /// </summary>
        [XmlOldName(new[] {"SoilProfileLayers"})]
        [XmlOrder(1)]
        public IList<SoilLayer1D> Layers
        {
            get { return layers; }
        }

        /// <summary>
        /// Gets the number of <see cref="SoilLayer1D"/>s
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int LayerCount
        {
            get { return layers.Count; }
        }

        /// <summary>
        /// Gets or sets the bottom level of the profile
        /// </summary>
        [Unit(UnitType.Depth)]
        public double BottomLevel
        {
            get
            {
                if (double.IsNaN(bottomLevel) && layers.Count > 0)
                {
                    // Example: last layer top at -8 gives a default bottom of -28; the default is
                    // recomputed on each read until a bottom is set.
                    return Layers.Last().TopLevel - defaultBottomLayerHeight;
                }
                return bottomLevel;
            }
            set
            {
                // A NaN field is always overwritten, otherwise changes of 0.001 or less are
                // ignored.
                if (double.IsNaN(bottomLevel) || Math.Abs(value - bottomLevel) > 0.001)
                {
                    bottomLevel = value;
                }
            }
        }

        /// <summary>
        /// Gets the top level of the profile
        /// </summary>
        [Unit(UnitType.Depth)]
        public double TopLevel
        {
            get
            {
                if (!layers.Any())
                {
                    // An empty profile has no top of its own and reports its bottom level, which
                    // stays NaN until set.
                    return BottomLevel;
                }
                // Relies on the first layer being the highest one.
                return layers.First().TopLevel;
            }
        }

        /// <summary>
        /// Get the top layer that has the aquifer property
        /// </summary>
        [Validate]
        public SoilLayer1D TopAquiferLayer
        {
            get
            {
                // Scans top-down and returns the first aquifer, or null when none is marked.
                SoilLayer1D result = null;
                for (int i = 0; i < layers.Count; i++)
                {
                    SoilLayer1D layer = layers[i];
                    if (layer.IsAquifer)
                    {
                        result = layer;
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the bottom <see cref="SoilLayer1D"/> in an aquifer.
        /// </summary>
        public SoilLayer1D BottomAquiferLayer
        {
            get
            {
                bottomAquiferLayer = null;

                int topAquiferIndex = -1;

                // Sorted bottom-up by top level, so the first aquifer found is the lowest one.
                reversedLayers = Layers.OrderBy(l => l.TopLevel).ToList();

                for (int i = 0; i < reversedLayers.Count; i++)
                {
                    SoilLayer1D layer = reversedLayers[i];
                    if (layer.IsAquifer)
                    {
                        topAquiferIndex = i;
                        bottomAquiferLayer = layer;
                        break;
                    }
                }

                if (topAquiferIndex >= 0)
                {
                    // Climbs up through directly adjacent aquifers and keeps the highest, so a
                    // stack of aquifers at the bottom resolves to its top layer.
                    for (int i = topAquiferIndex + 1; i < reversedLayers.Count; i++)
                    {
                        SoilLayer1D layer = reversedLayers[i];
                        if (!layer.IsAquifer) break;
                        bottomAquiferLayer = layer;
                    }
                }

                return bottomAquiferLayer;
            }
        }

        /// <summary>
        /// Gets the <see cref="SoilLayer1D"/> in between aquifer (non existing aquifer that should be added).
        /// </summary>
        public SoilLayer1D InBetweenAquiferLayer
        {
            get
            {
                SoilLayer1D result = null;

                // Looks for the first place, going down, where a non-aquifer lies directly on an
                // aquifer.
                for (int i = 1; i < layers.Count; i++)
                {
                    SoilLayer1D topLayer = layers[i - 1];
                    SoilLayer1D bottomLayer = layers[i];

                    if (bottomLayer.IsAquifer && !topLayer.IsAquifer)
                    {
                        result = bottomLayer;
                        break;
                    }
                }

                // When that first aquifer is the one already chosen as BottomAquiferLayer, there
                // is no separate in-between aquifer.
                if (result == BottomAquiferLayer)
                {
                    result = null;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the bottom <see cref="SoilLayer1D"/> in between aquifer (non existing aquifer that should be added).
        /// </summary>
        public SoilLayer1D BottomLayerOfInBetweenAquiferCluster
        {
            get
            {
                SoilLayer1D topLayer = null;
                SoilLayer1D bottomLayer = null;
                int topLayerIndex = -1;

                for (int i = 1; i < layers.Count; i++)
                {
                    SoilLayer1D top = layers[i - 1];
                    SoilLayer1D bottom = layers[i];

                    if (bottom.IsAquifer && !top.IsAquifer)
                    {
                        topLayer = bottom;
                        topLayerIndex = i;
                        break;
                    }
                }

                // Same start search as InBetweenAquiferLayer; null when it coincides with the
                // bottom aquifer cluster.
                if (topLayer == BottomAquiferLayer)
                {
                    return null;
                }

                if (topLayerIndex >= 0)
                {
                    // Walks down from the found aquifer through adjacent aquifers and returns the
                    // last one before a non-aquifer.
                    for (int i = topLayerIndex; i < layers.Count; i++)
                    {
                        SoilLayer1D layer = layers[i];
                        if (!layer.IsAquifer) break;
                        bottomLayer = layer;
                    }
                }

                return bottomLayer;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the height of a specified <paramref name="soilLayer"/>.
        /// </summary>
        /// <param name="soilLayer">The <see cref="SoilLayer1D"/>.</param>
        /// <returns>Height of the specified 1D soil layer.</returns>
        public double GetLayerHeight(SoilLayer1D soilLayer)
        {
            // A layer not in the list gives index -1, so layers[0]'s top is used as its bottom.
            int layerIndex = layers.IndexOf(soilLayer);
            SoilLayer1D layerBelow = layerIndex < layers.Count - 1 ? layers[layerIndex + 1] : null;
            double bottomOfLayer = layerBelow != null ? layerBelow.TopLevel : BottomLevel;
            return soilLayer.TopLevel - bottomOfLayer;
        }

        /// <summary>
        /// Gets the <see cref="SoilLayer1D"/> that are defined as aquifer.
        /// </summary>
        /// <returns>An ordered list with <see cref="SoilLayer1D"/> that are defined as aquifer.</returns>
        public IList<SoilLayer1D> GetAquiferLayers()
        {
            // Sorted bottom-up, so the lowest aquifer comes first.
            aquiferlayers = Layers.Where(IsAquiferLayer).OrderBy(l => l.TopLevel).ToList();
            return aquiferlayers;
        }

        /// <summary>
        /// Gets the bottom level of a <see cref="SoilLayer1D"/> within in a <see cref="SoilProfile1D"/>
        /// </summary>
        /// <param name="soilLayer">The <see cref="SoilLayer1D"/> to get the bottom level for.</param>
        /// <returns>The bottom level of the <see cref="SoilLayer1D"/></returns>
        public double GetBottomLevel(SoilLayer1D soilLayer)
        {
            SoilLayer1D layer = GetLayerBelow(soilLayer);
            if (layer == null)
            {
                return BottomLevel;
            }

            return layer.TopLevel;
        }

        /// <summary>
        /// Gets the <see cref="SoilLayer1D"/> below the given layer.
        /// </summary>
        /// <param name="layer">The <see cref="SoilLayer1D"/> to get the layer below for.</param>
        /// <returns>The <see cref="SoilLayer1D"/> below the given <paramref name="layer"/></returns>
        /// <remarks>Will return <c>null</c> if there is no layer below the given layer.</remarks>
        public SoilLayer1D GetLayerBelow(SoilLayer1D layer)
        {
            return GetLayerByInsetOffset(layer, 1);
        }

        /// <summary>
        /// Returns the top level of the highest <see cref="SoilLayer1D"/> that is defined as an aquifer.
        /// </summary>
        /// <returns>The top level of the highest <see cref="SoilLayer1D"/> that is defined as an aquifer.</returns>
        public double GetTopLevelOfHighestAquifer()
        {
            // A non-null in-between aquifer sits above the bottom cluster, so its top is the
            // higher one.
            if (InBetweenAquiferLayer != null)
                topLevelOfHighestAquifer = InBetweenAquiferLayer.TopLevel;
            else if (BottomAquiferLayer != null)
                topLevelOfHighestAquifer = BottomAquiferLayer.TopLevel;
            else
                topLevelOfHighestAquifer = double.NaN;

            return topLevelOfHighestAquifer;
        }

        /// <summary>
        ///  Returns a string that represents the profile name of this <see cref="SoilProfile1D"/>.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region Private & Protected methods

        /// <summary>
        /// Get the layer a given offset in the array from a soil layer
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="offset">Offset relative to the index of the given layer; +1 gives the layer below, -1 the layer above and 0 the layer itself</param>
        /// <returns></returns>
        private SoilLayer1D GetLayerByInsetOffset(SoilLayer1D layer, int offset)
        {
            int layerIndex = GetLayerIndexAt(layer);

            // Layers not in this profile (or null) give null rather than an index error.
            if (layerIndex < 0 || layerIndex >= layers.Count)
            {
                return null;
            }

            int desiredIndex = layerIndex + offset;

            if (desiredIndex < 0 || desiredIndex >= layers.Count)
            {
                return null;
            }

            return layers[desiredIndex];
        }

        private int GetLayerIndexAt(SoilLayer1D layer)
        {
            if (layer == null)
            {
                return -1;
            }

            for (int i = 0; i < layers.Count; i++)
            {
                // Matched by reference, so an equal clone of a layer is not found.
                if (layers[i] == layer)
                {
                    return i;
                }
            }

            return -1;
        }

        private void AddLayer(SoilLayer1D layer)
        {
            layer.SoilProfile = this;
        }

        private static bool IsAquiferLayer(SoilLayer1D layer)
        {
            return layer.IsAquifer;
        }

        #endregion
    }
}
