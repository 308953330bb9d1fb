// Stand-in for the outside business framework's mover control (OakLeaf.MM.Main.Windows.Forms): two
// lists and four buttons that carry the selected or all items from one list to the other.
using System.Drawing;
using System.Windows.Forms;

namespace OakLeaf.MM.Main.Windows.Forms
{
	public class mmMoverControl : UserControl
	{
		public ListBox lstAvailable = new ListBox { Location = new Point(0, 24) };
		public ListBox lstSelected = new ListBox();
		public Label lblAvailable = new Label { Text = "Available", Location = new Point(0, 2) };
		public Label lblSelected = new Label { Text = "Selected" };
		public Button btnMove = new Button();
		public Button btnMoveAll = new Button();
		public Button btnRemove = new Button();
		public Button btnRemoveAll = new Button();

		public mmMoverControl()
		{
			Controls.AddRange(new Control[] { lblAvailable, lstAvailable, lblSelected, lstSelected, btnMove, btnMoveAll, btnRemove, btnRemoveAll });
			btnMove.Click += delegate { MoveItems(lstAvailable, lstSelected, false); };
			btnMoveAll.Click += delegate { MoveItems(lstAvailable, lstSelected, true); };
			btnRemove.Click += delegate { MoveItems(lstSelected, lstAvailable, false); };
			btnRemoveAll.Click += delegate { MoveItems(lstSelected, lstAvailable, true); };
		}

		private static void MoveItems(ListBox from, ListBox to, bool all)
		{
			object[] items = new object[all ? from.Items.Count : from.SelectedItems.Count];
			if (all)
			{
				from.Items.CopyTo(items, 0);
			}
			else
			{
				from.SelectedItems.CopyTo(items, 0);
			}
			foreach (object item in items)
			{
				from.Items.Remove(item);
				to.Items.Add(item);
			}
		}
	}
}
