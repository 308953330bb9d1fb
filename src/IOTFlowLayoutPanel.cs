using System.Windows.Forms;

namespace BridaRel
{
	/// <summary>
	/// The library's FlowLayoutPanel; the command bars leave it alone when they switch edit mode.
	/// </summary>
	public class IOTFlowLayoutPanel : FlowLayoutPanel
	{
	}
}
