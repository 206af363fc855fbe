using System;
using System.ComponentModel;
using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Asphalt revetment zone with its own AsphaltDescription, which is also exposed as Data.
    /// </summary>
    public class AsphaltZone : RevetmentZone, IStringIdentifier
    {
        private AsphaltDescription asphaltDescription = new AsphaltDescription();
        private string type = String.Empty;

        /// <summary>
        /// Type name for this revetment; it is not assigned to Type by the code here.
        /// </summary>
        public const string TYPE_REVETMENT = "Asfaltbeton";

        #region properties

        [Browsable(false)]
        public AsphaltDescription AsphaltDescription
        {
            get
            {
                return asphaltDescription;
            }
            private set
            {
                asphaltDescription = value;
            }
        }

        #endregion

        [Browsable(false)]
        public override ISegmentDescription Data
        {
            get { return AsphaltDescription; }
        }

        public override string ToString()
        {
            // Falls back to the empty string if Name is null.
            return Name ?? String.Empty;
        }

        /// <summary>
        /// Property defines the Id of DesignVariant where Top Layer is being defined.
        /// </summary>
        [Browsable(false)]
        public string TopLayerId { get; set; }

        /// <summary>
        /// Property defines the Id of DesignVariant where Basis Layer is being defined.
        /// </summary>
        /// <remarks>
        /// This property is not on user to interact with.
        /// </remarks>
        [Browsable(false)]
        public string BasisLayerId { get; set; }

        /// <summary>
        /// Property defines the type of Revetment (e.g.: Gras, Basalt, Asfalt, etc.)
        /// </summary>
        /// <remarks>
        /// This property is not on user to interact with.
        /// </remarks>
        [Browsable(false)]
        public string Type
        {
            get
            {
                return type;
            }
            set { type = value; }
        }

        /// <summary>
        /// Defines the Id of this Revetment Segment
        /// </summary>
        [Browsable(false)]
        public string Id { get; set; }

        /// <summary>
        /// Copies only the description. TopLayerId, BasisLayerId, Type and Id are left at their
        /// defaults in the copy, and the description holds the name.
        /// </summary>
        public override RevetmentZone Clone()
        {
            return new AsphaltZone
                       {
                           AsphaltDescription = this.AsphaltDescription.Clone() as AsphaltDescription
                       };
        }
}
}
