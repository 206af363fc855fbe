/*
 * Describes one unit either by a linear factor and offset or by a custom converter.
 * HasCustomConverter tells which set is meaningful, and the other set keeps default values, 0 or
 * null.
 */
using System;

namespace Quarovan.Standard.Units
{
    internal class QuantityUnit
    {
        public QuantityUnit(Enum unit, double factor, double offset = 0.0)
        {
            Unit = unit;
            Factor = factor;
            Offset = offset;
            HasCustomConverter = false;
        }

        public QuantityUnit(Enum unit, IUnitConverter converter)
        {
            Unit = unit;
            Converter = converter;
            HasCustomConverter = true;
        }

        public Enum Unit { get; private set; }

        public double Factor { get; private set; }

        public double Offset { get; private set; }

        public IUnitConverter Converter { get; private set; }

        public bool HasCustomConverter { get; private set; }
    }
}
