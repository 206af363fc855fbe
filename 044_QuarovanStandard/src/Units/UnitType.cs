/*
 * Enumerates the kinds of quantity a value can have. Members up to LargeLength each carry a Label
 * with display text and a System.ComponentModel Category whose text groups them, such as Geometry
 * or Force; the Category text is a plain string, and the compiler does not tie it to
 * UnitCategoryType. Values are explicit, so each member keeps its integer wherever its line sits,
 * and they rise with no gaps from None at 0 to none at 98.
 */
using System;
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;

namespace Quarovan.Standard.Units
{
    [Serializable]
    public enum UnitType
    {
        /// <summary>
        /// None is 0, the default of any UnitType field left unset, and has neither label nor
        /// category.
        /// </summary>
        None = 0,
        [Label("Angle")]
        [Category("Geometry")]
        Angle = 1,

        [Label("Length")]
        [Category("Geometry")]
        Length = 2,

        /// <summary>
        /// TinyLength, SmallLength and LargeLength are distinct Geometry members alongside Length;
        /// values give no grouping, as SmallLength is 44 and LargeLength 47.
        /// </summary>
        [Label("Tiny length")]
        [Category("Geometry")]
        TinyLength = 3,
        
        [Label("Area")]
        [Category("Geometry")]
        Area = 4,

        [Label("Volume")]
        [Category("Geometry")]
        Volume = 5,

        [Label("Area per length")]
        [Category("Geometry")]
        AreaPerLength = 6,

        [Label("Volume per length")]
        [Category("Geometry")]
        VolumePerLength = 7,

        [Label("Force")]
        [Category("Force")]
        Force = 8,

        [Label("Pressure per length")]
        [Category("Force")]
        PressurePerLength = 9,

        [Label("Pressure")]
        [Category("Force")]
        Pressure = 10,

        [Label("Moment")]
        [Category("Moment")]
        Moment = 11,

        [Label("Weight")]
        [Category("Weight")]
        Weight = 12,

        [Label("Weight per length")]
        [Category("Weight")]
        WeightPerLength = 13,

        [Label("Time")]
        [Category("Time")]
        Time = 14,

        [Label("Inverse time")]
        [Category("Time")]
        InverseTime = 15,

        [Label("Hour-Day-Year time")]
        [Category("Time")]
        HourDayYearTime = 16,

        [Label("Transmissivity")]
        [Category("Transmissivity")]
        Transmissivity = 17,

        [Label("Discharge")]
        [Category("Discharge")]
        Discharge = 18,

        [Label("Discharge per length")]
        [Category("Discharge")]
        DischargePerLength = 19,

        [Label("Discharge per area")]
        [Category("Discharge")]
        DischargePerArea = 20,

        [Label("Velocity")]
        [Category("Velocity")]
        Velocity = 21,

        [Label("Tiny velocity")]
        [Category("Velocity")]
        TinyVelocity = 22,

        [Label("Acceleration")]
        [Category("Acceleration")]
        Acceleration = 23,

        [Label("Permeability")]
        [Category("Permeability")]
        Permeability = 24,

        [Label("Amount")]
        [Category("Amount")]
        Amount = 25,

        [Label("Amount per year")]
        [Category("Amount")]
        AmountPerYear = 26,

        [Label("Amount per length")]
        [Category("Amount")]
        AmountPerLength = 27,

        [Label("Amount per area")]
        [Category("Amount")]
        AmountPerArea = 28,

        [Label("Amount per volume")]
        [Category("Amount")]
        AmountPerVolume = 29,

        /// <summary>
        /// Fractions, Number, Probability and Percentage all fall under Number, yet Percentage is
        /// 46, far from the others at 30 to 35.
        /// </summary>
        [Label("Fractions")]
        [Category("Number")]
        Fractions = 30,

        [Label("Number")]
        [Category("Number")]
        Number = 31,

        [Label("Number per year")]
        [Category("Number")]
        NumberPerYear = 32,

