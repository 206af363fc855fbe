/*
 * Registers every quantity the program knows with UnitsManager, each with its list of display
 * units and conversions, and exposes the user's chosen unit for each quantity as a typed enum
 * property. A single static instance is built when the type is first used. Its constructor fills
 * UnitsManager only while that manager holds no definitions, and during that pass it records which
 * property name belongs to which UnitType. Reads go straight to the index stored in UnitsManager.
 * Writes go through SetUnit, which wraps the change in DataEventPublisher before and after
 * notifications. IsVisible later uses the recorded name map to decide which properties a caller
 * should show.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Units
{
    /// <summary>
    /// Class holding all known quantities and their units.
    /// To be used to generate the users model
    /// </summary>
    public class KnownUnits : IVisibleEnabled
    {
        /// <summary>
        /// Created by the static field initializer the first time the type is used, so the
        /// constructor, and with it the whole registration pass, runs at that moment. The Units
        /// property hands out this instance, which is the one whose knownUnitNames map gets filled
        /// if it is the one that registers.
        /// </summary>
        private static readonly KnownUnits knownUnits = new KnownUnits();

        /// <summary>
        /// Maps a property name, as StaticReflection.GetMemberName produces it from lambdas such as
        /// ku =&gt; ku.Length, to that property's UnitType. The map belongs to each instance and
        /// only RegisterUnit writes to it. An instance created after UnitsManager already holds
        /// definitions therefore keeps this map empty, and IsVisible on that instance answers false
        /// for every property.
        /// </summary>
        private readonly Dictionary<string, UnitType> knownUnitNames = new Dictionary<string, UnitType>();

        /// <summary>
        /// Static, so every instance shares it. It starts false, and nothing in this class changes
        /// it except the Loaded setter.
        /// </summary>
        private static bool loaded = false;

        /// <summary>
        /// Normal constructor. If there are not yet any unit definitions the
        /// units will be registered
        /// </summary>
        public KnownUnits()
        {
            // The count check makes registration a one-time step for UnitsManager. The first
            // instance finds the list empty and registers all quantities. Later instances skip the
            // step, so UnitsManager is not handed the same definitions a second time.
            if (UnitsManager.UnitsDefinitionList.Count == 0)
            {
                // Besides filling UnitsManager, this call is the only thing that fills this
                // instance's knownUnitNames.
                RegisterUnits();
            }
        }

        /// <summary>
        /// Static referene to current known units
        /// </summary>
        public static KnownUnits Units
        {
            // Always returns the instance built by the static initializer, never a new one. Every
            // caller therefore shares the same name map and passes the same object to
            // DataEventPublisher when setting units.
            get { return knownUnits; }
        }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>The length.</value>
        [Category("Geometry")]
        [Label("Length")]
        public GeometryLengthUnit Length
        {
            get
            {
                // GetUserUnitIndex yields the user's current choice for UnitType.Length, and the
                // cast reads it as a GeometryLengthUnit member. The index UnitsManager stores must
                // therefore line up with the enum's underlying values. An integer outside the
                // enum's range still casts without error and comes back as an unnamed enum value.
                return (GeometryLengthUnit) UnitsManager.GetUserUnitIndex(UnitType.Length);
            }
            set
            {
                // The value is boxed to Enum for SetUnit. The lambda ku => ku.Length is an
                // expression tree, passed only so its member name, Length, can label the change
                // events. Every setter below follows this pattern, each pairing its own UnitType
                // with a lambda that names its own property. A mismatched pair would store one
                // quantity's choice under another property's event name.
                SetUnit(UnitType.Length, value,
                        ku => ku.Length);
            }
        }

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        /// <value>The angle.</value>
        [Category("Geometry")]
        [Label("Angle")]
        public GeometryAngleUnit Angle
        {
            get
            {
                // The stored choice may be a scale unit such as deg, rad or grad, or tan or cot,
                // which RegisterUnits wires to custom converters instead of factors.
                return (GeometryAngleUnit) UnitsManager.GetUserUnitIndex(UnitType.Angle);
            }
            set
            {
                SetUnit(UnitType.Angle, value,
                        ku => ku.Angle);
            }
        }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>The length.</value>
        [Category("Geometry")]
        [Label("Tiny length")]
        public TinyLengthUnit TinyLength
        {
            get
            {
                // TinyLength, SmallLength and LargeLength each have their own UnitType and their
                // own stored choice, separate from Length. This holds even where their enums share
                // a unit name such as mm.
                return (TinyLengthUnit) UnitsManager.GetUserUnitIndex(UnitType.TinyLength);
            }
            set
            {
                // Setting TinyLength raises events named TinyLength only; the Length choice is not
                // touched.
                SetUnit(UnitType.TinyLength, value,
                        ku => ku.TinyLength);
            }
        }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>The length.</value>
        [Category("Geometry")]
        [Label("Small length")]
        public SmallLengthUnit SmallLength
        {
            get
            {
                return (SmallLengthUnit) UnitsManager.GetUserUnitIndex(UnitType.SmallLength);
            }
            set
            {
                SetUnit(UnitType.SmallLength, value,
                        ku => ku.SmallLength);
            }
        }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>The length.</value>
        [Category("Geometry")]
        [Label("Large length")]
        public LargeLengthUnit LargeLength
        {
            get
            {
                return (LargeLengthUnit) UnitsManager.GetUserUnitIndex(UnitType.LargeLength);
            }
            set
            {
                SetUnit(UnitType.LargeLength, value,
                        ku => ku.LargeLength);
            }
        }

        /// <summary>
        /// Gets or sets the area.
        /// </summary>
        /// <value>The area.</value>
        [Category("Geometry")]
        [Label("Area")]
        public AreaUnit Area
        {
            get
            {
                // Area's choice is stored under UnitType.Area, independent of the Length choice.
                // Picking mm for Length does not switch Area to mm2.
                return (AreaUnit) UnitsManager.GetUserUnitIndex(UnitType.Area);
            }
            set
            {
                SetUnit(UnitType.Area, value,
                        ku => ku.Area);
            }
        }

        /// <summary>
        /// Gets or sets the volume.
        /// </summary>
        /// <value>The volume.</value>
        [Category("Geometry")]
        [Label("Volume")]
        public VolumeUnit Volume
        {
            get
            {
                // Volume registers only m3 in RegisterUnits. Whether this property is shown still
                // depends on how many members VolumeUnit declares, as IsVisible counts enum
                // members.
                return (VolumeUnit) UnitsManager.GetUserUnitIndex(UnitType.Volume);
            }
            set
            {
                SetUnit(UnitType.Volume, value,
                        ku => ku.Volume);
            }
        }

        /// <summary>
        /// Gets or sets the area per length.
        /// </summary>
        /// <value>The area per length.</value>
        [Category("Geometry")]
        [Label("Area per length")]
        public AreaPerLengthUnit AreaPerLength
        {
            get
            {
                return (AreaPerLengthUnit) UnitsManager.GetUserUnitIndex(UnitType.AreaPerLength);
            }
            set
            {
                SetUnit(UnitType.AreaPerLength, value,
                        ku => ku.AreaPerLength);
            }
        }

        /// <summary>
        /// Gets or sets the volume pe length.
        /// </summary>
        /// <value>The volume pe length.</value>
        [Category("Geometry")]
        [Label("Volume per length")]
        public VolumePerLengthUnit VolumePerLength
        {
            get
            {
                return (VolumePerLengthUnit) UnitsManager.GetUserUnitIndex(UnitType.VolumePerLength);
            }
            set
            {
                SetUnit(UnitType.VolumePerLength, value,
                        ku => ku.VolumePerLength);
            }
        }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The time.</value>
        [Category("Time")]
        [Label("Time")]
        public TimeUnit Time
        {
            get
            {
                // Time, InverseTime and HourDayYearTime are three separate quantities with
                // separate choices; changing one does not move the others. Their references also
                // differ: seconds for Time and per second for InverseTime, but hours for
                // HourDayYearTime.
                return (TimeUnit) UnitsManager.GetUserUnitIndex(UnitType.Time);
            }
            set
            {
                SetUnit(UnitType.Time, value,
                        ku => ku.Time);
            }
        }

        /// <summary>
        /// Gets or sets the inverse time.
        /// </summary>
        /// <value>The inverse time.</value>
        [Category("Time")]
        [Label("Inverse time")]
        public InverseTimeUnit InverseTime
        {
            get
            {
                return (InverseTimeUnit) UnitsManager.GetUserUnitIndex(UnitType.InverseTime);
            }
            set
            {
                SetUnit(UnitType.InverseTime, value,
                        ku => ku.InverseTime);
            }
        }

        /// <summary>
        /// Gets or sets the hour day year time.
        /// </summary>
        /// <value>The hour day year time.</value>
        [Category("Time")]
        [Label("Hour-Day-Year time")]
        public HourDayYearTimeUnit HourDayYearTime
        {
            get
            {
                // HourDayYearTime uses hours as its reference instead of seconds, so values read
                // through it are on a different base from Time.
                return (HourDayYearTimeUnit) UnitsManager.GetUserUnitIndex(UnitType.HourDayYearTime);
            }
            set
            {
                SetUnit(UnitType.HourDayYearTime, value,
                        ku => ku.HourDayYearTime);
            }
        }

        /// <summary>
        /// Gets or sets the fraction.
        /// </summary>
        /// <value>The fraction.</value>
        [Category("Numbers")]
        [Label("Fraction")]
        public FractionUnit Fractions
        {
            get
            {
                // Fractions and Percentage are distinct UnitTypes. Fractions offers four scalings
                // of a plain fraction, while RegisterUnits gives Percentage a single unit.
                return (FractionUnit) UnitsManager.GetUserUnitIndex(UnitType.Fractions);
            }
            set
            {
                SetUnit(UnitType.Fractions, value,
                        ku => ku.Fractions);
            }
        }

        /// <summary>
        /// Gets or sets the percentage.
        /// </summary>
        /// <value>The percentage.</value>
        [Category("Numbers")]
        [Label("Percentage")]
        public PercentageUnit Percentage
        {
            get
            {
                return (PercentageUnit) UnitsManager.GetUserUnitIndex(UnitType.Percentage);
            }
            set
            {
                SetUnit(UnitType.Percentage, value,
                        ku => ku.Percentage);
            }
        }

        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>The number.</value>
        [Category("Numbers")]
        [Label("Number")]
        public NumberUnit Number
        {
            get
            {
                // Number and NumberPerYear each register a single unit at factor 1, so their
                // stored choice can only be that one unit.
                return (NumberUnit) UnitsManager.GetUserUnitIndex(UnitType.Number);
            }
            set
            {
                SetUnit(UnitType.Number, value,
                        ku => ku.Number);
            }
        }

        /// <summary>
        /// Gets or sets the number per year.
        /// </summary>
        /// <value>The number per year.</value>
        [Category("Numbers")]
        [Label("Number Per Year")]
        public NumberPerYearUnit NumberPerYear
        {
            get
            {
                return (NumberPerYearUnit) UnitsManager.GetUserUnitIndex(UnitType.NumberPerYear);
            }
            set
            {
                SetUnit(UnitType.NumberPerYear, value,
                        ku => ku.NumberPerYear);
            }
        }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>The amount.</value>
        [Category("Numbers")]
        [Label("Amount")]
        public AmountUnit Amount
        {
            get
            {
                // Amount and AmountPerYear share the same three scalings but are stored and
                // notified separately.
                return (AmountUnit) UnitsManager.GetUserUnitIndex(UnitType.Amount);
            }
            set
            {
                SetUnit(UnitType.Amount, value,
                        ku => ku.Amount);
            }
        }

        /// <summary>
        /// Gets or sets the amount per length.
        /// </summary>
        /// <value>The amount per length.</value>
        [Category("Numbers")]
        [Label("Amount per length")]
        public AmountPerLengthUnit AmountPerLength
        {
            get
            {
                return (AmountPerLengthUnit) UnitsManager.GetUserUnitIndex(UnitType.AmountPerLength);
            }
            set
            {
                SetUnit(UnitType.AmountPerLength, value,
                        ku => ku.AmountPerLength);
            }
        }

        /// <summary>
        /// Gets or sets the amount per area.
        /// </summary>
        /// <value>The amount per area.</value>
        [Category("Numbers")]
        [Label("Amount per area")]
        public AmountPerAreaUnit AmountPerArea
        {
            get
            {
                return (AmountPerAreaUnit) UnitsManager.GetUserUnitIndex(UnitType.AmountPerArea);
            }
            set
            {
                SetUnit(UnitType.AmountPerArea, value,
                        ku => ku.AmountPerArea);
            }
        }

        /// <summary>
        /// Gets or sets the amount per year.
        /// </summary>
        /// <value>The amount per year.</value>
        [Category("Numbers")]
        [Label("Amount per year")]
        public AmountPerYearUnit AmountPerYear
        {
            get
            {
                return (AmountPerYearUnit) UnitsManager.GetUserUnitIndex(UnitType.AmountPerYear);
            }
            set
            {
                SetUnit(UnitType.AmountPerYear, value,
                        ku => ku.AmountPerYear);
            }
        }

        /// <summary>
        /// Gets or sets the amount per volume.
        /// </summary>
        /// <value>The amount per volume.</value>
        [Category("Numbers")]
        [Label("Amount per volume")]
        public AmountPerVolumeUnit AmountPerVolume
        {
            get
            {
                return (AmountPerVolumeUnit) UnitsManager.GetUserUnitIndex(UnitType.AmountPerVolume);
            }
            set
            {
                SetUnit(UnitType.AmountPerVolume, value,
                        ku => ku.AmountPerVolume);
            }
        }

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        /// <value>The weight.</value>
        [Category("WeightAndForces")]
        [Label("Weight")]
        public WeightUnit Weight
        {
            get
            {
                // Weight registers the same unit names as PressurePerLength (kN/m3, N/m3, lb/in3,
                // lb/ft3). It is still a separate UnitType, so the two choices are stored and
                // notified independently.
                return (WeightUnit) UnitsManager.GetUserUnitIndex(UnitType.Weight);
            }
            set
            {
                SetUnit(UnitType.Weight, value,
                        ku => ku.Weight);
            }
        }

        /// <summary>
        /// Gets or sets the weight per length.
        /// </summary>
        /// <value>The weight per length.</value>
        [Category("WeightAndForces")]
        [Label("Weight per length")]
        public WeightPerLengthUnit WeightPerLength
        {
            get
            {
                return (WeightPerLengthUnit) UnitsManager.GetUserUnitIndex(UnitType.WeightPerLength);
            }
            set
            {
                SetUnit(UnitType.WeightPerLength, value,
                        ku => ku.WeightPerLength);
            }
        }

        /// <summary>
        /// Gets or sets the force.
        /// </summary>
        /// <value>The force.</value>
        [Category("WeightAndForces")]
        [Label("Force")]
        public ForceUnit Force
        {
            get
            {
                return (ForceUnit) UnitsManager.GetUserUnitIndex(UnitType.Force);
            }
            set
            {
                SetUnit(UnitType.Force, value,
                        ku => ku.Force);
            }
        }

        /// <summary>
        /// Gets or sets the pressure per length.
        /// </summary>
        /// <value>The pressure per length.</value>
        [Category("WeightAndForces")]
        [Label("Pressure per length")]
        public PressurePerLengthUnit PressurePerLength
        {
            get
            {
                return (PressurePerLengthUnit) UnitsManager.GetUserUnitIndex(UnitType.PressurePerLength);
            }
            set
            {
                SetUnit(UnitType.PressurePerLength, value,
                        ku => ku.PressurePerLength);
            }
        }

        /// <summary>
        /// Gets or sets the pressure.
        /// </summary>
        /// <value>The pressure.</value>
        [Category("WeightAndForces")]
        [Label("Pressure")]
        public PressureUnit Pressure
        {
            get
            {
                return (PressureUnit) UnitsManager.GetUserUnitIndex(UnitType.Pressure);
            }
            set
            {
                // Pressure and LargePressure both offer MPa and GPa with the same factors, yet
                // each keeps its own choice.
                SetUnit(UnitType.Pressure, value, ku => ku.Pressure);
            }
        }

        /// <summary>
        /// Gets or sets the pressure.
        /// </summary>
        /// <value>The pressure.</value>
        [Category("WeightAndForces")]
        [Label("Large Pressure")]
        public LargePressureUnit LargePressure
        {
            get
            {
                return (LargePressureUnit) UnitsManager.GetUserUnitIndex(UnitType.LargePressure);
            }
            set
            {
                // LargePressure lists only MPa and GPa. Its stored index can therefore only refer
                // to one of those two registered units.
                SetUnit(UnitType.LargePressure, value, ku => ku.LargePressure);
            }
        }


        /// <summary>
        /// Gets or sets the moment.
        /// </summary>
        /// <value>The moment.</value>
        [Category("Moment")]
        [Label("Moment")]
        public MomentUnit Moment
        {
            get
            {
                // Moment registers only kNm, so this getter can only meaningfully return that
                // unit.
                return (MomentUnit) UnitsManager.GetUserUnitIndex(UnitType.Moment);
            }
            set
            {
                SetUnit(UnitType.Moment, value,
                        ku => ku.Moment);
            }
        }

        /// <summary>
        /// Gets or sets the transmissivity.
        /// </summary>
        /// <value>The transmissivity.</value>
        [Category("Discharges")]
        [Label("Transmissivity")]
        public TransmissivityUnit Transmissivity
        {
            get
            {
                return (TransmissivityUnit) UnitsManager.GetUserUnitIndex(UnitType.Transmissivity);
            }
            set
            {
                SetUnit(UnitType.Transmissivity, value,
                        ku => ku.Transmissivity);
            }
        }

        /// <summary>
        /// Gets or sets the discharge.
        /// </summary>
        /// <value>The discharge.</value>
        [Category("Discharges")]
        [Label("Discharge")]
        public DischargeUnit Discharge
        {
            get
            {
                // Discharge is measured against cubic metres per day, while DischargePerLength
                // uses cubic metres per second per metre. A value cannot move between them by the
                // time factor alone.
                return (DischargeUnit) UnitsManager.GetUserUnitIndex(UnitType.Discharge);
            }
            set
            {
                SetUnit(UnitType.Discharge, value, ku => ku.Discharge);
            }
        }

        /// <summary>
        /// Gets or sets the discharge per area.
        /// </summary>
        /// <value>The discharge per area.</value>
        [Category("Discharges")]
        [Label("Discharge per area")]
        public DischargePerAreaUnit DischargePerArea
        {
            get
            {
                return (DischargePerAreaUnit) UnitsManager.GetUserUnitIndex(UnitType.DischargePerArea);
            }
            set
            {
                SetUnit(UnitType.DischargePerArea, value, ku => ku.DischargePerArea);
            }
        }

        /// <summary>
        /// Gets or sets the discharge pere length.
        /// </summary>
        /// <value>The discharge pere length.</value>
        [Category("Discharges")]
        [Label("Discharge per length")]
        public DischargePerLengthUnit DischargePerLength
        {
            get
            {
                return (DischargePerLengthUnit) UnitsManager.GetUserUnitIndex(UnitType.DischargePerLength);
            }
            set
            {
                SetUnit(UnitType.DischargePerLength, value, ku => ku.DischargePerLength);
            }
        }

        /// <summary>
        /// Gets or sets the permeability.
        /// </summary>
        /// <value>The permeability.</value>
        [Category("Discharges")]
        [Label("Permeability")]
        public PermeabilityUnit Permeability
        {
            get
            {
                // Permeability uses metres per second as its reference, unlike Transmissivity and
                // Discharge, which use per-day references.
                return (PermeabilityUnit) UnitsManager.GetUserUnitIndex(UnitType.Permeability);
            }
            set
            {
                SetUnit(UnitType.Permeability, value,
                        ku => ku.Permeability);
            }
        }

        /// <summary>
        /// Gets or sets the velocity.
        /// </summary>
        /// <value>The velocity.</value>
        [Category("Velocity")]
        [Label("Velocity")]
        public VelocityUnit Velocity
        {
            get
            {
                return (VelocityUnit) UnitsManager.GetUserUnitIndex(UnitType.Velocity);
            }
            set
            {
                SetUnit(UnitType.Velocity, value,
                        ku => ku.Velocity);
            }
        }

        /// <summary>
        /// Gets or sets the tiny velocity.
        /// </summary>
        /// <value>The tiny velocity.</value>
        [Category("Velocity")]
        [Label("Tiny velocity")]
        public TinyVelocityUnit TinyVelocity
        {
            get
            {
                return (TinyVelocityUnit) UnitsManager.GetUserUnitIndex(UnitType.TinyVelocity);
            }
            set
            {
                SetUnit(UnitType.TinyVelocity, value,
                        ku => ku.TinyVelocity);
            }
        }

        /// <summary>
        /// Gets or sets the acceleration.
        /// </summary>
        /// <value>The acceleration.</value>
        [Category("Acceleration")]
        [Label("Acceleration")]
        public AccelerationUnit Acceleration
        {
            get
            {
                return (AccelerationUnit) UnitsManager.GetUserUnitIndex(UnitType.Acceleration);
            }
            set
            {
                SetUnit(UnitType.Acceleration, value,
                        ku => ku.Acceleration);
            }
        }

        /// <summary>
        /// Gets or sets the temperature.
        /// </summary>
        /// <value>The temperature.</value>
        [Category("Temperature")]
        [Label("Temperature")]
        public TemperatureUnit Temperature
        {
            get
            {
                // Temperature is the only quantity whose registration passes an offset, so its
                // conversions are not pure scalings; see the degK and degF entries in
                // RegisterUnits.
                return (TemperatureUnit) UnitsManager.GetUserUnitIndex(UnitType.Temperature);
            }
            set
            {
                SetUnit(UnitType.Temperature, value,
                        ku => ku.Temperature);
            }
        }

        /// <summary>
        /// Gets or sets the mass transport.
        /// </summary>
        /// <value>The mass transport.</value>
        [Category("MassTransport")]
        [Label("MassTransport")]
        public MassTransportUnit MassTransport
        {
            get
            {
                return (MassTransportUnit) UnitsManager.GetUserUnitIndex(UnitType.MassTransport);
            }
            set
            {
                SetUnit(UnitType.MassTransport, value,
                        ku => ku.MassTransport);
            }
        }


        /// <summary>
        /// Gets or sets the Depth.
        /// </summary>
        /// <value>The depth.</value>
        [Category("Depth")]
        [Label("Depth")]
        public DepthUnit Depth
        {
            get
            {
                return (DepthUnit) UnitsManager.GetUserUnitIndex(UnitType.Depth);
            }
            set
            {
                SetUnit(UnitType.Depth, value,
                        ku => ku.Depth);
            }
        }

        /// <summary>
        /// Gets or sets the bending stiffness.
        /// </summary>
        /// <value>The bending stiffness.</value>
        [Category("Bending Stiffness")]
        [Label("Bending Stiffness")]
        public BendingStiffnessUnit BendingStiffness
        {
            get
            {
                return (BendingStiffnessUnit) UnitsManager.GetUserUnitIndex(UnitType.BendingStiffness);
            }
            set
            {
                SetUnit(UnitType.BendingStiffness, value, ku => ku.BendingStiffness);
            }
        }

        /// <summary>
        /// Gets or sets the probability.
        /// </summary>
        /// <value>The probability.</value>
        [Category("Probability")]
        [Label("Probability")]
        public ProbabilityUnit Probability
        {
            get
            {
                // Probability, ProbabilityPerYear and ProbabilityPerKmPerYear all include a
                // Reliability unit, which uses ReliabilityConverter instead of a factor.
                return (ProbabilityUnit) UnitsManager.GetUserUnitIndex(UnitType.Probability);
            }
            set
            {
                SetUnit(UnitType.Probability, value,
                        ku => ku.Probability);
            }
        }

        /// <summary>
        /// Gets or sets the probability per year.
        /// </summary>
        /// <value>The probability per year.</value>
        [Category("Probability")]
        [Label("Probability per year")]
        public ProbabilityPerYearUnit ProbabilityPerYear
        {
            get
            {
                // ProbabilityPerYear is the only probability quantity that also offers
                // ReturnPeriod, which goes through ReciprokeConverter.
                return (ProbabilityPerYearUnit) UnitsManager.GetUserUnitIndex(UnitType.ProbabilityPerYear);
            }
            set
            {
                SetUnit(UnitType.ProbabilityPerYear, value,
                        ku => ku.ProbabilityPerYear);
            }
        }

        /// <summary>
        /// Gets or sets the probability per km per year.
        /// </summary>
        /// <value>The probability per km per year.</value>
        [Category("Probability")]
        [Label("Probability per km per year")]
        public ProbabilityPerKmPerYearUnit ProbabilityPerKmPerYear
        {
            get
            {
                return (ProbabilityPerKmPerYearUnit) UnitsManager.GetUserUnitIndex(UnitType.ProbabilityPerKmPerYear);
            }
            set
            {
                SetUnit(UnitType.ProbabilityPerKmPerYear, value,
                        ku => ku.ProbabilityPerKmPerYear);
            }
        }

        /// <summary>
        /// Gets or sets the density.
        /// </summary>
        /// <value>The density.</value>
        [Category("Density")]
        [Label("Density")]
        public DensityUnit Density
        {
            get
            {
                return (DensityUnit) UnitsManager.GetUserUnitIndex(UnitType.Density);
            }
            set
            {
                SetUnit(UnitType.Density, value,
                        ku => ku.Density);
            }
        }

        /// <summary>
        /// Gets or sets the dynamic viscosity.
        /// </summary>
        /// <value>The dynamic viscosity.</value>
        [Category("DynamicViscosity")]
        [Label("DynamicViscosity")]
        public DynamicViscosityUnit DynamicViscosity
        {
            get
            {
                return (DynamicViscosityUnit) UnitsManager.GetUserUnitIndex(UnitType.DynamicViscosity);
            }
            set
            {
                SetUnit(UnitType.DynamicViscosity, value,
                        ku => ku.DynamicViscosity);
            }
        }

        /// <summary>
        /// Gets or sets the kinematic viscosity.
        /// </summary>
        /// <value>The kinematic viscosity.</value>
        [Category("KinematicViscosity")]
        [Label("KinematicViscosity")]
        public KinematicViscosityUnit KinematicViscosity
        {
            get
            {
                return (KinematicViscosityUnit) UnitsManager.GetUserUnitIndex(UnitType.KinematicViscosity);
            }
            set
            {
                SetUnit(UnitType.KinematicViscosity, value,
                        ku => ku.KinematicViscosity);
            }
        }

        /// <summary>
        /// Gets or sets the enthalpy.
        /// </summary>
        /// <value>The enthalpy.</value>
        [Category("Enthalpy")]
        [Label("Enthalpy")]
        public EnthalpyUnit Enthalpy
        {
            get
            {
                return (EnthalpyUnit) UnitsManager.GetUserUnitIndex(UnitType.Enthalpy);
            }
            set
            {
                SetUnit(UnitType.Enthalpy, value,
                        ku => ku.Enthalpy);
            }
        }

        /// <summary>
        /// Answers whether the named property should be offered. It returns false for names this
        /// instance never registered, and false when the property's enum type has at most one
        /// member, since there is then nothing to choose. Otherwise it returns what
        /// UnitsManager.IsUsed reports for that quantity. For "Length", the map yields
        /// UnitType.Length and reflection finds GeometryLengthUnit. If that enum has several
        /// members, the answer is IsUsed(UnitType.Length).
        /// </summary>
        public bool IsVisible(string property)
        {
            // A name missing from the map returns false before GetProperty is reached, which also
            // covers any name that RegisterUnit never wrote. A null name makes
            // Dictionary.ContainsKey throw ArgumentNullException.
            if (!knownUnitNames.ContainsKey(property))
            {
                return false;
            }
            var type = knownUnitNames[property];

            // Every key in the map comes from a lambda on a KnownUnits property, so GetProperty
            // finds a public property of that name here. Its PropertyType is the unit enum, such
            // as GeometryLengthUnit.
            var propertyInfo = typeof(KnownUnits).GetProperty(property);
            var enumType = propertyInfo.PropertyType;
            // Enum.GetValues lists every declared member of the enum, including members that share
            // an underlying value.
            var values = Enum.GetValues(enumType);

            // The count is of the enum's declared members, not of the units registered for the
            // quantity. A quantity registered with one unit is still shown if its enum declares
            // more than one.
            if (values.Length <= 1)
            {
                return false;
            }

            // Reached only for quantities with more than one possible unit; the final answer is
            // left to UnitsManager.
            return UnitsManager.IsUsed(type);
        }

        /// <summary>
        /// Every property is always editable; only visibility varies.
        /// </summary>
        public bool IsEnabled(string property)
        {
            return true;
        }

        /// <summary>
        /// Routes every setter's change through one place. It turns the property lambda into its
        /// name, raises BeforeChange, stores the new index, then raises AfterChange. Listeners rely
        /// on this order: BeforeChange handlers run while UnitsManager still holds the old choice,
        /// and AfterChange handlers see the new one. If SetUserUnitIndex throws, AfterChange is not
        /// raised.
        /// </summary>
        private void SetUnit(UnitType unitType, Enum value, System.Linq.Expressions.Expression<Func<KnownUnits, Enum>> property)
        {
            // For ku => ku.Pressure this gives "Pressure", the same string RegisterUnit used as
            // the key in knownUnitNames. Events and visibility therefore refer to a property by
            // one name.
            string name = StaticReflection.GetMemberName(property);

            DataEventPublisher.BeforeChange(this, name);
            // The value stays typed as Enum here; turning it into a stored index is left to
            // UnitsManager.
            UnitsManager.SetUserUnitIndex(unitType, value);
            DataEventPublisher.AfterChange(this, name);
        }

        /// <summary>
        /// Builds one UnitsDefinition for a quantity and hands it to UnitsManager. Each
        /// QuantityUnit adds one conversion, through its own converter object when it has one and
        /// otherwise through a factor and offset. The property lambda links the quantity to its
        /// KnownUnits property name in knownUnitNames. Called twice for the same property, the map
        /// entry is overwritten and the last UnitType wins. With no units passed, the definition is
        /// still registered, just without conversions.
        /// </summary>
        private void RegisterUnit(UnitCategoryType category, UnitType quantity, System.Linq.Expressions.Expression<Func<KnownUnits, Enum>> property,
                                  params QuantityUnit[] units)
        {
            var uDef = new UnitsDefinition(category, quantity);

            foreach (var unit in units)
            {
                // Units that RegisterUnits builds with a converter object, such as tan, cot,
                // Reliability and ReturnPeriod, take this branch and pass no factor.
                if (unit.HasCustomConverter)
                {
                    uDef.RegisterConversionFactor(unit.Unit, unit.Converter);
                }
                else
                {
                    // Plain units pass their factor and offset. A QuantityUnit built from a unit
                    // alone, such as GeometryLengthUnit.m, also takes this branch with whatever
                    // factor and offset QuantityUnit holds for it.
                    uDef.RegisterConversionFactor(unit.Unit, unit.Factor, unit.Offset);
                }
            }

            string name = StaticReflection.GetMemberName(property);
            // The map entry is written before UnitsManager.RegisterUnit runs. If that call throws,
            // the name stays mapped to a quantity that UnitsManager does not hold.
            knownUnitNames[name] = quantity;
            UnitsManager.RegisterUnit(uDef);
        }

        /// <summary>
        /// Lists every quantity with its category and units. Within a quantity, each factor gives
        /// how many of that unit make one reference unit. The reference is the unit listed with no
        /// factor or with factor 1; for length, 1 m = 1000 mm = 100 cm = 0.001 km. Some quantities
        /// list no unit at factor 1 and refer to a reference outside their own list. Every call
        /// passes a different property lambda, so each name is mapped once.
        /// </summary>
        private void RegisterUnits()
        {
            //register length unit
            RegisterUnit(UnitCategoryType.Geometry,
                         UnitType.Length, ku => ku.Length,
                         new QuantityUnit(GeometryLengthUnit.m),
                         new QuantityUnit(GeometryLengthUnit.mm, 1000),
                         new QuantityUnit(GeometryLengthUnit.cm, 100),
                         new QuantityUnit(GeometryLengthUnit.km, 0.001),
                         new QuantityUnit(GeometryLengthUnit.inch, 39.37007874015748),
                         new QuantityUnit(GeometryLengthUnit.ft, 3.2808398950131235));

            // Degrees are the reference. rad at 0.0174533 is π/180, so 90 deg gives about 1.5708
            // rad. grad at 1.1111 is 400/360, so 90 deg gives 100 grad. tan and cot carry their
            // own converters because they are not multiples of the angle.
            RegisterUnit(UnitCategoryType.Geometry,
                         UnitType.Angle, ku => ku.Angle,
                         new QuantityUnit(GeometryAngleUnit.deg),
                         new QuantityUnit(GeometryAngleUnit.rad, 0.017453292519943295),
                         new QuantityUnit(GeometryAngleUnit.grad, 1.1111111111111112),
                         new QuantityUnit(GeometryAngleUnit.tan, new TangensConverter()),
                         new QuantityUnit(GeometryAngleUnit.cot, new CotangensConverter()));

            // TinyLength has no unit at factor 1; mu at 1,000,000 and mm at 1000 are both counted
            // per metre, the same reference as Length. So 0.002 m reads as 2000 mu or 2 mm.
            RegisterUnit(UnitCategoryType.Geometry,
                         UnitType.TinyLength, ku => ku.TinyLength,
                         new QuantityUnit(TinyLengthUnit.mu, 1000000),
                         new QuantityUnit(TinyLengthUnit.mm, 1000));

            // SmallLength shares the metre reference: 0.05 m reads as 50 mm or 5 cm.
            RegisterUnit(UnitCategoryType.Geometry,
                         UnitType.SmallLength, ku => ku.SmallLength,
                         new QuantityUnit(SmallLengthUnit.mm, 1000),
                         new QuantityUnit(SmallLengthUnit.cm, 100));

            // LargeLength offers only km at 0.001, still against metres, so 2500 m reads as 2.5
            // km.
            RegisterUnit(UnitCategoryType.Geometry,
                         UnitType.LargeLength, ku => ku.LargeLength,
                         new QuantityUnit(LargeLengthUnit.km, 0.001));

            // Area factors are the squares of the length factors. cm at 100 gives cm2 at 10,000,
            // mm at 1000 gives mm2 at 1,000,000, and km at 0.001 gives km2 at 0.000001.
            RegisterUnit(UnitCategoryType.Geometry,
                         UnitType.Area, ku => ku.Area,
                         new QuantityUnit(AreaUnit.km2, 0.000001),
                         new QuantityUnit(AreaUnit.m2),
                         new QuantityUnit(AreaUnit.cm2, 10000),
                         new QuantityUnit(AreaUnit.mm2, 1000000));

            // Volume, AreaPerLength and VolumePerLength each register only their SI unit.
            RegisterUnit(UnitCategoryType.Geometry,
                         UnitType.Volume, ku => ku.Volume,
                         new QuantityUnit(VolumeUnit.m3));

            RegisterUnit(UnitCategoryType.Geometry,
                         UnitType.AreaPerLength, ku => ku.AreaPerLength,
                         new QuantityUnit(AreaPerLengthUnit.m2_per_m));

            RegisterUnit(UnitCategoryType.Geometry,
                         UnitType.VolumePerLength, ku => ku.VolumePerLength,
                         new QuantityUnit(VolumePerLengthUnit.m3_per_m));

            // The reference is Euro. 2,500,000 Euro reads as 2500 kEuro or 2.5 MEuro.
            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.Amount, ku => ku.Amount,
                         new QuantityUnit(AmountUnit.Euro),
                         new QuantityUnit(AmountUnit.kEuro, 0.001),
                         new QuantityUnit(AmountUnit.MEuro, 0.000001));

            // Same scalings as Amount, registered under its own UnitType and property.
            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.AmountPerYear, ku => ku.AmountPerYear,
                         new QuantityUnit(AmountPerYearUnit.Euro),
                         new QuantityUnit(AmountPerYearUnit.kEuro, 0.001),
                         new QuantityUnit(AmountPerYearUnit.MEuro, 0.000001));

            // MEuro_per_km also has factor 0.001. One Euro per metre is 1000 Euro per km, which is
            // 0.001 MEuro per km, the same factor as kEuro_per_m.
            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.AmountPerLength, ku => ku.AmountPerLength,
                         new QuantityUnit(AmountPerLengthUnit.Euro_per_m),
                         new QuantityUnit(AmountPerLengthUnit.kEuro_per_m, 0.001),
                         new QuantityUnit(AmountPerLengthUnit.MEuro_per_m, 0.000001),
                         new QuantityUnit(AmountPerLengthUnit.MEuro_per_km, 0.001));

            // Per-area and per-volume amounts offer only Euro and kEuro, at factor 0.001 for
            // kEuro.
            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.AmountPerArea, ku => ku.AmountPerArea,
                         new QuantityUnit(AmountPerAreaUnit.Euro_per_m2),
                         new QuantityUnit(AmountPerAreaUnit.kEuro_per_m2, 0.001));

            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.AmountPerVolume, ku => ku.AmountPerVolume,
                         new QuantityUnit(AmountPerVolumeUnit.Euro_per_m3),
                         new QuantityUnit(AmountPerVolumeUnit.kEuro_per_m3, 0.001));

            // The plain fraction is the reference, so 0.25 reads as 25 percent, 250 per mille or
            // 250,000 parts per million.
            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.Fractions, ku => ku.Fractions,
                         new QuantityUnit(FractionUnit.AsFraction),
                         new QuantityUnit(FractionUnit.Percentage, 100),
                         new QuantityUnit(FractionUnit.Promillage, 1000),
                         new QuantityUnit(FractionUnit.PartsPerMillion, 1000000));

            // Percentage has one unit at factor 100, so a stored 0.25 reads as 25. With a single
            // unit there is no further choice.
            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.Percentage, ku => ku.Percentage,
                         new QuantityUnit(PercentageUnit.Percentage, 100));

            // Number and NumberPerYear each register a single unit at factor 1, so values pass
            // through unchanged.
            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.Number, ku => ku.Number,
                         new QuantityUnit(NumberUnit.Number, 1));

            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.NumberPerYear, ku => ku.NumberPerYear,
                         new QuantityUnit(NumberPerYearUnit.Number, 1));

            // Reliability goes through ReliabilityConverter and takes the converter branch in
            // RegisterUnit. The other three units are plain scalings of the fraction.
            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.Probability, ku => ku.Probability,
                         new QuantityUnit(ProbabilityUnit.Fraction),
                         new QuantityUnit(ProbabilityUnit.Percentage, 100),
                         new QuantityUnit(ProbabilityUnit.Promillage, 1000),
                         new QuantityUnit(ProbabilityUnit.Reliability, new ReliabilityConverter()));

            // ReturnPeriod uses ReciprokeConverter and Reliability uses ReliabilityConverter; both
            // take the converter branch instead of a factor.
            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.ProbabilityPerYear, ku => ku.ProbabilityPerYear,
                         new QuantityUnit(ProbabilityPerYearUnit.Fraction),
                         new QuantityUnit(ProbabilityPerYearUnit.Percentage, 100),
                         new QuantityUnit(ProbabilityPerYearUnit.Promillage, 1000),
                         new QuantityUnit(ProbabilityPerYearUnit.ReturnPeriod, new ReciprokeConverter()),
                         new QuantityUnit(ProbabilityPerYearUnit.Reliability, new ReliabilityConverter()));

            // Same units as Probability, registered under its own UnitType so it keeps a separate
            // choice.
            RegisterUnit(UnitCategoryType.Numbers,
                         UnitType.ProbabilityPerKmPerYear, ku => ku.ProbabilityPerKmPerYear,
                         new QuantityUnit(ProbabilityPerKmPerYearUnit.Fraction),
                         new QuantityUnit(ProbabilityPerKmPerYearUnit.Percentage, 100),
                         new QuantityUnit(ProbabilityPerKmPerYearUnit.Promillage, 1000),
                         new QuantityUnit(ProbabilityPerKmPerYearUnit.Reliability, new ReliabilityConverter()));


            // kN is the reference: 1 kN = 1000 N = 0.001 MN. kip at 0.22481 is lbf at 224.81
            // divided by 1000, and tonf at 0.10197 is kgf at 101.97 divided by 1000. So 10 kN
            // reads as about 2248 lbf or 2.248 kip.
            RegisterUnit(UnitCategoryType.WeightAndForces,
                         UnitType.Force, ku => ku.Force,
                         new QuantityUnit(ForceUnit.kN,1),
                         new QuantityUnit(ForceUnit.N,1000),
                         new QuantityUnit(ForceUnit.MN,0.001),
                         new QuantityUnit(ForceUnit.kgf, 101.97162129779284),
                         new QuantityUnit(ForceUnit.tonf, 0.10197162129779283),
                         new QuantityUnit(ForceUnit.lbf, 224.8089431151311),
                         new QuantityUnit(ForceUnit.kip, 0.22480894311513108)
                );

            // kN per cubic metre is the reference. MPa_per_m at 0.001 follows from 1 kN/m2 being
            // 0.001 MPa per metre of length. kip_per_inch3 is lb_per_in3 divided by 1000.
            RegisterUnit(UnitCategoryType.WeightAndForces,
                        UnitType.PressurePerLength, ku => ku.PressurePerLength,
                        new QuantityUnit(PressurePerLengthUnit.kN_per_m3),
                        new QuantityUnit(PressurePerLengthUnit.N_per_m3, 1000),
                        new QuantityUnit(PressurePerLengthUnit.kN_per_cm3, 0.000001),
                        new QuantityUnit(PressurePerLengthUnit.lb_per_in3, 0.0036839585386000124),
                        new QuantityUnit(PressurePerLengthUnit.lb_per_ft3, 6.365880354700822),
                        new QuantityUnit(PressurePerLengthUnit.kip_per_inch3, 3.6839585386000123E-06),
                        new QuantityUnit(PressurePerLengthUnit.MPa_per_m, 0.001)
                );
            // With kN/m2 as the reference, several units share a factor. N_per_m2 and Pa are both
            // 1000, kPa and kN_per_m2 both 1, and MPa and N_per_mm2 both 0.001. ksi is psi divided
            // by 1000. Example: 250 kN/m2 reads as 0.25 MPa or about 36.26 psi.
            RegisterUnit(UnitCategoryType.WeightAndForces,
                         //kN/m2
                         UnitType.Pressure, ku => ku.Pressure,
                         new QuantityUnit(PressureUnit.kN_per_m2,1),
                         new QuantityUnit(PressureUnit.N_per_m2,1000),
                         new QuantityUnit(PressureUnit.Pa,1000),
                         new QuantityUnit(PressureUnit.kPa,1),
                         new QuantityUnit(PressureUnit.MPa,0.001),
                         new QuantityUnit(PressureUnit.GPa,0.000001),
                         new QuantityUnit(PressureUnit.kN_per_cm2, 0.0001),
                         new QuantityUnit(PressureUnit.psi, 0.14503773774015796),
                         new QuantityUnit(PressureUnit.ksi, 0.00014503773774015796),
                         new QuantityUnit(PressureUnit.N_per_mm2, 0.001));
            // No unit here has factor 1, so values still refer to kN/m2. 30,000 kN/m2 reads as 30
            // MPa or 0.03 GPa.
            RegisterUnit(UnitCategoryType.WeightAndForces,
                                     UnitType.LargePressure, ku => ku.LargePressure,
                                     new QuantityUnit(LargePressureUnit.MPa, 0.001),
                                     new QuantityUnit(LargePressureUnit.GPa, 0.000001));
            // Moment registers only kNm at factor 1.
            RegisterUnit(UnitCategoryType.WeightAndForces,
                         UnitType.Moment, ku => ku.Moment,
                         new QuantityUnit(MomentUnit.kNm, 1));

            // Uses the same kN/m3 reference and factors as PressurePerLength for the shared units;
            // the lb/in3 and lb/ft3 factors match to within rounding.
            RegisterUnit(UnitCategoryType.WeightAndForces,
                         UnitType.Weight, ku => ku.Weight,
                         new QuantityUnit(WeightUnit.kN_per_m3, 1),
                         new QuantityUnit(WeightUnit.N_per_m3, 1000),
                         new QuantityUnit(WeightUnit.MN_per_m3, 0.001),
                         new QuantityUnit(WeightUnit.lb_per_in3, 0.003683958538600012),
                         new QuantityUnit(WeightUnit.lb_per_ft3, 6.3658803547008205)
                );
            // WeightPerLength registers only kN per metre.
            RegisterUnit(UnitCategoryType.WeightAndForces,
                         UnitType.WeightPerLength, ku => ku.WeightPerLength,
                         new QuantityUnit(WeightPerLengthUnit.kN_per_m)
                );
            // Seconds are the reference. min is 1/60, hr 1/3600 and day 1/86,400. year at
            // 3.1688e-08 is 1/31,557,600, a 365.25-day year. So 7200 s reads as 2 hr.
            RegisterUnit(UnitCategoryType.Time,
                         UnitType.Time, ku => ku.Time,
                         new QuantityUnit(TimeUnit.s, 1),
                         new QuantityUnit(TimeUnit.min, 0.016666666666666666),
                         new QuantityUnit(TimeUnit.hr, 0.00027777777777777778),
                         new QuantityUnit(TimeUnit.day, 0.000011574074074074074),
                         new QuantityUnit(TimeUnit.year, 3.168808781402895E-08));

            // The factors grow instead of shrinking. A rate of 1 per second is 60 per minute, 3600
            // per hour and 86,400 per day. 3600*24 is an int product that fits easily before
            // widening. Per year is 31,557,600, the same 365.25-day year as Time.
            RegisterUnit(UnitCategoryType.Time,
                         UnitType.InverseTime, ku => ku.InverseTime,
                         new QuantityUnit(InverseTimeUnit.per_s, 1),
                         new QuantityUnit(InverseTimeUnit.per_min, 60),
                         new QuantityUnit(InverseTimeUnit.per_hr, 3600),
                         new QuantityUnit(InverseTimeUnit.per_day, 3600*24),
                         new QuantityUnit(InverseTimeUnit.per_year, 3.15576e+7));

            // Hours are the reference here, not seconds. 48 hr reads as 2 days, and year divides
            // by 24.0*365.25 = 8766 hours. The 24.0 literal keeps 1/24.0 a double; 1/24 in integer
            // arithmetic would be 0.
            RegisterUnit(UnitCategoryType.Time,
                         UnitType.HourDayYearTime, ku => ku.HourDayYearTime,
                         new QuantityUnit(HourDayYearTimeUnit.hr, 1),
                         new QuantityUnit(HourDayYearTimeUnit.day, 1/24.0),
                         new QuantityUnit(HourDayYearTimeUnit.year, 1/(24.0*365.25)));


            // Square metres per day are the reference. Each finer time step divides: per hr is
            // 1/24 and per s is 1/86,400. Area prefixes multiply: cm2 by 10,000 and mm2 by
            // 1,000,000. ft2 at 10.7639 is square feet per square metre. in2_per_day multiplies
            // that by 144 square inches per square foot, and in2_per_hr's factor 6.0 equals
            // 144/24.
            RegisterUnit(UnitCategoryType.Discharges,
                         UnitType.Transmissivity, ku => ku.Transmissivity,
                         new QuantityUnit(TransmissivityUnit.m2_per_day),
                         new QuantityUnit(TransmissivityUnit.m2_per_hr, 1/24.0),
                         new QuantityUnit(TransmissivityUnit.m2_per_min, 1/(24.0*60.0)),
                         new QuantityUnit(TransmissivityUnit.m2_per_s, 1/(24.0*3600.0)),
                         new QuantityUnit(TransmissivityUnit.cm2_per_day, 10000),
                         new QuantityUnit(TransmissivityUnit.cm2_per_hr, 10000/24.0),
                         new QuantityUnit(TransmissivityUnit.cm2_per_min, 10000/(24.0*60.0)),
                         new QuantityUnit(TransmissivityUnit.cm2_per_sec, 10000/(24.0*3600.0)),
                         new QuantityUnit(TransmissivityUnit.mm2_per_day, 1e6),
                         new QuantityUnit(TransmissivityUnit.mm2_per_hr, 1e6/24.0),
                         new QuantityUnit(TransmissivityUnit.ft2_per_day, 10.763910416709724),
                         new QuantityUnit(TransmissivityUnit.ft2_per_hr, 10.763910416709724 / 24.0),
                         new QuantityUnit(TransmissivityUnit.in2_per_day, 10.763910416709724 * 144.0),
                         new QuantityUnit(TransmissivityUnit.in2_per_hr, 10.763910416709724 * 6.0)
                                      );

            // Cubic metres per day are the reference. The ft3 factor is built as 10.7639 × 3.28084
            // ≈ 35.31, and the in3 factors multiply that by 1728. 1000000000 is an int literal
            // within int range; dividing it by 24.0 makes the result a double. One cubic metre per
            // day reads as 1000 liter_per_day.
            RegisterUnit(UnitCategoryType.Discharges,
                         UnitType.Discharge, ku => ku.Discharge,

                         new QuantityUnit(DischargeUnit.m3_per_day),
                         new QuantityUnit(DischargeUnit.m3_per_hr, 1/24.0),
                         new QuantityUnit(DischargeUnit.m3_per_min, 1/(24.0*60.0)),
                         new QuantityUnit(DischargeUnit.m3_per_s, 1/(24.0*3600.0)),
                         new QuantityUnit(DischargeUnit.cm3_per_day, 1000000),
                         new QuantityUnit(DischargeUnit.cm3_per_hr, 1000000/24.0),
                         new QuantityUnit(DischargeUnit.cm3_per_min, 1000000/(24.0*60.0)),
                         new QuantityUnit(DischargeUnit.cm3_per_sec, 1000000/(24.0*3600.0)),
                         new QuantityUnit(DischargeUnit.mm3_per_day, 1000000000),
                         new QuantityUnit(DischargeUnit.mm3_per_hr, 1000000000/24.0),
                         new QuantityUnit(DischargeUnit.ft3_per_day, 10.763910416709724*3.28084),
                         new QuantityUnit(DischargeUnit.ft3_per_hr, 10.763910416709724*3.28084 / 24.0),
                         new QuantityUnit(DischargeUnit.in3_per_day, 10.763910416709724*3.28084 * 1728.0),
                         new QuantityUnit(DischargeUnit.in3_per_hr, 10.763910416709724*3.28084 * 1728 / 24.0),
                         new QuantityUnit(DischargeUnit.liter_per_day, 1000),
                         new QuantityUnit(DischargeUnit.gallon_per_day, 219.96924829908775)
                         );

            // The reference is cubic metres per second per metre. The int products such as 1000 *
            // 24*3600 = 86,400,000 stay well inside int range before widening. So 0.001 m3/s per m
            // reads as 1 liter per second per metre.
            RegisterUnit(UnitCategoryType.Discharges,
                         UnitType.DischargePerLength, ku => ku.DischargePerLength,
                         new QuantityUnit(DischargePerLengthUnit.m3_per_s_per_m),
                         new QuantityUnit(DischargePerLengthUnit.m3_per_min_per_m, 60),
                         new QuantityUnit(DischargePerLengthUnit.m3_per_hr_per_m, 3600),
                         new QuantityUnit(DischargePerLengthUnit.m3_per_day_per_m, 3600*24),
                         new QuantityUnit(DischargePerLengthUnit.liter_per_s_per_m, 1000),
                         new QuantityUnit(DischargePerLengthUnit.liter_per_min_per_m, 1000 * 60),
                         new QuantityUnit(DischargePerLengthUnit.liter_per_hr_per_m, 1000 * 3600),
                         new QuantityUnit(DischargePerLengthUnit.liter_per_day_per_m, 1000 * 24*3600)
                         );

            // DischargePerArea registers only liters per second per square metre.
            RegisterUnit(UnitCategoryType.Discharges,
                         UnitType.DischargePerArea, ku => ku.DischargePerArea,
                         new QuantityUnit(DischargePerAreaUnit.liter_per_s_per_m2))
                ;

            // Metres per second are the reference. 1e-5 m/s reads as 0.864 m/day (×86,400), 0.001
            // cm/s or 0.01 mm/s.
            RegisterUnit(UnitCategoryType.Discharges,
                         UnitType.Permeability, ku => ku.Permeability,
                         new QuantityUnit(PermeabilityUnit.m_per_s),
                         new QuantityUnit(PermeabilityUnit.m_per_min, 60),
                         new QuantityUnit(PermeabilityUnit.m_per_hr, 60*60),
                         new QuantityUnit(PermeabilityUnit.m_per_day, 60*60*24),
                         new QuantityUnit(PermeabilityUnit.cm_per_s, 100),
                         new QuantityUnit(PermeabilityUnit.mm_per_s, 1000));


            // Metres per second are the reference; 10 m/s reads as 36 km/h.
            RegisterUnit(UnitCategoryType.Velocity,
                         UnitType.Velocity, ku => ku.Velocity,
                         new QuantityUnit(VelocityUnit.m_per_s),
                         new QuantityUnit(VelocityUnit.km_per_hr, 3.6)
                         );

            // TinyVelocity registers only metres per year.
            RegisterUnit(UnitCategoryType.Velocity,
                         UnitType.TinyVelocity, ku => ku.TinyVelocity,
                         new QuantityUnit(TinyVelocityUnit.m_per_year));


            // Celsius is the reference. degK keeps factor 1 and adds offset 273.15, and degF uses
            // factor 1.8 with offset 32, matching F = C × 1.8 + 32. So 20 degC corresponds to
            // 293.15 degK and 68 degF. No other registration passes an offset.
            RegisterUnit(UnitCategoryType.Temperature,
                         UnitType.Temperature, ku => ku.Temperature,
                         new QuantityUnit(TemperatureUnit.degC),
                         new QuantityUnit(TemperatureUnit.degK, 1, 273.15),
                         new QuantityUnit(TemperatureUnit.degF, 1.8, 32)
                         );

            // From here on, each quantity registers one unit. For each, IsVisible still hides the
            // property only when its enum has at most one member, and otherwise leaves the
            // decision to IsUsed.
            RegisterUnit(UnitCategoryType.MassTransport,
                         UnitType.MassTransport, ku => ku.MassTransport,
                         new QuantityUnit(MassTransportUnit.kg_per_s)
                         );

            RegisterUnit(UnitCategoryType.BendingStiffness,
                         UnitType.BendingStiffness, ku => ku.BendingStiffness,
                         new QuantityUnit(BendingStiffnessUnit.kNm2_per_m)
                         );
            // Depth has its own category and a single unit.
            RegisterUnit(UnitCategoryType.Depth,
                         UnitType.Depth, ku => ku.Depth,
                         new QuantityUnit(DepthUnit.mNAP)
                         );
            RegisterUnit(UnitCategoryType.Acceleration,
                         UnitType.Acceleration, ku => ku.Acceleration,
                         new QuantityUnit(AccelerationUnit.mpers)
                         );
            RegisterUnit(UnitCategoryType.Density,
                         UnitType.Density, ku => ku.Density,
                         new QuantityUnit(DensityUnit.kg_per_m3)
                         );
            // Dynamic and kinematic viscosity are separate quantities with separate single units,
            // in kN·s/m2 and m2/s.
            RegisterUnit(UnitCategoryType.DynamicViscosity,
                         UnitType.DynamicViscosity, ku => ku.DynamicViscosity,
                         new QuantityUnit(DynamicViscosityUnit.kNs_per_m2)
                         );
            RegisterUnit(UnitCategoryType.KinematicViscosity,
                         UnitType.KinematicViscosity, ku => ku.KinematicViscosity,
                         new QuantityUnit(KinematicViscosityUnit.m2_per_s)
                         );
            // Enthalpy is the last registration. It registers a single unit and maps the name
            // Enthalpy like every call above.
            RegisterUnit(UnitCategoryType.Enthalpy,
                         UnitType.Enthalpy, ku => ku.Enthalpy,
                         new QuantityUnit(EnthalpyUnit.m2_per_s2)
                         );
        }

        /// <summary>
        /// A static flag for callers, shared by every instance. XmlIgnore keeps it out of XML
        /// serialization and Browsable(false) keeps it out of property grids, so it is not one of
        /// the user-facing unit settings.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public static bool Loaded
        {
            get { return loaded; }
            set
            {
                // Only assigns the field; unlike the unit setters, it raises no DataEventPublisher
                // events.
                loaded = value;
                
            }
        }
    }
}
