/*
 * Raw helpers over a 28-byte native string layout. CopyConstruct first puts the target in an empty
 * state: 7 at offset 20, 0 at offset 16 and a zero first character. It then has Module1.assign
 * copy the source from position 0 with a count of uint.MaxValue.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	[DebugInfoInPDB]
	[NativeCppClass]
	[UnsafeValueType]
	[MiscellaneousBits(64)]
	internal struct StringBuffer
	{
		[SpecialName]
		public static unsafe void CopyConstruct(StringBuffer* _Ptr_container, StringBuffer* _Source)
		{
			*(int*)((byte*)_Ptr_container + 20) = 7;
			*(int*)((byte*)_Ptr_container + 16) = 0;
			*(short*)_Ptr_container = 0;
			global::Module1.assign(_Ptr_container, _Source, 0u, uint.MaxValue);
		}

		[SpecialName]
		public static unsafe void Release(StringBuffer* _Ptr_container)
		{
			// A value of 8 or more at offset 20 means the first word is a heap address to delete.
			// The reset below then restores the same empty state CopyConstruct writes, so a
			// repeated Release deletes nothing.
			if ((uint)(*(int*)((byte*)_Ptr_container + 20)) >= 8u)
			{
				global::Module1.delete(*(int*)_Ptr_container);
			}
			*(int*)((byte*)_Ptr_container + 20) = 7;
			*(int*)((byte*)_Ptr_container + 16) = 0;
			*(short*)_Ptr_container = 0;
		}
	}
}
