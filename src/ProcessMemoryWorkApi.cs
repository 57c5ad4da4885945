/*
 * Finds a running process by name, opens a handle to it and reads or writes its memory through raw
 * byte buffers, using kernel32 calls declared here.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;


namespace welnolor
   {
    class ProcessMemoryWorkApi
    {
        [DllImport("kernel32.dll", EntryPoint = "OpenProcess")]
        public static extern IntPtr OpenProcess(uint dwDesiredAccess, int bInheritHandle, uint dwProcessId);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        public static extern int CloseHandle(IntPtr hObject);

        /// <summary>
        /// The int[] last argument receives the count of bytes copied, and a zero return means the
        /// call failed.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "WriteProcessMemory")]
        public static extern int WriteProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, byte[] lpBuffer, int size, int[] write);


        [DllImport("kernel32.dll", EntryPoint = "ReadProcessMemory")]
        public static extern int ReadProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, byte[] lpBuffer, int size, int[] read);

        public static Process[] getprocess(string name)
        {
            return Process.GetProcessesByName(name);
        }
        /// <summary>
        /// Opens only the first process in the array. An empty array gives IntPtr.Zero, and
        /// OpenProcess also returns zero on failure, so callers must check for zero and release any
        /// nonzero handle with CloseHandle.
        /// </summary>
        public static IntPtr gethandle(Process[] parr)
        {
            const uint PROCESS_ALL_ACCESS = 0x1F0FFF;

            if (parr.Length > 0)
            {
                return OpenProcess(PROCESS_ALL_ACCESS, 0, (uint)parr[0].Id);
            }
            else
                return IntPtr.Zero;
        }
    }
}
