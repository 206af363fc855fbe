/*
 * Holds one level (Z) of a vertical stress listing together with the water and total pressure
 * found there, and derives the effective pressure from those two. Unset pressures stay NaN, and
 * IsVisible hides them in property views. Instances sort from the highest Z down, which is the
 * order the stress listing relies on.
 */
using System;
using System.ComponentModel;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using System.ComponentModel;
using Quarovan.Standard.Units;

namespace Quarovan.Stability
{
    /// <summary>
    /// <see cref="GeometryLevelStress"/> is a specific geometry point which knows stress information as well.
    /// </summary>
    public class GeometryLevelStress : IVisibleEnabled, IComparable<GeometryLevelStress>
    {
        /// <summary>
        /// NaN means the pressure has not been computed yet. IsVisible uses that to hide the
        /// property.
        /// </summary>
        private double totalPressure = double.NaN;
        private double waterPressure = double.NaN;

        /// <summary>
        /// Creates a new instance of <see cref="GeometryLevelStress"/>.
        /// </summary>
        public GeometryLevelStress() { }

        #region Properties
        [PropertyOrder(0, 1), ReadOnly(true), Format("F3")]
        [Unit(UnitType.Meter), Label("Z")]
        [Description("Z Coordinate of the stress")]
        public double Z { get; set; }
        [Unit(UnitType.KiloNewtonSquareMeter), PropertyOrder(1, 1), ReadOnly(true), Label("Water"), Format("F3")]
        [Description("Water stress")]
        public double WaterPressure
        {
            get { return waterPressure; }
            set { waterPressure = value; }
        }
        [Unit(UnitType.KiloNewtonSquareMeter), PropertyOrder(1, 2), ReadOnly(true), Label("Total"), Description("Total stress"), Format("F3")]
        public double TotalPressure
        {
            get { return totalPressure; }
            set { totalPressure = value; }
        }
        [Unit(UnitType.KiloNewtonSquareMeter), PropertyOrder(1, 3), Label("Effective"), Description("Effective stress"), Format("F3")]
        public double EffectivePressure
        {
            get
            {
                // The value is NaN while either pressure is still unset, because NaN carries
                // through the subtraction. For example, total 50 and water 20 give 30.
                return TotalPressure - WaterPressure;
            }
        }
        #endregion

        #region Implement IPropertyData
        #region IVisibleEnabled Members

        public bool IsVisible(string property)
        {
            // Only the two stored pressures can be hidden, and only while they are NaN. Every
            // other property, including the derived effective pressure, is always shown.
            switch (property)
            {
                case "WaterPressure":
                    return !double.IsNaN(WaterPressure);
                case "TotalPressure":
                    return !double.IsNaN(TotalPressure);
                default:
                    return true;
            }
        }

        public bool IsEnabled(string property)
        {
            // Every property reports as not editable, whatever its name.
            return false;
        }

        #endregion
        #endregion

        public override string ToString()
        {
            return Z.ToString("F3");
        }

        public int CompareTo(GeometryLevelStress other)
        {
            // The result is negated so that List.Sort orders levels by descending Z. For example,
            // Z = 2 sorts before Z = -1.
            return -Z.CompareTo(other.Z);
        }
    }
}
