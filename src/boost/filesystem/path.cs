/*
 * Mirrors a 28-byte native path layout with a nested 36-byte iterator type that has one helper.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace boost.filesystem
{
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	[NativeCppClass]
	[DebugInfoInPDB]
	[UnsafeValueType]
	[MiscellaneousBits(64)]
	internal struct path
	{
		[StructLayout(LayoutKind.Sequential, Size = 36)]
		[DebugInfoInPDB]
		[NativeCppClass]
		[UnsafeValueType]
		[MiscellaneousBits(64)]
		[CLSCompliant(false)]
		public struct iterator
		{
			[SpecialName]
			public static unsafe void ReleaseIterator(path.iterator* _Ptr_container)
			{
				int* ptr = (int*)((byte*)_Ptr_container + 20);
				// A value of 8 or more at offset 20 means the first word holds a heap address,
				// which is deleted. Afterwards the helper writes 7 at offset 20, 0 at offset 16
				// and a zero first character. A second call therefore sees 7 and deletes nothing.
				if ((uint)(*ptr) >= 8u)
				{
					global::Module1.delete(*(int*)_Ptr_container);
				}
				*ptr = 7;
				*(int*)((byte*)_Ptr_container + 16) = 0;
				*(short*)_Ptr_container = 0;
			}
		}
	}
}
