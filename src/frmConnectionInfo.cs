/*
 * Shows one TCP table row as caption and read-only value pairs. The constructor first looks up the
 * owning process name, then adds the fields in a fixed order into a two-column table, one table
 * row per field.
 */
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

namespace MyNetworkConnections
{
	//connection properties (opened from Form1 with F2 or the menu)
	public class frmConnectionInfo : System.Windows.Forms.Form
	{
		/// <summary>
		/// Indexed by the row's state number, so 1 gives CLOSED and 12 gives DELETE_TCB; index 0
		/// stays blank, and a larger number is shown as its digits.
		/// </summary>
		private readonly string[] connStates = new string[] { "", "CLOSED", "LISTEN", "SYN_SENT", "SYN_RECEIVED", "ESTABLISHED", "FIN-WAIT-1", "FIN-WAIT-2", "CLOSE-WAIT", "CLOSING", "LAST-ACK", "TIME-WAIT", "DELETE_TCB" };
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button btnClose;

		public frmConnectionInfo(IPHLPAPI.MIB_TCPROW_OWNER_PID row)
		{
			InitializeComponent();
			string process;
			try
			{
				process = Process.GetProcessById((int)row.dwOwningPid).ProcessName;
			}
			catch (System.Exception)
			{
				// Any failure of the lookup, such as a pid that no longer exists, falls back to
				// this text.
				process = "process is not running";
			}
			AddField("Local address", new IPAddress(row.dwLocalAddr).ToString());
			AddField("Local port", row.dwLocalPort.ToString());
			AddField("Remote address", new IPAddress(row.dwRemoteAddr).ToString());
			AddField("Remote port", row.dwRemotePort.ToString());
			AddField("State", row.dwState < connStates.Length ? connStates[row.dwState] : row.dwState.ToString());
			AddField("Process ID", row.dwOwningPid.ToString());
			AddField("Process", process);
		}

		private void AddField(string caption, string value)
		{
			tableLayoutPanel1.Controls.Add(new Label() { Text = caption + ":", AutoSize = true, Anchor = AnchorStyles.Left });
			// With ColumnCount 2, the label fills column 0 and the box fills column 1, so each
			// call adds one table row.
			tableLayoutPanel1.Controls.Add(new TextBox() { Text = value, ReadOnly = true, Dock = DockStyle.Fill });
		}

		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.Size = new System.Drawing.Size(340, 210);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(277, 232);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 25);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// frmConnectionInfo
			// 
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(364, 269);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.btnClose);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConnectionInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Connection properties";
			this.ResumeLayout(false);
		}
	}
}
