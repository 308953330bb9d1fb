/*
 * Subclasses mmNavigationToolStrip and assigns it its own ImageList, which is loaded from
 * resources in InitializeComponent.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BridaRel
{
	/// <summary>
	/// Summary description for IOTNavigationToolStrip.
	/// </summary>
	public class IOTNavigationToolStrip : OakLeaf.MM.Main.Windows.Forms.mmNavigationToolStrip
    {
        /// <summary>
        /// Created in InitializeComponent and assigned to the strip's ImageList property.
        /// </summary>
        protected System.Windows.Forms.ImageList ToolStripImageList;
        /// <summary>
        /// Owns ToolStripImageList, so disposing this container also disposes the image list.
        /// </summary>
        private System.ComponentModel.IContainer components;

		public IOTNavigationToolStrip() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IOTNavigationToolStrip));
            this.ToolStripImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // ToolStripImageList
            // 
            this.ToolStripImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToolStripImageList.ImageStream")));
            this.ToolStripImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.ToolStripImageList.Images.SetKeyName(0, "");
            this.ToolStripImageList.Images.SetKeyName(1, "");
            this.ToolStripImageList.Images.SetKeyName(2, "");
            this.ToolStripImageList.Images.SetKeyName(3, "");
            this.ToolStripImageList.Images.SetKeyName(4, "");
            this.ToolStripImageList.Images.SetKeyName(5, "");
            this.ToolStripImageList.Images.SetKeyName(6, "");
            this.ToolStripImageList.Images.SetKeyName(7, "");
            this.ToolStripImageList.Images.SetKeyName(8, "");
            this.ToolStripImageList.Images.SetKeyName(9, "");
            this.ToolStripImageList.Images.SetKeyName(10, "");
            this.ToolStripImageList.Images.SetKeyName(11, "");
            this.ToolStripImageList.Images.SetKeyName(12, "");
            this.ImageList = this.ToolStripImageList;
            this.ResumeLayout(false);

		}

		#endregion

		protected override void OnPaint(PaintEventArgs pe)
		{
 			base.OnPaint(pe);
		}
	}
}
