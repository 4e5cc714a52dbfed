// Stand-in for the native half of this mixed-mode module, which does not exist here: the Win32
// loader, the C++ heap, std::wstring's assign, ATL's CString and the unit tool library's two
// exports, written from the module's calls into them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Native.UnitToolGroup.UnitToolCommonOperationController;

internal static unsafe class Module1
{
	// The native structs keep a heap address in 32 bits, so each block is found again from its low
	// 32 bits, on a 64-bit runtime too.
	private static readonly Dictionary<int, IntPtr> heap = new Dictionary<int, IntPtr>();

	private static readonly HashSet<IntPtr> modules = new HashSet<IntPtr>();

	private static int lastModule;

	internal static void* operator_new(uint size)
	{
		IntPtr block = Marshal.AllocHGlobal((int)Math.Max(size, 1u));
		lock (heap)
		{
			heap.Add((int)(long)block, block);
		}
		return (void*)block;
	}

	internal static void delete(int address)
	{
		if (address == 0)
		{
			return;
		}
		IntPtr block;
		lock (heap)
		{
			block = heap[address];
			heap.Remove(address);
		}
		Marshal.FreeHGlobal(block);
	}

	internal static void operator_delete(void* block)
	{
		delete((int)(long)block);
	}

	/// <summary>
	/// The text of a std::wstring: inline while it fits capacity 7, else in the heap block whose
	/// address sits at offset 0.
	/// </summary>
	internal static char* Text(std.StringBuffer* buffer)
	{
		if (*(uint*)((byte*)buffer + 20) < 8u)
		{
			return (char*)buffer;
		}
		lock (heap)
		{
			return (char*)heap[*(int*)buffer];
		}
	}

	/// <summary>
	/// std::wstring's assign(right, pos, count): length at +16, capacity at +20, a terminating zero.
	/// </summary>
	internal static void assign(std.StringBuffer* _This, std.StringBuffer* _Right, uint _Roff, uint _Count)
	{
		uint size = *(uint*)((byte*)_Right + 16);
		if (_Roff > size)
		{
			throw new ArgumentOutOfRangeException("_Roff", "invalid string position");
		}
		string text = new string(Text(_Right), (int)_Roff, (int)Math.Min(_Count, size - _Roff));
		std.StringBuffer.Release(_This);
		if (text.Length > 7)
		{
			*(int*)_This = (int)(long)operator_new((uint)(text.Length + 1) * 2u);
			*(int*)((byte*)_This + 20) = text.Length;
		}
		char* data = Text(_This);
		for (int i = 0; i < text.Length; i++)
		{
			data[i] = text[i];
		}
		data[text.Length] = '\0';
		*(int*)((byte*)_This + 16) = text.Length;
	}

	internal static HINSTANCE__* LoadLibrary(string lpLibFileName)
	{
		IntPtr module = (IntPtr)Interlocked.Increment(ref lastModule);
		lock (modules)
		{
			modules.Add(module);
		}
		return (HINSTANCE__*)module;
	}

	/// <summary>
	/// Nonzero when the handle was held and is given back; zero for a handle it does not hold.
	/// </summary>
	internal static int FreeLibrary(HINSTANCE__* hLibModule)
	{
		lock (modules)
		{
			return modules.Remove((IntPtr)hLibModule) ? 1 : 0;
		}
	}

	internal static int GetLength(ATL.CSimpleStringT* _This)
	{
		return _This->m_nDataLength;
	}

	internal static char* GetString(ATL.CSimpleStringT* _This)
	{
		return _This->m_pszData;
	}

	internal static IUnitToolCommonOperationController* CreateUnitToolCommonOperationController()
	{
		return (IUnitToolCommonOperationController*)operator_new((uint)sizeof(IUnitToolCommonOperationController));
	}

	internal static void ReleaseUnitToolCommonOperationController(IUnitToolCommonOperationController* lpcController)
	{
		operator_delete(lpcController);
	}
}
