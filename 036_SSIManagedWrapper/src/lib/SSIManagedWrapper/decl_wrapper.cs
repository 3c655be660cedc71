/*
 * Keeps a GCHandle as an int in a 4-byte slot. Copying allocates a separate handle to the same
 * target as the source, so each slot's handle must be freed on its own. FreeHandle releases it and
 * writes zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;


[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 4)]
internal struct GcHandleWrapper
{
#pragma warning disable 414, 108
    public static unsafe void CopyFrom(GcHandleWrapper* ___this, GcHandleWrapper* __that)
    {
        GCHandle __install0 = (GCHandle)new IntPtr(*((int*)__that));
        IntPtr h_wrap = (IntPtr)GCHandle.Alloc(__install0.Target);
        *((int*)___this) = (int)h_wrap;
    }

    public static unsafe void FreeHandle(GcHandleWrapper* ___this)
    {
        GCHandle resource1 = (GCHandle)new IntPtr(*((int*)___this));
        resource1.Free();
        *((int*)___this) = 0;
    }


}
