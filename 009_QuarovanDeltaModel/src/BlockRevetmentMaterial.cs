namespace Quarovan.DeltaModel
{
    using Quarovan.Geotechnics;
    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Extensions;
    using Quarovan.Standard.Language;
    using Quarovan.Standard.Units;
    using Quarovan.Standard.Validation;

    using System;
    using System.ComponentModel;

    /// <summary>
    /// Class for Block revetment materials.
    /// </summary>
    public class BlockRevetmentMaterial : IVisibleEnabled, IName, ICloneable
    {
        #region fields

        private ClayPosition clayPosition;

        private MaterialType materialType;

        private double porosity;

        private double diameterD15 = double.NaN;

        private double diameterD50 = double.NaN;

        private double diameterD90 = double.NaN;

        private string name = string.Empty;

        private double permeabKx = double.NaN;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor to initialize a new instance of the <see cref="BlockRevetmentMaterial"/> class 
        /// </summary>
        public BlockRevetmentMaterial()
        {
            // MaterialType, porosity and D90 are shown by default; clay position is hidden until
            // ShowClayPosition is set.
            this.ShowMaterialType = true;
            this.ShowPorosity = true;
            this.ShowD90 = true;
        }
        #endregion

        #region block revetment material properties
        /// <summary>
        /// Gets or sets the material type.
        /// </summary>
        [Label("MaterialType")]
        [Description("MaterialType")]
        [PropertyOrder(0, 1)]
        public MaterialType MaterialType
        {
            get
            {
                return this.materialType;
            }

            set
            {
                // Skips the notification when the value is unchanged.
                if (this.materialType != value)
                {
                    DataEventPublisherHelper.SetAndNotify(this, out this.materialType, value, x => x.MaterialType);
                }
            }
        }

        /// <summary>
        /// Gets the kx.
        /// </summary>
        [Description("Permeability X")]
        [Unit(UnitType.PermeabilityKx)]
        [Label("Permeability X")]
        [PropertyOrder(1, 1)]
        [Minimum(0.000000000001, true, 0.000001)]
        [Maximum(1000, true, 0.000001)]
        [Format("F4")]
        [Clearable]
        public double PermeabKx
        {
            get
            {
                return this.permeabKx;
            }

            set
            {
                // Near-equal values are treated as unchanged to avoid notifications from rounding
                // noise.
                if (!this.permeabKx.AlmostEquals(value))
                {
                    DataEventPublisherHelper.SetAndNotify(this, out this.permeabKx, value, x => x.PermeabKx);
                }
            }
        }

        /// <summary>
        /// Gets or sets the porosity.
        /// </summary>
        [Format("F3")]
        [Description("Porosity")]
        [Unit(UnitType.Script)]
        [PropertyOrder(1, 2)]
        [Minimum(0.3, true, 0.000001)]
        [Maximum(0.6, true, 0.000001)]
        public double Porosity
        {
            get
            {
                return this.porosity;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.porosity, value, x => x.Porosity);
            }
        }

        /// <summary>
        /// Gets or sets the fine diameter D15.
        /// </summary>
        [Description("Fine diameter D15")]
        [Unit(UnitType.MeterPrefix)]
        [Clearable]
        [Label("D15")]
        [PropertyOrder(1, 2)]
        [Minimum(0, false, 0.000001)]
        [Format("F2")]
        public double DiameterD15
        {
            get
            {
                return this.diameterD15;
            }

            set
            {
                if (!this.diameterD15.AlmostEquals(value))
                {
                    DataEventPublisherHelper.SetAndNotify(this, out this.diameterD15, value, x => x.DiameterD15);
                }
            }
        }

        /// <summary>
        /// Gets or sets the median diameter D50.
        /// </summary>
        [Description("Median diameter D50")]
        [Unit(UnitType.MeterPrefix)]
        [Clearable]
        [Label("D50")]
        [PropertyOrder(1, 3)]
        [Format("F2")]
        [Minimum(0, false, 0.000001)]
        public double DiameterD50
        {
            get
            {
                return this.diameterD50;
            }

            set
            {
                if (!this.diameterD50.AlmostEquals(value))
                {
                    DataEventPublisherHelper.SetAndNotify(this, out this.diameterD50, value, x => x.DiameterD50);
                }
            }
        }

        /// <summary>
        /// Gets or sets the diameter D90.
        /// </summary>
        [Description("Diameter D90")]
        [Unit(UnitType.MeterPrefix)]
        [Clearable]
        [Label("Diameter D90")]
        [PropertyOrder(1, 4)]
        [Minimum(0, false, 0.000001)]
        [Format("F2")]
        public double DiameterD90
        {
            get
            {
                return this.diameterD90;
            }

            set
            {
                if (!this.diameterD90.AlmostEquals(value))
                {
                    DataEventPublisherHelper.SetAndNotify(this, out this.diameterD90, value, x => x.DiameterD90);
                }
            }
        }

        /// <summary>
        /// Gets or sets the cohesive position.
        /// </summary>
        public ClayPosition ClayPosition
        {
            get
            {
                return this.clayPosition;
            }

            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out this.clayPosition, value, x => x.ClayPosition);
            }
        }
        #endregion

        #region IEditVisibility Members

        /// <summary>
        /// Gets or sets a value indicating whether to show porosity.
        /// </summary>
        public bool ShowPorosity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show material type.
        /// </summary>
        public bool ShowMaterialType { get; set; }

        /// <summary>
        /// Gets a value indicating whether to show d90.
        /// </summary>
        public bool ShowD90 { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show clay position.
        /// </summary>
        public bool ShowClayPosition { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is visible for the specified element.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns>True if visible; false otherwise</returns>
        public bool IsVisible(string propertyName)
        {
            // Unlisted properties are always visible.
            switch (propertyName)
            {
                case "MaterialType":
                    return this.ShowMaterialType;
                case "Porosity":
                    return this.ShowPorosity;
                case "DiameterD90":
                    return this.ShowD90;
                case "ClayPosition":
                    return this.ShowClayPosition;
            }

            return true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled for the specified element.
        /// </summary>
        public bool IsEnabled(string propertyName)
        {
            return true;
        }
        #endregion

        #region IName Members
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                // A blank or whitespace name falls back to the translated material type, so Name
                // is never null.
                if (!string.IsNullOrWhiteSpace(this.name))
                {
                    return this.name;
                }

                return LocalizationManager.GetTranslatedText(this, this.MaterialType.ToString());
            }

            set
            {
                this.name = value;
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Performes a deep copy from this <see cref="BlockRevetmentMaterial"/> to the specified <see cref="BlockRevetmentMaterial"/>.
        /// </summary>
        /// <returns>The cloned <see cref="BlockRevetmentMaterial"/></returns>
        public object Clone()
        {
            // Fields are set directly so the clone raises no change notifications; the stored name
            // is copied, not the translated fallback.
            var clonedMaterial = new BlockRevetmentMaterial
                {
                    materialType = materialType,
                    permeabKx = permeabKx,
                    porosity = porosity,
                    diameterD15 = diameterD15,
                    diameterD50 = diameterD50,
                    diameterD90 = diameterD90,
                    name = name,
                    clayPosition = clayPosition,
                    ShowPorosity = ShowPorosity,
                    ShowMaterialType = ShowMaterialType,
                    ShowD90 = ShowD90,
                    ShowClayPosition = ShowClayPosition
                };

            return clonedMaterial;
        }

        #endregion
    }
}
