/*
 * Records a subject, a state captured for it, a cluster number and the property names that state
 * covers.
 */
using System.Linq;

namespace Quarovan.Standard.State
{
    internal class StateData
    {
        public StateData(object subject, object state, int clusterID, params string[] properties)
        {
            Subject = subject;
            State = state;
            ClusterID = clusterID;
            Properties = properties;
        }

        public object Subject { get; }

        public object State { get; }

        public int ClusterID { get; }

        public string[] Properties { get; set; }

        public bool ContainsProperty(string property)
        {
            return Properties.Any(p => p == property);
        }

        /// <summary>
        /// True when every property of the given entry is also in this one, so an entry with no
        /// properties always passes.
        /// </summary>
        public bool ContainsAllProperties(StateData state)
        {
            return state.Properties.All(ContainsProperty);
        }
    }
}
