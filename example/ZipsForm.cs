/*
 * Builds a form that loads every AllZips row once, shows the returned data set in a grid, and
 * binds three captioned text boxes to the Zip, City and StateCode columns of the same business
 * object's current data set. The object is then registered with the form and made the command
 * bar's primary business object, so the bar's commands act on the rows the grid and boxes show.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BridaRel;
using OakLeaf.MM.Main.Windows.Forms;

namespace Example
{
	/// <summary>
	/// A business form that shows AllZips in a grid and in text boxes, driven by a command bar.
	/// </summary>
	class ZipsForm : mmBusinessForm
	{
		private readonly IContainer components = new Container();
		private readonly AllZips zips = new AllZips();
		private readonly IOTCommandToolBar toolBar;

		public ZipsForm()
		{
			Text = "AllZips";
			ClientSize = new Size(520, 360);
			toolBar = new IOTCommandToolBar(components) { Dock = DockStyle.Top };
			DataSet data = zips.GetAllZips();

			IOTDataGrid grid = new IOTDataGrid { Bounds = new Rectangle(10, 50, 500, 200), DataSource = data, DataMember = "AllZips" };
			Controls.Add(grid);
			AddField("Zip", "Zip", 260).InputMask = "99999";
			AddField("City", "City", 290);
			AddField("State", "StateCode", 320).InputMask = "!!";
			Controls.Add(toolBar);

			RegisterBusinessObject(zips);
			toolBar.PrimaryBusinessObject = zips;
		}

		/// <summary>
		/// Adds a label and a text box at the given top, with the label 3 pixels lower so its text
		/// lines up with the box's. The box binds to GetCurrentDataSet, so this runs only after
		/// GetAllZips has loaded the rows in the constructor.
		/// </summary>
		private IOTTextBox AddField(string caption, string column, int top)
		{
			IOTTextBox box = new IOTTextBox { Bounds = new Rectangle(80, top, 200, 20) };
			box.DataBindings.Add("Text", zips.GetCurrentDataSet(), "AllZips." + column);
			Controls.Add(new IOTLabel { Text = caption, Bounds = new Rectangle(10, top + 3, 60, 20) });
			Controls.Add(box);
			return box;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
