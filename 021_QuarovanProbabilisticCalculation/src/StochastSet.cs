using System.Collections.Generic;
using System.Xml.Serialization;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// A pair of stochasts (X and Y) of a project, chosen for an X/Y plot. The values of a point are
    /// the project's parameters followed, where response parameters are added, by the responses.
    /// </summary>
    public abstract class StochastSet
    {
        /// <summary>
        /// When true, the project's response parameters can be chosen as X or Y after its parameters.
        /// </summary>
        protected bool addResponseParameters;

        private Stochast xStochast;
        private Stochast yStochast;

        protected StochastSet()
        {
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        [XmlIgnore]
        public ProbabilisticProject Project { get; set; }

        public Stochast XStochast
        {
            get { return xStochast; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(XStochast));
                xStochast = value;
                DataEventPublisher.AfterChange(this, nameof(XStochast));
                HandleSelectedStochastChanged();
            }
        }

        public Stochast YStochast
        {
            get { return yStochast; }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(YStochast));
                yStochast = value;
                DataEventPublisher.AfterChange(this, nameof(YStochast));
                HandleSelectedStochastChanged();
            }
        }

        /// <summary>
        /// The stochasts that can be chosen: the project's parameters, then one per response parameter.
        /// </summary>
        [XmlIgnore]
        public List<Stochast> Stochasts
        {
            get
            {
                var stochasts = new List<Stochast>();
                if (Project != null)
                {
                    stochasts.AddRange(Project.Parameters);
                    if (addResponseParameters)
                    {
                        foreach (var limitStateFunction in Project.LimitStateFunctions)
                        {
                            if (!responses.TryGetValue(limitStateFunction.ResponseParameter, out var response))
                            {
                                response = new Stochast { Name = limitStateFunction.ResponseParameter };
                                responses[limitStateFunction.ResponseParameter] = response;
                            }

                            stochasts.Add(response);
                        }
                    }
                }

                return stochasts;
            }
        }

        private readonly Dictionary<string, Stochast> responses = new Dictionary<string, Stochast>();

        /// <summary>
        /// Index of <see cref="XStochast"/> in the values of a point, -1 when not chosen.
        /// </summary>
        public int XIndexFull => xStochast == null ? -1 : Stochasts.IndexOf(xStochast);

        /// <summary>
        /// Index of <see cref="YStochast"/> in the values of a point, -1 when not chosen.
        /// </summary>
        public int YIndexFull => yStochast == null ? -1 : Stochasts.IndexOf(yStochast);

        /// <summary>
        /// Called when X or Y is chosen anew.
        /// </summary>
        protected virtual void HandleSelectedStochastChanged()
        {
        }

        /// <summary>
        /// Called when a parameter of the project changes.
        /// </summary>
        protected virtual void HandleStochastChanged()
        {
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (sender is Stochast stochast && Project != null && Project.Parameters.Contains(stochast))
            {
                HandleStochastChanged();
            }
        }
    }
}
