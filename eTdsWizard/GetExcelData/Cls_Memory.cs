/*
 * Reclaims managed memory and asks Windows to trim the process working set, either always or only
 * when private memory passes a threshold. Both paths run a garbage collection and wait for
 * finalizers, then call SetProcessWorkingSetSize with -1 for both sizes, which asks Windows to
 * remove as many pages as it can.
 */
using System;
using System.Runtime.InteropServices;

namespace eTDSWizard.GetExcelData
{
    public class Cls_Memory
    {
        //flush memory method
        [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "SetProcessWorkingSetSize")]
        public static extern bool SetProcessWorkingSetSize64Bit(IntPtr pProcess, Int32 dwMinimumWorkingSetSize, long dwMaximumWorkingSetSize);

        /// <summary>
        /// This overload passes pointer-sized sizes, which fit the native SIZE_T parameters.
        /// </summary>
        [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true, EntryPoint = "SetProcessWorkingSetSize")]
        private static extern bool SetProcessWorkingSetSizePtr(IntPtr pProcess, IntPtr dwMinimumWorkingSetSize, IntPtr dwMaximumWorkingSetSize);

        public void flush_memory()
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetProcessWorkingSetSizePtr(System.Diagnostics.Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
            }
            else
            {
                SetProcessWorkingSetSize64Bit(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);
            }
        }


        //memory flush check
        public void Chk_flush_memory()
        {
            double dblCurrentMem = 0;
            using (System.Diagnostics.Process proc = System.Diagnostics.Process.GetCurrentProcess())
            {
                // Integer division of bytes by 1048576 gives whole megabytes before the double
                // conversion; for example, 2148532224 bytes becomes 2049, which exceeds 2048 and
                // triggers trimming.
                dblCurrentMem = proc.PrivateMemorySize64 / 1048576;
            }
            if (dblCurrentMem > 2048)
            {
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                // A second collection reclaims objects whose finalizers have just run.
                System.GC.Collect();
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    SetProcessWorkingSetSizePtr(System.Diagnostics.Process.GetCurrentProcess().Handle, new IntPtr(-1), new IntPtr(-1));
                else
                    SetProcessWorkingSetSize64Bit(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);
            }
        }

    }
}
