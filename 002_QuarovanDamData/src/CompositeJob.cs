using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A job made of sub jobs. Setting Run sets it on every sub job; Run reads the common value of
    /// the sub jobs, or null when they differ.
    /// </summary>
    public class CompositeJob : DamJob
    {
        public CompositeJob()
        {
        }

        public CompositeJob(object subject) : base(subject)
        {
        }

        /// <summary>
        /// The jobs of the parts, shown below this job in the navigator (each can be selected).
        /// </summary>
        [Quarovan.Standard.Attributes.Child(true, true)]
        public List<DamJob> Jobs { get; } = new List<DamJob>();

        /// <summary>
        /// Declared before <see cref="Run"/>, as the navigator's columns follow the order of the
        /// properties: its first column is the name, the second whether the job is run.
        /// </summary>
        [XmlIgnore]
        public override string Name => base.Name;

        [XmlIgnore]
        public override bool? Run
        {
            get
            {
                if (Jobs.Count == 0)
                {
                    return base.Run;
                }
                var first = Jobs[0].Run;
                return Jobs.All(j => j.Run == first) ? first : null;
            }
            set
            {
                base.Run = value;
                if (value.HasValue)
                {
                    foreach (var job in Jobs)
                    {
                        job.Run = value;
                        // Published, so the navigator shows the sub jobs' new value.
                        DataEventPublisher.AfterChange(job, nameof(Run));
                    }
                }
            }
        }
    }
}
