// Stand-in for ATL's CString, which does not exist here: the characters and their count, which
// Module1.GetString and Module1.GetLength read.
namespace ATL
{
	internal struct CSimpleStringT
	{
		public unsafe char* m_pszData;

		public int m_nDataLength;
	}

	// The module casts a CStringT* to CSimpleStringT*, so both share one layout.
	internal struct CStringT
	{
		public CSimpleStringT @base;
	}
}
