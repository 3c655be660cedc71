/*
 * Declares two sequential native struct types whose static CopyFrom helpers take a destination and
 * a source pointer but have empty bodies, so calling them copies nothing.
 */
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
    internal struct NativeRecord64C
    {

#pragma warning disable 414, 108
		public static unsafe void CopyFrom(NativeRecord64C* __that, NativeRecord64C* __source)
		{
		}


    }
}


namespace std
{
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
    internal struct NativeRecord64D
    {

#pragma warning disable 414, 108
		public static unsafe void CopyFrom(NativeRecord64D* __that, NativeRecord64D* __source)
		{
		}


    }
}
