using System;
using System.Diagnostics;

namespace MyNetworkConnections
{
	//opens a web page in the default browser
	public static class Browser
	{
		public static void Open(string url)
		{
			//Mono's shell execute on Linux no longer hands a URL to xdg-open (mono/mono#19836), so it is called directly there
			if (Environment.OSVersion.Platform == PlatformID.Unix)
				Process.Start("xdg-open", "\"" + url + "\"");
			else
				Process.Start(url);
		}
	}
}
