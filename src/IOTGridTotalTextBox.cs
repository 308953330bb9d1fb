/*
 * Keeps a text box lined up under one column of either a DataGrid (through its
 * DataGridColumnStyle) or a DataGridView. Setting Column removes the event handlers from the
 * previous column's grid and attaches them to the new one. It then records the column's index and
 * positions the box at once. Scroll and width-change events on the grid all lead to
 * PositionBelowColumn. That method maps the grid and cell bounds into the parent's coordinates and
 * clamps them to LeftMostPosition, RightMostPosition and the grid's edges. It hides the box when
 * it cannot fit inside those limits.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace BridaRel
{
	/// <summary>
	/// Summary description for IOTGridTotalTextbox.
	/// </summary>
	public class IOTGridTotalTextbox : IOTTextBox
	{
		#region Fields
		/// <summary>
		/// Holds null, a DataGridColumnStyle or a DataGridViewColumn; the Column setter rejects any
		/// other type.
		/// </summary>
		private object _column;
		/// <summary>
		/// The three delegates are created once in the constructor, so the same instances that were
		/// added with += can later be removed with -=.
		/// </summary>
		private EventHandler columnDimensionsChangedHandler;
		private DataGridViewColumnEventHandler columnDataGridViewDimensionsChangedHandler;
		private ScrollEventHandler dataGridViewScrollHandler;
		/// <summary>
		/// Index of the column inside its grid, or -1 when no column is set; the DataGrid path
		/// passes it to GetCellBounds.
		/// </summary>
		private int columnNumber = -1;
		/// <summary>
		/// With the defaults int.MinValue and int.MaxValue, Math.Max and Math.Min always pick the
		/// grid's own edges, so there is no extra limit.
		/// </summary>
		private int _leftMostPosition = int.MinValue;
		private int _rightMostPosition = int.MaxValue;
		#endregion

		#region Properties

		#region Layout
		[
		Browsable(true),
		Category("Layout"),
		DefaultValue(int.MinValue),
		Description("The leftmost position the textbox should occupy. It will not exceed the left position of the grid its column belongs to regardless of this setting.")
		]
		public int LeftMostPosition
		{
			get
			{
				return _leftMostPosition;
			}

			set
			{
				_leftMostPosition = value;
			}
		}

		[
		Browsable(true),
		Category("Layout"),
		DefaultValue(int.MaxValue),
		Description("The leftmost position the textbox should occupy. It will not exceed the right position of the grid its column belongs to regardless of this setting.")
		]
		public int RightMostPosition
		{
			get
			{
				return _rightMostPosition;
			}

			set
			{
				_rightMostPosition = value;
			}
		}

		[
		Browsable(false),
		Category("Layout"),
		DefaultValue(null),
		Description("The column that the textbox should remain positioned below.")
		]
		public object Column
		{
			get
			{
				return _column;
			}

			set
			{
				// Null is accepted and only detaches the handlers from the current column.
				if (value == null || value is DataGridColumnStyle || value is DataGridViewColumn)
				{
					if (_column != null)
					{
						if (_column is DataGridColumnStyle)
						{
							((DataGridColumnStyle) _column).DataGridTableStyle.DataGrid.Scroll-= columnDimensionsChangedHandler;
							// The handlers were added to this column and to every column to its
							// left, because a width change in any of them moves this column. The
							// loop removes them over the same index range, from the column's index
							// down to 0.
							for (int n = ((DataGridColumnStyle) _column).DataGridTableStyle.GridColumnStyles.IndexOf((DataGridColumnStyle) _column); n >= 0; n--)
							{ 
                                ((DataGridColumnStyle)_column).DataGridTableStyle.GridColumnStyles[n].WidthChanged -= columnDimensionsChangedHandler;
							}

							
						}
						else if (_column is DataGridViewColumn)
						{
							((DataGridViewColumn) _column).DataGridView.Scroll-= dataGridViewScrollHandler;
							((DataGridViewColumn) _column).DataGridView.ColumnWidthChanged-= columnDataGridViewDimensionsChangedHandler;
						}
					}

					// The old column is detached before this assignment, so handlers are never
					// left on two grids at once.
					_column = value;

					if (value != null)
					{
						if (value is DataGridColumnStyle)
						{
							columnNumber = ((DataGridColumnStyle) value).DataGridTableStyle.GridColumnStyles.IndexOf((DataGridColumnStyle) value);
							((DataGridColumnStyle) value).DataGridTableStyle.DataGrid.Scroll+= columnDimensionsChangedHandler;
							for (int n = ((DataGridColumnStyle) value).DataGridTableStyle.GridColumnStyles.IndexOf((DataGridColumnStyle) value); n >= 0; n--)
							{ 
								((DataGridColumnStyle)value).DataGridTableStyle.GridColumnStyles[n].WidthChanged += columnDimensionsChangedHandler;
							}
						}
						else if (value is DataGridViewColumn)
						{
							columnNumber = ((DataGridViewColumn) value).Index;
							((DataGridViewColumn) value).DataGridView.Scroll += dataGridViewScrollHandler;
							((DataGridViewColumn) value).DataGridView.ColumnWidthChanged += columnDataGridViewDimensionsChangedHandler;
						}

						// Aligns the box at once rather than waiting for the first scroll or
						// resize.
						PositionBelowColumn();
					}
					else
					{
						columnNumber = -1;
					}
				}
				else
				{
					// Thrown before anything changes, so the previous column stays attached.
					throw new ArgumentException("Column must be of type DataGridColumnStyle OR DataGridViewColumn");
				}
			}
		}
		#endregion

		#endregion

		#region Constructors
		public IOTGridTotalTextbox() : base()
		{
			columnDimensionsChangedHandler = new EventHandler(OnColumnDimensionsChanged);
			columnDataGridViewDimensionsChangedHandler = new DataGridViewColumnEventHandler(OnDataGridViewDimensionsChanged);
			dataGridViewScrollHandler = new ScrollEventHandler(OnDataGridViewScroll);
		}
		#endregion

		#region Methods

		#region Handlers
		private void OnColumnDimensionsChanged(object sender, EventArgs e)
		{
			PositionBelowColumn();
		}

		private void OnDataGridViewDimensionsChanged(object sender, DataGridViewColumnEventArgs e)
		{
			PositionBelowColumn();
		}

		private void OnDataGridViewScroll(object sender, ScrollEventArgs e)
		{
			PositionBelowColumn();
		}
		#endregion

		/// <summary>
		/// * Positions the text box below the column it is synchronized with.*
		/// </summary>
		public void PositionBelowColumn()
		{
			if (Column != null)
			{
				if (Column is DataGridColumnStyle)
				{
					DataGrid dg = ((DataGridColumnStyle) Column).DataGridTableStyle.DataGrid;

					// Row 0 is needed for GetCellBounds, so the box is only positioned when the
					// bound list has rows; with no rows it is hidden.
					if (((CurrencyManager) this.BindingContext[dg.DataSource, dg.DataMember]).Count > 0)
					{
						try
						{
							// The grid and the box may have different parents, so bounds pass
							// through screen coordinates into this box's parent.
							Rectangle dgRectangleToParent = Parent.RectangleToClient(dg.RectangleToScreen(dg.ClientRectangle));
							int leftBoundry = Math.Max(LeftMostPosition, dgRectangleToParent.Left);
							int rightBoundry = Math.Min(RightMostPosition, dgRectangleToParent.Right);

							int newLeft = Left;
							int newWidth = Width;

							Rectangle cellRectangleToParent = Parent.RectangleToClient(dg.RectangleToScreen(dg.GetCellBounds(0, columnNumber)));
							// The cell is stretched to the grid's full height so that the
							// Intersect below only clips it horizontally. For example, a cell at X
							// 80 with width 100 inside a grid whose left edge is 100 becomes Left
							// 100, Width 80.
							Rectangle cellRectangleClippedToParent = new Rectangle(cellRectangleToParent.X, dgRectangleToParent.Y, cellRectangleToParent.Width, dgRectangleToParent.Height);

							cellRectangleClippedToParent.Intersect(dgRectangleToParent);

							newLeft = Math.Max(cellRectangleClippedToParent.Left, leftBoundry);
							// Width is cut so the right edge does not pass rightBoundry; with
							// newLeft 100 and rightBoundry 150 the width becomes at most 50.
							newWidth = Math.Min(cellRectangleClippedToParent.Width, rightBoundry - newLeft);

							// MinimumSize can push the box past rightBoundry; the visibility test
							// below then hides it.
							newWidth = Math.Max(newWidth, MinimumSize.Width);

							//	Assign the values.
							Left = newLeft;
							Width = newWidth;

							// Hidden whenever the final box does not lie wholly within both
							// boundaries, for example when its column is scrolled out of view.
							Visible = (Left >= leftBoundry && Right <= rightBoundry);
						}
						catch (Exception)
						{
							//	These exceptions are fairly harmless and result from the grid not set up.
							//	We can ignore them.
						}
					}
					else
					{
						Visible = false;
						return;
					}
				}
				else if (Column is DataGridViewColumn)
				{
					DataGridView dgv = ((DataGridViewColumn) Column).DataGridView;

					try
					{
						Rectangle dgRectangleToParent = Parent.RectangleToClient(dgv.RectangleToScreen(dgv.ClientRectangle));
						int leftBoundry = Math.Max(LeftMostPosition, dgRectangleToParent.Left);
						int rightBoundry = Math.Min(RightMostPosition, dgRectangleToParent.Right);

						int newLeft = Left;
						int newWidth = Width;

						// With cutOverflow set to true, only the visible part of the column is
						// returned, so no manual Intersect is needed here.
						Rectangle cellRectangleToParent = Parent.RectangleToClient(dgv.RectangleToScreen(dgv.GetColumnDisplayRectangle(((DataGridViewColumn) Column).Index, true)));

						newLeft = Math.Max(cellRectangleToParent.Left, leftBoundry);
						newWidth = Math.Min(cellRectangleToParent.Width, rightBoundry - newLeft);

						newWidth = Math.Max(newWidth, MinimumSize.Width);

						//	Assign the values.
						Left = newLeft;
						Width = newWidth;

						Visible = (Left >= leftBoundry && Right <= rightBoundry);
					}
					catch (Exception)
					{
						//	These exceptions are fairly harmless and result from the grid not set up.
						//	We can ignore them.
					}
				}
			}
		}
		#endregion
	}
}
