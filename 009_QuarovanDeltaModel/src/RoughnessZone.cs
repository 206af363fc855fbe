/*
 * Wraps a RoughnessDescription as a revetment zone, exposing its type, roughness and revetment
 * string as pass-through properties and as the zone's Data. The default constructor turns on
 * standard roughness, so picking a type through the zone also sets its roughness. It also
 * subscribes to DataEventPublisher, so each change to the current description is raised again as
 * an AfterChange on the zone.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;
using Quarovan.Standard.Reflection;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// <see cref="RoughnessZone"/> is a <see cref="RevetmentZone"/> containing <see cref="RoughnessDescription"/>.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.RevetmentZone")]
    public class RoughnessZone : RevetmentZone
    {
        
        public RoughnessZone()
        {
            RoughnessDescription.UseStandardRoughness = true;
            RoughnessDescription.Name = string.Empty;

            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        /// <summary>
        /// Marked obsolete with the error flag set, so any call to this constructor fails to
        /// compile.
        /// </summary>
        [Obsolete("Not used anymore", true)]
        public RoughnessZone(string name, RoughnessType roughnessType, double roughness)
        {
            RoughnessDescription.UseStandardRoughness = true;
            RoughnessDescription.Name = name;
            RoughnessDescription.RoughnessType = roughnessType;
            RoughnessDescription.Roughness = roughness;
        }

        RoughnessDescription roughnessDescription = new RoughnessDescription();

        [Browsable(false)]
        public RoughnessDescription RoughnessDescription
        {
            get
            {
                return roughnessDescription;
            }
            // Replacing the description needs no new subscription: the handler compares against
            // whichever description is current, so changes to a replaced one are no longer
            // relayed.
            set
            {
                roughnessDescription = value;
            }
        }

        [Browsable(false)]
        [Data]
        public string RevetmentString
        {
            get
            {
                return RoughnessDescription.RevetmentString;
            }
        }

        [XmlIgnore]
        [Label("Revetment type")]
        [Description("Revetment type")]
        [PropertyOrder(1, 3)]
        [Data]
        public RoughnessType RoughnessType
        {
            get
            {
                return this.RoughnessDescription.RoughnessType;
            }
            set
            {
                this.RoughnessDescription.RoughnessType = value;
            }
        }

        [XmlIgnore]
        [Minimum(0.0)]
        [Maximum(1.0)]
        [Format("F2")]
        [PropertyOrder(1, 2)]
        public double Roughness
        {
            get
            {
                return RoughnessDescription.Roughness;
            }
            set
            {
                RoughnessDescription.Roughness = value;
            }
        }

        [Browsable(false)]
        public override ISegmentDescription Data
        {
            get
            {
                return RoughnessDescription;
            }
        }

        public override string ToString()
        {
            return RoughnessDescription.ToString();
        }

        /// <summary>
        /// The new zone's constructor enables standard roughness on its own description, but that
        /// description is then replaced by a clone of this one, whose UseStandardRoughness is off
        /// and whose name is the default.
        /// </summary>
        public override RevetmentZone Clone()
        {
            return new RoughnessZone { RoughnessDescription = RoughnessDescription.Clone() as RoughnessDescription };
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // The subscription is global, so every published change arrives here; only those
            // raised by this zone's current description are forwarded.
            if (sender == RoughnessDescription)
            {
                DataEventPublisher.AfterChange(this);
            }
        }
    }
}
