/*
 * Loads the unit tool library by name and, only when a module handle comes back, gets a native
 * controller pointer from Module1; the proxy keeps both the handle and the pointer. Release runs
 * in a fixed order: the controller is handed back to Module1 and its pointer cleared, then the
 * library is freed and its handle cleared. Both fields are nulled, so a second release does
 * nothing. Dispose and the finalizer both reach ReleaseNativeController, and Dispose also stops
 * the finalizer.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.UnitToolCommonOperationController
{
	public partial class UnitToolCommonOperationControllerProxy : IUnitToolCommonOperationController, IDisposable
	{
		private unsafe global::Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Native.UnitToolGroup.UnitToolCommonOperationController.IUnitToolCommonOperationController* m_lpcNative;

		private unsafe global::HINSTANCE__* m_hModule;

		private int m_lDNaviFunctionGroupID;

		private int m_lDNaviFunctionCnctID;

		private int m_lErrorCode;

		public unsafe UnitToolCommonOperationControllerProxy()
		{
			this.m_hModule = global::Module1.LoadLibrary("UnitToolCommOpe.dll");
			// If LoadLibrary failed, m_lpcNative stays null and the release path skips the
			// controller and the library.
			if (this.IsCreateModule())
			{
				this.m_lpcNative = global::Module1.CreateUnitToolCommonOperationController();
			}
		}

		private void ReleaseNativeMember()
		{
			this.ReleaseNativeController();
		}

		private unsafe void ReleaseNativeController()
		{
			if (this.m_lpcNative != null)
			{
				global::Module1.ReleaseUnitToolCommonOperationController(this.m_lpcNative);
				this.m_lpcNative = null;
			}
			// The library is freed only after the controller has been handed back.
			this.FreeUnitToolCommOpeLibrary();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool IsCreateModule()
		{
			bool result = false;
			if (this.m_hModule != null)
			{
				result = true;
			}
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool FreeUnitToolCommOpeLibrary()
		{
			if (this.m_hModule != null)
			{
				global::Module1.FreeLibrary(this.m_hModule);
				this.m_hModule = null;
			}
			// Returns true whether or not a handle was held.
			return true;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (disposing)
			{
				this.ReleaseNativeController();
			}
			else
			{
				this.ReleaseNativeController();
			}
		}

		~UnitToolCommonOperationControllerProxy()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
