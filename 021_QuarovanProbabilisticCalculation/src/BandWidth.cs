using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// This class provides the band width.
    /// </summary>
    public class BandWidth
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BandWidth"/> class.
        /// </summary>
        public BandWidth()
        {
            // Subscribes to the shared publisher so that changes to the stochast default settings
            // mark this list as modified.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            // Only changes from the default settings refresh the list. Other senders are ignored.
            if(sender is StochastDefaultValues)
            {
                // it's the programms settings and does not need to be saved in the model
                DataEventPublisher.DataListModified(Stochasts);
            }
        }

        /// <summary>
        /// The stochasts of the band width.
        /// </summary>
        [ReadOnly(true)]
        public List<Stochast> Stochasts { get; } = new List<Stochast>();
    }
}
