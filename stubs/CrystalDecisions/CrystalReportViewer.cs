// Plain stand-in for the outside report viewer (CrystalDecisions.Windows.Forms): it renders no
// report; it only holds the parts the project reaches, a document area (Controls[0]) whose first
// control is a TabControl with one page showing a PageControl.
using System.Windows.Forms;

namespace CrystalDecisions.Windows.Forms
{
	public class CrystalReportViewer : UserControl
	{
		public CrystalReportViewer()
		{
			TabPage page = new TabPage("Main Report");
			page.Controls.Add(new PageControl { Dock = DockStyle.Fill });
			TabControl tabs = new TabControl { Dock = DockStyle.Fill };
			tabs.TabPages.Add(page);
			Panel documentArea = new Panel { Dock = DockStyle.Fill };
			documentArea.Controls.Add(tabs);
			Controls.Add(documentArea);
		}

		public bool ShowCloseButton { get; set; }

		public bool ShowGroupTreeButton { get; set; }

		public bool ShowRefreshButton { get; set; }

		/// <summary>The stand-in opens no views besides its main page, so there is none to close.</summary>
		public virtual void CloseView(object viewURI)
		{
		}
	}

	/// <summary>The focusable control that shows a report page.</summary>
	public class PageControl : Control
	{
		public PageControl()
		{
			SetStyle(ControlStyles.Selectable, true);
		}
	}
}
