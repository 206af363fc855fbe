using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarovan.Dam.Data
{
    public partial class LocationJob : ILocationJob
    {
        /// <summary>
        /// The regional scenario results of the location; the program keeps none (see
        /// <see cref="HasRWScenarioResults"/>).
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public IEnumerable<RWScenarioResult> RWScenarioResults => new RWScenarioResult[0];
    }
}
