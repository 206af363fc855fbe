/*
 * Represents one evaluation point of a probabilistic project, with parameter values X and
 * reliability indices U, and computes and exposes the model's solicitation there.
 * ComputeSolicitation expands X through the project's dependent parameters and passes the model
 * either the raw X (proxy models) or that expanded array. It stores the answer in Result and, if
 * the project keeps an Evaluations list, records a ZEvaluation there under a lock. Project and
 * Model must be set before computing; R, R0 and the domain lookups then read Result and Project.
 */
using Quarovan.Probabilistic.Calculation.Proxies;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarovan.Probabilistic.Calculation
{
    public class ModelTask : IVisibleEnabled, IDomain, IXValues
    {
        /// <summary>
        /// Only the parameterized constructor sets this, and Name has no setter, so a task built
        /// with the default constructor keeps an empty name.
        /// </summary>
        private string name = "";

        [PropertyOrder(0, 0)]
        public string Name 
        { 
            get { return name; }
        }

        [ReadOnly(true), DynamicProperties, Format("G5")]
        public double[] X { get; set; } = new double[] { };

        [Browsable(false), Format("G5")]
        public double[] U { get; set; } = new double[] { };

        /// <summary>
        /// NaN means no scenario value; IsVisible hides this property in that case.
        /// </summary>
        [Browsable(false), XmlOmit(double.NaN), Format("G5")]
        public double XScenario { get; set; } = double.NaN;

        public ModelTask()
        {
        }

        /// <summary>
        /// Constructor to set parameters directly
        /// </summary>
        /// <param name="name">The identification name</param>
        /// <param name="model">The model to use</param>
        /// <param name="x">The values for the parameters</param>
        /// <param name="u">The corresponding reliability indices.</param>
        public ModelTask(string name, IModel model, double[] x, double[] u)
        {
            this.name = name;
            Model = model;
            X = x;
            U = u;
        }

        [Browsable(false)]
        public Solicitation Result { get; set; }

        [ReadOnly(true), DynamicProperties, Format("G5")]
        public double[] R
        {
            get
            {
                // Before any computation this gives an empty array rather than null.
                if (Result == null)
                {
                    return new double[] { };
                }
                return Result.Values;
            }
        }

        [XmlIgnore, Browsable(false)]
        public IModel Model { get; set; }

        [Browsable(false)]
        public double Value { get; set; }

        [PropertyOrder(2, 0), Browsable(false), Format("G5")]
        public double R0
        {
            get
            {
                if (Result != null)
                {
                    // Picks the project's display index from the result; an index outside the
                    // array, such as 3 with two values, gives NaN instead of throwing.
                    if (Project.DisplayIndex < 0 ||
                        Project.DisplayIndex >= Result.Values.Length)
                    {
                        return double.NaN;
                    }
                    return Result.Values[Project.DisplayIndex];
                }
                return double.NaN;
            }
        }

        [XmlIgnore, Browsable(false)]
        public ProbabilisticProject Project { get; set; }

        public void ComputeSolicitation()
        {
            // The expanded array is computed first because both the non-proxy model call and the
            // evaluation record use it.
            var properties = Project.UpdateDependendParameters(X);

            // Proxy models receive the unexpanded X rather than the expanded array.
            if (Model is IProxyModel)
            {
                Result = Model.ComputeSolicitation(X);
            }
            else
            {
                // Compute and store the actual query
                Result = Model.ComputeSolicitation(properties);
            }

            if (Project.Evaluations != null)
            {
                var evaluation = new ZEvaluation(properties, Result) {Remark = Name};

                // The evaluation list belongs to the project and may be filled by several tasks at
                // once, so additions are serialized on it.
                lock (Project.Evaluations)
                {
                    Project.Evaluations.Add(evaluation);
                }
            }
        }

        /// <summary>
        /// The object parameter lets this be passed as a thread or thread-pool callback with the
        /// task as its state.
        /// </summary>
        public static void ComputeSolicitation(object argument)
        {
            // Sets a global flag that stops data event publishing before computing; nothing here
            // sets it back.
            DataEventPublisher.IsDataEventPublishStopped = true;
            ((ModelTask) argument).ComputeSolicitation();
        }

        #region IDomain Members

        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "X":
                    if (Project == null)
                    {
                        return null;
                    }
                    // X values are labeled by the varying parameters when the output type is
                    // Varying, otherwise by all parameters.
                    if (Project.ProbabilisticOutputType == ProbabilisticOutputType.Varying)
                    {
                        return Project.VaryingParameters;
                    }
                    return Project.Parameters;
                case "R":
                    if (Result == null)
                    {
                        return null;
                    }
                    // The result headers label the entries of R.
                    return Result.Headers;
                default:
                    return null;
            }
        }

        #endregion

        #region IVisibleEnabled Members

        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "XScenario":
                    return !double.IsNaN(XScenario);
                default:
                    return true;
            }
        }

        public bool IsEnabled(string property)
        {
            return true;
        }

        #endregion

        #region IXValues Members

        public double[] GetFullX()
        {
            // Returns the same dependent-parameter expansion that ComputeSolicitation feeds to
            // non-proxy models.
            return Project.UpdateDependendParameters(X);
        }
        public bool ShouldPrepare()
        {
            return true;
        }

        #endregion
    }
}
