using System;
using System.Diagnostics;

namespace MyNetworkConnections
{
	//opens a web page in the default browser
	public static class Browser
	{
		public static Process Open(string url)
		{
			//Mono's shell execute on Linux no longer hands a URL to xdg-open (mono/mono#19836), so it is called directly there
			if (Environment.OSVersion.Platform == PlatformID.Unix)
				return Process.Start("xdg-open", "\"" + url + "\"");
			return Process.Start(url);
		}
	}
}
