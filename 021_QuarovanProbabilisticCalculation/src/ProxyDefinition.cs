using Quarovan.Probabilistic.Calculation.Proxies;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Class containing the definition of a proxy.
    /// </summary>
    public class ProxyDefinition : IVisibleEnabled
    {
        private ApproximationMethod approximationMethod;
        private bool crossTerms;
        private ProxyInitializationMethod initializationMethod;
        private ProxyOrder order;
        /// <summary>
        /// A new definition starts with both sides, which selects the double first-order model.
        /// </summary>
        private ProxySide side = ProxySide.Both;
        /// <summary>
        /// This is the default relaxation, inside the 0 to 1 range declared on ThresholdRelaxation.
        /// </summary>
        private double thresholdRelaxation = 0.667;
        private double threshold;
        private WeightType weightType;

        /// <summary>
        /// Gets or sets the ApproximationMethod.
        /// </summary>
        public ApproximationMethod ApproximationMethod
        {
            get
            {
                return approximationMethod;
            }
            set
            {
                // BeforeChange and AfterChange surround every assignment so listeners can react to
                // the old and new value. All setters in this class follow the same order.
                DataEventPublisher.BeforeChange(this, nameof(ApproximationMethod));
                approximationMethod = value;
                DataEventPublisher.AfterChange(this, nameof(ApproximationMethod));
            }
        }

        /// <summary>
        /// Gets or sets the Order of the approximation of the limit state function.
        /// ApproximationMethod needs to be Proxy for Order to be used.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public ProxyOrder Order
        {
            get
            {
                return order;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Order));
                order = value;
                DataEventPublisher.AfterChange(this, nameof(Order));
            }
        }

        /// <summary>
        /// Gets or sets the proxy weight type.
        /// </summary>
        public WeightType WeightType
        {
            get
            {
                return weightType;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(WeightType));
                weightType = value;
                DataEventPublisher.AfterChange(this, nameof(WeightType));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to add cross terms in a second order approximation of the model.
        /// </summary>
        public bool CrossTerms
        {
            get
            {
                return crossTerms;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(CrossTerms));
                crossTerms = value;
                DataEventPublisher.AfterChange(this, nameof(CrossTerms));
            }
        }

        /// <summary>
        /// Gets or sets the Side.
        /// </summary>
        public ProxySide Side
        {
            get
            {
                return side;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Side));
                side = value;
                DataEventPublisher.AfterChange(this, nameof(Side));
            }
        }

        /// <summary>
        /// Gets or sets the InitializationMethod.
        /// </summary>
        public ProxyInitializationMethod InitializationMethod
        {
            get
            {
                return initializationMethod;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(InitializationMethod));
                initializationMethod = value;
                DataEventPublisher.AfterChange(this, nameof(InitializationMethod));
            }
        }

        /// <summary>
        /// Gets or sets the Threshold.
        /// </summary>
        [Format("G3")]
        [Minimum(0, true)]
        public double Threshold
        {
            get
            {
                return threshold;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Threshold));
                threshold = value;
                DataEventPublisher.AfterChange(this, nameof(Threshold));
            }
        }

        /// <summary>
        /// Gets or sets the ThresholdRelaxation.
        /// </summary>
        [Format("F3")]
        [Minimum(0, true)]
        [Maximum(1, true)]
        public double ThresholdRelaxation
        {
            get
            {
                return thresholdRelaxation;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(ThresholdRelaxation));
                thresholdRelaxation = value;
                DataEventPublisher.AfterChange(this, nameof(ThresholdRelaxation));
            }
        }

        /// <summary>
        /// Gets the proxy model for this definition.
        /// </summary>
        /// <returns></returns>
        public ProxyModel GetProxyModel()
        {
            // Second order takes precedence, and Side is then ignored.
            if (Order == ProxyOrder.SecondOrder)
            {
                return SecondOrderProxyModel;
            }

            // First order
            if (Side == ProxySide.P10)
            {
                return FirstOrderP10ProxyModel;
            }

            if (Side == ProxySide.P90)
            {
                return FirstOrderP90ProxyModel;
            }

            if (Side == ProxySide.Both)
            {
                return FirstOrderDoubleProxyModel;
            }

            // Any Side value other than P10, P90 or Both falls through to the experimental design
            // model.
            return ExperimentalDesignProxyModel;
        }

        /// <summary>
        /// Determines whether the specified property is visible. Part of the IVisibleEnabled interface.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>A Boolean indicating if the specified property is visible.</returns>
        public bool IsVisible(string property)
        {
            // When the method is not Proxy, only ApproximationMethod itself stays visible.
            if (property != nameof(ApproximationMethod) && ApproximationMethod != ApproximationMethod.Proxy)
            {
                return false;
            }

            switch (property)
            {
                case nameof(Side):
                {
                    // Side only matters for first-order approximations.
                    return Order == ProxyOrder.FirstOrder;
                }
                case nameof(InitializationMethod):
                {
                    // The initialization method is shown only for a single-sided first-order
                    // proxy.
                    return Order == ProxyOrder.FirstOrder && Side != ProxySide.Both;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified property is enabled. Part of the IVisibleEnabled interface.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>A Boolean indicating if the specified property is enabled.</returns>
        public bool IsEnabled(string property)
        {
            // Every property is always enabled; visibility alone controls what the user sees.
            return true;
        }

        #region Proxy model

        /// <summary>
        /// Gets the proxy model used if order is first order and side is beta at P10.
        /// </summary>
        /// <value>
        /// The first order p10 proxy model.
        /// </value>
        public ProxyModel FirstOrderP10ProxyModel { get; set; } =
            new FirstOrderProxyModel(ProxyDirection.P10);

        /// <summary>
        /// Gets the proxy model used if order is first order and side is beta at P90.
        /// </summary>
        /// <value>
        /// The first order p90 proxy model.
        /// </value>
        public ProxyModel FirstOrderP90ProxyModel { get; set; } =
            new FirstOrderProxyModel(ProxyDirection.P90);

        /// <summary>
        /// Gets the proxy model used if order is first order and side is beta at P10 and beta at P90.
        /// </summary>
        /// <value>
        /// The first order p10 and p90 proxy model.
        /// </value>
        public ProxyModel FirstOrderDoubleProxyModel { get; set; } =
            new FirstOrderDoubleProxyModel();

        /// <summary>
        /// Gets the proxy model used if order is first order and side is experimental design.
        /// </summary>
        /// <value>
        /// The experimental design proxy model.
        /// </value>
        public ProxyModel ExperimentalDesignProxyModel { get; set; } =
            new ExperimentalDesign();

        /// <summary>
        /// Gets the proxy model used if order is second order.
        /// </summary>
        /// <value>
        /// The second order proxy model.
        /// </value>
        public ProxyModel SecondOrderProxyModel { get; set; } =
            new SecondOrderProxyModel();

        #endregion
    }
}
