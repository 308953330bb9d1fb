/*
 * Customizes the inherited mmMoverControl. The designer code sets sizes, positions and resource
 * images for the inherited lists, labels and buttons. The constructor then gives the four move and
 * remove buttons the Standard flat style.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BridaRel
{
	/// <summary>
	/// Summary description for Mover.
	/// </summary>
	public class IOTMoverControl : OakLeaf.MM.Main.Windows.Forms.mmMoverControl
	{
		private System.ComponentModel.Container components = null;

		public IOTMoverControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Runs after InitializeComponent, so this style is the one in effect when construction
			// ends.
			btnMove.FlatStyle = FlatStyle.Standard;
			btnMoveAll.FlatStyle = FlatStyle.Standard;
			btnRemove.FlatStyle = FlatStyle.Standard;
			btnRemoveAll.FlatStyle = FlatStyle.Standard;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is released only on an explicit Dispose, not from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IOTMoverControl));
			this.SuspendLayout();
			// 
			// lstAvailable
			// 
			this.lstAvailable.Name = "lstAvailable";
			this.lstAvailable.Size = new System.Drawing.Size(295, 186);
			// 
			// lblAvailable
			// 
			this.lblAvailable.Name = "lblAvailable";
			// 
			// lstSelected
			// 
			this.lstSelected.Location = new System.Drawing.Point(360, 24);
			this.lstSelected.Name = "lstSelected";
			this.lstSelected.Size = new System.Drawing.Size(301, 186);
			// 
			// lblSelected
			// 
			this.lblSelected.Location = new System.Drawing.Point(358, 2);
			this.lblSelected.Name = "lblSelected";
			// 
			// btnMove
			// 
			this.btnMove.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			this.btnMove.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this.btnMove.Image = ((System.Drawing.Image)(resources.GetObject("btnMove.Image")));
			this.btnMove.Location = new System.Drawing.Point(302, 59);
			this.btnMove.Name = "btnMove";
			this.btnMove.Size = new System.Drawing.Size(49, 23);
			this.btnMove.Text = "";
			// 
			// btnMoveAll
			// 
			this.btnMoveAll.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			this.btnMoveAll.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this.btnMoveAll.Image = ((System.Drawing.Image)(resources.GetObject("btnMoveAll.Image")));
			this.btnMoveAll.Location = new System.Drawing.Point(300, 91);
			this.btnMoveAll.Name = "btnMoveAll";
			this.btnMoveAll.Size = new System.Drawing.Size(51, 23);
			this.btnMoveAll.Text = "";
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this.btnRemove.Image = ((System.Drawing.Image)(resources.GetObject("btnRemove.Image")));
			this.btnRemove.Location = new System.Drawing.Point(300, 123);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(52, 23);
			this.btnRemove.Text = "";
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			this.btnRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
			this.btnRemoveAll.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveAll.Image")));
			this.btnRemoveAll.Location = new System.Drawing.Point(300, 155);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(53, 23);
			this.btnRemoveAll.Text = "";
			// 
			// IOTMoverControl
			// 
			this.Name = "IOTMoverControl";
			this.Size = new System.Drawing.Size(674, 223);
			this.ResumeLayout(false);
		}
		#endregion

		protected override void OnPaint(PaintEventArgs pe)
		{
 			base.OnPaint(pe);
		}
	}
}
