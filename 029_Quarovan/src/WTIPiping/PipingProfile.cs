/*
 * Describes a soil profile as a list of layers, each known only by its top level, plus a
 * BottomLevel that closes off the lowest layer. The list is expected to run from top to bottom, so
 * each layer's height comes from the next layer's top, or from BottomLevel for the last one.
 * Validate checks that this order and depth hold, throwing PipingProfileException with a
 * translated message on the first rule broken. The aquifer lookups sort a copy of the list by
 * TopLevel, so they do not depend on that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Language;

namespace Quarovan.WTIPiping
{
    public class PipingProfile
    {
        /// <summary>
        /// Index 0 is meant to be the highest layer; TopLevel, GetLayerHeight and Validate all rely
        /// on this order.
        /// </summary>
        private List<PipingLayer> layers = new List<PipingLayer>();

        #region public properties

        public string Name { get; set; }

        public List<PipingLayer> Layers
        {
            get { return layers; }
            // Stores the caller's list itself, so later changes to that list show up in this
            // profile.
            set { layers = value; }
        }

        #endregion

        /// <summary>
        /// Copies BottomLevel and appends a new PipingLayer, filled by its own Assign, for each
        /// source layer; layers already in this profile stay in place.
        /// </summary>
        public void Assign(PipingProfile profile)
        {
            BottomLevel = profile.BottomLevel;

            foreach (PipingLayer layer in profile.Layers)
            {
                var layerCopy = new PipingLayer();
                Layers.Add(layerCopy);
                layerCopy.Assign(layer);
            }
        }

        #region public derived properties

        public virtual double TopLevel
        {
            get
            {
                // With no layers the profile has no thickness, so the top falls back to
                // BottomLevel.
                if (!layers.Any())
                {
                    return BottomLevel;
                }

                return layers.First().TopLevel;
            }
        }

        public double BottomLevel { get; set; }

        public PipingLayer TopAquiferLayer
        {
            get
            {
                // Sorts highest first and returns the highest aquifer layer, or null when no layer
                // is an aquifer.
                var verticalOrderedLayers = Layers.OrderByDescending(l => l.TopLevel).ToList();
                var layerFound = verticalOrderedLayers.FirstOrDefault(layer => layer.IsAquifer);
                return layerFound;
            }
        }

        public PipingLayer BottomAquiferLayer
        {
            get
            {
                // Sorts lowest first, finds the lowest aquifer, then walks upward through the
                // aquifers stacked directly on it and returns the highest of that run; for
                // example, with tops -8 clay, -5 sand and -2 sand (both sand layers aquifers), it
                // returns the -2 layer.
                IList<PipingLayer> verticalOrderedLayers = Layers.OrderBy(l => l.TopLevel).ToList();

                PipingLayer bottomAquifer = null;
                int bottomAquiferIndex = -1;
                for (int i = 0; i < verticalOrderedLayers.Count; i++)
                {
                    PipingLayer layer = verticalOrderedLayers[i];

                    if (layer.IsAquifer)
                    {
                        bottomAquiferIndex = i;
                        bottomAquifer = layer;
                        break;
                    }
                }

                if (bottomAquiferIndex >= 0)
                {
                    for (var i = bottomAquiferIndex + 1; i < verticalOrderedLayers.Count; i++)
                    {
                        var layer = verticalOrderedLayers[i];

                        if (!layer.IsAquifer)
                        {
                            // The first non-aquifer ends the run, so aquifers higher up are not
                            // part of this result.
                            break;
                        }

                        bottomAquifer = layer;
                    }
                }

                return bottomAquifer;
            }
        }

        #endregion

        public double GetLayerHeight(PipingLayer soilLayer)
        {
            // A layer that is not in the list gives index -1, which the list indexer rejects with
            // ArgumentOutOfRangeException.
            return GetLayerHeight(layers.IndexOf(soilLayer));
        }

        public void Validate()
        {
            // The empty check comes first because the later checks read the last layer by index.
            if (layers.Count == 0)
            {
                var format = TranslateHelper.Translate(this, "ProfileHasNoLayers");
                throw new PipingProfileException(format);
            }

            if (!AreLayersOrderedTopToBottom())
            {
                var format = TranslateHelper.Translate(this, "LayersNotOrderedFromTopToBottom");
                throw new PipingProfileException(format);
            }

            if (!IsBottomLevelDeepEnough())
            {
                var format = TranslateHelper.Translate(this, "BottomLevelNotDeepEnough");
                double topLevel = layers[layers.Count - 1].TopLevel;
                // The message gets the bottom level, the 0.001 minimum gap and the top of the last
                // layer.
                var message = string.Format(format, BottomLevel, 0.001, topLevel);
                throw new PipingProfileException(message);
            }
        }

        #region private methods

        private double GetLayerHeight(int layerIndex)
        {
            PipingLayer layer = Layers[layerIndex];
            PipingLayer nextLayer = layerIndex < layers.Count - 1
                                              ? layers[layerIndex + 1]
                                              : null;
            // For tops 0 and -2 with BottomLevel -5, the first layer is 0 - (-2) = 2 high and the
            // last is -2 - (-5) = 3 high.
            double bottomLevel = nextLayer != null
                                     ? nextLayer.TopLevel
                                     : BottomLevel;

            return layer.TopLevel - bottomLevel;
        }

        private bool IsBottomLevelDeepEnough()
        {
            // The last layer must be at least 0.001 thick, so BottomLevel must lie that far below
            // its top.
            return layers[layers.Count - 1].TopLevel - BottomLevel >= 0.001;
        }

        private bool AreLayersOrderedTopToBottom()
        {
            for (int i = 1; i < layers.Count; i++)
            {
                // Each top must lie at least 0.001 below the previous one, so equal tops also
                // count as out of order.
                if (layers[i - 1].TopLevel - layers[i].TopLevel < 0.001)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
