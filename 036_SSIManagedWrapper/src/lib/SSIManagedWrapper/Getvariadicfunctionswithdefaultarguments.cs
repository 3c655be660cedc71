/*
 * Declares a fixed 28-byte sequential native struct. Its static copy and destroy helpers pass
 * their pointers unchanged to Module1 routines and do no work of their own.
 */
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi, Size = 28)]
    internal struct NativeValue28
    {

#pragma warning disable 414, 108
		public static unsafe void CopyFrom(NativeValue28* __that, NativeValue28* __install0)
		{
			Module1.NativeValue28_CopyFrom(__that, __install0);
		}

		public static unsafe void Destroy(NativeValue28* __that)
		{
			Module1.NativeValue28_Destroy(__that);
		}


    }
}
