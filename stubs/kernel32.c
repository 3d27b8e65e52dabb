/* Stand-in for the two kernel32.dll calls of ThreadMaster, which Linux lacks.
 * Built as libkernel32.so for DllImport("kernel32"). A process handle is its PID. */
#include <errno.h>
#include <signal.h>
#include <stdint.h>

#define ERROR_INVALID_PARAMETER 87

void *OpenProcess(unsigned int dwDesiredAccess, int bInheritHandle, unsigned int dwProcessId)
{
	(void)dwDesiredAccess;
	(void)bInheritHandle;
	if (dwProcessId == 0 || (kill((pid_t)dwProcessId, 0) != 0 && errno != EPERM)) {
		errno = ERROR_INVALID_PARAMETER; /* what Windows reports for a PID that does not exist */
		return 0;
	}
	return (void *)(uintptr_t)dwProcessId;
}

int CloseHandle(void *hObject)
{
	return hObject != 0;
}
