/*
 * Holds preset stress values for one Soil: either a single center value or, when TopBottom is set,
 * a top and a bottom value. Each of the three FixedStressValue slots keeps a back reference to its
 * owner and a fixed position. The parameterless constructor sets these, each property setter
 * reapplies them, and FixedStressValue.ToString uses both to name itself after the soil. The two
 * value constructors write one StressValueType quantity into the center slot, or into both the top
 * and bottom slots, and reject other types.
 */
using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    public class FixedSoilStress
    {
        /// <summary>
        /// All three slots are created up front, so a single-value instance still has top and
        /// bottom objects left at their defaults.
        /// </summary>
        private FixedStressValue centerStressValue = new FixedStressValue();
        private FixedStressValue topStressValue = new FixedStressValue();
        private FixedStressValue bottomStressValue = new FixedStressValue();

        /// <summary>
        /// Must exist for serializer
        /// </summary>
        public FixedSoilStress()
        {
            // The default values get their back reference and position here. The other
            // constructors chain to this one, so their values get the same setup.
            centerStressValue.FixedStressPosition = FixedStressPosition.Center;
            topStressValue.FixedStressPosition = FixedStressPosition.Top;
            bottomStressValue.FixedStressPosition = FixedStressPosition.Bottom;
            
            centerStressValue.FixedSoilStress = this;
            topStressValue.FixedSoilStress = this;
            bottomStressValue.FixedSoilStress = this;
        }

        /// <summary>
        /// Chains to this() first, so the slots are wired up before the value is written.
        /// </summary>
        public FixedSoilStress(Soil soil, StressValueType type, double value) : this()
        {
            Soil = soil;
            
            switch (type)
            {
                case StressValueType.POP:
                    CenterStressValue.POP = value;
                    break;
                case StressValueType.OCR:
                    CenterStressValue.OCR = value;
                    break;
                case StressValueType.Measured:
                    CenterStressValue.MeasuredStress = value;
                    break;
                case StressValueType.Yield:
                    CenterStressValue.YieldStress = value;
                    break;
                case StressValueType.Qt:
                    CenterStressValue.Qt = value;
                    break;
                // Any StressValueType outside the five listed cases throws NotSupportedException
                // naming the type.
                default:
                    throw new NotSupportedException(type.ToString());
            }
        }

        public FixedSoilStress(Soil soil, StressValueType type, double topValue, double bottomValue) : this()
        {
            Soil = soil;
            // The single-value constructor leaves TopBottom false; this one sets it to mark the
            // pair form.
            TopBottom = true;

            switch (type)
            {
                case StressValueType.POP:
                    TopStressValue.POP = topValue;
                    BottomStressValue.POP = bottomValue;
                    break;
                case StressValueType.OCR:
                    TopStressValue.OCR = topValue;
                    BottomStressValue.OCR = bottomValue;
                    break;
                case StressValueType.Measured:
                    TopStressValue.MeasuredStress = topValue;
                    BottomStressValue.MeasuredStress = bottomValue;
                    break;
                case StressValueType.Yield:
                    TopStressValue.YieldStress = topValue;
                    BottomStressValue.YieldStress = bottomValue;
                    break;
                case StressValueType.Qt:
                    TopStressValue.Qt = topValue;
                    BottomStressValue.Qt = bottomValue;
                    break;
                default:
                    throw new NotSupportedException(type.ToString());
            }
        }

        public Soil Soil { get; set; }
        public bool TopBottom { get; set; }

        public FixedStressValue CenterStressValue {
            get { return centerStressValue; }
            set
            {
                // Assigning a slot rebinds the new object's owner and position. An object moved
                // here from another slot or instance takes this slot's settings.
                centerStressValue = value;
                centerStressValue.FixedSoilStress = this;
                centerStressValue.FixedStressPosition = FixedStressPosition.Center;
            }
        }

        public FixedStressValue TopStressValue {
            get { return topStressValue; }
            set
            {
                topStressValue = value;
                topStressValue.FixedSoilStress = this;
                topStressValue.FixedStressPosition = FixedStressPosition.Top;
            }
        }

        public FixedStressValue BottomStressValue {
            get { return bottomStressValue; }
            set
            {
                bottomStressValue = value;
                bottomStressValue.FixedSoilStress = this;
                bottomStressValue.FixedStressPosition = FixedStressPosition.Bottom;
            }
        }

        public override string ToString()
        {
            // Requires Soil to be set, because every slot's name is built from this text.
            return Soil.ToString();
        }
    }

    public class FixedStressValue : StressValue
    {
        public FixedSoilStress FixedSoilStress { get; set; }

        public FixedStressPosition FixedStressPosition { get; set; }

        public override string ToString()
        {
            switch (FixedStressPosition)
            {
                case FixedStressPosition.Center:
                    // With no owner, the null-conditional gives null for the center. Top and
                    // bottom give just the suffix, because concatenating null adds nothing. For a
                    // soil whose text is S, the top slot reads S.Top.
                    return FixedSoilStress?.ToString();
                case FixedStressPosition.Top:
                    return FixedSoilStress?.ToString() + ".Top";
                case FixedStressPosition.Bottom:
                    return FixedSoilStress?.ToString() + ".Bottom";
                default:
                    // Any position other than the three handled above throws
                    // NotSupportedException.
                    throw new NotSupportedException(FixedStressPosition.ToString());
            }
        }
    }
}
