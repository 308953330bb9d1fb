using System;

namespace BridaRel
{
	/// <summary>
	/// Carries a text before and after a change.
	/// </summary>
	public class TextChangedEventArgs : EventArgs
	{
		private string oldText;
		private string newText;

		public TextChangedEventArgs(string oldText, string newText)
		{
			this.oldText = oldText;
			this.newText = newText;
		}

		public string OldText
		{
			get { return oldText; }
		}

		public string NewText
		{
			get { return newText; }
		}
	}
}
