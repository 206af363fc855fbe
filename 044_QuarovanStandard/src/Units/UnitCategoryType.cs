/*
 * Names the groups that units are sorted into, each with an explicit value from 0 to 26.
 */
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;

namespace Quarovan.Standard.Units
{
    public enum UnitCategoryType
    {
        Geometry = 0,
        Force = 1,
        Strength = 2,
        Loads = 3,
        Moment = 4,

        /// <summary>
        /// Only StressPressure carries a Label and Category, whose text Stress/Pressure holds a
        /// slash that a member name cannot.
        /// </summary>
        [Label("Stress/Pressure")]
        [Category("Stress/Pressure")]
        StressPressure = 5,

        Weight = 6,
        Time = 7,
        Transmissivity = 8,
        Discharge = 9,
        Permeability = 10,
        Amount = 11,
        Number = 12,
        Temperature = 13,
        BendingStiffness = 14,
        MassTransport = 15,
        Depth = 16,
        Material = 17,
        Velocity = 18,
        Acceleration = 19,
        Enthalpy = 20,
        /// <summary>
        /// Numbers, Discharges and WeightAndForces are separate members from Number, Discharge,
        /// Weight and Force, with their own values.
        /// </summary>
        Numbers = 21,
        WeightAndForces = 22,
        Discharges = 23,
        Density = 24,
        DynamicViscosity = 25,
        KinematicViscosity = 26,
    }
}
