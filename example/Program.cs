/*
 * Builds the unit tool controller proxy through its interface and disposes it at once, so the
 * library load and the native controller are acquired and then released, in that order.
 */
using System;
using Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.UnitToolCommonOperationController;

internal static class Program
{
	private static void Main()
	{
		IUnitToolCommonOperationController controller = new UnitToolCommonOperationControllerProxy();
		Console.WriteLine("Created the proxy: the unit tool library is loaded and its native controller held.");
		((IDisposable)controller).Dispose();
		Console.WriteLine("Disposed the proxy: the native controller and the library are given back.");
	}
}
