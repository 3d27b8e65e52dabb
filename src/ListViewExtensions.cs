using System.Reflection;
using System.Windows.Forms;

namespace MyNetworkConnections
{
	public static class ListViewExtensions
	{
		//turn on the control's protected DoubleBuffered property to stop flicker on refresh
		public static void DoubleBuffered(this Control control, bool enable)
		{
			typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, enable, null);
		}
	}
}
