using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

/// <summary>
/// Handles suspending and resuming Dwarf Fortress.
/// </summary>
public static class ThreadSuspension
{
    [Flags]
    public enum ThreadAccess : int
    {
        SUSPEND_RESUME = 0x0002
    }

    [DllImport("kernel32.dll")]
    private static extern IntPtr OpenThread(ThreadAccess dwDesiredAccess, [MarshalAs(UnmanagedType.Bool)]bool bInheritHandle, UInt32 dwThreadId);
    [DllImport("kernel32.dll")]
    private static extern UInt32 SuspendThread(IntPtr hThread);
    [DllImport("kernel32.dll")]
    private static extern Int32 ResumeThread(IntPtr hThread);
    [DllImport("kernel32.dll")]
    private static extern bool CloseHandle(IntPtr hObject);

    /// <summary>
    /// Suspends Dwarf Fortress (by suspending all threads); call ResumeProcessThreads to
    /// continue.
    /// </summary>
    /// <param name="processID">The process ID that you obtained from Process.GetProcessesByName
    /// (if, as in most cases, you know that Dwarf Fortress is running).</param>
    public static void SuspendProcessThreads(int processID)
    {
        Process DFProcess = Process.GetProcessById(processID);

        if (DFProcess.ProcessName == string.Empty)
            return;

        foreach (ProcessThread thread in DFProcess.Threads)
        {
            IntPtr open = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (UInt32)thread.Id);

            if (open == IntPtr.Zero)
                continue;

            SuspendThread(open);
            CloseHandle(open);
        }
    }

    /// <summary>
    /// Resumes Dwarf Fortress (by resuming all threads)
    /// </summary>
    /// <param name="processID">The process ID that you obtained from Process.GetProcessesByName
    /// (if, as in most cases, you know that Dwarf Fortress is running).</param>
    public static void ResumeProcessThreads(int processID)
    {
        Process DFProcess = Process.GetProcessById(processID);

        if (DFProcess.ProcessName == string.Empty)
            return;

        foreach (ProcessThread thread in DFProcess.Threads)
        {
            IntPtr open = OpenThread(ThreadAccess.SUSPEND_RESUME, false, (UInt32)thread.Id);

            if (open == IntPtr.Zero)
                continue;

            ResumeThread(open);
            CloseHandle(open);
        }
    }
}
