/*
 * Converts a native ATL string to a managed one by reading its length and character pointer
 * through Module1. marshal_context keeps a list of helper objects, and Dispose walks that list.
 * Dispose(true) disposes each IDisposable item in list order and skips any other object. With no
 * finalizer, this cleanup happens only when Dispose is called. context_node_base is the shared
 * base of helpers that need a context.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class context_node_base
	{
		public context_node_base()
		{
		}

		public static bool _Needs_Context = true;
	}

	internal class marshal_context : IDisposable
	{
		/// <summary>
		/// Copies exactly the reported number of characters, so a terminating zero is not required
		/// and embedded zeros are kept.
		/// </summary>
		public unsafe string ToManagedString(ATL.CStringT* _from)
		{
			// The length is cast to uint, so a negative length becomes a value above int.MaxValue
			// and is refused by the check below.
			uint str_length = (uint)global::Module1.GetLength((ATL.CSimpleStringT*)_from);
			char* ptr = global::Module1.GetString((ATL.CSimpleStringT*)_from);
			// The managed string constructor takes an int length, so anything above int.MaxValue is
			// refused instead of wrapping to a negative number.
			if (str_length > int.MaxValue)
			{
				throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
			}
			return new string(ptr, 0, (int)str_length);
		}

		public marshal_context()
		{
		}

		/// <summary>
		/// An exception from one item's Dispose propagates out of the loop, and later items are not
		/// reached.
		/// </summary>
		private void cleanup_marshal()
		{
			IDisposable disposable;
			using (LinkedList<object>.Enumerator enumerator = this._clean_up_list.GetEnumerator())
			{
				if (enumerator.MoveNext())
				{
					do
					{
						disposable = (enumerator.Current as IDisposable);
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
					while (enumerator.MoveNext());
				}
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if (disposing)
			{
				this.cleanup_marshal();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public class NativeStringMarshaller
		{
			/// <summary>
			/// Converts the same way as ToManagedString, including the INT_MAX check.
			/// </summary>
			public static unsafe string marshal_as(ATL.CStringT* _from, LinkedList<object> _clean_up_list)
			{
				uint str_length = (uint)global::Module1.GetLength((ATL.CSimpleStringT*)_from);
				char* ptr = global::Module1.GetString((ATL.CSimpleStringT*)_from);
				if (str_length > int.MaxValue)
				{
					throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
				}
				return new string(ptr, 0, (int)str_length);
			}

			public NativeStringMarshaller()
			{
			}
		}

		public class PlaceholderScope
		{
			public PlaceholderScope()
			{
			}
		}
	}
}
