/*
 * Wraps the report viewer with its close, group tree and refresh buttons hidden, and keeps the tab
 * control that holds its pages so that mouse wheel input can be routed to the page currently
 * shown.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;

namespace BridaRel
{
    public class IOTCrystalReportViewer : CrystalReportViewer
    {
	private System.ComponentModel.Container components;
        private TabControl tabControl;

        public IOTCrystalReportViewer()
        {
            InitializeComponent();
            tabControl = (TabControl)Controls[0].Controls[0];
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            //
            // IOTCrystalReportViewer
            //
            this.Name = "IOTCrystalReportViewer";
            this.ShowCloseButton = false;
            this.ShowGroupTreeButton = false;
            this.ShowRefreshButton = false;
            this.Size = new System.Drawing.Size(248, 150);

        }

        public override void CloseView(object viewURI)
        {
            base.CloseView(viewURI);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Focus moves to the selected tab's page first, so the wheel event the base then
            // handles goes to that page; with no tab selected nothing is focused.
            if (tabControl.SelectedTab != null)
            {
                ((PageControl)tabControl.SelectedTab.Controls[0]).Focus();
            }

            base.OnMouseWheel(e);
        }
    }
}
