/*
 * Declares an empty 4-byte struct that stands for the native controller and is only ever used as a
 * pointer target. It also declares StringID, a class of integer identifiers.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace Mileria.GXW3.Dialog.UnitTool.UnitToolOperation.Native.UnitToolGroup.UnitToolCommonOperationController
{
	/// <summary>
	/// The unit tool library's native controller, held only through a pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	[DebugInfoInPDB]
	[UnsafeValueType]
	[MiscellaneousBits(64)]
	internal struct IUnitToolCommonOperationController
	{
	}

	/// <summary>
	/// The identifiers are public static fields, neither const nor readonly, so they are read at
	/// run time and any caller can reassign them. The instance constructor adds nothing.
	/// </summary>
	public class StringID
	{
		public StringID()
		{
		}

		public static int IDS_GD2COMUIINTELLITOOLCTRL_TITLE = 2000001;

		public static int IDS_GD2COMUIINTELLITOOLCTRL_TITLEFORMAT = 2000002;

		public static int IDS_GD2COMUIINTELLITOOLCTRL_XY = 2000003;

		public static int IDS_GD2COMUIINTELLITOOLCTRL_UNITNAME = 2000004;

		public static int IDS_GD2COMUIINTELLITOOL_CHOICEDLG_XYROW_WIDTH = 2000005;

		public static int IDS_GD2COMUIINTELLITOOLCTRL_NETWORKTYPE = 2000006;

		public static int IDS_GD2COMUIINTELLITOOLCTRL_ANYWIRE_ASLINK = 2000007;

		public static int IDS_GD2COMUIINTELLITOOLCTRL_CCLINK = 2000008;

		public static int IDS_GD2COMUIINTELLITOOLCTRL_ETHERNET = 2000009;

		public static int IDS_GD2COMUIINTELLITOOLCTRL_ETHERNET_STARTIO = 2000010;

		public static int IDS_SENSORCHOICEDLG_VSFLEXGRIDN_COL0WIDTH = 2000011;

		public static int IDS_SENSORCHOICEDLG_VSFLEXGRIDN_COL1WIDTH = 2000012;

		/// <summary>
		/// The last two identifiers start a separate range at 3000001 instead of continuing at
		/// 2000013, and their names mention errors.
		/// </summary>
		public static int IDS_GD2COMUIINTELLITOOLCTRL_ERR_NOUNIT = 3000001;

		public static int IDS_GD2COMUIINTELLITOOLCTRL_ERROR_MESSAGE = 3000002;
	}
}
