using System.Collections;
using System.Windows.Forms;

namespace MyNetworkConnections
{
	//sorts list rows by one column: as numbers where both values are numbers (ports, process IDs), else as text
	public class ListViewItemComparer : IComparer
	{
		private int col;
		private bool asc;

		public ListViewItemComparer(int column, bool asc)
		{
			col = column;
			this.asc = asc;
		}

		public int Compare(object x, object y)
		{
			string a = ((ListViewItem)x).SubItems[col].Text;
			string b = ((ListViewItem)y).SubItems[col].Text;
			long na, nb;
			int result = long.TryParse(a, out na) && long.TryParse(b, out nb) ? na.CompareTo(nb) : string.Compare(a, b);
			return asc ? result : -result;
		}
	}
}
