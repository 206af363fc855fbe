using System;

namespace Quarovan.Standard.Units
{
    internal class QuantityUnit
    {
        /// <summary>
        /// Linear unit: Factor and Offset define the conversion, and no converter is set.
        /// </summary>
        /// <summary>
        /// The base unit of its quantity (factor 1).
        /// </summary>
        public QuantityUnit(Enum unit) : this(unit, 1.0)
        {
        }

        public QuantityUnit(Enum unit, double factor, double offset = 0)
        {
            Unit = unit;
            Factor = factor;
            Offset = offset;
            HasCustomConverter = false;
        }
        /// <summary>
        /// Non-linear unit such as a slope cotangent: the converter does the work and Factor and
        /// Offset stay zero.
        /// </summary>
        public QuantityUnit(Enum unit, IUnitConverter converter)
        {
            Unit = unit;
            Converter = converter;
            HasCustomConverter = true;
        }
        public Enum Unit { get; }

        public double Factor { get; }

        public double Offset { get; }

        public IUnitConverter Converter { get; }

        /// <summary>
        /// Tells callers whether to use Converter or Factor and Offset.
        /// </summary>
        public bool HasCustomConverter { get; }
    }
}
