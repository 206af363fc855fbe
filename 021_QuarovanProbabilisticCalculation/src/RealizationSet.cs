/*
 * Holds a set of random realizations as XY values, regenerated from the project whenever the
 * sample count or a stochast changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Probabilistic.Calculation
{
    public class RealizationSet : StochastSet
    {
        private readonly List<XYValue> xyValues = new List<XYValue>();
        private int count = 1000;

        /// <summary>
        /// Gets the list of XYValues, generated from the parameters.
        /// </summary>
        [XmlIgnore]
        [ReadOnly(true)]
        public List<XYValue> XYValues
        {
            get
            {
                // Regenerates lazily when the list size differs from Count. If either stochast is
                // null, the list stays empty, so each read with a positive Count tries again.
                if (xyValues.Count != count)
                {
                    GenerateSamples();
                }

                return xyValues;
            }
        }

        /// <summary>
        /// Gets or sets the sample count.
        /// </summary>
        /// <value>The sample count.</value>
        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Count));
                count = value;
                DataEventPublisher.AfterChange(this, nameof(Count));
                // Regeneration is skipped while publishing is stopped, for example while
                // ProjectFile.OpenProject rebuilds a project. The XYValues getter then regenerates
                // on first read.
                if (!DataEventPublisher.IsDataEventPublishStopped)
                {
                    Delayed.Invoke(() => GenerateSamples());
                }
            }
        }

        protected override void HandleSelectedStochastChanged()
        {
            // Only raises a list-modified event on the existing samples; no new samples are drawn.
            DataEventPublisher.DataListModified(xyValues);
        }

        protected override void HandleStochastChanged()
        {
            // Regeneration is deferred through Delayed.Invoke rather than run inline in the change
            // handler.
            Delayed.Invoke(() => GenerateSamples());
        }

        private void GenerateSamples()
        {
            // The list is cleared before the check, so a missing X or Y stochast leaves it empty.
            xyValues.Clear();
            if (XStochast != null && YStochast != null)
            {
                // Draws count samples from the project; each sample becomes one XYValue tagged as
                // a realization and owned by this set.
                List<double[]> samples = Project.GetRandomRealizations(count);
                foreach (double[] sample in samples)
                {
                    xyValues.Add(new XYValue(this, sample, null, XYValueType.Realization));
                }
            }

            DataEventPublisher.DataListModified(xyValues);
        }
    }
}
