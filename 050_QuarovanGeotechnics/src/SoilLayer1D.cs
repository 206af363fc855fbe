using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using System;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// Defines a 1 soil layer in a 1D soil profile.
    /// </summary>
    public class SoilLayer1D : SoilLayer, ISoilProfileProvider, IVisibleEnabled, ICloneable, IComparable<SoilLayer1D>
    {
        public const string TopLevelProperty = "TopLevel";
        public const string BottomLevelProperty = "BottomLevel";

        /// <summary>
        /// Starts empty rather than null, so Id can be used without a null check.
        /// </summary>
        private string id = "";
        private SoilProfile1D soilProfile;
        private double topLevel;

        ///<summary>
        /// Constructs a new <see cref="SoilLayer1D">soil layer</see>.
        ///</summary>
        public SoilLayer1D()
        {
        }

        ///<summary>
        /// Constructs a new <see cref="SoilLayer1D">soil layer</see> based on the <see cref="Soil">soil</see> and top level.
        ///</summary>
        public SoilLayer1D(Soil soil, double topLevel) : this()
        {
            Soil = soil;
            // Written to the field so that construction raises no change notification.
            this.topLevel = topLevel;
        }

        [Label("Maintain Layer Order in Profile")]
        [Browsable(false)]
        public bool MaintainLayerOrder
        {
            // Throws when the layer is not yet attached to a profile.
            get { return SoilProfile1D.MaintainLayerOrder; }
            set { SoilProfile1D.MaintainLayerOrder = value; }
        }

        /// <summary>
        /// Returns true if the SoilProfile has been initialized.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool HasSoilProfile
        {
            get { return soilProfile != null; }
        }

        /// <summary>
        /// Gets or sets the top level.
        /// </summary>
        /// <value>The top level.</value>
        [Label("Top level")]
        [PropertyOrder(1, 0)]
        [Format("F3")]
        [Unit(UnitType.Length)]
        public virtual double TopLevel
        {
            get { return topLevel; }
            set
            {
                // Unchanged values return early so listeners see no empty change.
                if (value == topLevel)
                {
                    return;
                }
                // AfterChange runs even if BeforeChange throws, so listeners always receive a
                // matching closing notification.
                try
                {
                    DataEventPublisher.BeforeChange(this, new[]
                    {
                        TopLevelProperty
                    });
                    topLevel = value;
                }
                finally
                {
                    DataEventPublisher.AfterChange(this, new[]
                    {
                        TopLevelProperty
                    });
                }
            }
        }


        /// <summary>
        /// Gets or sets the bottom level.
        /// </summary>
        /// <value>The bottom level.</value>
        [PropertyOrder(1, 1)]
        [Format("F3")]
        [Unit(UnitType.Length)]
        [XmlIgnore]
        [Label("Bottom Level")]
        public virtual double BottomLevel
        {
            // The bottom is not stored here; the profile derives it, usually from the layer below.
            // A detached layer reports 0.
            get { return SoilProfile != null ? SoilProfile.GetBottomLevel(this) : 0; }
            set
            {
                // The comparison uses the derived bottom, so a detached layer ignores a value of
                // 0.
                if (value == BottomLevel)
                {
                    return;
                }
                try
                {
                    DataEventPublisher.BeforeChange(this, new[]
                    {
                        BottomLevelProperty
                    });
                    // A layer's bottom is the top of the layer below it. Moving it therefore
                    // writes that layer's field directly, and the layer below raises no
                    // notification of its own.
                    var layerBelow = LayerBelow();
                    if (layerBelow != null)
                    {
                        layerBelow.topLevel = value;
                    }
                    else if (SoilProfile != null)
                    {
                        // For the lowest layer, the bottom is the profile's bottom.
                        SoilProfile.BottomLevel = value;
                    }
                    // This dereferences SoilProfile without a null check, so a detached layer
                    // throws here. When the new bottom lies below the profile's bottom, the
                    // profile is extended to include it.
                    if (value < SoilProfile.BottomLevel)
                    {
                        SoilProfile.BottomLevel = value;
                    }
                }
                finally
                {
                    DataEventPublisher.AfterChange(this, new[]
                    {
                        BottomLevelProperty
                    });
                }
            }
        }

        /// <summary>
        /// Gets Height of the <see cref="SoilLayer1D"/>.
        /// </summary>
        /// <value>The height.</value>
        [PropertyOrder(1, 2)]
        [Translation("LayerHeight")]
        [Label("Height")]
        [Format("F3")]
        [Unit(UnitType.Length)]
        public double Height
        {
            // Levels decrease downward, so the result is positive. For example, a top of -1.0 and
            // a bottom of -3.5 give a height of 2.5.
            get { return TopLevel - BottomLevel; }
        }

        ///<summary>
        /// Gets or sets the id of the <see cref="SoilLayer">soil layer</see>.
        ///</summary>
        [Browsable(false)]
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        ///<summary>
        /// Gets or sets the <see cref="SoilProfile1D"></see> this <see cref="SoilLayer1D">soil layer</see> 
        /// belongs to.
        ///</summary>
        [Browsable(false)]
        [XmlIgnore]
        public SoilProfile1D SoilProfile
        {
            get { return soilProfile; }
            set { soilProfile = value; }
        }

        #region ICloneable Members

        /// <summary>
        /// Clones the object by copying its properties with <see cref="Assign"/>.
        /// </summary>
        /// <returns>A new clone.</returns>
        public virtual object Clone()
        {
            var clonedSoilLayer1d = new SoilLayer1D();
            clonedSoilLayer1d.Assign(this);
            return clonedSoilLayer1d;
        }

        #endregion

        /// <summary>
        /// Gets the <see cref="SoilLayer1D"/> just below this <see cref="SoilLayer1D"/>.
        /// </summary>
        /// <returns>
        /// See <see cref="SoilLayer1D"/> class description for details.
        /// </returns>
        /// <seealso cref="SoilLayer1D"/>
        public virtual SoilLayer1D LayerBelow()
        {
            // Requires an attached profile; the profile decides which layer lies below.
            return SoilProfile.GetLayerBelow(this);
        }

        /// <summary>
        /// Gets the <see cref="SoilLayer1D"/> just above this <see cref="SoilLayer1D"/>.
        /// </summary>
        /// <returns>See <see cref="SoilLayer1D"/> class description for details.</returns>
        /// <seealso cref="SoilLayer1D"/>
        public SoilLayer1D LayerAbove()
        {
            return SoilProfile.GetLayerAbove(this);
        }

        /// <summary>
        /// Gets all layers above current <see cref="SoilLayer1D"/>.
        /// </summary>
        /// <returns>See <see cref="SoilLayer1D"/> class description for details.</returns>
        /// <seealso cref="SoilLayer1D"/>
        public List<SoilLayer1D> AllLayersAbove()
        {
            // Walks upward one neighbour at a time, nearest layer first, until the profile returns
            // null.
            return GetLayers(layer => SoilProfile.GetLayerAbove(layer));
        }

        /// <summary>
        /// Gets all layers below current <see cref="SoilLayer1D"/>.
        /// </summary>
        /// <returns>See <see cref="SoilLayer1D"/> class description for details.</returns>
        /// <seealso cref="SoilLayer1D"/>
        public List<SoilLayer1D> AllLayersBelow()
        {
            return GetLayers(layer => SoilProfile.GetLayerBelow(layer));
        }

        /// <summary>
        /// Set a new topLevel and bottomLevel for a <see cref="SoilLayer1D"/>.
        /// </summary>
        /// <param name="z">Adds an offset with a value of z to the height of the <see cref="SoilLayer1D"/>.</param>
        public void Translate(double z)
        {
            // The order depends on the direction so that the bottom never passes above the top
            // during the move. When moving down, the bottom goes first; when moving up, the top
            // goes first. For example, moving a layer spanning 0 to -2 by +3 gives top 3 first,
            // then bottom 1.
            if (z < 0)
            {
                BottomLevel += z;
                TopLevel += z;
            }
            else
            {
                TopLevel += z;
                BottomLevel += z;
            }
        }

        /// <summary>
        /// Copies properties from <see cref="SoilLayer1D">source</see>.
        /// </summary>
        public virtual void Assign(SoilLayer1D layer)
        {
            // Colour is written before Soil, so it goes to this layer's current soil. The source's
            // soil is then assigned, which may itself carry a different colour.
            Color = layer.Color;
            Name = layer.Name;
            // Only TopLevel is copied, because BottomLevel is derived from the profile. A clone is
            // not attached to any profile.
            TopLevel = layer.TopLevel;
            Soil = layer.Soil;
            IsAquifer = layer.IsAquifer;
            WaterpressureInterpolationModel = layer.WaterpressureInterpolationModel;
        }

        /// <summary>
        /// Gets the name of the <see cref="SoilLayer1D"/>.
        /// </summary>
        /// <returns>The name of the <see cref="SoilLayer1D"/>.</returns>
        public override string ToString()
        {
            // Returns null when no name has been set.
            return Name;
        }

        #region IVisible members

        /// <summary>
        /// Returns a <c>bool</c> indicating the editability of the property on this instance
        /// </summary>
        /// <param name="property">The property which may or may not be editable</param>
        /// <returns>True if the property is editable</returns>
        public bool IsEnabled(string property)
        {
            return true;
        }

        /// <summary>
        /// Returns a <c>bool</c> indicating the visibility of the property on this instance
        /// </summary>
        /// <param name="property">The property which may or may not be visible</param>
        /// <returns>True if the property is visible</returns>
        public bool IsVisible(string property)
        {
            // With no context, every property is visible; otherwise the context decides.
            bool? visible = CheckContextForVisibility(property);
            return visible == null || (bool) visible;
        }

        /// <summary>
        /// Returns a <c>bool</c> indicating the visibility of the property on this instance, taking
        /// into account the context.
        /// </summary>
        /// <param name="property">The property that is to be shown or not</param>
        /// <returns>The visibility given by the context, or null if there is no context</returns>
        private bool? CheckContextForVisibility(string property)
        {
            //Only check context if there is one
            if (Context.CurrentContext == null)
            {
                return null;
            }
            return Context.CurrentContext.IsVisible(this, property);
        }

        #endregion

        #region IComparable<SoilLayer1D> Members

        public int CompareTo(SoilLayer1D other)
        {
            // Negated so that sorting orders layers from the highest top to the lowest, that is,
            // from the surface downward.
            return -TopLevel.CompareTo(other.TopLevel);
        }

        #endregion

        #region Nested type: LayerGetFunction

        protected delegate SoilLayer1D LayerGetFunction(SoilLayer1D layer);

        #endregion

        protected List<SoilLayer1D> GetLayers(LayerGetFunction func)
        {
            var result = new List<SoilLayer1D>();
            SoilLayer1D layer = this;
            // Collects results until func returns null; the starting layer itself is never
            // included.
            while ((layer = func(layer)) != null)
            {
                result.Add(layer);
            }

            return result;
        }
    }
}
