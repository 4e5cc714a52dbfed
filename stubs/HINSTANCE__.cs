// Stand-in for the Win32 module handle type, which does not exist here: an opaque handle that
// Module1.LoadLibrary hands out and Module1.FreeLibrary takes back.
internal struct HINSTANCE__
{
	public int unused;
}
