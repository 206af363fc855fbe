/*
 * Holds an object, a captured state of it, a cluster number and the property names the capture
 * covers. Only the property list can change after construction, and it drives both lookup methods.
 */
using System.Linq;

namespace Quarovan.Standard.State
{
    internal class StateData
    {
        private readonly int clusterID;
        private readonly object state;
        private readonly object subject;
        private string[] properties;

        public StateData(object subject, object state, int clusterID, params string[] properties)
        {
            this.subject = subject;
            this.state = state;
            this.clusterID = clusterID;
            this.properties = properties;
        }

        public object Subject
        {
            get
            {
                return subject;
            }
        }

        public object State
        {
            get
            {
                return state;
            }
        }

        public int ClusterID
        {
            get
            {
                return clusterID;
            }
        }

        public string[] Properties
        {
            get
            {
                return properties;
            }
            set
            {
                properties = value;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match; throws ArgumentNullException if properties is null.
        /// </summary>
        public bool ContainsProperty(string property)
        {
            return properties.Any(p => p == property);
        }

        /// <summary>
        /// True when every property of the other record is also in this one: {A,B,C} contains {A,C}
        /// but not {A,D}. An empty other list always gives true.
        /// </summary>
        public bool ContainsAllProperties(StateData state)
        {
            return state.Properties.All(ContainsProperty);
        }
    }
}
