using System;

namespace Quarovan.Standard.Scenarios
{
    ///<summary>
    /// An event for a scenario
    ///</summary>
    [Attributes.XmlOldName("Quarovan.Standard.ScenarioEventArgs")]
    public class ScenarioEventArgs : EventArgs
    {
        ///<summary>
        /// Creates a new scenario event
        ///</summary>
        ///<param name="scenario">
        /// The scenario to be added to the database that is represented by the event.
        ///</param>
        public ScenarioEventArgs(NumericScenario scenario)
        {
            // Holds the same scenario instance, so handlers see any later changes made to it.
            Scenario = scenario;
        }

        ///<summary>
        /// The scenario that is represented by the event
        ///</summary>
        public NumericScenario Scenario { get; }
    }
}
