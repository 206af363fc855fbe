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
		private delegate bool FeatureCall(sbyte* feature);
		private delegate bool TextQuery(sbyte* feature, sbyte** text);
		private delegate bool NumberQuery(sbyte* feature, int* number);

		public bool GetVendor(String feature, ref String vendor) => AskText(feature, DAuth.getVendor, ref vendor);

		public bool GetDistributor(String feature, ref String distributor) => AskText(feature, DAuth.getDistributor, ref distributor);

		public bool GetNotice(String feature, ref String notice) => AskText(feature, DAuth.getNotice, ref notice);

		public bool GetUsername(String feature, ref String username) => AskText(feature, DAuth.getUsername, ref username);

		public bool GetCount(String feature, ref int count) => AskNumber(feature, DAuth.getCount, ref count);

		public bool GetAvailableLicenses(String feature, ref int licenses) => AskNumber(feature, DAuth.getAvailableLicenses, ref licenses);

		/// <summary>
		/// The users holding the feature (the server gives them one a line).
		/// </summary>
		public bool GetCurrentUsers(String feature, ref String[] users)
		{
			String text = null;
			if (!AskText(feature, DAuth.getCurrentUsers, ref text))
			{
				return false;
			}
			users = Lines(text);
			return true;
		}

		public bool GetAvailableFeatures(ref String[] features)
		{
			sbyte* text = null;
			if (!DAuth.getAvailableFeatures(&text))
			{
				return false;
			}
			features = Lines(TakeText(text));
			return true;
		}

		public bool GetUsedLicenses(String feature, String user, ref int usedLicenses)
		{
			IntPtr userText = Marshal.StringToHGlobalAnsi(user ?? "");
			try
			{
				return AskNumber(feature, (f, n) => DAuth.getUsedLicenses(f, (sbyte*)userText.ToPointer(), n), ref usedLicenses);
			}
			finally
			{
				Marshal.FreeHGlobal(userText);
			}
		}

		public bool GetExpiration(String feature, ref DateTime expiration)
		{
			int* date = stackalloc int[3];
			if (!Ask(feature, f => DAuth.getExpiration(f, date, date + 1, date + 2)))
			{
				return false;
			}
			expiration = new DateTime(date[0], date[1], date[2]);
			return true;
		}

		public bool IsServer(String feature, ref bool isServer)
		{
			int server = 0;
			if (!AskNumber(feature, DAuth.isServer, ref server))
			{
				return false;
			}
			isServer = server != 0;
			return true;
		}

		/// <summary>
		/// Calls the library with the feature as an ANSI text, freed afterwards.
		/// </summary>
		private static bool Ask(String feature, FeatureCall call)
		{
			if (String.IsNullOrEmpty(feature))
			{
				throw new System.ArgumentNullException("feature is empty");
			}
			IntPtr iptr = Marshal.StringToHGlobalAnsi(feature);
			try
			{
				return call((sbyte*)iptr.ToPointer());
			}
			finally
			{
				Marshal.FreeHGlobal(iptr);
			}
		}

		private static bool AskText(String feature, TextQuery query, ref String result)
		{
			sbyte** text = stackalloc sbyte*[1];
			if (!Ask(feature, f => query(f, text)))
			{
				return false;
			}
			result = TakeText(*text);
			return true;
		}

		private static bool AskNumber(String feature, NumberQuery query, ref int result)
		{
			int* number = stackalloc int[1];
			if (!Ask(feature, f => query(f, number)))
			{
				return false;
			}
			result = *number;
			return true;
		}

		/// <summary>
		/// The text the library made, which it frees once copied.
		/// </summary>
		private static String TakeText(sbyte* text)
		{
			String result = new String(text);
			DAuth.delete(text, 1);
			return result;
		}

		private static String[] Lines(String text) => text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
	}
}
