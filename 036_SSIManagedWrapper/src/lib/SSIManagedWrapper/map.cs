/*
 * Declares two sequential native struct types. Each has a static CopyFrom that takes a destination
 * and a source pointer, but the body is empty, so a call leaves the destination unchanged.
 */
using System.Runtime.InteropServices;
namespace std
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct NativeRecord64A
    {

#pragma warning disable 414, 108
        public static unsafe void CopyFrom(NativeRecord64A* __that, NativeRecord64A* __source)
        {
        }


    }
}


namespace std
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct NativeRecord64B
    {

#pragma warning disable 414, 108
        public static unsafe void CopyFrom(NativeRecord64B* __that, NativeRecord64B* __source)
        {
        }


    }
}
