using System.Reflection;

[assembly: AssemblyTitle("MyNetworkConnections")]
[assembly: AssemblyProduct("MyNetworkConnections")]
[assembly: AssemblyVersion("1.0.0.0")]
