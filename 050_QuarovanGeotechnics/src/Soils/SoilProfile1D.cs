/*
 * Models a one-dimensional soil column as a list of layers, each known only by its top level, with
 * the profile's bottom level closing the lowest layer. The list is a DelegatedList whose add hook
 * points each added layer back at this profile. Thicknesses, layer lookup by depth and the aquifer
 * queries all derive from the top levels, taken in top-down order, together with BottomLevel.
 * Aquifer queries sort a copy by top level and scan for runs of consecutive aquifer layers;
 * DetermineInfiltrationLayer and GetTopLevelOfHighestAquifer build on them. Most property setters
 * wrap their write in DataEventPublisher BeforeChange/AfterChange calls so change tracking sees
 * it.
 */
namespace Quarovan.Geotechnics.Soils
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;
    using Quarovan.Geographic;
    using Quarovan.Mathematics;
    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.Data;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Extensions;
    using Quarovan.Standard.Language;
    using Quarovan.Standard.Reflection;
    using Quarovan.Standard.Units;
    using Quarovan.Standard.Validation;

    /// <summary>
    /// Layer order matters throughout: index 0 is expected to be the highest layer, and each
    /// layer's thickness runs down to the next layer's top, or to BottomLevel for the last layer.
    /// </summary>
    [TrackChanges]
    [XmlOldName("Quarovan.Geotechnics.SoilProfile1D")]
    public class SoilProfile1D: SoilProfile, IDomain, ICloneable, IGeographicPoint, IGeographic, IComparable, IVisibleEnabled
    {
        public const string SoilProfileBottomLevelId = "DummyForBottomLevel";
        /// <summary>
        /// Thickness given to the lowest layer when no bottom level has been set, and the amount
        /// EnsureLastLayerHasHeight lowers the bottom by.
        /// </summary>
        private const double defaultBottomLayerHeight = 20.0;

        /// <summary>
        /// Layers added through this list pass through AddLayer (wired in the constructor), which
        /// sets their SoilProfile back-reference.
        /// </summary>
        private readonly DelegatedList<SoilLayer1D> layers = new DelegatedList<SoilLayer1D>();

        private double probabilityOfOccurrence;
        /// <summary>
        /// NaN marks "not set yet"; the BottomLevel getter replaces it with a default on first read
        /// once layers exist.
        /// </summary>
        private double bottomLevel = double.NaN;
        private string changeLog;

        public SoilProfile1D()
        {
            Name = LocalizationManager.GetTranslatedText(this, "DefaultNameSoilProfile1D");

            // Without this hook, added layers would not know their profile, and the TopLevel
            // setter, which calls l.SoilProfile.GetLayerIndexAt, would fail for them.
            layers.AddMethod = AddLayer;
        }

        public SoilProfile1D(double topLevel, double bottomLevel, Soil soil) : this()
        {
            // Writes the field directly, so no change events are published while the profile is
            // being built.
            this.bottomLevel = bottomLevel;

            layers.Add(new SoilLayer1D(soil, topLevel));
        }

        /// <summary>
        /// Static, so one setting is shared by every profile in the process.
        /// </summary>
        [Browsable(false)]
        public static bool MaintainLayerOrder { get; set; }

        [Label("Maintain Layer Order")]
        [Description("Maintain Layer Order")]
        [Browsable(false)]
        public bool MaintainLayerOrderNonStatic
        {
            // Instance wrapper over the static flag; setting it on one profile changes it for all
            // of them.
            get => MaintainLayerOrder;
            set => MaintainLayerOrder = value;
        }

        [Browsable(false)]
        [XmlOrder(1)]
        [XmlOldName("SoilProfileLayers")]
        public virtual IList<SoilLayer1D> Layers
        {
            get
            {
                return layers;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<Soil> Soils
        {
            get
            {
                // Duplicate soils used by several layers appear once; a layer without soil
                // contributes a null entry.
                return Layers.Select(l => l.Soil).Distinct();
            }
        }
        [Label("Number of Layers")]
        [Browsable(false)]
        [XmlIgnore]
        public int LayerCount
        {
            get
            {
                return layers.Count;
            }
        }

        /// <summary>
        /// Stored without change events; GetTotalPressure takes its phreatic level as a parameter
        /// and does not read this property.
        /// </summary>
        [Browsable(false)]
        public double PhreaticLevel { get; set; }

        [Browsable(false)]
        public bool HasPhreaticLevel { get; set; }

        [Unit(UnitType.Length)]
        [Format("F3")]
        [Label("Bottom level")]
        [PropertyOrder(1, 4)]
        [Description("Bottom level")]
        public virtual double BottomLevel
        {
            get
            {
                // Lazy default, stored in the field: if the last layer's top is -5.0, the bottom
                // becomes -25.0. The value is not recomputed if layers change afterwards, and no
                // change event is published for it.
                if (double.IsNaN(bottomLevel) && layers.Count > 0)
                {
                    bottomLevel = Layers.Last().TopLevel - defaultBottomLayerHeight;
                }

                return bottomLevel;
            }
            set
            {
                // Exact comparison; because NaN never equals NaN, assigning NaN when the field is
                // already NaN still publishes both events.
                if (value != bottomLevel)
                {
                    DataEventPublisher.BeforeChange(this, new[] { nameof(BottomLevel) });
                    bottomLevel = value;

                    DataEventPublisher.AfterChange(this, new[] { nameof(BottomLevel) });
                }
            }
        }

        [Unit(UnitType.Length)]
        [Format("F3")]
        [Label("Top level")]
        [PropertyOrder(1, 5)]
        [Description("Top level")]
        public virtual double TopLevel
        {
            get
            {
                // With no layers this falls back to BottomLevel, which is still NaN if it was
                // never set, since the lazy default needs a layer.
                if (!layers.Any())
                {
                    return BottomLevel;
                }

                return layers.First().TopLevel;
            }
            set
            {
                // On an empty profile the setter does nothing and publishes no events.
                if (layers.Count > 0)
                {
                    DataEventPublisher.BeforeChange(this, new[] { nameof(TopLevel) });

                    // Lowering the top cuts away the layers above the new level. Example: tops 0,
                    // -2, -5 and TopLevel set to -3; if the layer at index 1 contains -3, layer 0
                    // is removed and the former second layer gets top -3. Raising the top only
                    // moves the first layer's top upward.
                    if (value < layers.First().TopLevel)
                    {
                        int index = GetLayerIndexAtCoordinate(value);
                        // No layer contains the new level, so every layer except the last is
                        // removed.
                        if (index == -1)
                        {
                            index = LayerCount - 1;
                        }

                        // ToList collects the layers to remove before the first removal, so every
                        // index is judged against the unchanged list.
                        foreach (SoilLayer1D l in Layers.Where(l => l.SoilProfile.GetLayerIndexAt(l) < index).ToList())
                        {
                            layers.Remove(l);
                        }
                        
                    }

                    layers.First().TopLevel = value;

                    DataEventPublisher.AfterChange(this, new[] { nameof(TopLevel) });
                }
            }
        }

        [Unit(UnitType.Length)]
        [Format("F3")]
        [Label("Height")]
        [PropertyOrder(1, 6)]
        [Description("Height")]
        public double Height
        {
            get
            {
                if (layers.Count <= 0)
                {
                    return 0.0;
                }

                // Reads BottomLevel through its getter, so this can trigger the lazy default
                // bottom.
                return layers[0].TopLevel - BottomLevel;
            }
        }

        /// <summary>
        /// Shared provider of value domains for all profiles; GetDomain returns null while it is
        /// unset.
        /// </summary>
        [Browsable(false)]
        public static IDomain SoilPropertyManager { get; set; }

        #region Public methods

        /// <summary>
        /// Assigns the specified profile to this instance
        /// </summary>
        public void Assign(SoilProfile1D profile)
        {
            // X and Y are copied after base.Assign, and they write into Location.
            base.Assign(profile);

            X = profile.X;
            Y = profile.Y;
            PhreaticLevel = profile.PhreaticLevel;
            HasPhreaticLevel = profile.HasPhreaticLevel;

            // Layers are replaced by clones, so the two profiles share no layer objects; each
            // clone passes through the add hook and so points at this profile.
            Layers.Clear();

            foreach (SoilLayer1D layer in profile.Layers)
            {
                var newLayer = (SoilLayer1D) layer.Clone();
                Layers.Add(newLayer);
            }

            // Set last, through the setter, so change events fire. Reading the source's
            // BottomLevel can first fill in that profile's lazy default.
            BottomLevel = profile.BottomLevel;
        }

        [Browsable(false)]
        public virtual SoilLayer1D TopAquitardLayer
        {
            get
            {
                // This getter can re-sort the stored list in place, so reading it can change
                // Layers for every other caller.
                if (!AreLayersOrderedByDescending())
                {
                    Layers.Sort();
                }
                // Returns the first non-aquifer layer in list order, or null when every layer is
                // an aquifer or the list is empty.
                return Layers.FirstOrDefault(IsAquitardLayer);
            }
        }

        [Browsable(false)]
        [Validate]
        public virtual SoilLayer1D TopAquiferLayer
        {
            get
            {
                // Works on a sorted copy, so the stored order is left untouched.
                IList<SoilLayer1D> layersDescendingByTopLevel = Layers.OrderByDescending(l => l.TopLevel).ToList();
                SoilLayer1D topAquifer = null;

                for (var i = 0; i < layersDescendingByTopLevel.Count; i++)
                {
                    SoilLayer1D layer = layersDescendingByTopLevel[i];
                    if (IsAquiferLayer(layer))
                    {
                        topAquifer = layer;
                        break;
                    }
                }

                return topAquifer;
            }
        }

        [Browsable(false)]
        public virtual SoilLayer1D BottomAquiferLayer
        {
            get
            {
                // Despite its name, this list is sorted ascending, lowest layer first.
                IList<SoilLayer1D> layersDescendingByTopLevel = Layers.OrderBy(l => l.TopLevel).ToList();

                SoilLayer1D bottomAquifer = null;

                var topAquiferIndex = -1;

                for (var i = 0; i < layersDescendingByTopLevel.Count; i++)
                {
                    SoilLayer1D layer = layersDescendingByTopLevel[i];
                    if (IsAquiferLayer(layer))
                    {
                        topAquiferIndex = i;
                        bottomAquifer = layer;
                        break;
                    }
                }

                // Walks upward from the lowest aquifer while layers stay aquifers. Top-down clay,
                // sand, clay, sand, sand yields the upper of the two lowest sands, the top layer
                // of the lowest aquifer run. The result is null when there is no aquifer.
                if (topAquiferIndex >= 0)
                {
                    for (int i = topAquiferIndex + 1; i < layersDescendingByTopLevel.Count; i++)
                    {
                        SoilLayer1D layer = layersDescendingByTopLevel[i];
                        if (!IsAquiferLayer(layer))
                        {
                            break;
                        }
                        bottomAquifer = layer;
                    }
                }

                return bottomAquifer;
            }
        }

        [Browsable(false)]
        public SoilLayer1D InBetweenAquiferLayer
        {
            get
            {
                IList<SoilLayer1D> layersDescendingByTopLevel = Layers.OrderByDescending(l => l.TopLevel).ToList();
                SoilLayer1D inBetweenAquifer = null;

                // Starting at 1 means an aquifer only counts when a non-aquifer lies directly
                // above it; an aquifer at the very top of the column never qualifies.
                for (var i = 1; i < layersDescendingByTopLevel.Count; i++)
                {
                    SoilLayer1D previousLayer = layersDescendingByTopLevel[i - 1];
                    SoilLayer1D layer = layersDescendingByTopLevel[i];

                    if (IsAquiferLayer(layer) && !IsAquiferLayer(previousLayer))
                    {
                        inBetweenAquifer = layer;
                        break;
                    }
                }

                // If the first aquifer found below a non-aquifer is the top of the lowest aquifer
                // run, there is no separate in-between aquifer. With clay, sand, clay, sand, sand
                // the first sand is returned; with clay, sand, sand the result is null.
                if (inBetweenAquifer == BottomAquiferLayer)
                {
                    inBetweenAquifer = null;
                }

                return inBetweenAquifer;
            }
        }

        /// <summary>
        /// Gets the bottom layer of the most upper in-between aquifer cluster.
        /// </summary>
        [Browsable(false)]
        public SoilLayer1D BottomLayerOfInBetweenAquiferCluster
        {
            get
            {
                IList<SoilLayer1D> layersDescendingByTopLevel = Layers.OrderByDescending(l => l.TopLevel).ToList();
                SoilLayer1D inBetweenAquifer = null;
                SoilLayer1D inBetweenAquiferClusterTerminator = null;
                int inBetweenAquiferIndex = -1;

                for (var i = 1; i < layersDescendingByTopLevel.Count; i++)
                {
                    SoilLayer1D previousLayer = layersDescendingByTopLevel[i - 1];
                    SoilLayer1D currentLayer = layersDescendingByTopLevel[i];

                    if (IsAquiferLayer(currentLayer) && !IsAquiferLayer(previousLayer))
                    {
                        inBetweenAquifer = currentLayer;
                        inBetweenAquiferIndex = i;
                        break;
                    }
                }

                // Uses the same start as InBetweenAquiferLayer, so both properties agree on when
                // an in-between cluster exists.
                if (inBetweenAquifer == BottomAquiferLayer)
                {
                    return null;
                }

                if (inBetweenAquiferIndex >= 0)
                {
                    // Walks down from the cluster's first layer and keeps the last consecutive
                    // aquifer. For clay, sand, sand, clay, sand it returns the second sand.
                    for (int i = inBetweenAquiferIndex; i < layersDescendingByTopLevel.Count; i++)
                    {
                        SoilLayer1D currentLayer = layersDescendingByTopLevel[i];

                        if (!IsAquiferLayer(currentLayer))
                        {
                            break;
                        }

                        inBetweenAquiferClusterTerminator = currentLayer;
                    }
                }

                return inBetweenAquiferClusterTerminator;
            }
        }

        /// <summary>
        /// Set only by DetermineInfiltrationLayer; stays null until that method finds a layer.
        /// </summary>
        [Browsable(false)]
        public SoilLayer1D InfiltrationLayer { get; private set; }

        public void ValidateDirect()
        {
            // Only a rise in top level between neighbours fails here; equal tops pass, and
            // HasInvalidThicknessLayers is what rejects those.
            if (!IsStrictlyDescending(out SoilLayer1D erroneousLayer))
            {
                throw new Quarovan.Geotechnics.Exception.SoilProfileLayersNotSortedDescendingException(
                    $"Soilprofile {Name} is not sorted strictly descending at layer {erroneousLayer.Name}");
            }
        }

        [Validate]
        public ValidationResult[] Validate()
        {
            if (LayerCount == 0)
            {
                string message = string.Format(LocalizationManager.GetTranslatedText(this, "SoilProfileWithoutLayers"), Name);
                return new[]
                {
                    new ValidationResult(ValidationResultType.Error, message, "", this)
                };
            }

            if (!IsStrictlyDescending(out SoilLayer1D erroneousLayer))
            {
                string message = string.Format(LocalizationManager.GetTranslatedText(this, "SoilProfileLayersNotDescending"), Name, erroneousLayer.Name);
                return new[]
                {
                    new ValidationResult(ValidationResultType.Error, message, "", this)
                };
            }

            if (HasInvalidThicknessLayers(out erroneousLayer))
            {
                string message = string.Format(LocalizationManager.GetTranslatedText(this, "SoilProfileInvalidLayerThickness"), Name, erroneousLayer.Name);
                return new[]
                {
                    new ValidationResult(ValidationResultType.Error, message, "", this)
                };
            }

            if (HasLayersWithoutSoil(out erroneousLayer))
            {
                string message = string.Format(LocalizationManager.GetTranslatedText(this, "SoilProfileLayerWithoutSoil"), Name, erroneousLayer.Name);
                return new[]
                {
                    new ValidationResult(ValidationResultType.Error, message, "", this)
                };
            }

            // Empty array when the profile passes every check.
            return new ValidationResult[0];
        }

        /// <summary>
        /// Detects if and where leakage occurs
        /// </summary>
        /// <param name="penetrationLength">The penetration length</param>
        public void DetermineInfiltrationLayer(double penetrationLength)
        {
            // Reset first, so a call that finds nothing clears the result of an earlier call.
            InfiltrationLayer = null;

            SoilLayer1D bottomAquiferLayer = BottomAquiferLayer;
            if (penetrationLength > 0 && bottomAquiferLayer != null)
            {
                SoilLayer1D inBetweenAquiferLayer = InBetweenAquiferLayer;

                // Without an in-between aquifer the upper limit is infinite, so every layer above
                // the bottom aquifer counts as cover.
                double aquiferBottom = inBetweenAquiferLayer == null ? double.PositiveInfinity : inBetweenAquiferLayer.BottomLevel;
                // Cover layers have a top above the bottom aquifer's top but no higher than the
                // in-between aquifer's bottom. They are kept in stored order, so the first is the
                // highest one when the list runs top-down.
                IList<SoilLayer1D> simpleCoverLayers = layers.Where(l => l.TopLevel <= aquiferBottom
                                                                         && l.TopLevel > bottomAquiferLayer.TopLevel).ToList();

                if (simpleCoverLayers.Count > 0)
                {
                    double separationLevel = bottomAquiferLayer.TopLevel + penetrationLength;

                    // Example: bottom aquifer top -10, penetration 3, separation -7. With cover
                    // tops -2, -6 and -8, the result is the last layer whose top is at or above
                    // -7, the one with top -6. The guard ensures the highest cover layer matches,
                    // so Last finds at least one layer.
                    if (separationLevel <= simpleCoverLayers.First().TopLevel)
                    {
                        InfiltrationLayer = layers.Last(l => l.TopLevel >= separationLevel);
                    }
                }
            }
        }

        public IList<SoilLayer1D> GetAquiferLayers()
        {
            // Ordered lowest first, unlike the top-down order of Layers.
            return Layers.Where(IsAquiferLayer).OrderBy(l => l.TopLevel).ToList();
        }

        public double GetBottomLevel(SoilLayer1D soilLayer)
        {
            // GetLayerBelow can re-sort Layers and throws if the order is still not descending.
            SoilLayer1D layerBelow = GetLayerBelow(soilLayer);
            return layerBelow == null ? BottomLevel : layerBelow.TopLevel;
        }

        #endregion

        /// <summary>
        /// Determines if layers are ordered by their TopLevel Z coordinate.
        /// The expectation is that all layers are ordered from top to bottom by an descending Z. 
        /// </summary>
        /// <returns>True if layers are order descending by Z</returns>
        public bool AreLayersOrderedByDescending()
        {
            // Equal neighbouring tops count as ordered; only a rise makes this return false.
            if (Layers.Count <= 1)
            {
                return true;
            }

            SoilLayer1D currentLayer = Layers[0];
            for (var i = 1; i < Layers.Count; i++)
            {
                SoilLayer1D previousLayer = currentLayer;
                currentLayer = Layers[i];

                if (currentLayer.TopLevel > previousLayer.TopLevel)
                {
                    return false;
                }
            }

            return true;
        }

        public bool IsStrictlyDescending(out SoilLayer1D erroneousLayer)
        {
            for (var i = 1; i < layers.Count; i++)
            {
                if (layers[i].TopLevel > layers[i - 1].TopLevel)
                {
                    erroneousLayer = layers[i];
                    return false;
                }
            }

            erroneousLayer = null;
            return true;
        }

        public bool HasInvalidThicknessLayers(out SoilLayer1D erroneousLayer)
        {
            for (var i = 1; i < layers.Count; i++)
            {
                // Using >= also catches layers of zero thickness, where two neighbours share the
                // same top.
                if (layers[i].TopLevel >= layers[i - 1].TopLevel)
                {
                    erroneousLayer = layers[i];
                    return true;
                }
            }

            // The lowest layer must lie above the profile bottom; a top of -10 with BottomLevel
            // -10 is rejected as zero thickness.
            if (layers.Count > 0 && layers[layers.Count - 1].TopLevel <= BottomLevel)
            {
                erroneousLayer = layers[layers.Count - 1];
                return true;
            }

            erroneousLayer = null;
            return false;
        }

        public bool HasLayersWithoutSoil(out SoilLayer1D erroneousLayer)
        {
            for (var i = 0; i < layers.Count; i++)
            {
                if (layers[i].Soil == null)
                {
                    erroneousLayer = layers[i];
                    return true;
                }
            }

            erroneousLayer = null;
            return false;
        }

        public virtual double GetLayerHeight(SoilLayer1D soilLayer)
        {
            // The layer must be in this profile; IndexOf otherwise gives -1, which the index
            // overload then passes straight to the indexer.
            int layerIndex = layers.IndexOf(soilLayer);
            return GetLayerHeight(layerIndex);
        }

        public double GetLayerHeight(int layerIndex)
        {
            SoilLayer1D currentSoilLayer = Layers[layerIndex];

            SoilLayer1D nextSoilLayer = layerIndex < layers.Count - 1 ? layers[layerIndex + 1] : null;
            // Example: tops 0 and -2 with BottomLevel -10 give the second layer a height of -2 -
            // (-10) = 8.
            double bottomLevel = nextSoilLayer != null ? nextSoilLayer.TopLevel : BottomLevel;

            return currentSoilLayer.TopLevel - bottomLevel;
        }

        /// <summary>
        /// Get new unique layer id
        /// </summary>
        /// <returns>new unique layer id.</returns>
        public string GetNewUniqueLayerId()
        {
            // Tries L0, L1, … and returns the first id no layer holds; with L0 and L1 taken, the
            // result is L2.
            int number = 0;
            string proposed;
            do
            {
                proposed = "L" + number++;
            }
            while (GetLayerWithId(proposed) != null);

            return proposed;
        }

        /// <summary>
        /// Get layer with the specified id.
        /// </summary>
        /// <param name="id">The layer id.</param>
        /// <returns><see cref="SoilLayer1D"/> with specified id.</returns>
        /// <remarks>null if not found.</remarks>
        public SoilLayer1D GetLayerWithId(string id)
        {
            return layers.FirstOrDefault(layer => layer.Id != null && layer.Id.Equals(id));
        }

        /// <summary>
        /// Ensures unique layer ids. If not all layer ids are unique, the layer ids are all removed and reset to be unique.
        /// </summary>
        public void EnsureUniqueLayerIds()
        {
            if (AreAllLayerIdsUnique())
            {
                return;
            }

            // All ids are cleared first, so renumbering cannot collide with, or skip past, ids
            // held by layers that are about to be renamed. Afterwards the layers carry L0, L1, …
            // in list order.
            foreach (SoilLayer1D layer in Layers)
            {
                layer.Id = null;
            }

            foreach (SoilLayer1D layer in Layers)
            {
                layer.Id = GetNewUniqueLayerId();
            }
        }

        /// <summary>
        /// Determines if all ids are unique.
        /// </summary>
        /// <returns><c>true</c> if all are unique; <c>false</c> otherwise.</returns>
        public bool AreAllLayerIdsUnique()
        {
            var layerCount = Layers.Count;
            for (var i = 0; i < layerCount; i++)
            {
                var id = layers[i].Id;
                // A missing id counts as not unique, which forces EnsureUniqueLayerIds to renumber
                // every layer. An empty list counts as unique.
                if (id == null)
                {
                    return false;
                }

                for (var j = i + 1; j < layerCount; j++)
                {
                    if (id.Equals(Layers[j].Id))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #region Delegating methods & properties

        public int GetLayerIndexAtCoordinate(double Z)
        {
            SoilLayer1D soilLayer = GetLayerAt(Z);

            // Gives -1 when no layer contains Z.
            return GetLayerIndexAt(soilLayer);
        }

        #endregion

        #region Public methods

        public SoilLayer1D GetLayerByInsetOffset(SoilLayer1D layer, int offset)
        {
            // Sorting here changes the stored list; ValidateDirect then throws if the tops still
            // rise anywhere.
            if (!AreLayersOrderedByDescending())
            {
                Layers.Sort();
            }

            ValidateDirect();
            int index = GetLayerIndexAt(layer);
            if (index < 0 || index >= layers.Count)
            {
                return null;
            }

            // The offset is taken in list order: +1 is the next layer down and -1 the next layer
            // up when the list is descending. Null is returned past either end or for a layer not
            // in this profile.
            int idx = index + offset;
            if (idx < 0 || idx >= layers.Count)
            {
                return null;
            }

            return layers[idx];
        }

        public SoilLayer1D GetLayerBelow(SoilLayer1D layer)
        {
            return GetLayerByInsetOffset(layer, 1);
        }

        public SoilLayer1D GetLayerAbove(SoilLayer1D layer)
        {
            return GetLayerByInsetOffset(layer, -1);
        }

        public int GetLayerIndexAt(SoilLayer1D layer)
        {
            if (layer == null)
            {
                return -1;
            }

            for (var i = 0; i < layers.Count; i++)
            {
                // Matches by reference, so a clone of a layer in this list is not found.
                if (ReferenceEquals(layers[i], layer))
                {
                    return i;
                }
            }

            return -1;
        }

        public SoilLayer1D GetLayerAt(double z)
        {
            // A layer covers the half-open range from its BottomLevel (exclusive) up to its
            // TopLevel (inclusive), so a level exactly on a boundary belongs to the layer below
            // that boundary.
            return Layers
                .FirstOrDefault(soilLayer => soilLayer.BottomLevel < z && soilLayer.TopLevel >= z);
        }

        /// <summary>
        /// Averages D15 and D50 over sand layers, weighted by thickness: sands of 2 m at D50 0.2
        /// and 3 m at 0.3 give (0.4 + 0.9) / 5 = 0.26.
        /// </summary>
        public void determineAverageSandDiameters(ref double D15, ref double D50)
        {
            var h = 0.0;
            var D15_ = 0.0;
            var D50_ = 0.0;

            foreach (SoilLayer1D layer in Layers.Where(layer => layer.Soil.SoilType == SoilType.Sand))
            {
                double heightLayer = GetLayerHeight(layer);

                h += heightLayer;
                D15_ += heightLayer * layer.Soil.DiameterD15;
                D50_ += heightLayer * layer.Soil.DiameterD50;
            }

            // Without any sand thickness, the caller's D15 and D50 are left as they were passed
            // in.
            if (h > 0)
            {
                D15 = D15_ / h;
                D50 = D50_ / h;
            }
        }

        public void EnsureLastLayerHasHeight()
        {
            // A zero-height last layer is given thickness by lowering the profile bottom by the
            // default 20 units.
            if (ComputeDoubles.IsZero(Layers.Last().Height))
            {
                BottomLevel -= defaultBottomLayerHeight;
            }
        }

        public double GetTopLevelOfHighestAquifer()
        {
            double topOfUpperAquifer;

            // The in-between aquifer, when present, lies above the lowest aquifer run, so its top
            // is the highest aquifer top. The method expects at least one aquifer, because
            // BottomAquiferLayer is null otherwise.
            if (InBetweenAquiferLayer != null)
            {
                topOfUpperAquifer = InBetweenAquiferLayer.TopLevel;
            }
            else
            {
                topOfUpperAquifer = BottomAquiferLayer.TopLevel;
            }
            return topOfUpperAquifer;
        }

        /// <summary>
        /// Sums the weights above level z: water above the ground surface, then each layer's
        /// thickness above z, using the below-phreatic unit weight for the part under phreaticLevel
        /// and the above-phreatic weight for the rest.
        /// </summary>
        public double GetTotalPressure(double z, double phreaticLevel, double unitWeightWater)
        {
            var value = 0.0;

            double top = Layers[0].TopLevel;
            if (z > top)
            {
                // Above the ground only water counts: z 2, phreatic 3 and water weight 10 give 10;
                // a phreatic level at or below z gives 0.
                return Math.Max(0, (phreaticLevel - z) * unitWeightWater);
            }

            if (phreaticLevel > top && z < phreaticLevel)
            {
                // Ponded water over the ground surface: phreatic 1.5, surface 0 and water weight
                // 10 add 15 for any z below the surface.
                value += (phreaticLevel - Math.Max(Layers[0].TopLevel, z)) * unitWeightWater;
            }

            foreach (SoilLayer1D layer in Layers)
            {
                // Skips empty or soil-less layers and layers at or below z, which add nothing
                // above that level.
                if (layer.Height <= 0 || layer.Soil == null || z >= layer.TopLevel)
                {
                    continue;
                }

                // The layer lies wholly above z, so its full thickness counts.
                if (z <= layer.BottomLevel)
                {
                    if (phreaticLevel <= layer.BottomLevel)
                    {
                        value += layer.Height * layer.Soil.AbovePhreaticLevel;
                    }
                    else if (phreaticLevel >= layer.TopLevel)
                    {
                        value += layer.Height * layer.Soil.BelowPhreaticLevel;
                    }
                    else // mix
                    {
                        // Example: layer from 0 down to -4, phreatic -1, weights 20 below and 17
                        // above: 3 × 20 + 1 × 17 = 77.
                        value += (phreaticLevel - layer.BottomLevel) * layer.Soil.BelowPhreaticLevel;
                        value += (layer.TopLevel - phreaticLevel) * layer.Soil.AbovePhreaticLevel;
                    }
                }
                else
                {
                    // z lies inside this layer, so only the part from its top down to z counts,
                    // split at the phreatic level the same way.
                    if (phreaticLevel <= z)
                    {
                        value += (layer.TopLevel - z) * layer.Soil.AbovePhreaticLevel;
                    }
                    else if (phreaticLevel >= layer.TopLevel)
                    {
                        value += (layer.TopLevel - z) * layer.Soil.BelowPhreaticLevel;
                    }
                    else // mix
                    {
                        value += (layer.TopLevel - phreaticLevel) * layer.Soil.AbovePhreaticLevel;
                        value += (phreaticLevel - z) * layer.Soil.BelowPhreaticLevel;
                    }
                }
            }

            return value;
        }

        public override string ToString()
        {
            return Name;
        }

        #region Override ICloneable method

        public object Clone()
        {
            var cloned = new SoilProfile1D();
            cloned.Assign(this);
            return cloned;
        }

        #endregion

        #endregion

        /// <summary>
        /// Property names resolved from expressions rather than string literals, so they follow a
        /// rename of the property.
        /// </summary>
        public static readonly string XProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.X);
        public static readonly string YProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.Y);
        public static readonly string TopLevelProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.TopLevel);
        public static readonly string BottomLevelProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.BottomLevel);
        public static readonly string HeightProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.Height);
        public static readonly string ProbabilityOfOccurrenceProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.ProbabilityOfOccurrence);

        #region IComparable

        public int CompareTo(object obj)
        {
            if (obj is SoilProfile1D soilProfileObj)
            {
                // The sign is negated so that higher probability of occurrence sorts first; any
                // object that is not a SoilProfile1D compares as equal.
                return -ProbabilityOfOccurrence.CompareTo(soilProfileObj.ProbabilityOfOccurrence);
            }

            return 0;
        }

        #endregion

        #region IDomain

        #region IDomain Members

        public ICollection GetDomain(string property)
        {
            return SoilPropertyManager?.GetDomain(property);
        }

        #endregion

        #endregion
        #region IVisibleEnabled Members

        /// <summary>
        /// Static hook shared by all profiles; a null answer from it leaves the property visible.
        /// </summary>
        public static Func<SoilProfile1D, string, bool?> VisibilityDelegate;
        public bool IsVisible(string property)
        {
           
            if (VisibilityDelegate != null)
            {
                var delegateIsVisible = VisibilityDelegate(this, property);
                if (delegateIsVisible != null)
                {
                    return (bool)delegateIsVisible;
                }
            }
        
            return true;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }

        #endregion

        private void AddLayer(SoilLayer1D layer)
        {
            // Runs for every layer added through Layers, including the clones added in Assign.
            layer.SoilProfile = this;
        }

        private static bool IsAquitardLayer(SoilLayer1D layer)
        {
            return !layer.IsAquifer;
        }
        private static bool IsAquiferLayer(SoilLayer1D layer)
        {
            return layer.IsAquifer;
        }

        [LabelAttribute("Probability")]
        [Description("Probability of occurrence")]
        [MinimumAttribute(0.0, true, 1e-6)]
        [MaximumAttribute(100.0, true, 1e-6)]
        [Format("F3")]
        [PropertyOrderAttribute(1, 7)]
        public double ProbabilityOfOccurrence
        {
            get
            {
                return probabilityOfOccurrence;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, new[] { nameof(ProbabilityOfOccurrence) });

                probabilityOfOccurrence = value;

                DataEventPublisher.AfterChange(this, new[] { nameof(ProbabilityOfOccurrence) });
            }
        }

        public string ChangeLog
        {
            get
            {
                return changeLog;
            }
            set
            {
                // Uses the expression overload of the publisher rather than a name array.
                DataEventPublisher.BeforeChange<SoilProfile1D>(this, sp => sp.ChangeLog);
                changeLog = value;

                DataEventPublisher.AfterChange<SoilProfile1D>(this, sp => sp.ChangeLog);
            }
        }

        [Unit(UnitType.Length)]
        [Format("F3")]
        [Label("X (RD)")]
        [PropertyOrder(1, 2)]
        [Description("X (RD)")]
        [Clearable]
        public double X
        {
            get
            {
                return Location.X;
            }
            set
            {
                // X and Y live in the Location object and publish events only when the value
                // actually changes.
                if (value != Location.X)
                {
                    DataEventPublisher.BeforeChange(this, new[] { nameof(X) });
                    Location.X = value;

                    DataEventPublisher.AfterChange(this, new[] { nameof(X) });
                }
            }
        }

        [Unit(UnitType.Length)]
        [Format("F3")]
        [Label("Y (RD)")]
        [PropertyOrder(1, 3)]
        [Description("Y (RD)")]
        [Clearable]
        public double Y
        {
            get
            {
                return Location.Y;
            }
            set
            {
                if (value != Location.Y)
                {
                    DataEventPublisher.BeforeChange(this, new[] { nameof(Y) });
                    Location.Y = value;

                    DataEventPublisher.AfterChange(this, new[] { nameof(Y) });
                }
            }
        }
    }
}
