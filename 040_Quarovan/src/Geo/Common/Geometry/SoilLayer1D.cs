using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Class defining a layer in 1D (i.e. a vertical cross-section).
    /// </summary>
    [XmlOldName(new[] {"Quarovan.Geotechnics.SoilLayer1D"})]
    public class SoilLayer1D : SoilLayer, ISoilProfileProvider, ICloneable, IComparable<SoilLayer1D>
    {
        #region Fields

        // TopLevel is kept per layer; the bottom of a layer is derived from the layer below or the
        // profile, so only the cached bottomLevel needs a NaN sentinel.
        private double topLevel;
        // NaN marks "not yet looked up"; every read of BottomLevel looks it up again and stores
        // the result here.
        private double bottomLevel = double.NaN;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a instance of <see cref="SoilLayer1D"/>
        /// </summary>
        public SoilLayer1D()
        {
            Name = "DefaultNameSoilLayer1D";
        }

        /// <summary>
        /// Creates an instance of <see cref="SoilLayer1D"/> with the use of a <see cref="Soil"/> and a top level
        /// </summary>
        /// <param name="soil"></param>
        /// <param name="topLevel"></param>
        public SoilLayer1D(Soil soil, double topLevel) : this()
        {
            Soil = soil;
            this.topLevel = topLevel;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the top level of the <see cref="SoilLayer1D"/>
        /// </summary>
        [Unit(UnitType.Depth)]
        public virtual double TopLevel
        {
            get { return topLevel; }
            set
            {
                // Changes of 0.001 or less are ignored, so setting 5.0004 on a layer at 5.0 leaves
                // it at 5.0.
                if (Math.Abs(value - topLevel) > 0.001)
                {
                    topLevel = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the bottom level of the <see cref="SoilLayer1D"/>
        /// </summary>
        [Unit(UnitType.Depth)]
        [System.Xml.Serialization.XmlIgnore]
        public virtual double BottomLevel
        {
            get
            {
                // Without a parent profile the bottom is taken as 0.0.
                bottomLevel = SoilProfile == null ? 0.0 : SoilProfile.GetBottomLevel(this);
                return bottomLevel;
            }

            set
            {
                // The comparison reads BottomLevel, which looks the bottom up again; the
                // bottomLevel field itself is not set here.
                if (Math.Abs(value - BottomLevel) > 0.001)
                {
                    // The bottom of a layer is stored as the top of the next layer, so moving it
                    // means moving that layer's top, bypassing its 0.001 threshold.
                    SoilLayer1D layerBelow = LayerBelow();
                    if (layerBelow != null)
                    {
                        layerBelow.topLevel = value;
                    }
                    else if (SoilProfile != null)
                    {
                        // For the lowest layer the bottom is the profile bottom, so the profile is
                        // moved instead.
                        SoilProfile.BottomLevel = value;
                    }

                    // Also lowers the profile bottom when a middle layer is pushed below it, so
                    // the profile never ends above a layer bottom.
                    if (SoilProfile != null && value < SoilProfile.BottomLevel)
                    {
                        SoilProfile.BottomLevel = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the height of the 1D soil layer.
        /// </summary>
        /// <returns>The height of the 1D soil layer.</returns>
        [Unit(UnitType.Length)]
        [Translation("LayerHeight")]
        public double Height
        {
            get { return TopLevel - BottomLevel; }
        }

        /// <summary>
        /// The parent profile of this <see cref="SoilLayer1D"/>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SoilProfile1D SoilProfile { get; set; }
        

        #endregion

        #region Public methods
        /// <summary>
        ///  Returns a string that represents the this <see cref="SoilLayer1D"/>.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Creates a clone of this instance.
        /// </summary>
        /// <returns>The cloned <see cref="SoilLayer1D"/></returns>
        public virtual object Clone()
        {
            var soilLayer = new SoilLayer1D();
            soilLayer.Assign(this);
            return soilLayer;
        }

        /// <summary>
        /// Compares this SoilLayer1D to another SoilLayer1D
        /// </summary>
        /// <param name="other">The return value is based on this parameter.</param>
        /// <returns></returns>
        public int CompareTo(SoilLayer1D other)
        {
            // Negated so that sorting puts the highest layer first, matching the top-down order of
            // SoilProfile1D.Layers.
            return -TopLevel.CompareTo(other.TopLevel);
        }

        #endregion

        #region Private & Protected Methods

        private SoilLayer1D LayerBelow()
        {
            // Returns null when the layer has no parent profile; BottomLevel's setter calls this
            // before checking SoilProfile.
            return SoilProfile == null ? null : SoilProfile.GetLayerBelow(this);
        }

        // Copies only the own data; SoilProfile is left unset, so a clone is not part of any
        // profile until it is added to one.
        private void Assign(SoilLayer1D layer)
        {
            Name = layer.Name;
            // Goes through the TopLevel setter, so a source top within 0.001 of 0 leaves the clone
            // at 0.
            TopLevel = layer.TopLevel;
            Soil = layer.Soil;
            IsAquifer = layer.IsAquifer;
            WaterpressureInterpolationModel = layer.WaterpressureInterpolationModel;
            NewInStage = layer.NewInStage;
        }

        #endregion

        /// <summary>
        /// Delegate to get a layer related to a given layer.
        /// </summary>
        protected delegate SoilLayer1D LayerGetFunction(SoilLayer1D layer);
    }
}
