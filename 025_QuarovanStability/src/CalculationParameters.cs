/*
 * Holds four calculation settings as plain fields. Each setter wraps the assignment in
 * DataEventPublisher.BeforeChange and AfterChange and passes the property's own name as a string.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Stability
{
    public class CalculationParameters
    {
        private double halfSectionLength;
        private bool isEndSectionFrictionUsed;
        private double minimalRequiredDepth;
        /// <summary>
        /// Starts at 1.0, while the other three fields keep the type defaults: zero depth, zero
        /// half length and friction off.
        /// </summary>
        private double startValueSafetyFactor = 1.0;
        public CalculationParameters()
        {
        }
        public double MinimalRequiredDepth
        {
            get
            {
                return minimalRequiredDepth;
            }
            // Publishes the event pair on every assignment, even when the new value equals the
            // stored one.
            set
            {
                // This string must stay equal to the property name, as in the other three setters,
                // so change it along with any rename.
                DataEventPublisher.BeforeChange(this, "MinimalRequiredDepth");
                minimalRequiredDepth = value;
                DataEventPublisher.AfterChange(this, "MinimalRequiredDepth");
            }
        }
        public double StartValueSafetyFactor
        {
            get { return startValueSafetyFactor; }
            set
            {
                DataEventPublisher.BeforeChange(this, "StartValueSafetyFactor");
                startValueSafetyFactor = value;
                DataEventPublisher.AfterChange(this, "StartValueSafetyFactor");
            }
        }
        public double HalfSectionLength
        {
            get { return halfSectionLength; }
            set
            {
                DataEventPublisher.BeforeChange(this, "HalfSectionLength");
                halfSectionLength = value;
                DataEventPublisher.AfterChange(this, "HalfSectionLength");
            }
        }
        public bool IsEndSectionFrictionUsed
        {
            get { return isEndSectionFrictionUsed; }
            set
            {
                DataEventPublisher.BeforeChange(this, "IsEndSectionFrictionUsed");
                isEndSectionFrictionUsed = value;
                DataEventPublisher.AfterChange(this, "IsEndSectionFrictionUsed");
            }
        }
    }
}
