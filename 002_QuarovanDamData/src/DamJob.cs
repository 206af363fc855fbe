using System.Xml.Serialization;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A job on a subject (water board, dike, location): whether it is to be run. Its name is the
    /// subject's.
    /// </summary>
    public class DamJob
    {
        private bool? run = false;

        public DamJob()
        {
        }

        public DamJob(object subject)
        {
            Subject = subject;
        }

        public object Subject { get; set; }

        [XmlIgnore]
        public virtual string Name => Subject?.ToString() ?? "";

        public virtual bool? Run
        {
            get => run;
            set => run = value;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