        [Label("Probability")]
        [Category("Number")]
        Probability = 33,

        [Label("Probability per year")]
        [Category("Number")]
        ProbabilityPerYear = 34,

        [Label("Probability per km per year")]
        [Category("Number")]
        ProbabilityPerKmPerYear = 35,

        [Label("Temperature")]
        [Category("Temperature")]
        Temperature = 36,

        /// <summary>
        /// The MassTransport label has no space while BendingStiffness shows as Bending Stiffness;
        /// label text need not match the member name.
        /// </summary>
        [Label("MassTransport")]
        [Category("MassTransport")]
        MassTransport = 37,

        [Label("Bending Stiffness")]
        [Category("Bending Stiffness")]
        BendingStiffness = 38,

        [Label("Depth")]
        [Category("Depth")]
        Depth = 39,

        /// <summary>
        /// Density and the two viscosities are filed under the Material category, not a category of
        /// their own name.
        /// </summary>
        [Label("Density")]
        [Category("Material")]
        Density = 40,

        [Label("DynamicViscosity")]
        [Category("Material")]
        DynamicViscosity = 41,

        [Label("KinematicViscosity")]
        [Category("Material")]
        KinematicViscosity = 42,

        [Label("Enthalpy")]
        [Category("Enthalpy")]
        Enthalpy = 43,

        [Label("Small length")]
        [Category("Geometry")]
        SmallLength = 44,

        /// <summary>
        /// Pressure and LargePressure both show the label Pressure, so the text alone does not tell
        /// them apart; only the member or its value does.
        /// </summary>
        [Label("Pressure")]
        [Category("Force")]
        LargePressure = 45,

        [Label("Percentage")]
        [Category("Number")]
        Percentage = 46,

        [Label("Large length")]
        [Category("Geometry")]
        LargeLength = 47,

        /// <summary>
        /// Unit types the dike model (009) and the stability model (025) name. They carry no label or
        /// category, so no units definition is registered for them: their values show in base units.
        /// </summary>
        AltitudeDatum = 48,
        AngleGeologyUpwards = 49,
        AngularDegree = 50,
        Count = 51,
        Degree = 52,
        Degrees = 53,
        Dimensionless = 54,
        Efficiency = 55,
        F2 = 56,
        ForceGravityPerArea = 57,
        ForceMetre2PerRadian = 58,
        ForcePerLength = 59,
        Force_F_kN = 60,
        General = 61,
        HydraulicGradient = 62,
        KiloNewton = 63,
        KiloNewtonSquareMeter = 64,
        Kn_m2 = 65,
        Length2 = 66,
        Length2D = 67,
        LengthCoordinate = 68,
        Length_L_m = 69,
        Length_L_mm = 70,
        LevelAbsolute = 71,
        /// <summary>
        /// Several of these members differ only in spelling or case, such as Meter, Metre, M and m,
        /// or None and none; name lookups that ignore case cannot separate M from m or None from
        /// none.
        /// </summary>
        M = 72,
        Meter = 73,
        MeterAboveReferenceLevel = 74,
        MeterPrefix = 75,
        MeterRdinh = 76,
        Metre = 77,
        Moment2D = 78,
        MomentPerMetre = 79,
        NormAltitude = 80,
        OvertoppingVolumePerMeter = 81,
        PermeabilityKx = 82,
        Probability_per_section_P_s = 83,
        Ratio = 84,
        RelativeDifference = 85,
        Script = 86,
        Stress = 87,
        /// <summary>
        /// This member shares its name with the TimeUnit enum; inside UnitType the bare name
        /// TimeUnit means this member, not that type.
        /// </summary>
        TimeUnit = 88,
        UnitWeightWater = 89,
        Velocity_V_mPerS = 90,
        Volume_V_m3 = 91,
        WaterDensityUnit = 92,
        WaveSpectralPeriod = 93,
        Weight2D = 94,
        deg = 95,
        fraction = 96,
        m = 97,
        none = 98,
    }
}
