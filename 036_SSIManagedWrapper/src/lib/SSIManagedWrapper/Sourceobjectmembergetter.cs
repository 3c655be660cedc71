/*
 * Declares two sequential native struct types whose static CopyFrom helpers accept destination and
 * source pointers but have empty bodies, so calling them copies nothing.
 */
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
    internal struct NativeRecord64E
    {

#pragma warning disable 414, 108
		public static unsafe void CopyFrom(NativeRecord64E* __that, NativeRecord64E* __source)
		{
		}


    }
}


namespace std
{
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
    internal struct NativeRecord64F
    {

#pragma warning disable 414, 108
		public static unsafe void CopyFrom(NativeRecord64F* __that, NativeRecord64F* __source)
		{
		}


    }
}
