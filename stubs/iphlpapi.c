/* Stand-in for the Windows IP Helper library (iphlpapi.dll), which Linux lacks.
 * Built as libiphlpapi.so, where Mono finds it for DllImport("iphlpapi.dll").
 * Implements GetExtendedTcpTable alone, for IPv4 tables with owning PIDs, from the
 * machine's real state: /proc/net/tcp and the socket links under /proc/<pid>/fd. */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <arpa/inet.h>

typedef struct {
	unsigned int dwState, dwLocalAddr, dwLocalPort, dwRemoteAddr, dwRemotePort, dwOwningPid;
} MIB_TCPROW_OWNER_PID;

#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NOT_SUPPORTED 50

/* Linux tcp_states (1 ESTABLISHED .. 12 NEW_SYN_RECV) to MIB_TCP_STATE numbers */
static const unsigned int mib_state[] = { 0, 5, 3, 4, 6, 7, 11, 1, 8, 10, 2, 9, 4 };

static int read_table(MIB_TCPROW_OWNER_PID **rows, unsigned long **inodes)
{
	FILE *f = fopen("/proc/net/tcp", "r");
	char line[512];
	int n = 0, cap = 64;
	if (!f)
		return -1;
	*rows = malloc(cap * sizeof **rows);
	*inodes = malloc(cap * sizeof **inodes);
	fgets(line, sizeof line, f); /* header */
	while (fgets(line, sizeof line, f)) {
		unsigned int la, lp, ra, rp, st;
		unsigned long inode;
		if (sscanf(line, " %*d: %x:%x %x:%x %x %*x:%*x %*x:%*x %*x %*d %*d %lu", &la, &lp, &ra, &rp, &st, &inode) != 6)
			continue;
		if (n == cap) {
			cap *= 2;
			*rows = realloc(*rows, cap * sizeof **rows);
			*inodes = realloc(*inodes, cap * sizeof **inodes);
		}
		(*rows)[n].dwState = st < sizeof mib_state / sizeof *mib_state ? mib_state[st] : 1;
		(*rows)[n].dwLocalAddr = la; /* /proc prints the address as the in-memory word */
		(*rows)[n].dwLocalPort = htons(lp);
		(*rows)[n].dwRemoteAddr = ra;
		(*rows)[n].dwRemotePort = htons(rp);
		(*rows)[n].dwOwningPid = 0;
		(*inodes)[n++] = inode;
	}
	fclose(f);
	return n;
}

/* the owning PID of each row: the process with a socket:[inode] link under /proc/<pid>/fd */
static void find_owners(MIB_TCPROW_OWNER_PID *rows, unsigned long *inodes, int n)
{
	DIR *proc = opendir("/proc");
	struct dirent *p, *fd;
	char path[300], link[64];
	if (!proc)
		return;
	while ((p = readdir(proc))) {
		unsigned int pid = (unsigned int)atoi(p->d_name);
		DIR *fds;
		if (pid == 0)
			continue;
		snprintf(path, sizeof path, "/proc/%u/fd", pid);
		if (!(fds = opendir(path)))
			continue;
		while ((fd = readdir(fds))) {
			unsigned long inode;
			ssize_t len;
			snprintf(path, sizeof path, "/proc/%u/fd/%s", pid, fd->d_name);
			if ((len = readlink(path, link, sizeof link - 1)) <= 0)
				continue;
			link[len] = 0;
			if (sscanf(link, "socket:[%lu]", &inode) != 1)
				continue;
			for (int i = 0; i < n; i++)
				if (inodes[i] == inode && inode != 0)
					rows[i].dwOwningPid = pid;
		}
		closedir(fds);
	}
	closedir(proc);
}

unsigned int GetExtendedTcpTable(void *pTcpTable, unsigned int *pdwSize, int bOrder, unsigned int ulAf, int TableClass, unsigned int Reserved)
{
	MIB_TCPROW_OWNER_PID *rows;
	unsigned long *inodes;
	unsigned int needed;
	int n;
	(void)bOrder;
	(void)Reserved;
	if (!pdwSize)
		return ERROR_INVALID_PARAMETER;
	if (ulAf != AF_INET || TableClass != 5 /* TCP_TABLE_OWNER_PID_ALL */)
		return ERROR_NOT_SUPPORTED;
	if ((n = read_table(&rows, &inodes)) < 0)
		return ERROR_NOT_SUPPORTED;
	needed = sizeof(unsigned int) + n * sizeof(MIB_TCPROW_OWNER_PID);
	if (!pTcpTable || *pdwSize < needed) {
		*pdwSize = needed;
		free(rows);
		free(inodes);
		return ERROR_INSUFFICIENT_BUFFER;
	}
	find_owners(rows, inodes, n);
	*(unsigned int *)pTcpTable = n;
	memcpy((char *)pTcpTable + sizeof(unsigned int), rows, n * sizeof(MIB_TCPROW_OWNER_PID));
	*pdwSize = needed;
	free(rows);
	free(inodes);
	return 0;
}
