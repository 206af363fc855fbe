namespace Quarovan.Standard
{
    /// <summary>
    /// Definition of an object which repairs a subject.
    /// </summary>
    internal interface IRepairer
    {
        /// <summary>
        /// Repairs the property of the subject named by the id.
        /// </summary>
        void Repair(object subject, string property, string id);

        /// <summary>
        /// Describes the repair that Repair would make for the same arguments.
        /// </summary>
        string GetRepairDescription(object subject, string property, string id);
    }
}
