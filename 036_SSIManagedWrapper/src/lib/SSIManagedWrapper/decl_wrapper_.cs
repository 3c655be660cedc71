/*
 * Stores a GCHandle as an int in a 4-byte slot. CopyFrom gives the destination its own newly
 * allocated handle to the source's target rather than sharing it. FreeHandle releases the slot's
 * handle and then zeroes the slot.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;


[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Size = 4)]
internal struct GcHandleHolder
{

#pragma warning disable 414, 108
    public static unsafe void CopyFrom(GcHandleHolder* __that, GcHandleHolder* __install0)
    {
        GCHandle __install1 = (GCHandle)new IntPtr(*((int*)__install0));
        IntPtr h_wrap = (IntPtr)GCHandle.Alloc(__install1.Target);
        *((int*)__that) = (int)h_wrap;
    }

    public static unsafe void FreeHandle(GcHandleHolder* __that)
    {
        GCHandle resource1 = (GCHandle)new IntPtr(*((int*)__that));
        resource1.Free();
        *((int*)__that) = 0;
    }


}
