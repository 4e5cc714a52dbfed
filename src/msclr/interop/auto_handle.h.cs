/*
 * Two holders each make a native copy of a managed string, write its pointer into the caller's
 * slot and keep the memory until disposed. NativeBufferHolder makes a default-code-page copy on
 * the module's C++ heap. UnicodeStringHolder makes a UTF-16 copy via StringToHGlobalUni. Both
 * derive from context_node_base and implement IDisposable, which is what marshal_context's cleanup
 * list disposes.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;

namespace msclr.interop
{
	internal class NativeBufferHolder : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		public unsafe NativeBufferHolder(sbyte** _to_object, string _from_object)
		{
			// A narrow copy in the system's default code page, ending with a zero, in a block of the
			// module's C++ heap that Dispose frees.
			byte[] bytes = Encoding.Default.GetBytes(_from_object);
			// One extra byte holds the terminating zero; for example, "abc" in a single-byte code
			// page gives 3 bytes and a 4-byte block.
			sbyte* ptr = (sbyte*)global::Module1.operator_new((uint)(bytes.Length + 1));
			Marshal.Copy(bytes, 0, (IntPtr)ptr, bytes.Length);
			ptr[bytes.Length] = 0;
			this._ptr = ptr;
			*_to_object = ptr;
		}

		private unsafe void ReleaseOnDispose()
		{
			global::Module1.operator_delete(this._ptr);
		}

		private unsafe void ReleaseOnFinalize()
		{
			global::Module1.operator_delete(this._ptr);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			// Both branches free the same block through operator_delete.
			if (disposing)
			{
				global::Module1.operator_delete(this._ptr);
			}
			else
			{
				this.ReleaseOnFinalize();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal class UnicodeStringHolder : context_node_base, IDisposable
	{
		private IntPtr _ip;

		public unsafe UnicodeStringHolder(char** _to_object, string _from_object)
		{
			// StringToHGlobalUni returns IntPtr.Zero for a null string, so the caller's slot
			// receives null and every release path skips FreeHGlobal.
			this._ip = Marshal.StringToHGlobalUni(_from_object);
			*_to_object = (char*)this._ip.ToPointer();
		}

		private void ReleaseOnDispose()
		{
			if (!(this._ip == IntPtr.Zero))
			{
				Marshal.FreeHGlobal(this._ip);
			}
		}

		private void ReleaseOnFinalize()
		{
			if (!(this._ip == IntPtr.Zero))
			{
				Marshal.FreeHGlobal(this._ip);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (disposing)
			{
				if (!(this._ip == IntPtr.Zero))
				{
					Marshal.FreeHGlobal(this._ip);
				}
			}
			else
			{
				this.ReleaseOnFinalize();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
