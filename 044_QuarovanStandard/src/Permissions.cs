using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Standard
{
	/// <summary>
	/// Permission ids without duplicates, in insertion order. ForApplication is the shared
	/// instance.
	/// </summary>
	public class Permissions
	{
		public static Permissions ForApplication { get; } = new Permissions();

	    private readonly List<string> currentPermissionIds = new List<string>();

		/// <summary>
		/// Gets the current permission ids.
		/// </summary>
		/// <returns></returns>
		public List<string> GetCurrentPermissionIds()
		{
			// Returns the live list, so caller edits bypass the duplicate check.
			return currentPermissionIds;
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			currentPermissionIds.Clear();
		}

		/// <summary>
		/// Assigns the specified permissions.
		/// </summary>
		/// <param name="permissions">The permissions.</param>
		public void Assign(Permissions permissions)
		{
			Replace(permissions.GetCurrentPermissionIds());
		}

		/// <summary>
		/// Determines whether the specified permission identifier can.
		/// </summary>
		/// <param name="permissionId">The permission identifier.</param>
		/// <returns>
		///   <c>true</c> if the specified permission identifier can; otherwise, <c>false</c>.
		/// </returns>
		public bool Can(string permissionId)
		{
			// Exact, case-sensitive match.
			return currentPermissionIds.FirstOrDefault(p => p.Equals(permissionId)) != null;
		}

		/// <summary>
		/// Adds the specified permission id.
		/// </summary>
		/// <param name="permissionId">The permission id.</param>
		public void Add(string permissionId)
		{
			if (!Can(permissionId))
				currentPermissionIds.Add(permissionId);
		}

		/// <summary>
		/// Adds the specified permission ids.
		/// </summary>
		/// <param name="permissionIds">The permission ids.</param>
		public void Add(List<string> permissionIds)
		{
			foreach (string permissionId in permissionIds)
				Add(permissionId);
		}

        /// <summary>
        /// Replaces the specified permission ids.
        /// </summary>
        /// <param name="permissionIds">The permission ids.</param>
        private void Replace(List<string> permissionIds)
        {
            currentPermissionIds.Clear();
            Add(permissionIds);
        }
    }
}
