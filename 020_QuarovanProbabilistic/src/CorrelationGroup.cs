using System.Xml.Serialization;

using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Correlation group class containing stochasts. The correlation value (for fixed-length fields and fixed-temporal fields) 
    /// is temporarily set to false
    /// </summary>
    public class CorrelationGroup
    {
        /// <summary>
        /// Name of the correlation group.
        /// </summary>
        private string name = "";

        /// <summary>
        /// Gets or sets the name of the correlation group.
        /// </summary>
        public string Name
        {
            // Change notifications wrap each setter so listeners see state before and after.
            get { return name; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Name");
                name = value;
                DataEventPublisher.AfterChange(this, "Name");
            }
        }
        
        /// <summary>
        /// Bounds [-1, 1] come from the attributes; the setter itself accepts any value.
        /// </summary>
        private double fixedLengthCorrelation;
        /// <summary>
        /// Gets or sets the fixed length correlation for this <see cref="CorrelationGroup"/>.
        /// </summary>
        [Unit(UnitType.None)]
        [Format("F3")]
        [Minimum(-1.0)]
        [Maximum(1.0)]
        [XmlOmit(0)]
        public double FixedLengthCorrelation
        {
            get { return fixedLengthCorrelation; }
            set
            {
                DataEventPublisher.BeforeChange(this, "FixedLengthCorrelation");
                fixedLengthCorrelation = value;
                DataEventPublisher.AfterChange(this, "FixedLengthCorrelation");
            }
        }

        /// <summary>
        /// A value of 0 is omitted from XML output, so a missing element reads back as 0.
        /// </summary>
        private double fixedTemporalCorrelation;
        /// <summary>
        /// Gets or sets the fixed temporal correlation for this <see cref="CorrelationGroup"/>.
        /// </summary>
        [Unit(UnitType.None)]
        [Format("F3")]
        [Minimum(-1.0)]
        [Maximum(1.0)]
        [XmlOmit(0)]
        public double FixedTemporalCorrelation
        {
            get { return fixedTemporalCorrelation; }
            set
            {
                DataEventPublisher.BeforeChange(this, "FixedTemporalCorrelation");
                fixedTemporalCorrelation = value;
                DataEventPublisher.AfterChange(this, "FixedTemporalCorrelation");
            }
        }
    }
}
