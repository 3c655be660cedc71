/*
 * Opens and maps named file mappings by passing each call's arguments unchanged to the Kernel32
 * class and returning its result. The methods follow kernel32's names and are used in its order:
 * open a mapping by name, map a view, then unmap the view and close the handle.
 */
using Stubs.SharedMemory;

namespace PMU_Comm_UI_cs
{
    // kernel32's named file mappings, handed to the stand-in for them (stubs/SharedMemory/Kernel32.cs)
    public static class Win32Native
    {
        public static class FileMap
        {
            /// <summary>
            /// The Win32 access mask for full access to a mapping, passed as dwDesiredAccess.
            /// </summary>
            public const uint FILE_MAP_ALL_ACCESS = 0xF001F;
        }

        public static nint OpenFileMapping(uint dwDesiredAccess, bool bInheritHandle, string lpName)
        {
            return Kernel32.OpenFileMapping(dwDesiredAccess, bInheritHandle, lpName);
        }

        public static nint MapViewOfFile(nint hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, uint dwNumberOfBytesToMap)
        {
            return Kernel32.MapViewOfFile(hFileMappingObject, dwDesiredAccess, dwFileOffsetHigh, dwFileOffsetLow, dwNumberOfBytesToMap);
        }

        public static bool UnmapViewOfFile(nint lpBaseAddress)
        {
            return Kernel32.UnmapViewOfFile(lpBaseAddress);
        }

        public static bool CloseHandle(nint hObject)
        {
            return Kernel32.CloseHandle(hObject);
        }

        public static uint GetLastError()
        {
            // Reports the error code left by the last failed Kernel32 call.
            return Kernel32.GetLastError();
        }
    }
}
