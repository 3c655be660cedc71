// Stands in for the Windows kernel's named file mappings (kernel32 CreateFileMapping, OpenFileMapping,
// MapViewOfFile, UnmapViewOfFile, CloseHandle, GetLastError), which mono lacks. A named mapping is a file
// under /dev/shm (or the temp folder) mapped shared, so every process on this machine that opens the same
// name sees the same memory. The name goes away when its creator closes it (views already mapped stay valid).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Stubs.SharedMemory
{
    public static class Kernel32
    {
        private const uint ERROR_FILE_NOT_FOUND = 2;
        private const uint ERROR_INVALID_HANDLE = 6;

        private sealed class Mapping
        {
            public MemoryMappedFile File;
            public string Path;
            public bool Creator;
        }

        private static readonly object sync = new object();
        private static readonly Dictionary<IntPtr, Mapping> mappings = new Dictionary<IntPtr, Mapping>();
        private static readonly Dictionary<IntPtr, MemoryMappedViewAccessor> views = new Dictionary<IntPtr, MemoryMappedViewAccessor>();
        private static int lastHandle;

        [ThreadStatic]
        private static uint lastError;

        private static string PathOf(string name)
        {
            string folder = Directory.Exists("/dev/shm") ? "/dev/shm" : Path.GetTempPath();
            return Path.Combine(folder, name.Replace('\\', '_'));
        }

        private static IntPtr Add(FileStream stream, long size, string path, bool creator)
        {
            MemoryMappedFile file = MemoryMappedFile.CreateFromFile(stream, null, size, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
            lock (sync)
            {
                IntPtr handle = new IntPtr(++lastHandle);
                mappings[handle] = new Mapping { File = file, Path = path, Creator = creator };
                return handle;
            }
        }

        public static IntPtr CreateFileMapping(string name, int size)
        {
            string path = PathOf(name);
            // FileMode.Create empties any mapping of the same name that already exists, whereas
            // CreateFileMapping would open the existing object and set ERROR_ALREADY_EXISTS.
            FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            stream.SetLength(size);
            return Add(stream, size, path, true);
        }

        public static IntPtr OpenFileMapping(uint desiredAccess, bool inheritHandle, string name)
        {
            string path = PathOf(name);
            try
            {
                // desiredAccess and inheritHandle are ignored and the file is always opened
                // read-write, where Windows grants only the requested access.
                FileStream stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
                return Add(stream, 0, path, false);
            }
            catch (Exception e) when (e is IOException || e is ArgumentException)
            {
                // no such name (or its creator has not sized it yet)
                lastError = ERROR_FILE_NOT_FOUND;
                return IntPtr.Zero;
            }
        }

        public static IntPtr MapViewOfFile(IntPtr fileMapping, uint desiredAccess, uint fileOffsetHigh, uint fileOffsetLow, uint numberOfBytesToMap)
        {
            lock (sync)
            {
                if (!mappings.TryGetValue(fileMapping, out Mapping mapping))
                {
                    lastError = ERROR_INVALID_HANDLE;
                    return IntPtr.Zero;
                }
                long offset = ((long)fileOffsetHigh << 32) | fileOffsetLow;
                MemoryMappedViewAccessor view = mapping.File.CreateViewAccessor(offset, numberOfBytesToMap, MemoryMappedFileAccess.ReadWrite);
                IntPtr address = view.SafeMemoryMappedViewHandle.DangerousGetHandle() + (int)view.PointerOffset;
                views[address] = view;
                return address;
            }
        }

        private static bool Remove<T>(Dictionary<IntPtr, T> table, IntPtr key, out T value)
        {
            lock (sync)
            {
                if (table.TryGetValue(key, out value))
                {
                    table.Remove(key);
                    return true;
                }
            }
            lastError = ERROR_INVALID_HANDLE;
            return false;
        }

        public static bool UnmapViewOfFile(IntPtr baseAddress)
        {
            if (!Remove(views, baseAddress, out MemoryMappedViewAccessor view))
            {
                return false;
            }
            view.Dispose();
            return true;
        }

        public static bool CloseHandle(IntPtr handle)
        {
            if (!Remove(mappings, handle, out Mapping mapping))
            {
                return false;
            }
            mapping.File.Dispose();
            if (mapping.Creator)
            {
                // Deleting the file removes the name as soon as its creator closes it, whereas
                // Windows keeps a named mapping openable until every handle and view to it is
                // closed.
                File.Delete(mapping.Path);
            }
            return true;
        }

        public static uint GetLastError()
        {
            return lastError;
        }
    }
}
