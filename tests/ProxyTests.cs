/*
 * Checks that the controller proxy loads the library and creates the native controller on
 * construction. It also checks that Dispose or the finalizer gives both back, and that StringID
 * values keep text ids apart from error ids.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.UnitToolCommonOperationController;
using Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Native.UnitToolGroup.UnitToolCommonOperationController;
using Xunit;

public unsafe class ProxyTests
{
	// Mono's FieldInfo.GetValue crashes on a pointer field, so the field is read by a dynamic method.
	private static void* Field(UnitToolCommonOperationControllerProxy proxy, string name)
	{
		Type type = typeof(UnitToolCommonOperationControllerProxy);
		// The dynamic method is attached to the proxy type so that its IL may read the private
		// field.
		DynamicMethod read = new DynamicMethod(name, typeof(IntPtr), new[] { type }, type);
		ILGenerator il = read.GetILGenerator();
		il.Emit(OpCodes.Ldarg_0);
		il.Emit(OpCodes.Ldfld, type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic));
		il.Emit(OpCodes.Ret);
		return (void*)(IntPtr)read.Invoke(null, new object[] { proxy });
	}

	[Fact]
	public void LoadsTheLibraryAndGivesItBackOnDispose()
	{
		UnitToolCommonOperationControllerProxy proxy = new UnitToolCommonOperationControllerProxy();
		HINSTANCE__* module = (HINSTANCE__*)Field(proxy, "m_hModule");
		void* controller = Field(proxy, "m_lpcNative");
		Assert.True(module != null && controller != null);

		proxy.Dispose();
		Assert.True(Field(proxy, "m_hModule") == null && Field(proxy, "m_lpcNative") == null);
		// Zero here means the handle was already given back by Dispose.
		Assert.Equal(0, Module1.FreeLibrary(module));
		Assert.Throws<KeyNotFoundException>(() => Module1.operator_delete(controller));
		// A second Dispose on an already released proxy must not throw.
		proxy.Dispose();
	}

	/// <summary>
	/// With no inlining, the proxy is unreachable once Abandon returns, so the collection below can
	/// finalize it.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static IntPtr Abandon()
	{
		return (IntPtr)Field(new UnitToolCommonOperationControllerProxy(), "m_hModule");
	}

	[Fact]
	public void FinalizerGivesBackAnUndisposedProxy()
	{
		IntPtr module = Abandon();
		GC.Collect();
		GC.WaitForPendingFinalizers();
		Assert.Equal(0, Module1.FreeLibrary((HINSTANCE__*)module));
	}

	[Fact]
	public void TextIdsStayBelowTheErrorRange()
	{
		foreach (FieldInfo field in typeof(StringID).GetFields())
		{
			int id = (int)field.GetValue(null);
			// Ids whose names contain "_ERR" must be at least 3000001, and all others below
			// 3000000.
			Assert.True(field.Name.Contains("_ERR") ? id >= 3000001 : id < 3000000, field.Name);
		}
	}
}
