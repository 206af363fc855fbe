using System;
using System.Runtime.InteropServices;

namespace Quarovan.Authorization
{
	/// <summary>
	/// What the licence server tells about a licensed feature. Each call returns false (and leaves
	/// its argument as it was) when the server gives no answer; GetLastErrorMessage says why.
	/// </summary>
	public unsafe partial class DAuthClient
	{
		private unsafe delegate bool TextQuery(sbyte* feature, sbyte** text);
		private unsafe delegate bool NumberQuery(sbyte* feature, int* number);

		public bool GetVendor(String feature, ref String vendor) => QueryText(feature, DAuth.getVendor, ref vendor);

		public bool GetDistributor(String feature, ref String distributor) => QueryText(feature, DAuth.getDistributor, ref distributor);

		public bool GetNotice(String feature, ref String notice) => QueryText(feature, DAuth.getNotice, ref notice);

		public bool GetUsername(String feature, ref String username) => QueryText(feature, DAuth.getUsername, ref username);

		public bool GetCount(String feature, ref int count) => QueryNumber(feature, DAuth.getCount, ref count);

		public bool GetAvailableLicenses(String feature, ref int licenses) => QueryNumber(feature, DAuth.getAvailableLicenses, ref licenses);

		/// <summary>
		/// The users holding the feature (the server gives them one a line).
		/// </summary>
		public bool GetCurrentUsers(String feature, ref String[] users)
		{
			String text = null;
			if (!QueryText(feature, DAuth.getCurrentUsers, ref text))
			{
				return false;
			}
			users = text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			return true;
		}

		public bool GetAvailableFeatures(ref String[] features)
		{
			String text = null;
			if (!QueryText("*", (f, t) => DAuth.getAvailableFeatures(t), ref text))
			{
				return false;
			}
			features = text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			return true;
		}

		public bool GetUsedLicenses(String feature, String user, ref int usedLicenses)
		{
			IntPtr userText = Marshal.StringToHGlobalAnsi(user ?? "");
			try
			{
				return QueryNumber(feature, (f, n) => DAuth.getUsedLicenses(f, (sbyte*)userText.ToPointer(), n), ref usedLicenses);
			}
			finally
			{
				Marshal.FreeHGlobal(userText);
			}
		}

		public bool GetExpiration(String feature, ref DateTime expiration)
		{
			int unused = 0;
			int* date = stackalloc int[3];
			if (!QueryNumber(feature, (f, n) => DAuth.getExpiration(f, date, date + 1, date + 2), ref unused))
			{
				return false;
			}
			expiration = new DateTime(date[0], date[1], date[2]);
			return true;
		}

		public bool IsServer(String feature, ref bool isServer)
		{
			int server = 0;
			if (!QueryNumber(feature, DAuth.isServer, ref server))
			{
				return false;
			}
			isServer = server != 0;
			return true;
		}

		private bool QueryText(String feature, TextQuery query, ref String result)
		{
			if (String.IsNullOrEmpty(feature))
			{
				throw new System.ArgumentNullException("feature is empty");
			}
			IntPtr iptr = Marshal.StringToHGlobalAnsi(feature);
			try
			{
				sbyte* text = null;
				if (!query((sbyte*)iptr.ToPointer(), &text))
				{
					return false;
				}
				result = new String(text);
				DAuth.delete(text, 1);
				return true;
			}
			finally
			{
				Marshal.FreeHGlobal(iptr);
			}
		}

		private bool QueryNumber(String feature, NumberQuery query, ref int result)
		{
			if (String.IsNullOrEmpty(feature))
			{
				throw new System.ArgumentNullException("feature is empty");
			}
			IntPtr iptr = Marshal.StringToHGlobalAnsi(feature);
			try
			{
				int number = 0;
				if (!query((sbyte*)iptr.ToPointer(), &number))
				{
					return false;
				}
				result = number;
				return true;
			}
			finally
			{
				Marshal.FreeHGlobal(iptr);
			}
		}
	}
}
