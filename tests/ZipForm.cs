using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using BridaRel;
using OakLeaf.MM.Main.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A business form as a program builds one: AllZips loaded and bound to two text boxes, with a
/// bar made by its constructor.
/// </summary>
class ZipForm<TBar> : mmBusinessForm where TBar : Control
{
	public readonly IContainer Components = new Container();
	public readonly AllZips Zips = new AllZips();
	public readonly IOTTextBox ZipBox = new IOTTextBox();
	public readonly IOTTextBox CityBox = new IOTTextBox { Top = 30 };
	public readonly TBar Bar;

	public ZipForm(Func<IContainer, TBar> makeBar)
	{
		Bar = makeBar(Components);
		Zips.GetAllZips();
		ZipBox.DataBindings.Add("Text", Zips.GetCurrentDataSet(), "AllZips.Zip");
		CityBox.DataBindings.Add("Text", Zips.GetCurrentDataSet(), "AllZips.City");
		Controls.AddRange(new Control[] { ZipBox, CityBox, Bar });
		RegisterBusinessObject(Zips);
		Show();
		Application.DoEvents();
	}

	public BindingManagerBase Records
	{
		get { return BindingContext[Zips.GetCurrentDataSet(), "AllZips"]; }
	}

	protected override void Dispose(bool disposing)
	{
		Components.Dispose();
		base.Dispose(disposing);
	}
}

static class Click
{
	/// <summary>Raises the bar's ButtonClick as a mouse click on the button does.</summary>
	public static void On(ToolBar bar, ToolBarButton button)
	{
		typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(button) });
		Application.DoEvents();
	}

	/// <summary>Raises the strip's ItemClicked as a mouse click on the item does.</summary>
	public static void On(ToolStrip strip, ToolStripItem item)
	{
		typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(strip, new object[] { new ToolStripItemClickedEventArgs(item) });
		Application.DoEvents();
	}
}

static class Window
{
	/// <summary>Hands a message to the control's window procedure, as the message loop does.</summary>
	public static void Send(Control control, int message, int wParam, int lParam = 0)
	{
		typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(control, new object[] { Message.Create(control.Handle, message, (IntPtr)wParam, (IntPtr)lParam) });
		Application.DoEvents();
	}

	/// <summary>Types the text as WM_CHAR messages.</summary>
	public static void Type(Control control, string text)
	{
		foreach (char c in text)
		{
			Send(control, 0x102, c);
		}
	}
}
