// Stand-in for the outside business framework's navigation ToolBar (OakLeaf.MM.Main.Windows.Forms).
using System.ComponentModel;
using System.Windows.Forms;

namespace OakLeaf.MM.Main.Windows.Forms
{
	public class mmToolBarButton : ToolBarButton
	{
		public string BindingSource { get; set; }

		public string BindingSourceMember { get; set; }
	}

	public class mmNavigationToolBar : ToolBar
	{
		protected IContainer components = new Container();
		protected ImageList ToolBarImageList;
		public mmToolBarButton btnFirst = new mmToolBarButton { ImageIndex = 0, Text = "First" };
		public mmToolBarButton btnPrior = new mmToolBarButton { ImageIndex = 1, Text = "Prior" };
		public mmToolBarButton btnNext = new mmToolBarButton { ImageIndex = 2, Text = "Next" };
		public mmToolBarButton btnLast = new mmToolBarButton { ImageIndex = 3, Text = "Last" };

		public mmNavigationToolBar()
		{
			ToolBarImageList = new ImageList(components);
			ImageList = ToolBarImageList;
			Buttons.AddRange(new ToolBarButton[] { btnFirst, btnPrior, btnNext, btnLast });
			ButtonClick += ButtonClickHandler;
		}

		/// <summary>Navigates the bar's business form.</summary>
		protected virtual void ButtonClickHandler(object sender, ToolBarButtonClickEventArgs e)
		{
			ImmBusinessForm form = FindForm() as ImmBusinessForm;
			if (form != null)
			{
				form.NavigateData(e.Button == btnFirst ? mmNavigate.First : e.Button == btnPrior ? mmNavigate.Prior
					: e.Button == btnNext ? mmNavigate.Next : e.Button == btnLast ? mmNavigate.Last : mmNavigate.Refresh);
			}
		}
	}
}
