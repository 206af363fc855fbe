/*
 * Stores a set of top-layer input values in private fields behind attributed properties, and every
 * property setter passes its new value through DataEventPublisherHelper.SetAndNotify together with
 * a lambda naming that property. The only derived value is the read-only TopLayerType string, read
 * from the current TopLayerMaterial. The constructor gives a new instance a default material.
 * Clone builds a copy by writing the fields directly and calling Clone on the material and on each
 * hole, so the copy gets its own list rather than the source's reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    public class BlockRevetmentTopLayerData : ICloneable
    {
        /// <summary>
        /// Starts as an empty list so that Holes and Clone can work on a new instance before any
        /// list is assigned.
        /// </summary>
        private List<Hole> holes = new List<Hole>();
        private double averageBlockLength;
        private double averageBlockWidth;
        /// <summary>
        /// Held in millimetres, as its Unit attribute says, while the block length, width and
        /// thickness are in metres.
        /// </summary>
        private double characteristicOpenDiameter;
        private double d15Inwas;
        private double dOneffen;
        private YesNoQuestionMark goedGeklemd;
        private double ingegotenToplaagDiepte;
        private double ingegotenToplaagVgd;
        private bool ingewassen;
        private double omega;
        private double rho;
        private double spleetBreedteLangsVoeg;
        private double spleetBreedteStootVoeg;
        /// <summary>
        /// Backing field for both TopLayerMaterial and the derived TopLayerType string; the
        /// constructor sets it before any setter can run.
        /// </summary>
        private TopLayerType topLayerMaterial;
        private double topLayerThickness;

        /// <summary>
        /// Assigns the material returned for code (1, 0, 0), so a new instance has a material
        /// before TopLayerMaterial is ever set; Clone also runs this constructor and then
        /// overwrites the field with the cloned material.
        /// </summary>
        public BlockRevetmentTopLayerData()
        {
            topLayerMaterial = Quarovan.DeltaModel.TopLayerType.GetTopLayerTypeByCode(1, 0, 0);
        }

        [FormatAttribute("F3")]
        [Unit(UnitType.Force_F_kN), Label("Type"), Category("Toplaag")]
        [Minimum(0, true), Maximum(1e9, true)]
        [Description("Type")]
        public string TopLayerType
        {
            // Read again from the material on every call, so it follows any change to
            // TopLayerMaterial; there is no setter, and this class raises no separate notification
            // for this property.
            get
            {
                return topLayerMaterial.FormattedCode();
            }
        }

        [FormatAttribute("F3")]
        [Unit(UnitType.Length_L_m)]
        [Minimum(0, true), Maximum(1e9, true)]
        [Label("D"), Category("Toplaag")]
        [Description("D")]
        public double TopLayerThickness
        {
            get
            {
                return topLayerThickness;
            }
            set
            {
                // SetAndNotify receives the field by out reference and a lambda naming this
                // property; every setter below follows the same pattern, and a new property would
                // need to pass its own field and lambda the same way to be reported.
                DataEventPublisherHelper.SetAndNotify(this, out topLayerThickness, value, d => d.TopLayerThickness);
            }
        }

        [FormatAttribute("F3")]
        [Unit(UnitType.Length_L_m)]
        [Minimum(0, true), Maximum(1e9, true), ClearableAttribute]
        [Label("BBlok"), Category("Toplaag")]
        [Description("BBlok")]
        public double AverageBlockWidth
        {
            get { return averageBlockWidth; }
            set { DataEventPublisherHelper.SetAndNotify(this, out averageBlockWidth, value, d => d.AverageBlockWidth); }
        }

        [FormatAttribute("F3")]
        [Unit(UnitType.Length_L_m)]
        [Minimum(0, true), Maximum(1e9, true), ClearableAttribute]
        [Label("LBlok"), Category("Toplaag")]
        [Description("LBlok")]
        public double AverageBlockLength
        {
            get { return averageBlockLength; }
            set { DataEventPublisherHelper.SetAndNotify(this, out averageBlockLength, value, d => d.AverageBlockLength); }
        }

        /// <summary>
        /// Bounded to the range 0 to 1 and dimensionless, unlike the other numeric properties,
        /// which have an upper bound of 1e9.
        /// </summary>
        [FormatAttribute("F3")]
        [Unit(UnitType.Dimensionless)]
        [Minimum(0, true), Maximum(1, true), ClearableAttribute, Label("Omega"), Category("Toplaag")]
        [Description("Omega")]
        public double Omega
        {
            get
            {
                return omega;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out omega, value, d => d.Omega);
            }
        }

        [Category("Toplaag")]
        public List<Hole> Holes
        {
            // Returns the live list, so adding or removing holes through this getter changes the
            // object without the setter and its SetAndNotify call.
            get
            {
                return holes;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out holes, value, d => d.Holes);
            }
        }

        [FormatAttribute("F3")]
        [Unit(UnitType.Length_L_mm)]
        [Minimum(0, true), Maximum(1e9, true), ClearableAttribute]
        [Label("Opening"), Category("Toplaag")]
        [Description("Opening")]
        public double CharacteristicOpenDiameter
        {
            get
            {
                return characteristicOpenDiameter;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out characteristicOpenDiameter, value, d => d.CharacteristicOpenDiameter);
            }
        }

        /// <summary>
        /// Rho carries no Unit attribute, unlike most of the numeric properties around it.
        /// </summary>
        [ClearableAttribute]
        [FormatAttribute("F3")]
        [Minimum(0, true), Maximum(1e9, true)]
        [Label("Rho"), Category("Toplaag")]
        [Description("Rho")]
        public double Rho
        {
            get
            {
                return rho;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out rho, value, d => d.Rho);
            }
        }

        [ClearableAttribute]
        [Label("Ingewassen"), Category("Toplaag")]
        [Description("Ingewassen")]
        public bool Ingewassen
        {
            get
            {
                return ingewassen;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out ingewassen, value, d => d.Ingewassen);
            }
        }

        [ClearableAttribute]
        [Unit(UnitType.Length_L_mm)]
        [FormatAttribute("F3")]
        [Minimum(0, true), Maximum(1e9, true)]
        [Label("D15Inwas"), Category("Toplaag")]
        [Description("D15Inwas")]
        public double D15Inwas
        {
            get
            {
                return d15Inwas;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out d15Inwas, value, d => d.D15Inwas);
            }
        }

        [Unit(UnitType.Force_F_kN)]
        [ClearableAttribute]
        [Label("GoedGeklemd"), Category("Toplaag")]
        [Description("GoedGeklemd")]
        public YesNoQuestionMark GoedGeklemd
        {
            get
            {
                return goedGeklemd;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out goedGeklemd, value, d => d.GoedGeklemd);
            }
        }

        [FormatAttribute("F3")]
        [Unit(UnitType.Length_L_m)]
        [Minimum(0, true), Maximum(1e9, true), ClearableAttribute]
        [Label("DOneffen"), Category("Toplaag")]
        [Description("DOneffen")]
        public double DOneffen
        {
            get
            {
                return dOneffen;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out dOneffen, value, d => d.DOneffen);
            }
        }

        /// <summary>
        /// The depth is in metres, while the VGD below is a velocity in metres per second.
        /// </summary>
        [FormatAttribute("F3")]
        [Unit(UnitType.Length_L_m)]
        [Minimum(0, true), Maximum(1e9, true), ClearableAttribute]
        [Label("IngegotenToplaagDiepte"), Category("IngegotenToplaag")]
        [Description("IngegotenToplaagDiepte")]
        public double IngegotenToplaagDiepte
        {
            get
            {
                return ingegotenToplaagDiepte;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out ingegotenToplaagDiepte, value, d => d.IngegotenToplaagDiepte);
            }
        }

        /// <summary>
        /// Has a Minimum attribute but no Maximum, so only the lower bound of 0 is declared for
        /// this value.
        /// </summary>
        [FormatAttribute("F3")]
        [Unit(UnitType.Velocity_V_mPerS)]
        [Minimum(0, true), ClearableAttribute]
        [Label("IngegotenToplaagVGD"), Category("IngegotenToplaag")]
        [Description("IngegotenToplaagVGD")]
        public double IngegotenToplaagVgd
        {
            get
            {
                return ingegotenToplaagVgd;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out ingegotenToplaagVgd, value, d => d.IngegotenToplaagVgd);
            }
        }

        /// <summary>
        /// Both gap widths, this one and SpleetBreedteLangsVoeg, are held in millimetres.
        /// </summary>
        [FormatAttribute("F3")]
        [Unit(UnitType.Length_L_mm)]
        [Minimum(0, true), Maximum(1e9, true), ClearableAttribute]
        [Label("SpleetBreedteStootVoeg"), Category("SpleetBreedte")]
        [Description("SpleetBreedteStootVoeg")]
        public double SpleetBreedteStootVoeg
        {
            get
            {
                return spleetBreedteStootVoeg;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out spleetBreedteStootVoeg, value, d => d.SpleetBreedteStootVoeg);
            }
        }

        [FormatAttribute("F3")]
        [Unit(UnitType.Length_L_mm)]
        [Minimum(0, true), Maximum(1e9, true), ClearableAttribute]
        [Label("SpleetBreedteLangsVoeg"), Category("SpleetBreedte")]
        [Description("SpleetBreedteLangsVoeg")]
        public double SpleetBreedteLangsVoeg
        {
            get
            {
                return spleetBreedteLangsVoeg;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out spleetBreedteLangsVoeg, value, d => d.SpleetBreedteLangsVoeg);
            }
        }

        [ClearableAttribute]
        [Label("TopLaagType"), Category("Type")]
        [Description("TopLaagType")]
        public TopLayerType TopLayerMaterial
        {
            get
            {
                return topLayerMaterial;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this, out topLayerMaterial, value, x => x.TopLayerMaterial);
            }
        }

        /// <summary>
        /// Returns the same fixed text whatever the field values are, so two instances with
        /// different data print the same way.
        /// </summary>
        public override string ToString()
        {
            return "Top Layer Data";
        }

        #region ICloneable Members

        /// <summary>
        /// Builds the copy with an object initializer that assigns the private fields directly, so
        /// SetAndNotify is never called for the copy's values; the constructor still runs first,
        /// and its default material is then replaced.
        /// </summary>
        public object Clone()
        {
            // Value fields are copied as they are, while the material and each hole go through
            // their own Clone. Cast<Hole> throws InvalidCastException if a hole's Clone returns
            // something that is not a Hole. An empty holes list gives an empty list, and a null
            // one would make Select throw ArgumentNullException.
            return new BlockRevetmentTopLayerData
            {
                topLayerThickness = topLayerThickness,
                averageBlockWidth = averageBlockWidth,
                averageBlockLength = averageBlockLength,
                omega = omega,

                characteristicOpenDiameter = characteristicOpenDiameter,
                rho = rho,
                ingewassen = ingewassen,
                d15Inwas = d15Inwas,
                goedGeklemd = goedGeklemd,
                dOneffen = dOneffen,
                ingegotenToplaagDiepte = ingegotenToplaagDiepte,
                ingegotenToplaagVgd = ingegotenToplaagVgd,
                spleetBreedteStootVoeg = spleetBreedteStootVoeg,
                spleetBreedteLangsVoeg = spleetBreedteLangsVoeg,

                topLayerMaterial = (TopLayerType) topLayerMaterial.Clone(),
                holes = holes.Select(h => h.Clone()).Cast<Hole>().ToList()
            };
        }

        #endregion
    }
}
