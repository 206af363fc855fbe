/*
 * Wraps a native licensing API (DAuth) in a disposable managed object. The constructors initialize
 * the native side and throw with the native last-error text if that fails, and Dispose or the
 * finalizer calls DAuth.cleanup. Methods that take feature, version or path strings first copy
 * them into unmanaged memory as ANSI text. They then call the native function and free the copies
 * on both the success and the exception path. The error accessors copy native error strings into
 * managed strings and then release the native buffers with DAuth.delete.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Quarovan.Authorization
{

	public partial class DAuthClient : IDisposable
	{

		public unsafe DAuthClient([MarshalAs(UnmanagedType.U1)] bool dialogs, [MarshalAs(UnmanagedType.U1)] bool heartbeat, String path)
		{
			if (String.IsNullOrEmpty(path))
			{
				throw new System.ArgumentNullException("path is empty");
			}
			// The path is copied into HGlobal memory as a null-terminated ANSI string, and the
			// pointer stays valid only until FreeHGlobal.
			IntPtr iptr = Marshal.StringToHGlobalAnsi(path);
			sbyte* str = (sbyte*)iptr.ToPointer();
			bool res = DAuth.initialize(dialogs, heartbeat, str);
			if (!res)
			{
				// The buffer is freed before throwing so it does not leak, because
				// GetLastErrorMessage reads native error state rather than this buffer.
				Marshal.FreeHGlobal(iptr);
				throw new System.Exception(GetLastErrorMessage());
			}
			Marshal.FreeHGlobal(iptr);
		}

		// initialize the API (without specifying a license path)
		public DAuthClient([MarshalAs(UnmanagedType.U1)] bool dialogs, [MarshalAs(UnmanagedType.U1)] bool heartbeat)
		{
			bool res = DAuth.initialize(dialogs, heartbeat);
			if (!res)
			{
				throw new System.Exception(GetLastErrorMessage());
			}
		}

		public DAuthClient()
		{
			bool res = DAuth.initialize();
			if (!res)
			{
				throw new System.Exception(GetLastErrorMessage());
			}
		}

		private void OnDispose()
		{
			DAuth.cleanup();
		}

		private void OnFinalize()
		{
			DAuth.cleanup();
		}

		~DAuthClient()
		{
			Dispose(false);
		}

		/// <summary>
		/// Check out a feature.
		/// </summary>
		/// <returns>Returns true if the checkout was successful.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CheckOut(String feature, String version)
		{
			// Both strings must be non-empty, and if either is null or "" nothing is allocated
			// before the exception is thrown.
			if (!(String.IsNullOrEmpty(feature) || String.IsNullOrEmpty(version)))
			{
				IntPtr iptr = Marshal.StringToHGlobalAnsi(feature);
				sbyte* str1 = (sbyte*)iptr.ToPointer();
				IntPtr iptr2 = Marshal.StringToHGlobalAnsi(version);
				sbyte* str2 = (sbyte*)iptr2.ToPointer();
				try
				{
					bool res = DAuth.checkout(str1, str2);
					Marshal.FreeHGlobal(iptr);
					Marshal.FreeHGlobal(iptr2);
					return res ? true : false;
				}
				catch (Exception)
				{
					// Both buffers are freed before the bare rethrow, which keeps the original
					// exception and its stack trace.
					Marshal.FreeHGlobal(iptr);
					Marshal.FreeHGlobal(iptr2);
					throw;
				}
			}
			else
			{
				throw new System.ArgumentNullException("feature or version is empty");
			}
		}

		/// <summary>
		/// Check in a feature.
		/// </summary>
		/// <returns>Returns true if the check in was successful.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CheckIn(String feature)
		{
			if (String.IsNullOrEmpty(feature))
			{
				throw new System.ArgumentNullException("feature is empty");
			}
			IntPtr iptr = Marshal.StringToHGlobalAnsi(feature);
			sbyte* str = (sbyte*)iptr.ToPointer();
			try
			{
				bool res = DAuth.checkin(str);
				Marshal.FreeHGlobal(iptr);
				return res ? true : false;
			}
			catch (Exception)
			{
				Marshal.FreeHGlobal(iptr);
				throw;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool DisableBorrowing()
		{
			bool res = DAuth.disableBorrowing();
			// KeepAlive keeps this object reachable until the native call returns, so the
			// finalizer cannot run cleanup in the middle of the call.
			GC.KeepAlive(this);
			return res;
		}

		/// <summary>
		/// Return a borrowed feature.
		/// </summary>
		/// <returns>Returns true on success.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ReturnBorrowedFeature(String feature)
		{
			if (String.IsNullOrEmpty(feature))
			{
				throw new System.ArgumentNullException("feature is empty");
			}
			IntPtr iptr = Marshal.StringToHGlobalAnsi(feature);
			sbyte* str = (sbyte*)iptr.ToPointer();
			try
			{
				bool res = DAuth.returnBorrowedFeature(str);
				Marshal.FreeHGlobal(iptr);
				return res ? true : false;
			}
			catch (Exception)
			{
				Marshal.FreeHGlobal(iptr);
				throw;
			}
		}

		public unsafe String[] GetAllErrorMessages()
		{
			sbyte* alll = DAuth.getErrors();
			// new String(sbyte*) copies the null-terminated bytes into a managed string, so the
			// native buffer can be released right after.
			String all = new String(alll);
			DAuth.delete(alll, 1);
			// Splitting on '\n' gives one entry per line; for example "a\nb" yields ["a","b"], and
			// a trailing newline adds an empty last entry.
			return all.Split('\n');
		}

		public unsafe String GetErrors()
		{
			sbyte* error = DAuth.getErrors();
			String err = new String(error);
			DAuth.delete(error, 1);
			return err;
		}

		public unsafe String GetLastErrorMessage()
		{
			sbyte* error = DAuth.getLastError();
			String err = new String(error);
			DAuth.delete(error, 1);
			return err;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetDialogs([MarshalAs(UnmanagedType.U1)] bool on)
		{
			bool res = DAuth.setDialogs(on);
			GC.KeepAlive(this);
			return res;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetHeartbeat([MarshalAs(UnmanagedType.U1)] bool on)
		{
			bool res = DAuth.setHeartbeat(on);
			GC.KeepAlive(this);
			return res;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			// A_0 is true when called from Dispose() and false when called from the finalizer, and
			// both branches end in DAuth.cleanup.
			if (A_0)
			{
				DAuth.cleanup();
			}
			else
			{
				this.OnFinalize();
			}
		}
		public void Dispose()
		{
			Dispose(true);
			// Suppressing finalization stops the finalizer from calling cleanup a second time
			// after explicit disposal.
			GC.SuppressFinalize(this);
		}
	}
}
