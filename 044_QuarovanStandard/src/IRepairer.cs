namespace Quarovan.Standard
{
	public interface IRepairer
	{
		/// <summary>
		/// Will execute the repair
		/// </summary>
		/// <param name="subject">The object being repaired</param>
		/// <param name="property">The property being repaired in the object</param>
		/// <param name="id">The id of the validation result that triggered the repairer</param>
		void Repair(object subject, string property, string id);

		/// <summary>
		/// The description of the actual repair (shown in a message in the gui)
		/// </summary>
		/// <param name="subject">The object being repaired</param>
		/// <param name="property">The property being repaired in the object</param>
		/// <param name="id">The id of the validation result that triggered the repairer</param>
		/// <returns></returns>
		string GetRepairDescription(object subject, string property, string id);
	}
}
