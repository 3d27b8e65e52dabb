using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Xml.Linq;

// Form1 names its .ini, .log, .license and snapshot files after the entry program's product
[assembly: AssemblyProduct("MyNetworkConnections")]

namespace MyNetworkConnections.Tests
{
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length > 0 && args[0] == "helper")
				return Helper();
			// run in this process, so that Application.StartupPath is the tests' folder
			string results = Assembly.GetExecutingAssembly().Location + ".xml";
			int rc = NUnit.ConsoleRunner.Runner.Main(new[] { Assembly.GetExecutingAssembly().Location, "-domain:None", "-noshadow", "-xml:" + results }.Concat(args).ToArray());
			var run = XDocument.Load(results).Root;
			Func<string, int> count = name => (int)run.Attribute(name);
			Console.WriteLine("{0} passed, {1} failed", count("total") - count("failures") - count("errors"), count("failures") + count("errors"));
			return rc;
		}

		// the helper process of the tests: a listener on 127.0.0.1 and one connection to it, held until stdin closes
		static int Helper()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var client = new TcpClient();
			client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
			var server = listener.AcceptTcpClient();
			Console.WriteLine("{0} {1}", ((IPEndPoint)listener.LocalEndpoint).Port, ((IPEndPoint)client.Client.LocalEndPoint).Port);
			Console.ReadLine();
			server.Close();
			client.Close();
			return 0;
		}
	}
}
