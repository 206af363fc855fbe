using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Specification of a limit state (Z = R - S)
    /// </summary>
    public class LimitStateFunction : IDomain
    {
        #region Members

        /// <summary>
        /// -1 means the response is looked up by name; a non-negative index reads
        /// Solicitation.Values directly.
        /// </summary>
        private readonly int index = -1;
        private bool normalize;

        /// <summary>
        /// Optional extra description for response parameter
        /// </summary>
        [XmlAttribute]
        [Description("Optional extra description for response parameter")]
        [Browsable(false)]
        public string Component { get; set; } = string.Empty;

        /// <summary>
        /// Function name to select one the responses, e.g. Max, Mean
        /// </summary>
        [XmlAttribute]
        [Description("Function name to select one the responses, e.g. Max, Mean")]
        [Browsable(false)]
        public string ValueType { get; set; } = string.Empty;

        /// <summary>
        /// Model response name
        /// </summary>
        [Browsable(false)]
        public string ResponseParameter { get; set; } = string.Empty;

        /// <summary>
        /// Threshold value for automatic switch
        /// </summary>
        [XmlAttribute]
        [Description("Threshold value for automatic switch")]
        [Browsable(false)]
        public double Threshold { get; set; } = double.NaN;

        /// <summary>
        /// Threshold for ValueType 'Failure area max' and 'Failure area % max'
        /// </summary>
        [XmlAttribute]
        [Description("Threshold for ValueType 'Failure area max' and 'Failure area % max'")]
        [Browsable(false)]
        public double InternalResistance { get; set; } = double.NaN;

        #endregion

        #region Properties

        /// <summary>
        /// Default Z value formulation
        /// </summary>
        [XmlIgnore]
        [PropertyOrder(1, 1)]
        [Domain]
        [Translation("ResponseParameter")]
        public object ResponseParameterObject
        {
            get => ResponseParameter;
            set => ResponseParameter = (string) value;
        }

        /// <summary>
        /// Define how sign of Z relates to response
        /// </summary>
        [XmlAttribute]
        [Description("Define how sign of Z relates to response")]
        [PropertyOrder(1, 2)]
        public FailureEnum FailsWhen { get; set; }

        /// <summary>
        /// Extension for ValueType 'Failure area max' and 'Failure area % max', but not used yet
        /// </summary>
        [XmlAttribute]
        [Description("Extension for ValueType 'Failure area max' and 'Failure area % max', but not used yet")]
        [Browsable(false)]
        public FailureEnum InternalFailsWhen { get; set; }

        /// <summary>
        /// Defines at which response Z=0
        /// </summary>
        [XmlAttribute]
        [Description("Defines at which response Z=0")]
        [PropertyOrder(1, 3)]
        [Format("G5")]
        public double Resistance { get; set; }

        /// <summary>
        /// Full name of response in engine
        /// 
        /// Must be set if ToString differs from response of proxyfunction and using automatic
        /// switch
        /// </summary>
        [XmlIgnore]
        [Description("Full name of response in engine. Must be set if ToString differs from response of proxyfunction and using automatic switch")]
        [Browsable(false)]
        public string ResponseFullName => ToString();

        /// <summary>
        /// Corresponding DesignPointate
        /// Used for getting information for guiding the calculation
        /// </summary>
        [Browsable(false)]
        public Realization DesignPoint { get; set; }

        #endregion

        #region Helper properties

        /// <summary>
        /// Maximum value for Z that can occur
        /// (Z = R - S)
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Format("G5")]
        public double MaxValue
        {
            // Resistance acts as an upper bound only when failure is TooHigh; otherwise NaN is
            // returned.
            get => FailsWhen == FailureEnum.TooHigh ? Resistance : double.NaN;
            set
            {
                // Setting NaN clears the bound by switching FailsWhen and keeping the old
                // Resistance. Any other value sets both FailsWhen and Resistance.
                FailsWhen = double.IsNaN(value) ? FailureEnum.TooLow : FailureEnum.TooHigh;
                if (!double.IsNaN(value))
                {
                    Resistance = value;
                }
            }
        }

        /// <summary>
        /// Minimum value for Z that can occur
        /// (Z = S - R)
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        [Format("G5")]
        public double MinValue
        {
            get => FailsWhen == FailureEnum.TooLow ? Resistance : double.NaN;
            set
            {
                // Mirror of MaxValue: NaN switches to TooHigh, any other value makes Resistance a
                // lower bound.
                FailsWhen = double.IsNaN(value) ? FailureEnum.TooHigh : FailureEnum.TooLow;
                if (!double.IsNaN(value))
                {
                    Resistance = value;
                }
            }
        }

        public bool Normalize
        {
            set
            {
                // Subscribers are notified before and after the change, so they can see both the
                // old and the new value.
                DataEventPublisher.BeforeChange(this, nameof(Normalize));
                normalize = value;
                DataEventPublisher.AfterChange(this, nameof(Normalize));
            }

            get => normalize;
        }

        #endregion

        #region Constructors

        public LimitStateFunction()
        {
        }

        public LimitStateFunction(string responseParamater)
        {
            ResponseParameter = responseParamater;
        }

        public LimitStateFunction(int index)
        {
            this.index = index;
        }

        public LimitStateFunction(string responseParameter, FailureEnum failsWhen)
        {
            ResponseParameter = responseParameter;
            FailsWhen = failsWhen;
        }

        public LimitStateFunction(string responseParameter, FailureEnum failsWhen, double resistance)
        {
            ResponseParameter = responseParameter;
            FailsWhen = failsWhen;
            Resistance = resistance;
        }

        #endregion

        #region Virtual functions

        /// <summary>
        /// Get the Z value from a solicitation (Z = R - S)
        /// </summary>
        /// <param name="solicitation"></param>
        /// <returns></returns>
        public virtual double GetZValue(Solicitation solicitation)
        {
            // With no index, the response is found under the ToString() header, so ToString must
            // match the name the model uses for the response.
            double response = index >= 0 ? solicitation.Values[index] : solicitation.GetValue(ToString());

            // Z is negative on failure either way. For example, TooLow with response 2 and
            // resistance 5 gives Z = -3.
            return FailsWhen == FailureEnum.TooLow ? response - Resistance : Resistance - response;
        }

        /// <summary>
        /// Internal name. Used for header in sollicitation
        /// </summary>
        /// <returns></returns>
        [Description("Internal name. Used for header in sollicitation")]
        [Browsable(false)]
        public override string ToString()
        {
            var list = new List<string>();
            // Parts are joined with ',' unless the response name contains '.' and no ','; in that
            // case '.' is used.
            string decimalSeparator = ",";
            if (!ResponseParameter.Equals(string.Empty))
            {
                list.Add(ResponseParameter);
                if (ResponseParameter.Contains(".") && !ResponseParameter.Contains(","))
                {
                    decimalSeparator = ".";
                }
            }

            if (!Component.Equals(string.Empty))
            {
                list.Add(Component);
            }

            if (!ValueType.Equals(string.Empty))
            {
                list.Add(ValueType);
                // InternalResistance is appended only with the ',' separator, because its
                // invariant text may itself contain a '.'.
                if (!double.IsNaN(InternalResistance))
                {
                    if (decimalSeparator.Equals(","))
                    {
                        list.Add(InternalResistance.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }

            return string.Join(decimalSeparator, list);
        }

        public ICollection GetDomain(string property)
        {
            return Context.GetDomain(this, property, null);
        }

        #endregion
    }
}
