using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace MyNetworkConnections
{
	//wrapper of the Windows IP Helper API: the machine's IPv4 TCP connection table
	public static class IPHLPAPI
	{
		private const int AF_INET = 2;
		private const int TCP_TABLE_OWNER_PID_ALL = 5;
		private const uint ERROR_INSUFFICIENT_BUFFER = 122;

		[StructLayout(LayoutKind.Sequential)]
		public struct MIB_TCPROW_OWNER_PID
		{
			public uint dwState;
			public uint dwLocalAddr;
			public uint dwLocalPort;
			public uint dwRemoteAddr;
			public uint dwRemotePort;
			public uint dwOwningPid;
		}

		[DllImport("iphlpapi.dll", SetLastError = true)]
		private static extern uint GetExtendedTcpTable(IntPtr pTcpTable, ref int pdwSize, bool bOrder, int ulAf, int TableClass, uint Reserved);

		public static List<MIB_TCPROW_OWNER_PID> GetTCPConnectionList()
		{
			var list = new List<MIB_TCPROW_OWNER_PID>();
			int size = 0;
			IntPtr table = IntPtr.Zero;
			try
			{
				uint result;
				//the first call only learns the size; the table may grow between calls, so ask again until it fits
				while ((result = GetExtendedTcpTable(table, ref size, true, AF_INET, TCP_TABLE_OWNER_PID_ALL, 0)) == ERROR_INSUFFICIENT_BUFFER)
				{
					Marshal.FreeHGlobal(table);
					table = Marshal.AllocHGlobal(size);
				}
				if (result != 0)
					throw new Win32Exception((int)result);

				int count = Marshal.ReadInt32(table);
				int rowSize = Marshal.SizeOf(typeof(MIB_TCPROW_OWNER_PID));
				for (int i = 0; i < count; i++)
				{
					var row = (MIB_TCPROW_OWNER_PID)Marshal.PtrToStructure(table + 4 + i * rowSize, typeof(MIB_TCPROW_OWNER_PID));
					row.dwLocalPort = HostOrderPort(row.dwLocalPort);
					row.dwRemotePort = HostOrderPort(row.dwRemotePort);
					list.Add(row);
				}
			}
			finally
			{
				Marshal.FreeHGlobal(table);
			}
			return list;
		}

		//the table holds a port in network byte order in the low 16 bits
		private static uint HostOrderPort(uint port)
		{
			return ((port & 0xFF) << 8) | ((port >> 8) & 0xFF);
		}
	}
}
