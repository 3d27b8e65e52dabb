/* Stand-in for ntdll.dll's NtSuspendProcess and NtResumeProcess, which Linux lacks.
 * Built as libntdll.so. The handle is the PID that the kernel32 stand-in's OpenProcess
 * gives; the whole process is stopped with SIGSTOP and set running with SIGCONT. */
#include <signal.h>
#include <stdint.h>

#define STATUS_UNSUCCESSFUL 0xC0000001u

static unsigned int signal_process(void *handle, int sig)
{
	return kill((pid_t)(uintptr_t)handle, sig) == 0 ? 0 : STATUS_UNSUCCESSFUL;
}

unsigned int NtSuspendProcess(void *ProcessHandle)
{
	return signal_process(ProcessHandle, SIGSTOP);
}

unsigned int NtResumeProcess(void *ProcessHandle)
{
	return signal_process(ProcessHandle, SIGCONT);
}
