using System.Windows.Forms;

namespace BridaRel
{
	/// <summary>
	/// The library's HScrollBar; the command bars leave it alone when they switch edit mode.
	/// </summary>
	public class IOTHScrollBar : HScrollBar
	{
	}
}
