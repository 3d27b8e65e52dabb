/*
 * Shows the machine's TCP connections in a list that refreshes on a timer and marks each row by
 * background color as new, changed, disconnected or owned by a suspended process. It also lets the
 * user suspend, resume or kill the owning process, copy or export rows, and open a web search.
 * Form1_Shown fills the list once with FillTCPConnections. After that, timer1_Tick (also reached
 * by F5 and the refresh button) merges each new snapshot in by a hidden key column, and
 * timer2_Tick fades highlights and drops gray rows once a second. The _suspended list is shared by
 * the context menu, the resume paths and shutdown, which resumes everything before the form closes
 * or relaunches elevated. At load, a DSA signature over a license file decides which status label
 * shows, and an ini file restores three settings that are written back on closing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using streamer;
using System;
using System.IO;

namespace MyNetworkConnections
{
	public class Form1 : System.Windows.Forms.Form
	{
		#region Vars
		/// <summary>
		/// Indexed by the row's dwState, which follows the MIB TCP state numbering from 1 (CLOSED)
		/// to 12 (DELETE_TCB); slot 0 is empty so the numbers line up without an offset, e.g. state
		/// 5 shows ESTABLISHED.
		/// </summary>
		private readonly string[] connStates = new string[] { "", "CLOSED", "LISTEN", "SYN_SENT", "SYN_RECEIVED ", "ESTABLISHED", "FIN-WAIT-1", "FIN-WAIT-2", "CLOSE-WAIT", "CLOSING", "LAST-ACK", "TIME-WAIT", "DELETE_TCB" };
		/// <summary>
		/// PIDs this instance has suspended, in order; an entry is added only after a suspend call
		/// succeeds and is removed on resume, resume-all, closing and elevated relaunch.
		/// </summary>
		private List<int> _suspended = new List<int>();
		/// <summary>
		/// Loaded with the key from _opendata in Form1_Load and used only to check the license
		/// signature.
		/// </summary>
		private DSACryptoServiceProvider dsaalg = new DSACryptoServiceProvider();
		/// <summary>
		/// DSA public key parameters in the XML form read by FromXmlString; it has no private part,
		/// so it can verify a signature but not create one.
		/// </summary>
		internal string _opendata = "<DSAKeyValue><P>miIjxyrlyv/HHD+fsnS/R3rTtxxWD8WuRBdR+r2w9U8h2hfHhHcHkomFhAhOnXlHgZ/rfF8J3eBMkql+o5ZjljHZZ6S8XFAy9keRZh/1aramHDeCuBRPPZh88S0vTVz8WxBdo+ERo7J3BbRs1Qjii4W03uo2vl5JcblJUdJPIhM=</P><Q>gvt8/n/FzWZlx+L3fkRyszjUFuk=</Q><G>TG3FpuBRHv0LheULb7bIqWETVW7sW09zNbV89JOFCciPFQPRyrNmSK8obgB3sDkDCe+Gfy1pFw5O11uU6+4/tqGUoOqiM1mmqg1j1yA5Sj9cQKwMAU98mf8Nw4YZBLYUYN5nnkM63vHbyLxUvFWAYfzWiETGvrUAunsERyrPPjk=</G><Y>AYyoSY230wBVhKNh/ZxTBUbYbIUsac2QRLIbkrFRgzYlpOZ5cXr/oZzmybpB3IQg4/c4S6gLqXNzvSGViQ2vW66ggv76K6La0i+gbbO0sKii3QKj3KSBbZRt2Z3Evt6+BUvSW/HWuQqzODxXI6Lu7a7ujcdSug607QLxmowsAk4=</Y><Seed>Z0Yk8za6LTIkJKXhy3NLrxlMwic=</Seed><PgenCounter>Abc=</PgenCounter></DSAKeyValue>";
		/// <summary>
		/// Row background colors double as row state: timer2_Tick deletes rows painted
		/// colorDisconnected and resets every other color except Red, which marks rows of a
		/// suspended process.
		/// </summary>
		private Color colorStateChanged = Color.LightSkyBlue;
		private Color colorNewConnection = Color.LightGreen;
		private Color colorDisconnected = Color.DarkGray;
		/// <summary>
		/// btnAbout_Click compares against this exact text to decide whether to show the purchase
		/// button; Form1_Load replaces it with the license body once a license file is read.
		/// </summary>
		private string reginfo = "This copy is not registered yet";
		#endregion
		/// <summary>
		/// Holds the timers, tray icon and context menu so Dispose releases them together.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// chkTray and chkLog are created in Form1_Load, not in InitializeComponent, so they are
		/// null until the form has loaded.
		/// </summary>
		private System.Windows.Forms.CheckBox chkTray;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ContextMenuStrip cmenuTCP;
		private System.Windows.Forms.ToolStripMenuItem tsmSuspend;
		private System.Windows.Forms.ToolStripMenuItem tsmKill;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem tsmCopy2Clipboard;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel lblTCPconnections;
		private System.Windows.Forms.ToolStripStatusLabel lblSuspended;
		private System.Windows.Forms.ToolStripMenuItem tsmResume;
		private System.Windows.Forms.ToolStripMenuItem tsmResumeAll;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.ColumnHeader clmnKey;
		private System.Windows.Forms.CheckBox chkLog;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem tsmConnInfo;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ToolStripStatusLabel lblUnregistered;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.ToolStripStatusLabel lblRegistered;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton btnAsAdmin;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripComboBox cmbRefresh;
		private System.Windows.Forms.ToolStripButton btnRefreshList;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripButton toolStripButton1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripDropDownButton btnProcess;
		private System.Windows.Forms.ToolStripButton btnAbout;
		private System.Windows.Forms.ToolStripMenuItem tsmSearchWeb;

		public Form1()
		{
			InitializeComponent();
			listView1.DoubleBuffered(true);
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			Text = Application.ProductName + "  v." + Application.ProductVersion;
			var identity = WindowsIdentity.GetCurrent();
			var principal = new WindowsPrincipal(identity);
			// An elevated process gains nothing from relaunching with runas, so the button is
			// disabled.
			if (principal.IsInRole(WindowsBuiltInRole.Administrator)) 
			{
				btnAsAdmin.Enabled = false;
				Text = Text + " running as Administrator";
			}

			//check license status
			if (Directory.GetFiles(Application.StartupPath, Application.ProductName + "*.license").Length > 0)
			{
				// Only the first file matching ProductName*.license in the startup folder is read.
				// The text is split on a line reading License:, so lic[0] is the signed body whose
				// first line starts with Name:, and lic[1] is the Base64 signature.
				string licfn = Directory.GetFiles(Application.StartupPath, Application.ProductName + "*.license")[0];
				string[] lic = File.ReadAllText(licfn).Split(new string[] { "\r\nLicense:\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                // A file without the separator leaves lic with one element, so lic[1] throws;
                // that, bad Base64 or an unreadable key all land in the catch, which reports the
                // error and shows the unregistered label.
                try
				{
					dsaalg.FromXmlString(_opendata);
					// The body is checked as ASCII bytes, so VerifyData returns true only if
					// exactly these bytes, line breaks included, were signed.
					byte[] licdata = new ASCIIEncoding().GetBytes(lic[0]);
					byte[] signature = Convert.FromBase64String(lic[1]);
					bool isValid = dsaalg.VerifyData(licdata, signature);
					lblUnregistered.Visible = !isValid;
					// The holder name is the body's first line with the Name: prefix removed; the
					// label only becomes visible when the signature checks out.
					lblRegistered.Text = "This copy is registered to: " + lic[0].Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)[0].Replace("Name:", "");
					lblRegistered.Visible = isValid;
					reginfo = lic[0];
				}
				catch (Exception ex)
				{
                    string msg = ex.Message; if (ex.InnerException != null) { msg += "\r\n" + ex.InnerException.Message; }
                    MessageBox.Show(this, msg, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);

					lblUnregistered.Visible = true;
					lblRegistered.Visible = false;
                }
            }
			else //license not found
			{
				lblUnregistered.Visible = true;
				lblRegistered.Visible = false;
			}

			//checkboxes on toolstrip
			//write to log option
			chkLog = new CheckBox() { Checked = false, Text = "write to log" };
			var chkLogTSI = new ToolStripControlHost(chkLog);
			// Both checkboxes go in at index 0, so the tray checkbox, inserted second, ends up
			// left of the log checkbox.
			toolStrip1.Items.Insert(0, chkLogTSI);
			chkLog.CheckedChanged += ChkLog_CheckedChanged;

			//minimize to tray option
			chkTray = new CheckBox() { Checked = false, Text = "minimize to tray" };
			var chkMinimizeTSI = new ToolStripControlHost(chkTray);
			toolStrip1.Items.Insert(0, chkMinimizeTSI);

			//settings: load
			if (File.Exists(Application.StartupPath + @"\" + Application.ProductName + ".ini"))
			{
				// Each line is split on '=' and matched on its key; unknown keys are ignored, and
				// a value that fails to parse leaves that setting as it was.
				string[] lines = File.ReadAllLines(Application.StartupPath + @"\" + Application.ProductName + ".ini");
				bool b = true;
				int i = 0;
				foreach (var parts in lines.Select(line => line.Split('=')))
				{
					switch (parts[0])
					{
						case "writetolog":
                            if (bool.TryParse(parts[1], out b)) chkLog.Checked = b;
							break;
                        case "minimizetotray":
                            if (bool.TryParse(parts[1], out b)) chkTray.Checked = b;
							break;
						case "frequency":
							// Index 0 is set first so any frequency line selects an item. A parsed
							// index past the nine items throws inside the try and is swallowed,
							// leaving 0. Example: frequency=4 selects 1000, and the resulting
							// SelectedIndexChanged starts timer1 at 1000 ms. Without a frequency
							// line nothing is selected and timer1 stays off.
							cmbRefresh.SelectedIndex = 0;
							if (int.TryParse(parts[1], out i))
							{
								try
								{ cmbRefresh.SelectedIndex = i; }
								catch (Exception) { }
							}
                            
                            break;
					}
				}
			}
		}

		private void ChkLog_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chkLog.Checked)
			{
				// The start entry records the refresh selection in force when logging was switched
				// on.
				WriteToLog("Write to log started. Refresh frequency: " + cmbRefresh.Text + " seconds\r\n");
			}
			else
			{
				WriteToLog("Write to log stopped\r\n");
			}
		}

		private void Form1_Shown(object sender, System.EventArgs e)
		{
			// Builds the list once from scratch when the form first appears; later refreshes go
			// through timer1_Tick, which updates rows in place instead of clearing them.
			FillTCPConnections();
		}

		//populate TCP table
		private void FillTCPConnections()
		{
			lblTCPconnections.Text = "getting TCP connection list...";
			// Takes one snapshot of the connection table and one of the process list, then
			// rebuilds every row. The SubItems order here (local address, local port, remote
			// address, remote port, process, PID, state, key) is what the rest of the form
			// indexes, e.g. SubItems[4] for the process and SubItems[7] for the key.
			var lst = IPHLPAPI.GetTCPConnectionList();
			Process[] procList = Process.GetProcesses();
			listView1.Items.Clear();
			listView1.BeginUpdate();
			// The key joins both endpoints as address:port;address:port, e.g. ports 50123 and 443
			// give ...:50123;...:443. It is stored in the zero-width last column, so
			// FindItemWithText can match rows without the key being visible.
			string key = ""; //to identify each connection by the next two parameters: localaddress:localport;remoteaddr:remotepart
			foreach (var itm in lst)
			{
				//add tcp connection to the list
				var tmp = new ListViewItem(new IPAddress(itm.dwLocalAddr).ToString());
				key = new IPAddress(itm.dwLocalAddr).ToString() + ":" + itm.dwLocalPort.ToString();
				key += ";" + new IPAddress(itm.dwRemoteAddr).ToString() + ":" + itm.dwRemotePort;
				tmp.SubItems.Add(itm.dwLocalPort.ToString());
				tmp.SubItems.Add(new IPAddress(itm.dwRemoteAddr).ToString());
				tmp.SubItems.Add(itm.dwRemotePort.ToString());
				// The name is used only when exactly one running process has the row's PID; a PID
				// whose process has gone gets the placeholder text instead.
				if (procList.Where(x => x.Id == itm.dwOwningPid).Count() == 1)
					tmp.SubItems.Add(procList.First(x => x.Id == itm.dwOwningPid).ProcessName);
				else
                    tmp.SubItems.Add("process is not running");
				tmp.SubItems.Add(itm.dwOwningPid.ToString());
				tmp.SubItems.Add(connStates[(int)itm.dwState]);
				tmp.SubItems.Add(key);
				// The raw row is kept in Tag; every menu action reads the PID back from it rather
				// than from the PID column text.
				tmp.Tag = itm;
				listView1.Items.Add(tmp);
			}
			listView1.EndUpdate();

			lblTCPconnections.Text = listView1.Items.Count.ToString() + " TCP connections";
		}


		//sort order
		private static bool asc = true;
		/// <summary>
		/// The static flag flips on every header click, whichever column it is, and assigning a new
		/// comparer re-sorts the list.
		/// </summary>
		private void listView1_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			asc = !asc; //change sort order each time column is clicked.
			listView1.ListViewItemSorter = new ListViewItemComparer(e.Column, asc);
		}

		//copy to clipboard
		private void tsmCopy2Clipboard_Click(object sender, System.EventArgs e)
		{
			// cmenuTCP is also btnProcess's dropdown, so when it opens from the toolbar
			// SourceControl is not a ListView and the code falls back to listView1.
			ListView listView = cmenuTCP.SourceControl as ListView ?? listView1;
			string txt = "";
			var itm = listView1.SelectedItems[0];
			txt = "Date and time: " + DateTime.Now.ToString() + "\r\n";
			// Zero-width columns are skipped, which leaves out the hidden key column; each
			// remaining column adds one Header: value line below the timestamp line.
			foreach (ColumnHeader clmn in listView.Columns.Cast<ColumnHeader>().Where(clmn => clmn.Width > 0))
			{
				txt += clmn.Text + @": " + itm.SubItems[clmn.Index].Text + "\r\n";
			}
			Clipboard.SetText(txt);
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The menu and the Actions button need exactly one selected row; MultiSelect is off,
			// so the count is 0 or 1.
			cmenuTCP.Enabled = listView1.SelectedItems.Count == 1;
			btnProcess.Enabled = listView1.SelectedItems.Count == 1;
		}

		private void cmenuTCP_Opening(object sender, CancelEventArgs e)
		{
			if (listView1.SelectedItems.Count == 1)
			{
				cmenuTCP.Enabled = true;
				var linf = listView1.SelectedItems[0];
				var pid = (int)((IPHLPAPI.MIB_TCPROW_OWNER_PID)(linf.Tag)).dwOwningPid;
				//if it's a service or System - disable functions
				tsmSuspend.Enabled = pid > 4;
				tsmKill.Enabled = pid > 4;

				// Suspend and Resume swap places depending on whether this PID is in _suspended,
				// which also keeps the menu from adding the same PID twice.
				tsmResume.Visible = _suspended.Contains(pid);
				tsmSuspend.Visible = !_suspended.Contains(pid);
				tsmResumeAll.Visible = _suspended.Count > 0;

				tsmSearchWeb.Text = "Search the web for [" + linf.SubItems[4].Text + "]";
			}
			else
			{
                cmenuTCP.Enabled = false;
			}
			
		}

		//suspend process
		private void tsmSuspend_Click(object sender, System.EventArgs e)
		{
			// While timer2 is enabled, a second suspension is refused as long as one is already
			// held, and the user is offered the purchase page instead.
			if (timer2.Enabled && _suspended.Count > 0)
			{ 
				if (MessageBox.Show(this, "Unregistered users can only suspend one process.\r\n\r\nWould you like to purchase a license right now?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
				{
					lblUnregistered_Click(sender, e);
				}
			}
			else
			{
				var listView = cmenuTCP.SourceControl as ListView ?? listView1;
				var itm = listView.SelectedItems[0];
				var pid = (int)((IPHLPAPI.MIB_TCPROW_OWNER_PID)(itm.Tag)).dwOwningPid;
				try
				{
					var proc = Process.GetProcessById(pid);
					// The PID is recorded only after SuspendProcess returns, so a failed attempt
					// leaves _suspended unchanged and just reports the error.
					ThreadMaster.SuspendProcess(proc);
					_suspended.Add(pid);
					lblSuspended.Text = "Suspended: " + _suspended.Count.ToString();
					// Every row owned by the process turns red on white, not just the selected
					// one; timer2_Tick and the disconnect check both leave Red rows alone.
					foreach (ListViewItem itemTCP in listView1.Items)
					{
						if (((IPHLPAPI.MIB_TCPROW_OWNER_PID)(itemTCP.Tag)).dwOwningPid == proc.Id)
						{
							itemTCP.BackColor = Color.Red;
							itemTCP.ForeColor = Color.White;
						}
					}
					WriteToLog(string.Format("Process {0} (pid:{1}) suspended", proc.ProcessName, pid));
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, "Unable to suspend process with an ID " + pid.ToString()+"\r\n\r\n"+ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		//resume process
		private void tsmResume_Click(object sender, EventArgs e)
		{
			ListView listView = cmenuTCP.SourceControl as ListView ?? listView1;
			var itm = listView.SelectedItems[0];
			var pid = (int)((IPHLPAPI.MIB_TCPROW_OWNER_PID)(itm.Tag)).dwOwningPid;
			try
			{
				ThreadMaster.ResumeProcess(Process.GetProcessById(pid));
			}
			catch (Exception) { } //a process that has exited on its own has nothing left to resume
			// The PID is dropped from _suspended even when resuming threw, so the list cannot keep
			// a process that has exited.
			_suspended.Remove(pid);
			lblSuspended.Text = "Suspended: " + _suspended.Count.ToString();
			foreach (ListViewItem itemTCP in listView1.Items)
			{
				if (((IPHLPAPI.MIB_TCPROW_OWNER_PID)(itemTCP.Tag)).dwOwningPid == pid)
				{
					itemTCP.ForeColor = SystemColors.WindowText;
					// A row whose connection closed while its process was suspended stayed red; it
					// now turns gray, so timer2_Tick removes it on its next tick.
					if (itemTCP.SubItems[6].Text == "disconnected")
						itemTCP.BackColor = colorDisconnected;
					else
						itemTCP.BackColor = SystemColors.Window;
				}
			}

			// The process name comes from the selected row, because the process may no longer
			// exist to be asked.
			WriteToLog(string.Format("Process {0} (pid:{1}) resumed", itm.SubItems[4].Text, pid));
		}

		//resume all
		private void ResumeAllSuspended()
		{
			// Pops the head entry on each pass, so the loop ends after one pass per entry whether
			// or not each resume succeeds; row colors are restored the same way as in
			// tsmResume_Click.
			while (_suspended.Count > 0)
			{
				int pid = _suspended[0];
				try
				{
					ThreadMaster.ResumeProcess(Process.GetProcessById(pid));
				}
				catch (Exception) { } //a process that has exited on its own has nothing left to resume
				_suspended.Remove(_suspended[0]);
				lblSuspended.Text = "Suspended: " + _suspended.Count.ToString();
				foreach (ListViewItem itemTCP in listView1.Items)
				{
					if (((IPHLPAPI.MIB_TCPROW_OWNER_PID)(itemTCP.Tag)).dwOwningPid == pid)
					{
						itemTCP.ForeColor = SystemColors.WindowText;
						if (itemTCP.SubItems[6].Text == "disconnected")
							itemTCP.BackColor = colorDisconnected;
						else
							itemTCP.BackColor = SystemColors.Window;
					}
				}
			}
			
			
		}


		//kill process
		private void tsmKill_Click(object sender, System.EventArgs e)
		{
            // Killing is gated on timer2 the same way as suspending, but with no allowance: while
            // timer2 is enabled, only the purchase prompt appears.
            if (timer2.Enabled)
            {
                if (MessageBox.Show(this, "Only registered users can kill a process.\r\n\r\nWould you like to purchase a license right now?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                {
                    lblUnregistered_Click(sender, e);
                }
            }
            else
            {
				var listView = cmenuTCP.SourceControl as ListView ?? listView1;

				var itm = listView.SelectedItems[0];
           
				var pid = (int)((IPHLPAPI.MIB_TCPROW_OWNER_PID)(itm.Tag)).dwOwningPid;
				try
				{
					// Rows are not touched here; the next refresh finds the connections gone and
					// marks them disconnected.
					Process.GetProcessById(pid).Kill();
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, "Unable to kill process with an ID " + pid.ToString()+"\r\n\r\n"+ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Resuming first keeps processes from staying frozen after this instance, the only
			// holder of their PIDs, exits.
			ResumeAllSuspended();
			// Writes the three key=value lines that Form1_Load parses. The saved value is
			// SelectedIndex, not the interval text, so the item order in cmbRefresh must stay
			// fixed for a saved setting to keep its meaning.
			string txt = "writetolog=" + chkLog.Checked.ToString() + "\r\nminimizetotray=" + chkTray.Checked.ToString() + "\r\nfrequency="+ cmbRefresh.SelectedIndex.ToString();
			File.WriteAllText(Application.StartupPath + @"\" + Application.ProductName + ".ini", txt);

		}

		//resume all suspended processes - force
		private void tsmResumeAll_Click(object sender, System.EventArgs e)
		{
			ResumeAllSuspended();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			//populate TCP table with connections
			var lst = IPHLPAPI.GetTCPConnectionList();
			Process[] procList = Process.GetProcesses();

			//add new connections, refresh existing
			string key = ""; //to identify each connection by the next two parameters: localaddress:localport;remoteaddr:remotepart
			ListViewItem itemTCP = null;
			foreach (var itm in lst)
			{
				//connection key
				key = new IPAddress(itm.dwLocalAddr).ToString() + ":" + itm.dwLocalPort.ToString();
				key += ";" + new IPAddress(itm.dwRemoteAddr).ToString() + ":" + itm.dwRemotePort;
				//existing connection found
				if ((itemTCP = listView1.FindItemWithText(key, true, 0, false)) != null)
				{
					if (itemTCP.SubItems[6].Text != connStates[(int)itm.dwState])
					{
						itemTCP.SubItems[6].Text = connStates[(int)itm.dwState];
						itemTCP.BackColor = colorStateChanged;
					}
				}
				else //connection not found - new connection
				{
					string prc = "process unknown";
					try //sometimes accessing process description returns an exception for "CSRSS.EXE" (win7) 
					{
						// First throws when no process has the PID, and reading ProcessName can
						// also throw; either way the placeholder name stays.
						prc = procList.First(x => x.Id == itm.dwOwningPid).ProcessName;
					}
					catch (Exception) { }
					
					WriteToLog("connected " + key.Replace(";", " -> ") + " - " + prc);
					itemTCP = new ListViewItem(new IPAddress(itm.dwLocalAddr).ToString());
					itemTCP.SubItems.Add(itm.dwLocalPort.ToString());
					itemTCP.SubItems.Add(new IPAddress(itm.dwRemoteAddr).ToString());
					itemTCP.SubItems.Add(itm.dwRemotePort.ToString());
					itemTCP.SubItems.Add(prc);
					itemTCP.SubItems.Add(itm.dwOwningPid.ToString());
					itemTCP.SubItems.Add(connStates[(int)itm.dwState]);
					itemTCP.SubItems.Add(key);
					itemTCP.Tag = itm;
					itemTCP.BackColor = colorNewConnection;
					// New rows go to the top and stay green until timer2_Tick resets their color.
					listView1.Items.Insert(0, itemTCP);

				}
			}

			//highlight disconnected connections, remove old ones
			foreach (ListViewItem itmTCP in listView1.Items)
			{
                // Rows already gray were marked on an earlier tick and are skipped, so their
                // disconnect is not logged again.
                if (itmTCP.BackColor != colorDisconnected)
                {
					bool found = false;
					foreach (var itm in lst) { 
						key = new IPAddress(itm.dwLocalAddr).ToString() + ":" + itm.dwLocalPort.ToString();
						key += ";" + new IPAddress(itm.dwRemoteAddr).ToString() + ":" + itm.dwRemotePort;
						if (itmTCP.SubItems[7].Text == key) { found = true; break; }
					}
					if (!found)
					{ 
						WriteToLog("disconnected " + itmTCP.SubItems[7].Text.Replace(";", " -> ") + " - " + itmTCP.SubItems[4].Text);
						// A suspended process's row stays red so the suspension remains visible;
						// only its state text changes to disconnected, and tsmResume_Click later
						// turns it gray.
						if (itmTCP.BackColor != Color.Red) itmTCP.BackColor = colorDisconnected;
						itmTCP.SubItems[6].Text = "disconnected";
				    }
			    }
			}

			lblTCPconnections.Text = listView1.Items.Count.ToString() + " TCP connections";

		}

		//write noticable events to log file
		private void WriteToLog(string msg)
		{
			// Appends one line, timestamp then message, to ProductName.log in the startup folder,
			// and only while the log checkbox is ticked. A failed write is shown in a message box
			// rather than thrown into the timer or menu handler that called this.
			if (chkLog.Checked)
			{
				try
				{
					File.AppendAllText(Application.StartupPath + @"\" + Application.ProductName + ".log", DateTime.Now.ToString() + ": " + msg + "\r\n");
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, "An error occured while writing to log file: \r\n" + ex);
				}
			}
			
		}

		//get connection information (form 2)
		private void tsmConnInfo_Click(object sender, EventArgs e)
		{
			// F2 reaches here through Form1_KeyUp without going through the menu, so the selection
			// count is checked again.
			if (listView1.SelectedItems.Count == 1)
			{
				frmConnectionInfo frm = new frmConnectionInfo((IPHLPAPI.MIB_TCPROW_OWNER_PID)listView1.SelectedItems[0].Tag);
				frm.ShowDialog(this);
			}
		}

		//minimize to tray
		private void Form1_Resize(object sender, EventArgs e)
		{
			if (this.WindowState == FormWindowState.Minimized)
			{
				// Minimizing with the tray option hides the window and shows the tray icon in its
				// place; notifyIcon1_DoubleClick reverses both.
				if (chkTray.Checked) //minimize to tray
				{
					//show on taskbar?
					notifyIcon1.Visible = true;
					//hide the form
					this.Hide();
					notifyIcon1.Text = Application.ProductName + "\r\nDouble click to open program window.";
				}
			}
		}

		//double-click on tray icon
        private void notifyIcon1_DoubleClick(object sender, System.EventArgs e)
        {
            this.Show();
            this.Activate();
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;
            notifyIcon1.Visible = false;
        }

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			timer1_Tick(sender, e);
		}

		private void Form1_KeyUp(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so unmodified F5 and F2 work whichever control has focus. The tick
			// handler ignores its arguments, so passing null is harmless.
			if (!e.Alt && !e.Control && !e.Shift)
			{

				switch (e.KeyData)
				{
					case Keys.F5:
						timer1_Tick(null, null);
						break;

					case Keys.F2:
						tsmConnInfo_Click(sender, e);
						break;
				}
			}
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            //remove disconnected
            var disconnlst = from ListViewItem item in listView1.Items where item.BackColor == colorDisconnected select item;
            // ToList copies the matches first, because removing items while the query still
            // enumerates listView1.Items would change the collection under it.
            foreach (ListViewItem itm in disconnlst.ToList())
            {
                itm.Remove();
            }
            //decolorize
            var decolor = from ListViewItem item in listView1.Items where item.BackColor != SystemColors.Window && item.BackColor != Color.Red select item;
            foreach (ListViewItem itm in decolor)
            {
                itm.BackColor = SystemColors.Window;
            }
            lblTCPconnections.Text = listView1.Items.Count.ToString() + " TCP connections";
        }

        private void btnRefreshList_Click(object sender, EventArgs e)
        {
            timer1_Tick(sender, e);
        }

        private void cmbRefresh_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Item text is the interval in milliseconds, e.g. 2000 ticks every two seconds; manual
            // stops timer1 and shows the refresh button instead.
            if (cmbRefresh.Text != "manual")
            {
                timer1.Interval = int.Parse(cmbRefresh.Text);
                if (!timer1.Enabled)
                { 
                    timer1.Enabled = true;
                    timer1.Start();
                }
            }
            else
            {
                timer1.Stop();
            }
			WriteToLog("Refresh frequency set to value: " + cmbRefresh.Text+" msec.");

			btnRefreshList.Visible = cmbRefresh.Text == "manual";

			// While the unregistered label shows, each selection change starts another one-minute
			// timer whose tick sets the combo text to manual.
			if (lblUnregistered.Visible)
			{
				System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
				t.Interval = 60000;
				t.Tick += Timer3_Tick;
				t.Enabled = true;
				t.Start();
			}
        }

		private void Timer3_Tick(object sender, EventArgs e)
		{
			cmbRefresh.Text = "manual";
		}

        private void btnAsAdmin_Click(object sender, EventArgs e)
        {
			// Suspended processes are resumed before the relaunch, because the elevated instance
			// starts with an empty _suspended list and this one exits.
			ResumeAllSuspended();

			Process process = new Process();
			// Configure the process using the StartInfo properties.
			process.StartInfo.UseShellExecute = true;
			// The runas verb with shell execute asks Windows to start a second, elevated copy of
			// this executable; Application.Exit then closes the current one.
			process.StartInfo.Verb = "runas";
			process.StartInfo.FileName = Application.ExecutablePath;  
			process.Start();
			Application.Exit();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
			// The file name carries the time to the second, so snapshots taken in different
			// seconds do not overwrite each other; the file lands in the startup folder.
			string fn = Application.StartupPath + @"\" + Application.ProductName + " connections snapshot " + DateTime.Now.ToString("MM-dd-yyyy HH-mm-ss") + ".csv";
			//table header
			string txt = "";
			// Fields are separated by semicolons and the zero-width key column is left out,
			// matching the clipboard copy; each row ends with a line break.
			foreach (ColumnHeader clmn in listView1.Columns.Cast<ColumnHeader>().Where(c => c.Width > 0))
			{
				txt += clmn.Text + ";";
			}
			txt += "\r\n";
			//records
			foreach (ListViewItem item in listView1.Items)
			{ 
				foreach (ColumnHeader clmn in listView1.Columns.Cast<ColumnHeader>().Where(c => c.Width > 0))
				{ 
				    txt += item.SubItems[clmn.Index].Text + "; ";
			    }
				txt += "\r\n";
			}
			
			File.WriteAllText(fn, txt);
			MessageBox.Show(this, "Snapshot saved to\r\n" + fn, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void tsmSearchWeb_Click(object sender, EventArgs e)
        {
			// The process name goes through Uri.EscapeDataString before it becomes the query, so
			// spaces and symbols cannot break the URL; opening it is left to Browser.Open.
			Browser.Open("https://www.google.com/search?q=" + Uri.EscapeDataString(listView1.SelectedItems[0].SubItems[4].Text));
		}

        private void btnAbout_Click(object sender, EventArgs e)
        {
			frmAbout frm = new frmAbout();
			frm.textBoxDescription.Text = "Registered to: \r\n\r\n" + reginfo;
			// The purchase button shows only while reginfo still holds its initial placeholder
			// text.
			frm.btnPurchase.Visible = reginfo== "This copy is not registered yet"; //show purchase button
			frm.ShowDialog(this);
        }

		//purchase license
        private void lblUnregistered_Click(object sender, EventArgs e)
        {
			// Opens the purchase page; the suspend and kill refusals also call this when the user
			// answers Yes.
			Browser.Open("https://vendor.example/purchase?mytcpconnections");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls. The column order set here fixes the SubItems indices used
		/// throughout, with the key column at width 0. cmenuTCP serves as both the list's context
		/// menu and btnProcess's dropdown. timer1 starts disabled at 500 ms until a refresh item is
		/// chosen, and timer2 starts enabled at 1000 ms.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.clmnKey = new System.Windows.Forms.ColumnHeader();
			this.cmenuTCP = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmSuspend = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmResume = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmResumeAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmKill = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmCopy2Clipboard = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmConnInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmSearchWeb = new System.Windows.Forms.ToolStripMenuItem();
			this.btnProcess = new System.Windows.Forms.ToolStripDropDownButton();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.lblTCPconnections = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblSuspended = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblRegistered = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblUnregistered = new System.Windows.Forms.ToolStripStatusLabel();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.btnAsAdmin = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.cmbRefresh = new System.Windows.Forms.ToolStripComboBox();
			this.btnRefreshList = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.btnAbout = new System.Windows.Forms.ToolStripButton();
			this.cmenuTCP.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2,
			this.columnHeader3,
			this.columnHeader4,
			this.columnHeader5,
			this.columnHeader6,
			this.columnHeader9,
			this.clmnKey});
			this.listView1.ContextMenuStrip = this.cmenuTCP;
			this.listView1.FullRowSelect = true;
			this.listView1.HideSelection = false;
			this.listView1.Location = new System.Drawing.Point(2, 32);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.ShowGroups = false;
			this.listView1.Size = new System.Drawing.Size(832, 521);
			this.listView1.TabIndex = 1;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Local address";
			this.columnHeader1.Width = 120;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Local port";
			this.columnHeader2.Width = 70;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Remote address";
			this.columnHeader3.Width = 120;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Remote port";
			this.columnHeader4.Width = 80;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Process";
			this.columnHeader5.Width = 214;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Process ID";
			this.columnHeader6.Width = 70;
			// 
			// columnHeader9
			// 
			this.columnHeader9.Text = "State";
			this.columnHeader9.Width = 138;
			// 
			// clmnKey
			// 
			this.clmnKey.Text = "key";
			this.clmnKey.Width = 0;
			// 
			// cmenuTCP
			// 
			this.cmenuTCP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmSuspend,
			this.tsmResume,
			this.tsmResumeAll,
			this.toolStripSeparator2,
			this.tsmKill,
			this.toolStripSeparator3,
			this.tsmCopy2Clipboard,
			this.toolStripSeparator1,
			this.tsmConnInfo,
			this.tsmSearchWeb});
			this.cmenuTCP.Name = "cmenuTCP";
			this.cmenuTCP.OwnerItem = this.btnProcess;
			this.cmenuTCP.Size = new System.Drawing.Size(246, 176);
			this.cmenuTCP.Opening += new System.ComponentModel.CancelEventHandler(this.cmenuTCP_Opening);
			// 
			// tsmSuspend
			// 
			this.tsmSuspend.Name = "tsmSuspend";
			this.tsmSuspend.Size = new System.Drawing.Size(245, 22);
			this.tsmSuspend.Text = "Suspend process";
			this.tsmSuspend.Click += new System.EventHandler(this.tsmSuspend_Click);
			// 
			// tsmResume
			// 
			this.tsmResume.Name = "tsmResume";
			this.tsmResume.Size = new System.Drawing.Size(245, 22);
			this.tsmResume.Text = "Resume process";
			this.tsmResume.Click += new System.EventHandler(this.tsmResume_Click);
			// 
			// tsmResumeAll
			// 
			this.tsmResumeAll.Name = "tsmResumeAll";
			this.tsmResumeAll.Size = new System.Drawing.Size(245, 22);
			this.tsmResumeAll.Text = "Resume all suspended";
			this.tsmResumeAll.Click += new System.EventHandler(this.tsmResumeAll_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(242, 6);
			// 
			// tsmKill
			// 
			this.tsmKill.Name = "tsmKill";
			this.tsmKill.Size = new System.Drawing.Size(245, 22);
			this.tsmKill.Text = "Kill process";
			this.tsmKill.Click += new System.EventHandler(this.tsmKill_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(242, 6);
			// 
			// tsmCopy2Clipboard
			// 
			this.tsmCopy2Clipboard.Name = "tsmCopy2Clipboard";
			this.tsmCopy2Clipboard.Size = new System.Drawing.Size(245, 22);
			this.tsmCopy2Clipboard.Text = "Copy to clipboard";
			this.tsmCopy2Clipboard.Click += new System.EventHandler(this.tsmCopy2Clipboard_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(242, 6);
			// 
			// tsmConnInfo
			// 
			this.tsmConnInfo.Name = "tsmConnInfo";
			this.tsmConnInfo.Size = new System.Drawing.Size(245, 22);
			this.tsmConnInfo.Text = "Show connection properties [F2]";
			this.tsmConnInfo.Click += new System.EventHandler(this.tsmConnInfo_Click);
			// 
			// tsmSearchWeb
			// 
			this.tsmSearchWeb.Name = "tsmSearchWeb";
			this.tsmSearchWeb.Size = new System.Drawing.Size(245, 22);
			this.tsmSearchWeb.Text = "Search the web for []";
			this.tsmSearchWeb.Click += new System.EventHandler(this.tsmSearchWeb_Click);
			// 
			// btnProcess
			// 
			this.btnProcess.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnProcess.DropDown = this.cmenuTCP;
			this.btnProcess.Enabled = false;
			this.btnProcess.Image = ((System.Drawing.Image)(resources.GetObject("btnProcess.Image")));
			this.btnProcess.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnProcess.Name = "btnProcess";
			this.btnProcess.Size = new System.Drawing.Size(60, 20);
			this.btnProcess.Text = "Actions";
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.lblTCPconnections,
			this.lblSuspended,
			this.lblRegistered,
			this.lblUnregistered});
			this.statusStrip1.Location = new System.Drawing.Point(0, 557);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(834, 24);
			this.statusStrip1.TabIndex = 3;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// lblTCPconnections
			// 
			this.lblTCPconnections.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this.lblTCPconnections.Name = "lblTCPconnections";
			this.lblTCPconnections.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.lblTCPconnections.Size = new System.Drawing.Size(104, 19);
			this.lblTCPconnections.Text = "TCP connections";
			// 
			// lblSuspended
			// 
			this.lblSuspended.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			this.lblSuspended.Name = "lblSuspended";
			this.lblSuspended.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.lblSuspended.Size = new System.Drawing.Size(86, 19);
			this.lblSuspended.Text = "Suspended: 0";
			// 
			// lblRegistered
			// 
			this.lblRegistered.Name = "lblRegistered";
			this.lblRegistered.Size = new System.Drawing.Size(79, 19);
			this.lblRegistered.Text = "registered to: ";
			// 
			// lblUnregistered
			// 
			this.lblUnregistered.BackColor = System.Drawing.Color.OrangeRed;
			this.lblUnregistered.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.lblUnregistered.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblUnregistered.ForeColor = System.Drawing.Color.White;
			this.lblUnregistered.Name = "lblUnregistered";
			this.lblUnregistered.Size = new System.Drawing.Size(519, 19);
			this.lblUnregistered.Spring = true;
			this.lblUnregistered.Text = "UNREGISTERED COPY - click here to register";
			this.lblUnregistered.Click += new System.EventHandler(this.lblUnregistered_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "notifyIcon1";
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			// 
			// timer2
			// 
			this.timer2.Enabled = true;
			this.timer2.Interval = 1000;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripSeparator7,
			this.btnAsAdmin,
			this.toolStripSeparator4,
			this.toolStripLabel1,
			this.cmbRefresh,
			this.btnRefreshList,
			this.toolStripSeparator6,
			this.toolStripButton1,
			this.toolStripSeparator5,
			this.btnProcess,
			this.btnAbout});
			this.toolStrip1.Location = new System.Drawing.Point(0, 2);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Padding = new System.Windows.Forms.Padding(0, 2, 1, 2);
			this.toolStrip1.Size = new System.Drawing.Size(834, 27);
			this.toolStrip1.TabIndex = 11;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 23);
			// 
			// btnAsAdmin
			// 
			this.btnAsAdmin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnAsAdmin.Image = ((System.Drawing.Image)(resources.GetObject("btnAsAdmin.Image")));
			this.btnAsAdmin.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnAsAdmin.Name = "btnAsAdmin";
			this.btnAsAdmin.Size = new System.Drawing.Size(119, 20);
			this.btnAsAdmin.Text = "run as Administrator";
			this.btnAsAdmin.Click += new System.EventHandler(this.btnAsAdmin_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 23);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(88, 20);
			this.toolStripLabel1.Text = "Refresh (msec):";
			// 
			// cmbRefresh
			// 
			this.cmbRefresh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRefresh.Items.AddRange(new object[] {
			"100",
			"200",
			"300",
			"500",
			"1000",
			"2000",
			"3000",
			"5000",
			"manual"});
			this.cmbRefresh.Name = "cmbRefresh";
			this.cmbRefresh.Size = new System.Drawing.Size(75, 23);
			this.cmbRefresh.SelectedIndexChanged += new System.EventHandler(this.cmbRefresh_SelectedIndexChanged);
			// 
			// btnRefreshList
			// 
			this.btnRefreshList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnRefreshList.Image = ((System.Drawing.Image)(resources.GetObject("btnRefreshList.Image")));
			this.btnRefreshList.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnRefreshList.Name = "btnRefreshList";
			this.btnRefreshList.Size = new System.Drawing.Size(91, 20);
			this.btnRefreshList.Text = "Refresh list [F5]";
			this.btnRefreshList.Click += new System.EventHandler(this.btnRefreshList_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 23);
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
			this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(85, 20);
			this.toolStripButton1.Text = "Take snapshot";
			this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 23);
			// 
			// btnAbout
			// 
			this.btnAbout.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnAbout.Image = ((System.Drawing.Image)(resources.GetObject("btnAbout.Image")));
			this.btnAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnAbout.Name = "btnAbout";
			this.btnAbout.Size = new System.Drawing.Size(44, 20);
			this.btnAbout.Text = "About";
			this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(834, 581);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.listView1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(850, 500);
			this.Name = "Form1";
			this.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Form1";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Shown += new System.EventHandler(this.Form1_Shown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyUp);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.cmenuTCP.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }	
}
