using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Type of parameter
    /// </summary>
    public class ScenarioPropertyType
    {
        /// <summary>
        /// Mean parameter
        /// </summary>
        public static string Mean = "Mean";

        /// <summary>
        /// Deviation parameter
        /// </summary>
        public static string Deviation = "Deviation";
        
        /// <summary>
        /// Minimum parameter
        /// </summary>
        public static string Minimum = "Minimum";

        /// <summary>
        /// Maximum parameter
        /// </summary>
        public static string Maximum = "Maximum";
    }

    /// <summary>
    /// Scenario Definition
    /// </summary>
    public class ScenarioDefinition : IVisibleEnabled, IDomain, IDescriptive
    {
        /// <summary>
        /// Type of the scenario
        /// </summary>
        private ScenarioType scenarioType = ScenarioType.Table;

        /// <summary>
        /// Property of the parameter to modify (default Mean)
        /// </summary>
        private string property = ScenarioPropertyType.Mean;

        /// <summary>
        /// Reliability method in case of a probabilistic calculations
        /// </summary>
        private FindValueMethod findValueMethod;

        /// <summary>
        /// Input parameter that needs to be changed
        /// </summary>
        private string parameter = string.Empty;

        /// <summary>
        /// Minimum and maximum value in case of tracing, minimum and step in case of probabilistic limitstate
        /// </summary>
        private double minValue;
         
        /// <summary>
        /// The maximum value
        /// </summary>
        private double maxValue = 10.0;

        /// <summary>
        /// Probability that belongs to the reliability index
        /// </summary>
        private double probability = 0.9;

        /// <summary>
        /// Output parameter to search for
        /// </summary>
        private string responseParameter = string.Empty;

        /// <summary>
        /// Step value increment in case of tracing for large values
        /// </summary>
        private double step = 1.0;

        /// <summary>
        /// target, tolerance in case of probabilistic limitstate
        /// </summary>
        private double target;

        /// <summary>
        /// The tolerance to iterate
        /// </summary>
        private double tolerance = 0.001;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScenarioDefinition"/> class. 
        /// </summary>
        public ScenarioDefinition()
        {
            // The publisher holds these handlers weakly, so a scenario definition no longer in use
            // is still collected.
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnDataListModified;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScenarioDefinition"/> class. 
        /// </summary>
        /// <param name="probabilisticOutputType">Output type</param>
        public ScenarioDefinition(ProbabilisticOutputType probabilisticOutputType) : this()
        {
            // A scenario made for an output type starts as Single, while the default constructor
            // gives Table.
            this.ProbabilisticOutputType = probabilisticOutputType;
            scenarioType = ScenarioType.Single;
        }

        /// <summary>
        /// Gets or sets the input parameter that needs scenario calculation
        /// </summary>
        [NotClear]
        public string Parameter 
        {
            get
            {
                return parameter;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "Parameter");
                parameter = value;
                DataEventPublisher.AfterChange(this, "Parameter");
            }
        }

        /// <summary>
        /// Gets or sets the property of the parameter to modify
        /// </summary>
        public string Property 
        { 
            get
            {
                return property;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "Property");
                property = value;
                DataEventPublisher.AfterChange(this, "Property");
            }
        }

        /// <summary>
        /// Gets or sets the Output parameter that needs scenario calculation
        /// </summary>
        [NotClear]
        public string ResponseParameter 
        {
            get
            {
                return responseParameter;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "ResponseParameter");
                responseParameter = value;
                DataEventPublisher.AfterChange(this, "ResponseParameter");
            }
        }

        /// <summary>
        /// Gets or sets the minimum value for the scenario parameter
        /// </summary>
        [Maximum("MaxValue", false)]
        [Format("G5")]
        public double MinValue
        {
            get
            {
                return minValue;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "MinValue");
                minValue = value;
                DataEventPublisher.AfterChange(this, "MinValue");
            }
        }

        /// <summary>
        /// Gets or sets the maximum value for the scenario parameter
        /// </summary>
        [Minimum("MinValue", false)]
        [Format("G5")]
        public double MaxValue
        {
            get
            {
                return maxValue;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "MaxValue");
                maxValue = value;
                DataEventPublisher.AfterChange(this, "MaxValue");
            }
        }
        
        /// <summary>
        /// Gets or sets the step value for the scenario parameter
        /// </summary>
        [Minimum(0.00001, true)]
        [Format("G5", true)]
        public double Step
        {
            get
            {
                return step;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "Step");
                step = value;
                DataEventPublisher.AfterChange(this, "Step");
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="UserModel"/>
        /// </summary>
        [XmlIgnore]
        public UserModel UserModel { get; set; }

        /// <summary>
        /// Gets or sets the type of the scenario
        /// </summary>
        public ScenarioType ScenarioType
        {
            get
            {
                return scenarioType;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "ScenarioType");
                scenarioType = value;
                DataEventPublisher.AfterChange(this, "ScenarioType");
            }
        }

        /// <summary>
        /// Gets or sets the find value method
        /// </summary>
        public FindValueMethod FindValueMethod
        {
            get
            {
                return findValueMethod;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "FindValueMethod");
                findValueMethod = value;
                DataEventPublisher.AfterChange(this, "FindValueMethod");
            }
        }

        /// <summary>
        /// Gets or sets the target
        /// </summary>
        [Format("G5", true)]
        public double Target
        {
            get
            {
                return target;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "Target");
                target = value;
                DataEventPublisher.AfterChange(this, "Target");
            }
        }

        /// <summary>
        /// Gets or sets the tolerance
        /// </summary>
        [Format("G5", true)]
        [Minimum(0.00001, true)]
        public double Tolerance
        {
            get
            {
                return tolerance;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "Tolerance");
                tolerance = value;
                DataEventPublisher.AfterChange(this, "Tolerance");
            }
        }

        /// <summary>
        /// Gets or sets the probability
        /// </summary>
        [Format("G5", true)]
        [Minimum(0, false)]
        [Maximum(1, false)]
        public double Probability
        {
            get
            {
                return probability;
            }

            set
            {
                DataEventPublisher.BeforeChange(this, "Probability");
                probability = value;
                DataEventPublisher.AfterChange(this, "Probability");
            }
        }

        /// <summary>
        /// Gets or sets the probabilistic output type
        /// </summary>
        [Browsable(false)]
        public ProbabilisticOutputType ProbabilisticOutputType { get; set; }

        /// <summary>
        /// Check the user model and see if the given input parameter
        /// still exists, if it doesn't reset the input parameter that
        /// might be removed
        /// </summary>
        /// <param name="parameters">
        /// Parameters to check for changes
        /// </param>
        public void CheckInputParameter(List<Stochast> parameters)
        {
            // An empty parameter is left as is; a name no longer in the list is cleared through
            // the property, so change events are raised.
            if (!string.IsNullOrWhiteSpace(parameter))
            {
                bool found = false;
                foreach (Stochast parameter2 in parameters)
                {
                    // Names are compared exactly, with case, so a parameter that was only renamed
                    // in case is cleared too.
                    if (parameter2.Name.Equals(parameter))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    Parameter = string.Empty;
                }
            }
        }

        /// <summary>
        /// Get the number of steps
        /// </summary>
        /// <returns>
        /// The number of steps
        /// </returns>
        public int GetStepCount()
        {
            switch (ScenarioType)
            {
                case ScenarioType.Single:
                    return 1;
                case ScenarioType.Table:
                    // Counts both ends when they fall on a step. For example min 0, max 10, step 3
                    // gives 1 + floor(3.33) = 4 values: 0, 3, 6, 9. If max is below min the count
                    // can drop to 0 or below; a step of 0 divides by zero.
                    return 1 + Convert.ToInt32(Math.Floor(((decimal)maxValue - (decimal)minValue) / (decimal)step));
                case ScenarioType.Search:
                    // Search uses two values, min and max, as the start bounds.
                    return 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Get the value at the given index
        /// </summary>
        /// <param name="index">
        /// The index of the step
        /// </param>
        /// <returns>
        /// The value at the index
        /// </returns>
        public double GetValue(int index)
        {
            if (ScenarioType == ScenarioType.Table)
            {
                // Table values are not capped at maxValue; an index past GetStepCount()-1 goes
                // beyond it.
                return minValue + index * step;
            }

            // For Single and Search, index 0 gives the minimum and any other index gives the
            // maximum.
            if (index == 0)
            {
                return minValue;
            }

            return maxValue;
        }

        /// <summary>
        /// Override method for writing the Scenario description
        /// Language translation is done inside the method
        /// </summary>
        /// <returns>The Name of THIS object.</returns>
        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(GetType(), "Scenario");
        }

        /// <summary>
        /// Method to get the name that corresponds with the given property
        /// </summary>
        /// <param name="property">
        /// The property
        /// </param>
        /// <returns>
        /// The name that corresponds with property
        /// </returns>
        public string GetName(string property)
        {
            switch (property)
            {
                case "Target":
                    switch (ProbabilisticOutputType)
                    {
                        case ProbabilisticOutputType.Model:
                            return LocalizationManager.GetTranslatedText(GetType(), "Value");
                        case ProbabilisticOutputType.DesignPoint:
                            return LocalizationManager.GetTranslatedText(GetType(), "ReliabilityIndex");
                        case ProbabilisticOutputType.BandWidth:
                            return LocalizationManager.GetTranslatedText(GetType(), "BandWidth");
                        default:
                            return null;
                    }

                default:
                    return null;
            }
        }

        /// <summary>
        /// Method to get the description that corresponds with the given property
        /// </summary>
        /// <param name="property">
        /// The property
        /// </param>
        /// <returns>
        /// The description that corresponds with property
        /// </returns>
        public string GetDescription(string property)
        {
            return null;
        }

        /// <summary>
        /// Method to get the category that corresponds with the given property
        /// </summary>
        /// <param name="property">
        /// The property
        /// </param>
        /// <returns>
        /// The category that corresponds with property
        /// </returns>
        public string GetCategory(string property)
        {
            return null;
        }

        /// <summary>
        /// Method to get the format that corresponds with the given property
        /// </summary>
        /// <param name="property">
        /// The property
        /// </param>
        /// <returns>
        /// The format that corresponds with property
        /// </returns>
        public string GetFormat(string property)
        {
            return null;
        }

        /// <summary>
        /// Method to get the impact that corresponds with the given property
        /// </summary>
        /// <param name="property">
        /// The property
        /// </param>
        /// <returns>
        /// The impact that corresponds with property
        /// </returns>
        public Impact? GetImpact(string property)
        {
            return null;
        }

        /// <summary>
        /// Method to get the unit that corresponds with the given property
        /// </summary>
        /// <param name="property">
        /// The property
        /// </param>
        /// <returns>
        /// The unit that corresponds with property
        /// </returns>
        public UnitType? GetUnit(string property)
        {
            return null;
        }

        /// <summary>
        /// Method to get the checking domain that corresponds with the given property
        /// </summary>
        /// <param name="property">
        /// The property
        /// </param>
        /// <returns>
        /// The checking domain that corresponds with property
        /// </returns>
        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "Parameter":
                    List<string> inputParameters = new List<string>( UserModel.GetInputParameters() );
                    // The empty current value is put first in the list, so the blank choice stays
                    // valid; a set value that has since vanished is not added.
                    if (string.IsNullOrWhiteSpace(parameter))
                    {
                        // UserModel must be set before this call, or a null reference is thrown.
                        inputParameters.Insert(0, this.parameter);
                    }
                    return inputParameters;
                case "ResponseParameter":
                    List<string> responseParameters = new List<string>( UserModel.GetResponseParameters() );
                    if (string.IsNullOrWhiteSpace(responseParameter))
                    {
                        responseParameters.Insert(0, this.responseParameter);
                    }
                    return responseParameters;
                case "Property":
                    return new[] {ScenarioPropertyType.Mean};
                default:
                    return null;
            }
        }

        /// <summary>
        /// Method to see if property is visible to the user
        /// </summary>
        /// <param name="property">
        /// the property 
        /// </param>
        /// <returns>
        /// True/false if visible
        /// </returns>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "Parameter":
                    return ScenarioType != ScenarioType.Single;
                case "Target":
                    return ScenarioType == ScenarioType.Search;
                case "Tolerance":
                    return ScenarioType == ScenarioType.Search;
                case "Property":
                    return this.ScenarioType != ScenarioType.Single;
                case "MinValue":
                    return ScenarioType != ScenarioType.Single;
                case "MaxValue":
                    return ScenarioType != ScenarioType.Single;
                case "Step":
                    return this.ScenarioType == ScenarioType.Table;
                case "ResponseParameter":
                    // A reliability index target needs no response parameter, so the field is
                    // hidden for that output type.
                    return this.ScenarioType == ScenarioType.Search && ProbabilisticOutputType != ProbabilisticOutputType.DesignPoint;
                case "Probability":
                    return this.ScenarioType == ScenarioType.Search && ProbabilisticOutputType == ProbabilisticOutputType.BandWidth;
                case "FindValueMethod":
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Method to see if property is enabled to the user
        /// </summary>
        /// <param name="property">
        /// the property
        /// </param>
        /// <returns>
        /// True/false if enabled
        /// </returns>
        public bool IsEnabled(string property)
        {
            return true;
        }

        /// <summary>
        /// Call back method for AfterChange and OnDataListModifed
        /// </summary>
        /// <param name="sender">
        /// The sender of the event
        /// </param>
        /// <param name="e">
        /// The event arguments
        /// </param>
        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            // A change to any stochast, or to a list of them, is passed on as a change of this
            // scenario, so anything bound to it refreshes its parameter lists.
            if (sender is List<Stochast> || sender is Stochast)
            {
                DataEventPublisher.AfterChange(this);
            }
        }

        /// <summary>
        /// Get the scenario parameters
        /// </summary>
        /// <returns>
        /// The scenario parameters
        /// </returns>
        private string[] GetScenarioParameters()
        {
            List<string> parameters = new List<string>();
            parameters.Add("");
            parameters.AddRange(UserModel.GetInputParameters());
            return parameters.ToArray();
        }

        /// <summary>
        /// Get the response parameters
        /// </summary>
        /// <returns>
        /// The response parameters
        /// </returns>
        private string[] GetResponseParameters()
        {
            List<string> parameters = new List<string>();
            parameters.Add("");
            parameters.AddRange(UserModel.GetResponseParameters());
            return parameters.ToArray();
        }
    }
}
