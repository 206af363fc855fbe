namespace Quarovan.DeltaModel
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Language;
    using Quarovan.Standard.Units;
    using Quarovan.Standard.Validation;

    /// <summary>
    /// A layer in the block revetment.
    /// E.g. a clay layer, a stone layer, or a geotextile layer.
    /// </summary>
    public class BlockRevetmentLayer:  IVisibleEnabled, ICloneable<BlockRevetmentLayer>
    {
        private object material;
        private bool obliged;
        private bool present = true;
        private double thickness;
        private BlockRevetmentLayerType type;

        /// <summary>
        /// Constructor to initialize a new instance of the <see cref="BlockRevetmentLayer"/> class 
        /// </summary>
        public BlockRevetmentLayer()
        {
        }

        /// <summary>
        /// Constructor to initialize a new instance of the <see cref="BlockRevetmentLayer"/> class 
        /// </summary>
        public BlockRevetmentLayer(object material, bool obliged, BlockRevetmentLayerType type)
        {
            // A new layer is present exactly when it is obliged.
            this.type = type;
            this.material = material;
            this.obliged = obliged;
            this.present = obliged;
        }

        /// <summary>
        /// Gets the type of the layer.
        /// </summary>
        [ReadOnly(true)]
        public BlockRevetmentLayerType Type
        {
            get
            {
                return this.type;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.type, value, x => x.Type);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the layer is present in the profile or not.
        /// </summary>
        [PropertyOrder(1, 1)]
        public bool Present
        {
            get
            {
                return this.present;
            }

            set
            {
                // An obliged layer cannot be switched off: setting false keeps it present.
                DataEventPublisherHelper.SetAndNotify(this, out this.present, value || this.obliged, x => x.Present);
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the layer.
        /// </summary>
        [Format("F3")]
        [Clearable]
        [PropertyOrder(1, 2)]
        [Unit(UnitType.Meter)]
        public virtual double Thickness
        {
            get
            {
                return this.thickness;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.thickness, value, x => x.Thickness);
            }
        }

        /// <summary>
        /// Gets or sets the material of the block revetment.
        /// </summary>
        [PropertyOrder(1, 2)]
        [Validate]
        public object Material
        {
            get
            {
                return this.material;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.material, value, x => x.Material);
            }
        }

        /// <summary>
        /// Gets or sets the block revetment profile.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public BlockRevetmentProfile BlockRevetmentProfile { get; set; }

        [Browsable(false)]
        public bool Obliged
        {
            get
            {
                return this.obliged;
            }

            // Setting Obliged does not change Present; a later Present assignment applies the new
            // rule.
            set
            {
                this.obliged = value;
            }
        }

        /// <summary>
        /// Gets the string representation for this block revetment layer.
        /// </summary>
        /// <returns>The string representation for this block revetment layer.</returns>
        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(typeof(BlockRevetmentLayerType), this.Type.ToString());
        }

        /// <summary>
        /// Performs a deep copy of this block revetment layer.
        /// </summary>
        /// <returns>The cloned block revetment layer</returns>
        public BlockRevetmentLayer Clone()
        {
            // Throws when material cannot be cloned, because sharing one material would let edits
            // leak between copies.
            if (material != null && !(material is ICloneable))
            {
                throw new InvalidOperationException("Material should be cloneable");
            }
            var clonedMaterial = material == null ? null : (material as ICloneable).Clone();

            // Present is restored after construction because the constructor sets it from Obliged;
            // BlockRevetmentProfile is not copied.
            var blockRevetmentLayer = new BlockRevetmentLayer(clonedMaterial, Obliged, Type)
            {
                present = present,
                thickness = thickness
            };
            return blockRevetmentLayer;
        }

        /// <summary>
        /// The Present checkbox is locked for obliged layers, matching the setter rule.
        /// </summary>
        public bool IsEnabled(string property)
        {
            switch (property)
            {
                case "Present":
                    return !this.Obliged;
            }

            return true;
        }

        public bool IsVisible(string property)
        {
            // A layer that is not present hides all its properties except Present itself; property
            // must not be null.
            return property.Equals("Present") || this.Present;
        }
    }
}
