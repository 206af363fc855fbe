namespace Quarovan.Geotechnics
{
    using Quarovan.Geographic;
    using Quarovan.Geometry;
    using Quarovan.Geotechnics.Exception;
    using Quarovan.Mathematics;
    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.Data;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Extensions;
    using Quarovan.Standard.Language;
    using Quarovan.Standard.Reflection;
    using Quarovan.Standard.Sorting;
    using Quarovan.Standard.Units;
    using Quarovan.Standard.Validation;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// SoilProfile1D extends soil profile with 
    /// it's X,Y Location, an infiltration layer
    /// and functions that help interpret a profile for bearing capacity and piping evaluations.
    /// </summary>
    [TrackChanges]
    public class SoilProfile1D : SoilProfile, IDomain, IName, ICloneable, IGeographicPoint, IGeographic, IComparable, IVisibleEnabled
    {
        private const double defaultBottomLayerHeight = 20;
        
        /// <summary>
        /// Id present in soil profiles that have their bottomlevel indicated.
        /// </summary>
        public const string SoilProfileBottomLevelId = "DummyForBottomLevel";
        
        /// <summary>
        /// used to remember if layers are to be maintained in top-to-bottom-order (ordered by descending toplevel)
        /// </summary>
        [Browsable(false)]
        public static bool MaintainLayerOrder { get; set; }
        
        /// <summary>
        /// exists to enable non-static read/write getters/setters for 
        /// <see cref="MaintainLayerOrder"/>
        /// </summary>
        [Browsable(false)]
        [Label("Maintain Layer Order")]
        [Description("Maintain Layer Order")]
        public bool MaintainLayerOrderNonStatic
        {
            get
            {
                return MaintainLayerOrder;
            }

            set
            {
                MaintainLayerOrder = value;
            }
        }
        
        private SoilLayer1D infiltrationLayer;
        
        [Browsable(false)]
        [XmlOldName("SoilProfileLayers")]
        [XmlOrder(1)]
        public virtual IList<SoilLayer1D> Layers
        {
            get { return layers; }
        }

        private readonly DelegatedList<SoilLayer1D> layers = new DelegatedList<SoilLayer1D>();

        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<Soil> Soils
        {
            get { return Layers.Select(l => l.Soil).Distinct(); }
        }

        [Browsable(false)]
        [XmlIgnore]
        [Label("Number of Layers")]
        public int LayerCount
        {
            get { return layers.Count; }
        }

        [Browsable(false)]
        public double PhreaticLevel { get; set; }

        private double bottomLevel = double.NaN;

        [Browsable(false)]
        public bool HasPhreaticLevel { get; set; } 

        /// <summary>
        /// Bottom level of the soil profile.
        /// </summary>
        [Unit(UnitType.DistanceMillimeter)]
        [Format("F3")]
        [Label("Bottom Level")]
        [Description("Bottom Level")]
        [PropertyOrder(1, 4)]
        public virtual double BottomLevel
        {
            get
            {
                // A missing bottom level is filled in lazily at 20 below the top of the last layer
                // and then stored, so later reads return the same value. Example: a last top level
                // of -3 gives -23. The value is only stored while layers exist.
                if (double.IsNaN(bottomLevel) && layers.Count > 0)
                {
                    bottomLevel = Layers.Last().TopLevel - defaultBottomLayerHeight;
                }
                return bottomLevel;
            }
            
            set
            {
                if (value != bottomLevel)
                {
                    DataEventPublisher.BeforeChange(this, "BottomLevel");
                    bottomLevel = value;
                    DataEventPublisher.AfterChange(this, "BottomLevel");
                }
            }
        }

        /// <summary>
        /// Top level of the top layer of the soil profile. Changing this value
        /// results in the table being updated so that the layers are still
        /// ranked in descending order.
        /// </summary>
        [Unit(UnitType.DistanceMillimeter)]
        [Description("Top level")]
        [Format("F3")]
        [Label("Top level")]
        [PropertyOrder(1, 5)]
        public virtual double TopLevel
        {
            get
            {
                if (!layers.Any())
                {
                    return BottomLevel;
                }
                return layers.First().TopLevel;
            }

            set
            {
                if (layers.Count <= 0)
                {
                    return;
                }

                DataEventPublisher.BeforeChange(this, "TopLevel");

                // Lowering the top level removes every layer above the layer that contains the new
                // level. If no layer contains it, every layer except the last is removed. Raising
                // the top only moves the first layer's top.
                if (value < layers.First().TopLevel)
                {
                    var index = this.GetLayerIndexAtCoordinate(value);
                    if (index == -1)
                    {
                        index = this.LayerCount - 1;
                    }

                    // The index is looked up through each layer's own SoilProfile back-reference,
                    // which AddLayer sets when a layer is added to this list.
                    var removedLayers = this.Layers.Where(l => l.SoilProfile.GetLayerIndexAt(l) < index).ToList();
                    foreach (var layer in removedLayers)
                    {
                        layers.Remove(layer);
                    }
                }
                // Runs after the removals, so layers.First() is now the layer that contained the
                // new level, and its top is moved to that level.
                layers.First().TopLevel = value;

                DataEventPublisher.AfterChange(this, "TopLevel");
            }
        }

        [Unit(UnitType.DistanceMillimeter)]
        [Description("Height")]
        [Label("Height")]
        [Format("F3")]
        [PropertyOrder(1, 6)]
        public double Height
        {
            get
            {
                if (layers.Count > 0)
                {
                    return layers[0].TopLevel - this.BottomLevel;
                }
              
                return 0.0;
            }
        }

        static SoilProfile1D()
        {
            // Property names are taken from expressions so that renaming a property also updates
            // these names.
            XProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.X);
            YProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.Y);
            TopLevelProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.TopLevel);
            BottomLevelProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.BottomLevel);
            HeightProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.Height);
            ProbabilityOfOccurrenceProperty = StaticReflection.GetMemberName<SoilProfile1D>(p => p.ProbabilityOfOccurrence);
        }

        public static readonly string XProperty;
        public static readonly string YProperty;
        public static readonly string TopLevelProperty;
        public static readonly string BottomLevelProperty;
        public static readonly string HeightProperty;
        public static readonly string ProbabilityOfOccurrenceProperty;

        private static IDomain soilPropertyManager;

        /// <summary>
        /// Function that determines whether properties will be visible in the grid.
        /// </summary>
        public static Func<SoilProfile1D, string, bool?> VisibilityDelegate;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoilProfile1D"/> class.
        /// </summary>
        public SoilProfile1D()
        {
            Name = "Soil Profile 1D";
            layers.AddMethod = AddLayer;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SoilProfile1D"/> class.
        /// Using this constructor the bottom level is set to the passed
        /// bottomLevel argument. A 'layer' is added to the soil profile
        /// with the top level equal to the passed topLevel. The type of
        /// soil of the only layer is set to the passed soil argument.
        /// </summary>
        /// <param name="topLevel">The top level.</param>
        /// <param name="bottomLevel">The bottom level.</param>
        /// <param name="soil">The soil to use for the soil layer.</param>
        public SoilProfile1D(double topLevel, double bottomLevel, Soil soil)
            : this()
        {
            this.bottomLevel = bottomLevel;
            layers.Add(new SoilLayer1D(soil, topLevel));
        }

        /// <summary>
        /// SoilPropertyDelegate to get reference tables of Clay/Peat fields.
        /// </summary>
        [Browsable(false)]
        public static IDomain SoilPropertyManager
        {
            get { return soilPropertyManager; }
            set { soilPropertyManager = value; }
        }

        [Browsable(false)]
        public virtual SoilLayer1D TopAquitardLayer
        {
            get
            {
                // Sort layers at TOP level in descending order and select first aquitard layer.
                if (!AreLayersOrderedByDescending())
                {
                    Layers.Sort();
                }

                return Layers.FirstOrDefault(IsAquitardLayer);
            }
        }

        [Browsable(false)]
        [Validate]
        public virtual SoilLayer1D TopAquiferLayer
        {
            get
            {
                IList<SoilLayer1D> orderedLayers = Layers.OrderByDescending(l => l.TopLevel).ToList();

                SoilLayer1D topAquiferLayer = null;

                for (int i = 0; i < orderedLayers.Count; ++i)
                {
                    SoilLayer1D currentLayer = orderedLayers[i];

                    if (IsAquiferLayer(currentLayer))
                    {
                        topAquiferLayer = currentLayer;
                        break;
                    }
                }

                return topAquiferLayer;
            }
        }

        [Browsable(false)]
        public virtual SoilLayer1D BottomAquiferLayer
        {
            get
            {
                // Scans bottom-up for the lowest aquifer and then keeps moving up while the layers
                // above it are still aquifers. The result is the top layer of the deepest cluster
                // of aquifers.
                IList<SoilLayer1D> orderedLayers = Layers.OrderBy(l => l.TopLevel).ToList();

                SoilLayer1D bottomAquiferLayer = null;
                int topAquiferLayerIndex = -1;

                for (int i = 0; i < orderedLayers.Count; ++i)
                {
                    SoilLayer1D currentLayer = orderedLayers[i];

                    if (IsAquiferLayer(currentLayer))
                    {
                        topAquiferLayerIndex = i;
                        bottomAquiferLayer = currentLayer;
                        break;
                    }
                }

                if (topAquiferLayerIndex >= 0)
                {
                    for (int i = topAquiferLayerIndex + 1; i < orderedLayers.Count; ++i)
                    {
                        SoilLayer1D currentLayer = orderedLayers[i];

                        if (!IsAquiferLayer(currentLayer))
                        {
                            break;
                        }

                        bottomAquiferLayer = currentLayer;
                    }
                }

                return bottomAquiferLayer;
            }
        }

        [Browsable(false)]
        public SoilLayer1D InBetweenAquiferLayer
        {
            get
            {
                IList<SoilLayer1D> orderedLayers = Layers.OrderByDescending(l => l.TopLevel).ToList();

                SoilLayer1D inBetweenAquiferLayer = null;

                // Starts at index 1 because an aquifer only counts as "in between" when a
                // non-aquifer lies directly above it. An aquifer at the very top is skipped.
                for (int i = 1; i < orderedLayers.Count; ++i)
                {
                    SoilLayer1D previousLayer = orderedLayers[i - 1];
                    SoilLayer1D currentLayer = orderedLayers[i];

                    if (IsAquiferLayer(currentLayer) && !IsAquiferLayer(previousLayer))
                    {
                        inBetweenAquiferLayer = currentLayer;
                        break;
                    }
                }

                // If the first covered aquifer is also the top of the deepest cluster, there is no
                // separate in-between aquifer.
                if (inBetweenAquiferLayer == BottomAquiferLayer)
                {
                    inBetweenAquiferLayer = null;
                }

                return inBetweenAquiferLayer;
            }
        }

        [Browsable(false)]
        public SoilLayer1D BottomLayerOfInBetweenAquiferCluster
        {
            get
            {
                IList<SoilLayer1D> orderedLayers = Layers.OrderByDescending(l => l.TopLevel).ToList();

                SoilLayer1D inBetweenAquiferLayer = null;
                SoilLayer1D bottomLayerOfInBetweenAquifer = null;

                int inBetweenIndex = -1;

                for (int i = 1; i < orderedLayers.Count; ++i)
                {
                    SoilLayer1D previousLayer = orderedLayers[i - 1];
                    SoilLayer1D currentLayer = orderedLayers[i];

                    if (IsAquiferLayer(currentLayer) && !IsAquiferLayer(previousLayer))
                    {
                        inBetweenAquiferLayer = currentLayer;
                        inBetweenIndex = i;
                        break;
                    }
                }

                // Returns null both when there is no in-between aquifer and when it coincides with
                // the bottom aquifer cluster. This getter mirrors InBetweenAquiferLayer.
                if (inBetweenAquiferLayer == BottomAquiferLayer)
                {
                    return null;
                }

                if (inBetweenIndex >= 0)
                {
                    // Walks down from the in-between aquifer while layers stay aquifers. The last
                    // layer reached is the lowest layer of that cluster.
                    for (int i = inBetweenIndex; i < orderedLayers.Count; ++i)
                    {
                        SoilLayer1D currentLayer = orderedLayers[i];

                        if (!IsAquiferLayer(currentLayer))
                        {
                            break;
                        }

                        bottomLayerOfInBetweenAquifer = currentLayer;
                    }
                }

                return bottomLayerOfInBetweenAquifer;
            }
        }

        /// <summary>
        /// Gets the InfiltrationLayer of the SoilProfile1D.
        /// When this is not set, this means no infiltration layer has been specified.
        /// </summary>
        [Browsable(false)]
        public SoilLayer1D InfiltrationLayer
        {
            get
            {
                return infiltrationLayer;
            }
        }

        private double probabilityOfOccurrence;

        [Description("Probability of occurrence")]
        [Minimum(0, true, 0.000001)]
        [Maximum(100, true, 0.000001)]
        [Format("F3")]
        [PropertyOrder(1, 7)]
        [Label("Probability")]
        public double ProbabilityOfOccurrence
        {
            get
            {
                return probabilityOfOccurrence;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "ProbabilityOfOccurrence");
                probabilityOfOccurrence = value;
                DataEventPublisher.AfterChange(this, "ProbabilityOfOccurrence");
            }
        }

        [Unit(UnitType.DistanceMillimeter)]
        [Label("X (RD)")]
        [Description("X (RD)")]
        [PropertyOrder(1, 2), Clearable]
        [Format("F3")]
        public double X
        {
            get
            {
                return Location.X;
            }

            set
            {
                if (value != Location.X)
                {
                    DataEventPublisher.BeforeChange(this, "X");
                    Location.X = value;
                    DataEventPublisher.AfterChange(this, "X");
                }
            }
        }

        [Format("F3")]
        [PropertyOrder(1, 3)]
        [Description("Y (RD)")]
        [Clearable]
        [Label("Y (RD)")]
        [Unit(UnitType.DistanceMillimeter)]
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
                    DataEventPublisher.BeforeChange(this, "Y");
                    Location.Y = value;
                    DataEventPublisher.AfterChange(this, "Y");
                }
            }
        }

        private string changeLog;
        public string ChangeLog
        {
            get
            {
                return changeLog;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, sp => sp.ChangeLog);
                changeLog = value;
                DataEventPublisher.AfterChange(this, sp => sp.ChangeLog);
            }
        }

        /// <summary>
        /// Assigns the values of another profile to this instance.
        /// </summary>
        /// <param name="profile"><see cref="SoilProfile1D"/> to copy values from.</param>
        public void Assign(SoilProfile1D profile)
        {
            base.Assign(profile);

            X = profile.X;
            Y = profile.Y;
            PhreaticLevel = profile.PhreaticLevel;
            HasPhreaticLevel = profile.HasPhreaticLevel;

            Layers.Clear();
            foreach (var layer in profile.Layers)
            {
                // The layer is added before Assign is called, so AddLayer sets its profile link
                // before the values are copied into it.
                var newLayer = new SoilLayer1D();
                Layers.Add(newLayer);
                newLayer.Assign(layer);
            }

            // Set after the layers so the copied value replaces any default derived from the new
            // layers.
            BottomLevel = profile.BottomLevel;
        }

        /// <summary>
        /// Gets the height of the layer.
        /// </summary>
        /// <param name="soilLayer">The layer.</param>
        /// <returns>Difference of this layer's top and its bottom level.</returns>
        public virtual double GetLayerHeight(SoilLayer1D soilLayer)
        {
            // IndexOf returns -1 for a foreign layer, which makes the indexer throw.
            return GetLayerHeight(layers.IndexOf(soilLayer));
        }

        /// <summary>
        /// Gets the height of the layer with the specified layer index.
        /// </summary>
        /// <param name="layerIndex">Index of the layer.</param>
        /// <returns>Difference of this layer's top and its bottom level.</returns>
        public double GetLayerHeight(int layerIndex)
        {
            SoilLayer1D soilLayer = Layers[layerIndex];
            // Layers are taken in list order: a layer's bottom is the next layer's top, or the
            // profile bottom for the last layer. This assumes top-to-bottom order.
            SoilLayer1D otherSoilLayer = layerIndex < layers.Count - 1 ? layers[layerIndex + 1] : null;

            double bottomLevelOfIthLayer = otherSoilLayer != null ? otherSoilLayer.TopLevel : BottomLevel;

            return soilLayer.TopLevel - bottomLevelOfIthLayer;
        }

        /// <summary>
        /// Gets the new unique layer id.
        /// </summary>
        /// <returns>New unique ID of proper format.</returns>
        public string GetNewUniqueLayerId()
        {
            const string idTemplate = "L{0}";

            string newId;
            var i = 0;

            SoilLayer1D otherLayer;

            // Search for free ID.
            do
            {
                // Tries L0, L1, ... in turn and returns the first ID that no layer uses.
                newId = string.Format(idTemplate, i++);
                otherLayer = this.GetLayerWithId(newId);
            }
            while (otherLayer != null);

            return newId;
        }

        /// <summary>
        /// Gets the layer with the specified id.
        /// </summary>
        /// <param name="id">The layer id.</param>
        /// <returns>First layer with that ID, if any.</returns>
        public SoilLayer1D GetLayerWithId(string id)
        {
            return layers
                .FirstOrDefault(layer => layer.Id != null && layer.Id.Equals(id));
        }

        /// <summary>
        /// Make sure all layers will have a unique id.
        /// </summary>
        public void EnsureUniqueLayerIds()
        {
            // If even one ID is null or duplicated, all layers are renumbered. Clearing first
            // ensures old IDs do not block the new sequence.
            if (AreAllLayerIdsUnique())
            {
                return;
            }

            // Clear all ids before trying to give unique ids
            foreach (var layer in this.Layers)
            {
                layer.Id = null;
            }

            // Give ids to all layers
            foreach (var layer in this.Layers)
            {
                layer.Id = this.GetNewUniqueLayerId();
            }
        }

        /// <summary>
        /// Check if all layer IDs are unique.
        /// </summary>
        /// <returns>True if they are. False if at least two IDs are the same</returns>
        public bool AreAllLayerIdsUnique()
        {
            var numberOfLayers = this.Layers.Count;

            // For each layer id look if there's another layer with the same id
            for (var i = 0; i < numberOfLayers; i++)
            {
                var layerId = layers[i].Id;

                if (layerId == null)
                {
                    // A null ID counts as not unique.
                    return false;
                }

                for (var j = i + 1; j < numberOfLayers; j++)
                {
                    if (layerId.Equals(this.Layers[j].Id))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public void ValidateDirect()
        {
            SoilLayer1D erroneousLayer;
            // Equal top levels pass this check. Zero thickness is caught only by
            // HasInvalidThicknessLayers.
            if (!IsStrictlyDescending(out erroneousLayer))
            {
                throw new SoilProfileLayersNotSortedDescendingException(string.Format("Soilprofile {0} is not sorted strictly descending at layer {1}", Name, erroneousLayer.Name));
            }
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>Validation error if not valid</returns>
        [Validate]
        public ValidationResult[] Validate()
        {
            SoilLayer1D erroneousLayer;

            // The checks run in order and stop at the first failure, returning a single critical
            // error.
            if (LayerCount == 0)
            {
                string message = LocalizationManager.GetTranslatedText(this, "SoilProfileWithoutLayers");
                string errorMessage = string.Format(message, Name);
                return new[]
                    {
                        new ValidationResult(ValidationResultType.CriticalError, errorMessage, "", this)
                    };
            }

            if (!IsStrictlyDescending(out erroneousLayer))
            {
                string message = LocalizationManager.GetTranslatedText(this, "SoilProfileLayersNotDescending");
                string errorMessage = string.Format(message, Name, erroneousLayer.Name);
                return new[]
                           {
                               new ValidationResult(
                                   ValidationResultType.CriticalError,
                                   errorMessage,
                                   "",
                                   this)
                           };
            }

            if (HasInvalidThicknessLayers(out erroneousLayer))
            {
                string message = LocalizationManager.GetTranslatedText(this, "SoilProfileInvalidLayerThickness");
                string errorMessage = string.Format(message, Name, erroneousLayer.Name);
                return new[]
                           {
                               new ValidationResult(
                                   ValidationResultType.CriticalError,
                                   errorMessage,
                                   "",
                                   this)
                           };
            }

            if (HasLayersWithoutSoil(out erroneousLayer))
            {
                string message = LocalizationManager.GetTranslatedText(this, "SoilProfileLayerWithoutSoil");
                string errorMessage = string.Format(message, Name, erroneousLayer.Name);
                return new[]
                           {
                               new ValidationResult(
                                   ValidationResultType.CriticalError,
                                   errorMessage,
                                   "",
                                   this)
                           };
            }

            return new ValidationResult[0];
        }

        /// <summary>
        /// Determines the actual infiltration layer based on the indicated infiltration length.
        /// The returned infiltration layer may have a lower bottom level than the specified,
        /// in order to make sure that the infiltration reaches the aquifer. 
        /// </summary>
        public void DetermineInfiltrationLayer(double penetrationLength)
        {
            // Resets first, so the layer stays null whenever no bottom aquifer exists or the
            // penetration length is not positive.
            infiltrationLayer = null;
            var bottomAquiferLayer = BottomAquiferLayer;
            if (penetrationLength > 0 && bottomAquiferLayer != null)
            {
                var inBetweenAquiferLayer = InBetweenAquiferLayer;
                // With no in-between aquifer the upper limit is unbounded, so every layer above
                // the bottom aquifer qualifies.
                double aquiferBottom = inBetweenAquiferLayer != null ? inBetweenAquiferLayer.BottomLevel : double.PositiveInfinity;
                var aquiferLayers = layers.Where(l => l.TopLevel <= aquiferBottom && l.TopLevel > bottomAquiferLayer.TopLevel)
                                          .ToList();

                if (aquiferLayers.Count > 0)
                {
                    // The separation level lies penetrationLength above the top of the bottom
                    // aquifer. Example: an aquifer top of -10 and a length of 3 give -7. The
                    // chosen layer is the lowest layer whose top is at or above -7, so
                    // infiltration reaches at least the aquifer.
                    double separationLevel = bottomAquiferLayer.TopLevel + penetrationLength;

                    // Depends on layers being in descending order, so that First() is the highest
                    // qualifying layer.
                    if (separationLevel <= aquiferLayers.First().TopLevel)
                    {
                        this.infiltrationLayer = this.layers.Last(l => l.TopLevel >= separationLevel);
                    }
                }
            }
        }

        /// <summary>
        /// Get the list of the aquifer soillayers, bottom to top (ascending level).
        /// </summary>
        /// <returns></returns>
        public IList<SoilLayer1D> GetAquiferLayers()
        {
            return Layers.Where(IsAquiferLayer).OrderBy(l => l.TopLevel).ToList();
        }

        /// <summary>
        /// Gets the level at which the specified SoilLayer1D ends.
        /// </summary>
        /// <param name="soilLayer">The SoilLayer1D to determine the bottom level of.</param>
        /// <returns>The level with which the specified SoilLayer1D ends.</returns>
        public double GetBottomLevel(SoilLayer1D soilLayer)
        {
            SoilLayer1D belowLayer = GetLayerBelow(soilLayer);

            return belowLayer != null ? belowLayer.TopLevel : BottomLevel;
        }

        /// <summary>
        /// Method for checking whether top levels are arranged in descending order across all soil layers.
        /// </summary>
        /// <returns>Boolean indicating whether the layers are in the required state or not</returns>
        public bool AreLayersOrderedByDescending()
        {
            if (Layers.Count <= 1)
            {
                return true;
            }

            var previous = Layers[0];

            for (int i = 1; i < Layers.Count; ++i)
            {
                var prev = previous;
                previous = Layers[i];
                if (previous.TopLevel > prev.TopLevel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if the layers of the profile are ordered by descending top levels.
        /// </summary>
        /// <param name="erroneousLayer">The layer that has an error.</param>
        /// <returns>Value that determines if the layers are ordered correctly.</returns>
        public bool IsStrictlyDescending(out SoilLayer1D erroneousLayer)
        {
            for (int i = 1; i < layers.Count; ++i)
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

        /// <summary>
        /// Checks whether there is a layer thickness issue. This occurs
        /// when the level of the one layer is the same or lower than the level
        /// of its underlying layer.
        /// </summary>
        /// <param name="erroneousLayer">If not <c>null</c>, the layer that has the error.</param>
        /// <returns>
        /// Returns true if there is an issue, otherwise false.
        /// </returns>
        public bool HasInvalidThicknessLayers(out SoilLayer1D erroneousLayer)
        {
            // zero or negative layer thickness is not allowed:
            for (var i = 1; i < this.layers.Count; ++i)
            {
                // Unlike IsStrictlyDescending, this also rejects equal top levels, which means a
                // layer of zero thickness.
                if (layers[i].TopLevel >= layers[i - 1].TopLevel)
                {
                    erroneousLayer = layers[i];
                    return true;
                }
            }

            // zero or negative top layer thickness of the bottom layer (relation with the bottom level of the profile) is not allowed either:
            if (layers.Count > 0 && layers[layers.Count - 1].TopLevel <= BottomLevel)
            {
                erroneousLayer = layers[layers.Count - 1];
                return true;
            }

            erroneousLayer = null;
            return false;
        }

        /// <summary>
        /// Checks whether there are layers without soil.
        /// </summary>
        /// <param name="erroneousLayer">The layer that has the error.</param>
        /// <returns>Value that indicates if the profile has any layers without a soil.</returns>
        public bool HasLayersWithoutSoil(out SoilLayer1D erroneousLayer)
        {
            for (var i = 0; i < layers.Count; ++i)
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

        /// <summary>
        /// Gets the layer after applying an inset offset.
        /// </summary>
        /// <param name="layer">The layer to be offset from.</param>
        /// <param name="offset">The amount of inset offset to be applied.</param>
        /// <returns>The layer after applying the inset offset.</returns>
        public SoilLayer1D GetLayerByInsetOffset(SoilLayer1D layer, int offset)
        {
            // Sorting can reorder Layers as a side effect. ValidateDirect then throws if the
            // layers are still not descending.
            if (!AreLayersOrderedByDescending())
            {
                Layers.Sort();
            }

            this.ValidateDirect();

            int layerIndex = GetLayerIndexAt(layer);

            if (layerIndex < 0 || layerIndex >= this.layers.Count)
            {
                return null;
            }

            var layerIndexAfterOffset = layerIndex + offset;

            if (layerIndexAfterOffset < 0 || layerIndexAfterOffset >= this.layers.Count)
            {
                return null;
            }

            return this.layers[layerIndexAfterOffset];
        }

        /// <summary>
        /// Gets the layer below the specified layer (the layer with the next lower top level).
        /// </summary>
        /// <param name="layer">The SoilLayer1D that is above the layer to return.</param>
        /// <returns>The SoilLayer1D that is below the specified SoilLayer1D.</returns>
        public SoilLayer1D GetLayerBelow(SoilLayer1D layer)
        {
            return GetLayerByInsetOffset(layer, 1);
        }

        /// <summary>
        /// Gets the layer above the specified layer (the layer with the next higher top level).
        /// </summary>
        /// <param name="layer">The SoilLayer1D that is below the layer to return.</param>
        /// <returns>The SoilLayer1D that is above the specified SoilLayer1D.</returns>
        public SoilLayer1D GetLayerAbove(SoilLayer1D layer)
        {
            return GetLayerByInsetOffset(layer, -1);
        }

        /// <summary>
        /// Gets the index of the specified layer within this <see cref="SoilProfile1D"/>.
        /// </summary>
        /// <param name="layer">The <see cref="SoilLayer1D"/> index to determine.</param>
        /// <returns>The index of the specified layer; otherwise -1 (none found).</returns>
        public int GetLayerIndexAt(SoilLayer1D layer)
        {
            if (layer == null)
            {
                return -1;
            }

            for (int i = 0; i < layers.Count; ++i)
            {
                if (layers[i] == layer)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets the index of the layer that spans the specified Z level (coordinate)
        /// </summary>
        /// <param name="Z">The coordinate in the Z direction that must be within the determined layer.</param>
        /// <returns>The index of the layer that the specified Z value falls into.</returns>
        public int GetLayerIndexAtCoordinate(double Z)
        {
            var layer = this.GetLayerAt(Z);
            return this.GetLayerIndexAt(layer);
        }

        /// <summary>
        /// Gets the layer that spans the specified Z level (coordinate)
        /// </summary>
        /// <param name="z">The coordinate in the Z direction that must be within the determined layer.</param>
        /// <returns>The layer that the specified Z value falls into.</returns>
        public SoilLayer1D GetLayerAt(double z)
        {
            // The interval excludes the bottom and includes the top, so a level on a boundary
            // belongs to the upper layer. Returns null outside the profile.
            return Layers.FirstOrDefault(soilLayer => (soilLayer.BottomLevel < z) && (soilLayer.TopLevel >= z));
        }

        /// <summary>
        /// Gets the Average D15 and D50 of the sand layers, weighted for the layers thickness
        /// </summary>
        /// <param name="D15">Average D15, weighted for the layers thickness</param>
        /// <param name="D50">Average D50, weighted for the layers thickness</param>
        public void determineAverageSandDiameters(ref double D15, ref double D50)
        {
            double totalThickness = 0.0;
            double newD15 = 0.0;
            double newD50 = 0.0;
            double thickness = 0.0;

            // Throws when a layer has no soil. D15 and D50 are left unchanged when there is no
            // sand thickness.
            foreach (SoilLayer1D layer in this.Layers.Where(layer => layer.Soil.SoilType == SoilType.Sand))
            {
                thickness = GetLayerHeight(layer);
                totalThickness += thickness;

                // Averages weighted by thickness. Example: 2 m of D50 0.2 and 1 m of D50 0.5 give
                // (0.4 + 0.5) / 3 = 0.3.
                newD15 += thickness*layer.Soil.DiameterD15;
                newD50 += thickness*layer.Soil.DiameterD50;
            }

            if (totalThickness > 0)
            {
                D15 = newD15/totalThickness;
                D50 = newD50/totalThickness;
            }
        }

        /// <summary>
        /// Make sure that the last layer has a height, so that its soil is evaluated correctly
        /// </summary>
        public void EnsureLastLayerHasHeight()
        {
            // Throws on an empty profile.
            SoilLayer1D bottomlayer = Layers.Last();
            if (ComputeDoubles.IsZero(bottomlayer.Height))
            {
                // Lowers the profile bottom by 20, which gives the bottom layer a height of 20.
                BottomLevel -= defaultBottomLayerHeight;
            }
        }

        public double GetTopLevelOfHighestAquifer()
        {
            double topLevelOfHighestAquifer;
            if (InBetweenAquiferLayer != null)
            {
                topLevelOfHighestAquifer = InBetweenAquiferLayer.TopLevel;
            }
            else
            {
                // Throws when the profile has no aquifer layer.
                topLevelOfHighestAquifer = BottomAquiferLayer.TopLevel;
            }

            return topLevelOfHighestAquifer;
        }

        /// <summary>
        /// Get the total pressure at a certain altitude level z [mNAP], for the given phreaticLevel and unitWeightWater
        /// Assumes phreaticLevel is not higher than this.Layers[0].TopLevel.
        /// </summary>
        public double GetTotalPressure(double z, double phreaticLevel, double unitWeightWater)
        {
            // Sums layer weights from the top of the profile down to z, plus a water column where
            // the phreatic level lies above the first layer or above z. Layers with no soil or no
            // positive height add nothing.
            double result = 0.0;
            // Throws when the profile has no layers, so callers must check for layers before
            // calling.
            double topLevelOfFirstLayer = Layers[0].TopLevel;
            // Above the top of the profile only water can load the point, and a point above the
            // phreatic level gets zero. Example: phreatic level 2, z 1.5 and unit weight 10 give
            // (2 - 1.5) * 10 = 5.
            if (z > topLevelOfFirstLayer)
            {
                return Math.Max(0, (phreaticLevel - z) * unitWeightWater);
            }

            // Water standing on the surface adds its column down to the surface, or down to z if z
            // lies higher. Example: phreatic level 1, top 0 and unit weight 10 give a first term
            // of 10.
            if (phreaticLevel > topLevelOfFirstLayer && z < phreaticLevel)
            {
                result += (phreaticLevel - Math.Max(Layers[0].TopLevel, z)) * unitWeightWater;
            }

            foreach (SoilLayer1D soilLayer in Layers)
            {
                if (soilLayer.Height > 0 && soilLayer.Soil != null)
                {
                    if (z < soilLayer.TopLevel)
                    {
                        // The layer lies wholly above z, so its full height counts. The dry weight
                        // is used above the phreatic level and the wet weight below it.
                        if (z <= soilLayer.BottomLevel)
                        {
                            if (phreaticLevel <= soilLayer.BottomLevel)
                            {
                                result += soilLayer.Height * soilLayer.Soil.AbovePhreaticLevel;
                            }
                            else if (phreaticLevel >= soilLayer.TopLevel)
                            {
                                result += soilLayer.Height * soilLayer.Soil.BelowPhreaticLevel;
                            }
                            else
                            {
                                // The phreatic level cuts through this layer, so the part below it
                                // takes the wet weight and the part above takes the dry weight.
                                // Example: top 0, bottom -2, phreatic -0.5 give 1.5 wet and 0.5
                                // dry.
                                result += (phreaticLevel - soilLayer.BottomLevel) * soilLayer.Soil.BelowPhreaticLevel;
                                result += (soilLayer.TopLevel - phreaticLevel) * soilLayer.Soil.AbovePhreaticLevel;
                            }
                        }
                        else
                        {
                            // z lies inside this layer, so only the part from its top down to z
                            // counts.
                            if (phreaticLevel <= z)
                            {
                                result += (soilLayer.TopLevel - z) * soilLayer.Soil.AbovePhreaticLevel;
                            }
                            else if (phreaticLevel >= soilLayer.TopLevel)
                            {
                                result += (soilLayer.TopLevel - z) * soilLayer.Soil.BelowPhreaticLevel;
                            }
                            else
                            {
                                // The phreatic level lies between z and the top of this layer, so
                                // the partial height is split at the phreatic level into a dry
                                // part and a wet part.
                                result += (soilLayer.TopLevel - phreaticLevel) * soilLayer.Soil.AbovePhreaticLevel;
                                result += (phreaticLevel - z) * soilLayer.Soil.BelowPhreaticLevel;
                            }
                        }
                    }
                }
            }

            return result;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>clone of this instance</returns>
        public object Clone()
        {
            var profile = new SoilProfile1D();
            profile.Assign(this);
            return profile;
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. Profiles with a higher probability of occurrence come first; objects that are not a <see cref="SoilProfile1D"/> compare as equal.
        /// </returns>
        public int CompareTo(object obj)
        {
            var soilProfile = obj as SoilProfile1D;
            if (soilProfile != null)
            {
                // Negated so that profiles with a higher probability sort first.
                return -ProbabilityOfOccurrence.CompareTo(soilProfile.ProbabilityOfOccurrence);
            }

            return 0;
        }

        /// <summary>
        /// Gets the domain for the property request.
        /// </summary>
        /// <returns>Domain for the property or null if no soil property manager is set.</returns>
        /// <param name="property">Property to get domain for.</param>
        public ICollection GetDomain(string property)
        {
            if (soilPropertyManager != null)
            {
                return soilPropertyManager.GetDomain(property);
            }

            return null;
        }

        /// <summary>
        /// Method determining visibility of a property.
        /// </summary>
        /// <param name="property">Property to check.</param>
        /// <returns>Boolean indicating whether the property may be shown</returns>
        public bool IsVisible(string property)
        {
            if (VisibilityDelegate != null)
            {
                bool? visible = VisibilityDelegate(this, property);
                if (visible != null)
                {
                    return visible.Value;
                }
            }

            return true;
        }

        /// <summary>
        /// Method determining whether a property may be changed.
        /// </summary>
        /// <param name="property">Property to check.</param>
        /// <returns>Boolean indicating whether the property may be changed</returns>
        public bool IsEnabled(string property)
        {
            return true;
        }

        private void AddLayer(SoilLayer1D layer)
        {
            // Links each added layer to this profile. Layer lookups that go through SoilProfile
            // depend on this link.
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
    }
}
