using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BridaRel
{
	/// <summary>
	/// Summary description for IOTNavigationToolBar.
	/// </summary>
	public class IOTNavigationToolBar : OakLeaf.MM.Main.Windows.Forms.mmNavigationToolBar
	{
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Base constructor runs first, so the inherited ToolBarImageList exists before
		/// InitializeComponent loads its image stream.
		/// </summary>
		public IOTNavigationToolBar() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not during finalization.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IOTNavigationToolBar));
			this.ToolBarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToolBarImageList.ImageStream")));

			this.Size = new System.Drawing.Size(1000, 28);
		}
		#endregion

		/// <summary>
		/// Only forwards to the base paint.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
 			base.OnPaint(pe);
		}
	}
}
