// Stand-in for the outside business framework's navigation ToolStrip (OakLeaf.MM.Main.Windows.Forms).
using System.Windows.Forms;

namespace OakLeaf.MM.Main.Windows.Forms
{
	public class mmToolStripButton : ToolStripButton
	{
		public string BindingSource { get; set; }

		public string BindingSourceMember { get; set; }
	}

	public class mmNavigationToolStrip : ToolStrip
	{
		public mmToolStripButton btnFirst = new mmToolStripButton { ImageIndex = 0, Text = "First" };
		public mmToolStripButton btnPrior = new mmToolStripButton { ImageIndex = 1, Text = "Prior" };
		public mmToolStripButton btnNext = new mmToolStripButton { ImageIndex = 2, Text = "Next" };
		public mmToolStripButton btnLast = new mmToolStripButton { ImageIndex = 3, Text = "Last" };

		public mmNavigationToolStrip()
		{
			Items.AddRange(new ToolStripItem[] { btnFirst, btnPrior, btnNext, btnLast });
			ItemClicked += ToolStripItemClickedEventHandler;
		}

		/// <summary>Navigates the strip's business form.</summary>
		protected virtual void ToolStripItemClickedEventHandler(object sender, ToolStripItemClickedEventArgs e)
		{
			ImmBusinessForm form = FindForm() as ImmBusinessForm;
			if (form != null)
			{
				form.NavigateData(e.ClickedItem == btnFirst ? mmNavigate.First : e.ClickedItem == btnPrior ? mmNavigate.Prior
					: e.ClickedItem == btnNext ? mmNavigate.Next : e.ClickedItem == btnLast ? mmNavigate.Last : mmNavigate.Refresh);
			}
		}
	}
}
