/*
 * Opens a handle that carries only the suspend/resume right, passes it to the ntdll call that the
 * public method chose, and closes it in every case. A failed open or a nonzero status is raised as
 * a Win32Exception.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace streamer
{
	//suspends and resumes a whole process through the native API
	public static class ThreadMaster
	{
		private const uint PROCESS_SUSPEND_RESUME = 0x0800;

		[DllImport("kernel32", SetLastError = true)]
		private static extern IntPtr OpenProcess(uint dwDesiredAccess, bool bInheritHandle, int dwProcessId);

		[DllImport("kernel32", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr hObject);

		[DllImport("ntdll.dll")]
		private static extern int NtSuspendProcess(IntPtr processHandle);

		[DllImport("ntdll.dll")]
		private static extern int NtResumeProcess(IntPtr processHandle);

		public static void SuspendProcess(Process process)
		{
			Call(process, NtSuspendProcess);
		}

		public static void ResumeProcess(Process process)
		{
			Call(process, NtResumeProcess);
		}

		private static void Call(Process process, Func<IntPtr, int> action)
		{
			IntPtr handle = OpenProcess(PROCESS_SUSPEND_RESUME, false, process.Id);
			// Win32Exception built without arguments takes the error that OpenProcess left through
			// SetLastError, for example when the pid has already exited.
			if (handle == IntPtr.Zero)
				throw new Win32Exception();
			try
			{
				int status = action(handle);
				// NTSTATUS 0 means success; any other value is reported in hex together with the
				// pid.
				if (status != 0)
					throw new Win32Exception(string.Format("NTSTATUS 0x{0:X8} for process {1}", status, process.Id));
			}
			finally
			{
				CloseHandle(handle);
			}
		}
	}
}
