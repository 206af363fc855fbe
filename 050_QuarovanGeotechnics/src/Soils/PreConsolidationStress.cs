using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using Quarovan.Probabilistic;
using StochastAttribute = Quarovan.Probabilistic.StochastAttribute;
using Stochast = Quarovan.Probabilistic.Stochast;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// A pre-consolidation stress at a point
    /// </summary>
    [TrackChanges]
    [XmlOldName("Quarovan.Geotechnics.PreConsolidationStress")]
    public class PreConsolidationStress : GeometryPoint
    {
        /// <summary>
        /// The stress value is held as the mean of a log-normal stochast owned by this point, so
        /// StressValue and StressStochast always describe the same number.
        /// </summary>
        public PreConsolidationStress()
        {
            StressStochast = new Stochast
                                 {
                                     Name = "StressValue",
                                     Owner = this,
                                     DistributionType = DistributionType.LogNormal
                                 };
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [Browsable(false)]
        public override string Name { get; set; }

        /// <summary>
        /// Gets or sets the y coordinate.
        /// </summary>
        /// <value>
        /// The y coordinate.
        /// </value>
        [Browsable(false)]
        public override double Y { get; set; }

        /// <summary>
        /// Gets or sets the x coordinate.
        /// </summary>
        /// <value>
        /// The x coordinate.
        /// </value>
        [PropertyOrder(1, 2)]
        [Translation("XCoordYieldStress")]
        [XmlOldName("XCoord")]
        [Format("F3")]
        [Unit(UnitType.Length)]
        public override double X { get { return base.X; } set { base.X = value; } }

        /// <summary>
        /// Gets or sets the z coordinate.
        /// </summary>
        /// <value>
        /// The z coordinate.
        /// </value>
        [PropertyOrder(1, 3)]
        [Translation("ZCoordYieldStress")]
        [XmlOldName("ZCoord")]
        [Format("F3")]
        [Unit(UnitType.Length)]
        public override double Z { get { return base.Z; } set { base.Z = value; } }

        /// <summary>
        /// Gets or sets the stress value.
        /// </summary>
        [Unit(UnitType.Pressure)]
        [PropertyOrder(1, 4)]
        [Format("G5")]
        [XmlIgnore]
        public double StressValue
        {
            // The stored mean passes through the transformer manager before it is returned, so the
            // displayed value may differ from StressStochast.Mean.
            get { return TransformerManager.GetTransformedValue(this, s => s.StressValue, StressStochast.Mean); }
            set 
            {
                // The incoming value is transformed back first so that the comparison below and
                // the stored mean are both in the stored form.
                value = TransformerManager.SetTransformedValue(this, s => s.StressValue, value);
                // Notifications are raised only when the mean actually changes, so setting the
                // same value adds no undo step.
                if (value != StressStochast.Mean)
                {
                    // The property name is given as a literal, so it must match the property name
                    // used in IsVisible.
                    const string propertyName = "StressValue";
                    DataEventPublisher.BeforeChange(this, propertyName);
                    StressStochast.Mean = value;
                    DataEventPublisher.AfterChange(this, propertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the stress stochast.
        /// </summary>
        [Unit(UnitType.Pressure)]
        [PropertyOrder(1, 5)]
        [Format("G5")]
        [Stochast(AssociatedProperty = "StressValue")]
        [Validate]
        public Stochast StressStochast { get; set; }

        /// <summary>
        /// Determines whether the specified property is visible.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>
        ///   <c>true</c> if the specified property is visible; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "StressValue":
                    // The single stress value shows only in design mode outside reliability; in
                    // reliability mode the full stochast is shown instead.
                    return ReliabilityView.IsDesign && !ReliabilityView.IsReliability;
                case "StressStochast":
                    return ReliabilityView.IsReliability;
            }
            return base.IsVisible(property);
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>
        /// A clone of this instance.
        /// </returns>
        public override object Clone()
        {
            // The clone keeps its own stochast, owned by the clone; the source's stochast is
            // copied into it with Assign.
            var cloned = new PreConsolidationStress
                             {
                                 Name = Name,
                                 Description = Description,
                                 StressValue = StressValue,
                                 X = x,
                                 Y = y,
                                 Z = z
                             };
            cloned.StressStochast.Assign(StressStochast);
            return cloned;
        }
    }
}
