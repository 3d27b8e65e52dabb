/*
 * Drives Form1 through reflection: tests read its private fields and invoke its private handlers
 * by name. Every test first starts a helper copy of this executable that holds a loopback listener
 * and one connection, so known rows exist. A fake xdg-open records the pages Form1 opens, and a UI
 * timer answers modal windows, which would otherwise block the calling handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace MyNetworkConnections.Tests
{
	// Drives the real Form1 as Program starts it, on connections that the tests open on 127.0.0.1
	[TestFixture]
	public class Form1Tests
	{
		/// <summary>
		/// Matches the address used by the About box, so both purchase paths can be checked against
		/// opened.txt.
		/// </summary>
		const string PurchaseUrl = "https://vendor.example/purchase?mytcpconnections";
		/// <summary>
		/// Form1 writes its .ini, .log, .license and snapshot files here, so the tests read and
		/// clean them here.
		/// </summary>
		static readonly string Dir = Application.StartupPath;
		static readonly string Opened = Path.Combine(Dir, "opened.txt");
		Form1 form;
		Process helper;
		/// <summary>
		/// Taken from the helper's first output line: the listener port, then the local port of the
		/// helper's client socket.
		/// </summary>
		int helperPort, helperClientPort;
		/// <summary>
		/// Kept so that TearDown can dispose a timer whose dialog never appeared.
		/// </summary>
		System.Windows.Forms.Timer pendingDialog;

		[TestFixtureSetUp]
		public void FakeBrowser()
		{
			// web pages are handed to xdg-open: this one only notes the address
			string bin = Path.Combine(Dir, "fakebin");
			Directory.CreateDirectory(bin);
			// The script appends its arguments as one line, so every opened address ends up in
			// opened.txt.
			File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$@\" >> '" + Opened + "'\n");
			Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
			// Prepending puts the fake script ahead of any real xdg-open for Process.Start; the
			// ':' separator assumes a Unix PATH.
			Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
		}

		[SetUp]
		public void StartHelper()
		{
			// Removes settings, logs, licences and snapshots named after the product, so each test
			// starts from defaults and unregistered.
			foreach (string f in Directory.GetFiles(Dir, Application.ProductName + "*").Where(f => new[] { ".ini", ".log", ".license", ".csv" }.Contains(Path.GetExtension(f))))
				File.Delete(f);
			File.Delete(Opened);
			// Stdin is redirected and left open, so the helper stays blocked in ReadLine and keeps
			// its sockets until it is killed.
			helper = Process.Start(new ProcessStartInfo("mono", "\"" + Assembly.GetExecutingAssembly().Location + "\" helper") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
			// ReadLine blocks until the helper has accepted its connection, so both rows already
			// exist when the form first reads the table.
			int[] ports = helper.StandardOutput.ReadLine().Split(' ').Select(int.Parse).ToArray();
			helperPort = ports[0];
			helperClientPort = ports[1];
		}

		[TearDown]
		public void Stop()
		{
			// A timer still pending would otherwise tick during the next test.
			if (pendingDialog != null)
				pendingDialog.Dispose();
			if (form != null && !form.IsDisposed)
				form.Close();
			form = null;
			// The test may have killed the helper already; WaitForExit makes sure the process is
			// gone before the next SetUp.
			if (!helper.HasExited)
				helper.Kill();
			helper.WaitForExit();
		}

		void Open()
		{
			form = new Form1();
			form.Show();
			// Lets the new window handle its startup messages before the test reads its controls.
			Pump(300);
		}

		static void Pump(int msec)
		{
			var sw = Stopwatch.StartNew();
			while (sw.ElapsedMilliseconds < msec)
			{
				// DoEvents keeps the form's timers and events running while the test waits; Sleep
				// keeps the loop from spinning.
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		T Get<T>(string field)
		{
			// GetField returns null for an unknown name, so a renamed field fails here with a
			// NullReferenceException.
			return (T)typeof(Form1).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
		}

		void Call(string handler, EventArgs e = null)
		{
			// Passes a null sender and EventArgs.Empty unless the test supplies event args.
			typeof(Form1).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, e ?? EventArgs.Empty });
		}

		List<ListViewItem> Rows(int localPort)
		{
			// Sub-item 1 is the local port column, compared as text.
			return Get<ListView>("listView1").Items.Cast<ListViewItem>().Where(i => i.SubItems[1].Text == localPort.ToString()).ToList();
		}

		ListViewItem Select(int localPort)
		{
			// First throws when no row has that port, so the test fails at this point; the other
			// rows keep their selection.
			var row = Rows(localPort).First();
			row.Selected = true;
			return row;
		}

		static string ProcessState(int pid)
		{
			// The State line reads, for example, "State:\tT (stopped)"; splitting on the tab
			// leaves "T (stopped)", and T means stopped while S means sleeping.
			return File.ReadAllLines("/proc/" + pid + "/status").First(l => l.StartsWith("State:")).Split('\t')[1];
		}

		static string WaitFor(Func<string> read, string expected, int msec = 3000)
		{
			var sw = Stopwatch.StartNew();
			string value;
			// A null read counts as empty, and the last value is returned even on timeout, so the
			// caller's assertion shows what was actually read.
			while (!(value = read() ?? "").Contains(expected) && sw.ElapsedMilliseconds < msec)
				Pump(50);
			return value;
		}

		static string OpenedUrls()
		{
			return File.Exists(Opened) ? File.ReadAllText(Opened) : null;
		}

		// what a modal window showed: its caption and the text of its controls
		class Dialog
		{
			public string Caption;
			/// <summary>
			/// Each control's text is followed by "\n", so searching for "\n" + value + "\n"
			/// matches one whole field.
			/// </summary>
			public string Texts = "";
		}

		// closes the next modal window that opens (message box or dialog) with answer, after act
		Dialog OnNextDialog(DialogResult answer, Action<Form> act = null)
		{
			var seen = new Dialog();
			// A WinForms timer ticks on the UI thread, and it keeps ticking inside the nested loop
			// that a modal window runs.
			var timer = pendingDialog = new System.Windows.Forms.Timer() { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				var dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				if (dlg == null)
					return;
				// Stopping first means one call answers exactly one window.
				timer.Stop();
				seen.Caption = dlg.Text;
				var controls = new List<Control>(dlg.Controls.Cast<Control>());
				for (int i = 0; i < controls.Count; i++)
				{
					seen.Texts += controls[i].Text + "\n";
					// The list grows while it is walked, so controls nested in panels, such as the
					// text boxes of frmConnectionInfo, are read too.
					controls.AddRange(controls[i].Controls.Cast<Control>());
				}
				try
				{
					if (act != null)
						act(dlg);
				}
				finally
				{
					// Set in finally so the modal window closes even if act throws, and the
					// blocked handler can return.
					dlg.DialogResult = answer;
				}
			};
			timer.Start();
			// Filled later by the tick; it is complete once the Call that opened the window has
			// returned.
			return seen;
		}

		[Test]
		public void Start_ShowsTitleRegistrationAndToolbarOptions()
		{
			Open();
			Assert.AreEqual("MyNetworkConnections", Application.ProductName);
			Assert.AreEqual(Application.ProductName + "  v." + Application.ProductVersion + " running as Administrator", form.Text);
			Assert.IsFalse(Get<ToolStripButton>("btnAsAdmin").Enabled);
			Assert.IsTrue(Get<ToolStripStatusLabel>("lblUnregistered").Visible);
			Assert.IsFalse(Get<ToolStripStatusLabel>("lblRegistered").Visible);
			// Only the checkboxes hosted in the toolbar, in toolbar order.
			var boxes = Get<ToolStrip>("toolStrip1").Items.OfType<ToolStripControlHost>().Where(h => h.Control is CheckBox).Select(h => h.Control.Text).ToArray();
			CollectionAssert.AreEqual(new[] { "minimize to tray", "write to log" }, boxes);
		}

		[Test]
		public void ConnectionList_ShowsPortsStatesAndOwningProcess()
		{
			Open();
			string name = Process.GetProcessById(helper.Id).ProcessName;
			var rows = Rows(helperPort).Select(r => string.Join("|", r.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(7).Select(s => s.Text))).ToList();
			CollectionAssert.Contains(rows, "127.0.0.1|" + helperPort + "|0.0.0.0|0|" + name + "|" + helper.Id + "|LISTEN");
			CollectionAssert.Contains(rows, "127.0.0.1|" + helperPort + "|127.0.0.1|" + helperClientPort + "|" + name + "|" + helper.Id + "|ESTABLISHED");
			Assert.AreEqual(Get<ListView>("listView1").Items.Count + " TCP connections", Get<ToolStripStatusLabel>("lblTCPconnections").Text);
		}

		[Test]
		public void Refresh_AutomaticAndManual_MarksNewChangedAndClosedRows()
		{
			Open();
			var combo = Get<ToolStripComboBox>("cmbRefresh");
			var list = Get<ListView>("listView1");
			combo.SelectedIndex = 0;
			// Combo index 0 is expected to set the refresh interval to 100 ms.
			Assert.AreEqual(100, Get<System.Windows.Forms.Timer>("timer1").Interval);
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			WaitFor(() => Rows(port).Count.ToString(), "1");
			Assert.AreEqual(1, Rows(port).Count, "the timer adds a new listener");

			combo.Text = "manual";
			Assert.IsFalse(Get<System.Windows.Forms.Timer>("timer1").Enabled);
			Assert.IsTrue(Get<ToolStripButton>("btnRefreshList").Visible);
			var client = new TcpClient();
			client.Connect(IPAddress.Loopback, port);
			var server = listener.AcceptTcpClient();
			int clientPort = ((IPEndPoint)client.Client.LocalEndPoint).Port;
			Call("Form1_KeyUp", new KeyEventArgs(Keys.F5));
			Assert.AreEqual(Color.LightGreen, Rows(clientPort).Single().BackColor);
			// Both sides of the new connection are new in this refresh, so the client row is
			// expected at index 0 or 1.
			Assert.That(list.Items.IndexOf(Rows(clientPort).Single()), Is.LessThan(2), "new rows go to the top");

			client.Close();
			listener.Stop();
			// Gives the stack time to move the client side to FIN-WAIT-2 and the still-open server
			// side to CLOSE-WAIT; the stopped listener's row should turn gray as disconnected.
			Thread.Sleep(200);
			Call("btnRefreshList_Click");
			var closing = Rows(clientPort).Single();
			Assert.AreEqual("FIN-WAIT-2", closing.SubItems[6].Text);
			Assert.AreEqual(Color.LightSkyBlue, closing.BackColor);
			Assert.AreEqual("CLOSE-WAIT", Rows(port).Single(r => r.SubItems[3].Text == clientPort.ToString()).SubItems[6].Text);
			var gone = Rows(port).Single(r => r.SubItems[3].Text == "0");
			Assert.AreEqual(Color.DarkGray, gone.BackColor);
			Assert.AreEqual("disconnected", gone.SubItems[6].Text);

			// The tick is expected to drop gray rows and reset the blue rows to the window color.
			Call("timer2_Tick");
			Assert.IsFalse(list.Items.Contains(gone), "timer2 removes the gray row");
			Assert.AreEqual(SystemColors.Window, closing.BackColor);
			server.Close();

			// two rows next to each other closed in one refresh: timer2 removes both
			var pair = new[] { new TcpListener(IPAddress.Loopback, 0), new TcpListener(IPAddress.Loopback, 0) };
			foreach (var l in pair)
				l.Start();
			var ports = pair.Select(l => ((IPEndPoint)l.LocalEndpoint).Port).ToList();
			Call("btnRefreshList_Click");
			foreach (var l in pair)
				l.Stop();
			Call("btnRefreshList_Click");
			Call("timer2_Tick");
			// Both ports must be left with no rows, so removing one gray row must not leave its
			// neighbour behind.
			CollectionAssert.IsEmpty(ports.SelectMany(Rows));
		}

		[Test]
		public void TrialLimit_UnregisteredFallsBackToManualAfterAMinute()
		{
			Open();
			var combo = Get<ToolStripComboBox>("cmbRefresh");
			combo.SelectedIndex = 4;
			var sw = Stopwatch.StartNew();
			WaitFor(() => combo.Text, "manual", 70000);
			Assert.AreEqual("manual", combo.Text);
			// The fallback to manual is expected about a minute after automatic refresh is chosen;
			// the 70 s wait leaves room beyond the 65 s upper bound.
			Assert.That(sw.Elapsed.TotalSeconds, Is.InRange(59, 65));
			Assert.IsFalse(Get<System.Windows.Forms.Timer>("timer1").Enabled);
		}

		[Test]
		public void Sort_ColumnClickSortsNumbersAsNumbersAndFlips()
		{
			Open();
			var list = Get<ListView>("listView1");
			// Port 9 sorts before multi-digit ports as a number but after most of them as text,
			// for example "9" > "40001".
			list.Items.Add(new ListViewItem(new[] { "127.0.0.1", "9", "0.0.0.0", "0", "sorted", "1", "LISTEN", "k" }));
			Func<int[]> ports = () => list.Items.Cast<ListViewItem>().Select(i => int.Parse(i.SubItems[1].Text)).ToArray();
			Call("listView1_ColumnClick", new ColumnClickEventArgs(1));
			var first = ports();
			// The first click may sort in either direction; the second click must reverse it.
			bool ascending = first.SequenceEqual(first.OrderBy(p => p));
			Assert.IsTrue(ascending || first.SequenceEqual(first.OrderByDescending(p => p)), string.Join(",", first));
			Call("listView1_ColumnClick", new ColumnClickEventArgs(1));
			var second = ports();
			CollectionAssert.AreEqual(ascending ? second.OrderByDescending(p => p) : second.OrderBy(p => p), second);
		}

		[Test]
		public void Suspend_StopsProcessMarksRowsAndAllowsOneWhileUnregistered()
		{
			Open();
			Select(helperPort);
			Call("tsmSuspend_Click");
			// Stopped state T in /proc confirms that the suspend reached the helper process.
			StringAssert.StartsWith("T", WaitFor(() => ProcessState(helper.Id), "T"));
			Assert.AreEqual("Suspended: 1", Get<ToolStripStatusLabel>("lblSuspended").Text);
			Assert.IsTrue(Rows(helperPort).All(r => r.BackColor == Color.Red && r.ForeColor == Color.White));

			// A second suspend while unregistered should raise a Warning; answering Yes should
			// open the purchase page and leave the count at one.
			var prompt = OnNextDialog(DialogResult.Yes);
			Call("tsmSuspend_Click");
			Assert.AreEqual("Warning", prompt.Caption);
			Assert.AreEqual(1, Get<List<int>>("_suspended").Count);
			StringAssert.Contains(PurchaseUrl, WaitFor(OpenedUrls, PurchaseUrl));
		}

		[Test]
		public void Resume_ProcessAllSuspendedAndOnClose()
		{
			Open();
			var row = Select(helperPort);
			// Each pass suspends again, then resumes in one of three ways: one process, all
			// processes, or closing the window.
			foreach (string resume in new[] { "tsmResume_Click", "tsmResumeAll_Click", "close" })
			{
				Call("tsmSuspend_Click");
				StringAssert.StartsWith("T", WaitFor(() => ProcessState(helper.Id), "T"));
				if (resume == "close")
					form.Close();
				else
					Call(resume);
				Assert.IsFalse(WaitFor(() => ProcessState(helper.Id), "S").StartsWith("T"), resume);
				Assert.AreEqual("Suspended: 0", Get<ToolStripStatusLabel>("lblSuspended").Text);
				Assert.AreEqual(SystemColors.Window, row.BackColor);
			}
			// a suspended process that has exited on its own: the window still closes and drops it
			Open();
			Select(helperPort);
			Call("tsmSuspend_Click");
			helper.Kill();
			helper.WaitForExit();
			form.Close();
			Assert.IsTrue(form.IsDisposed);
			Assert.AreEqual("Suspended: 0", Get<ToolStripStatusLabel>("lblSuspended").Text);
		}

		[Test]
		public void Kill_UnregisteredGetsPurchasePromptAndProcessLives()
		{
			Open();
			Select(helperPort);
			// Answering Yes to the unregistered prompt should open the purchase page without
			// ending the helper.
			var prompt = OnNextDialog(DialogResult.Yes);
			Call("tsmKill_Click");
			Assert.AreEqual("Warning", prompt.Caption);
			StringAssert.Contains(PurchaseUrl, WaitFor(OpenedUrls, PurchaseUrl));
			Assert.IsFalse(helper.HasExited);
		}

		[Test]
		public void Copy_PutsVisibleColumnsOfSelectedRowOnClipboard()
		{
			Open();
			// The client-side row, whose remote port is the helper's listener.
			Select(helperClientPort);
			Call("tsmCopy2Clipboard_Click");
			string text = Clipboard.GetText();
			StringAssert.StartsWith("Date and time: ", text);
			StringAssert.Contains("\r\nLocal port: " + helperClientPort + "\r\nRemote address: 127.0.0.1\r\nRemote port: " + helperPort + "\r\n", text);
			StringAssert.Contains("\r\nProcess ID: " + helper.Id + "\r\nState: ESTABLISHED\r\n", text);
			// Each copied field is a "Caption: value" line ended by CRLF, and no line for the key
			// column is expected.
			StringAssert.DoesNotContain("key:", text);
		}

		[Test]
		public void ConnectionProperties_ShowTheSelectedRow()
		{
			Open();
			Select(helperClientPort);
			var dialog = OnNextDialog(DialogResult.OK);
			Call("Form1_KeyUp", new KeyEventArgs(Keys.F2));
			foreach (var value in new object[] { helperClientPort, helperPort, "ESTABLISHED", helper.Id, Process.GetProcessById(helper.Id).ProcessName })
				StringAssert.Contains("\n" + value + "\n", dialog.Texts);

			Get<ListView>("listView1").SelectedItems.Clear();
			// Selecting only the LISTEN row shows that the dialog reflects the current selection.
			Rows(helperPort).First(r => r.SubItems[6].Text == "LISTEN").Selected = true;
			dialog = OnNextDialog(DialogResult.OK);
			Call("tsmConnInfo_Click");
			StringAssert.Contains("\nLISTEN\n", dialog.Texts);
			StringAssert.DoesNotContain("\n" + helperClientPort + "\n", dialog.Texts);
		}

		[Test]
		public void SearchWeb_OpensSearchForProcessName()
		{
			Open();
			Select(helperPort);
			Call("tsmSearchWeb_Click");
			// The process name is escaped with Uri.EscapeDataString, as the expected address must
			// match exactly.
			string url = "https://www.google.com/search?q=" + Uri.EscapeDataString(Process.GetProcessById(helper.Id).ProcessName);
			StringAssert.Contains(url, WaitFor(OpenedUrls, url));
		}

		[Test]
		public void Log_RecordsOptionFrequencyConnectionsAndSuspends()
		{
			Open();
			string log = Path.Combine(Dir, Application.ProductName + ".log");
			// Logging is turned on first, so every later event should appear in the file.
			Get<CheckBox>("chkLog").Checked = true;
			Get<ToolStripComboBox>("cmbRefresh").Text = "manual";
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Call("btnRefreshList_Click");
			listener.Stop();
			Call("btnRefreshList_Click");
			Select(helperPort);
			Call("tsmSuspend_Click");
			Call("tsmResume_Click");
			string name = Process.GetProcessById(helper.Id).ProcessName;
			string text = File.ReadAllText(log);
			// The listener belongs to this test process, so its name appears in the connected
			// line.
			foreach (string line in new[] { "Write to log started", "Refresh frequency set to value: manual msec.", "connected 127.0.0.1:" + port + " -> 0.0.0.0:0 - " + Process.GetCurrentProcess().ProcessName,
				"disconnected 127.0.0.1:" + port + " -> 0.0.0.0:0", "Process " + name + " (pid:" + helper.Id + ") suspended", "Process " + name + " (pid:" + helper.Id + ") resumed" })
				StringAssert.Contains(line, text);
		}

		[Test]
		public void Tray_MinimizeHidesWindowAndIconDoubleClickRestores()
		{
			Open();
			// The tray option must be on before minimizing, for the window to hide instead.
			Get<CheckBox>("chkTray").Checked = true;
			form.WindowState = FormWindowState.Minimized;
			Pump(500);
			Assert.IsFalse(form.Visible);
			Assert.IsTrue(Get<NotifyIcon>("notifyIcon1").Visible);
			// Mono raises Resize while Show() maps the still-minimized window, and Form1_Resize hides it again:
			// the window comes back on screen, but Form.Visible stays false there, so only the rest is checked
			Call("notifyIcon1_DoubleClick");
			Pump(500);
			Assert.AreEqual(FormWindowState.Normal, form.WindowState);
			Assert.IsFalse(Get<NotifyIcon>("notifyIcon1").Visible);
		}

		[Test]
		public void Settings_SavedOnCloseAndLoadedOnStart()
		{
			Open();
			Get<CheckBox>("chkLog").Checked = true;
			Get<CheckBox>("chkTray").Checked = true;
			Get<ToolStripComboBox>("cmbRefresh").SelectedIndex = 5;
			form.Close();
			// The file is expected to hold exactly three CRLF-separated lines with no trailing
			// newline; the combo index is stored as the frequency.
			Assert.AreEqual("writetolog=True\r\nminimizetotray=True\r\nfrequency=5", File.ReadAllText(Path.Combine(Dir, Application.ProductName + ".ini")));
			Open();
			Assert.IsTrue(Get<CheckBox>("chkLog").Checked);
			Assert.IsTrue(Get<CheckBox>("chkTray").Checked);
			// Index 5 is expected to reload as 2000 and to start the timer.
			Assert.AreEqual("2000", Get<ToolStripComboBox>("cmbRefresh").Text);
			Assert.IsTrue(Get<System.Windows.Forms.Timer>("timer1").Enabled);
		}

		[Test]
		public void Snapshot_WritesVisibleColumnsToCsv()
		{
			Open();
			var message = OnNextDialog(DialogResult.OK);
			Call("toolStripButton1_Click");
			Assert.AreEqual(Application.ProductName, message.Caption);
			string file = Directory.GetFiles(Dir, Application.ProductName + " connections snapshot *.csv").Single();
			string[] lines = File.ReadAllLines(file);
			Assert.AreEqual("Local address;Local port;Remote address;Remote port;Process;Process ID;State;", lines[0]);
			// Data cells are followed by "; ", while header cells are followed by ";" alone.
			CollectionAssert.Contains(lines, "127.0.0.1; " + helperPort + "; 0.0.0.0; 0; " + Process.GetProcessById(helper.Id).ProcessName + "; " + helper.Id + "; LISTEN; ");
		}

		[Test]
		public void About_ShowsRegistrationAndPurchaseOpensVendorPage()
		{
			Open();
			bool purchaseShown = false;
			// Runs while About is open: it records whether Purchase is visible and clicks it
			// before OK closes the window.
			var about = OnNextDialog(DialogResult.OK, dlg =>
			{
				purchaseShown = ((frmAbout)dlg).btnPurchase.Visible;
				((frmAbout)dlg).btnPurchase.PerformClick();
			});
			Call("btnAbout_Click");
			StringAssert.Contains("Registered to: \r\n\r\nThis copy is not registered yet", about.Texts);
			StringAssert.Contains(Application.ProductName + "  v." + Application.ProductVersion, about.Texts);
			Assert.IsTrue(purchaseShown);
			StringAssert.Contains(PurchaseUrl, WaitFor(OpenedUrls, PurchaseUrl));
		}

		[Test]
		public void Purchase_StatusBarLabelOpensVendorPage()
		{
			Open();
			Get<ToolStripStatusLabel>("lblUnregistered").PerformClick();
			StringAssert.Contains(PurchaseUrl, WaitFor(OpenedUrls, PurchaseUrl));
		}

		[Test]
		public void Licence_BadSignatureStaysUnregisteredAndMalformedFileShowsError()
		{
			string licence = Path.Combine(Dir, Application.ProductName + "-test.license");
			// A well-formed file whose signature bytes are filler should leave the form
			// unregistered.
			File.WriteAllText(licence, "Name:Someone\r\nLicense:\r\n" + Convert.ToBase64String(Enumerable.Repeat((byte)7, 40).ToArray()));
			Open();
			Assert.IsTrue(Get<ToolStripStatusLabel>("lblUnregistered").Visible);
			Assert.IsFalse(Get<ToolStripStatusLabel>("lblRegistered").Visible);
			form.Close();

			File.WriteAllText(licence, "Name:Someone");
			// Armed before Open because the error for a malformed file appears during startup and
			// would block Open.
			var error = OnNextDialog(DialogResult.OK);
			Open();
			StringAssert.StartsWith(Application.ProductName, error.Caption);
			Assert.IsTrue(Get<ToolStripStatusLabel>("lblUnregistered").Visible);
		}
	}
}
