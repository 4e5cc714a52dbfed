/*
 * Declares an empty interface through which callers hold the controller proxy.
 */
namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Managed.UnitToolGroup.UnitToolCommonOperationController
{
	public interface IUnitToolCommonOperationController
	{
	}
}
