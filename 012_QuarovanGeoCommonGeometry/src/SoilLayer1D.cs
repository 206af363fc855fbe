/*
 * A horizontal layer of a 1D profile, defined by its top level. Its bottom is found through
 * SoilProfile, so setting it edits the layer below or the profile bottom. CompareTo sorts layers
 * from the highest top down.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using System;
using System.Xml.Serialization;

namespace Quarovan.Geo.Common.Geometry
{
    [XmlOldName("Quarovan.Geotechnics.SoilLayer1D")]
    public class SoilLayer1D : SoilLayer, ISoilProfileProvider, ICloneable,IComparable<SoilLayer1D>
    {
        private double topLevel;
        /// <summary>
        /// Holds only the last value read through BottomLevel; the NaN start is replaced on the
        /// first read.
        /// </summary>
        private double bottomLevel = Double.NaN;

        public SoilLayer1D()
        {
            Name = "DefaultNameSoilLayer1D";
        }

        /// <summary>
        /// Sets the field directly, so the 1e-3 threshold of the setter does not apply.
        /// </summary>
        public SoilLayer1D(Soil soil, double topLevel) : this()
        {
            Soil = soil;
            this.topLevel = topLevel;
        }

        [Unit(UnitType.Z)]
        public virtual double TopLevel
        {
            get { return topLevel; }
            set
            {
                // Changes of 1e-3 or less are dropped. Example: from 5.0, setting 5.0008 keeps
                // 5.0, while 5.002 is stored.
                if (Math.Abs(value - topLevel) > 1E-3)
                {
                    topLevel = value;
                }
            }
        }

        [Unit(UnitType.Z)]
        [XmlIgnore]
        public virtual double BottomLevel
        {
            // The bottom is looked up again on every read, so it follows changes of the layers and
            // the profile. It is 0 when there is no profile.
            get
            {
                bottomLevel = SoilProfile == null ? 0 : SoilProfile.GetBottomLevel(this);
                return bottomLevel;
            }
            set
            {
                // Setting the bottom moves the top of the layer below, or the profile bottom if
                // this is the lowest layer; the next read of BottomLevel looks the new bottom up.
                if (Math.Abs(value - BottomLevel) > 1E-3)
                {
                    var layerBelow = LayerBelow();
                    if (layerBelow != null)
                    {
                        // Writes the private field, bypassing the neighbour's 1e-3 threshold.
                        layerBelow.topLevel = value;
                    }
                    else if (SoilProfile != null)
                    {
                        SoilProfile.BottomLevel = value;
                    }
                    // Also lowers the profile bottom when the value lies below it, which the
                    // branch above skips when there is a layer below.
                    if (SoilProfile != null && value < SoilProfile.BottomLevel)
                    {
                        SoilProfile.BottomLevel = value;
                    }
                }
            }
        }

        [Unit(UnitType.Length)]
        [Translation("LayerHeight")]
        public double Height
        {
            get
            {
                // Without a profile BottomLevel reads 0, so Height equals TopLevel.
                return TopLevel - BottomLevel;
            }
        }

        [XmlIgnore]
        public SoilProfile1D SoilProfile { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// SoilProfile is not copied, so the clone reads its bottom as 0. Its top starts at 0 and
        /// goes through the threshold, so a source top within 1e-3 of 0 stays 0.
        /// </summary>
        public virtual object Clone()
        {
            var newLayer = new SoilLayer1D();
            newLayer.Assign(this);
            return newLayer;
        }

        public int CompareTo(SoilLayer1D other)
        {
            // Example: tops 3 and 1 give -(3.CompareTo(1)) = -1, so the layer at 3 sorts first.
            return -TopLevel.CompareTo(other.TopLevel);
        }

        private SoilLayer1D LayerBelow()
        {
            return SoilProfile == null ? null : SoilProfile.GetLayerBelow(this);
        }

        private void Assign(SoilLayer1D layer)
        {
            Name = layer.Name;
            TopLevel = layer.TopLevel;
            Soil = layer.Soil;
            IsAquifer = layer.IsAquifer;
            WaterpressureInterpolationModel = layer.WaterpressureInterpolationModel;
            NewInStage = layer.NewInStage;
        }

        protected delegate SoilLayer1D LayerGetFunction(SoilLayer1D layer);
    }
}
