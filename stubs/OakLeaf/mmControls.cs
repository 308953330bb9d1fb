// Stand-ins for the outside business framework's text box, checked list and date picker
// (OakLeaf.MM.Main.Windows.Forms).
using System.ComponentModel;
using System.Windows.Forms;

namespace OakLeaf.MM.Main.Windows.Forms
{
	public class mmTextBox : TextBox
	{
		public mmTextBox()
		{
			DataBindings.CollectionChanged += DataBindingsChanged;
		}

		/// <summary>Hooks the Format and Parse handlers to every binding added to the box.</summary>
		private void DataBindingsChanged(object sender, CollectionChangeEventArgs e)
		{
			Binding binding = e.Element as Binding;
			if (e.Action == CollectionChangeAction.Add && binding != null)
			{
				binding.Format += FormatEventHandler;
				binding.Parse += ParseEventHandler;
			}
		}

		protected virtual void FormatEventHandler(object sender, ConvertEventArgs e)
		{
		}

		protected virtual void ParseEventHandler(object sender, ConvertEventArgs e)
		{
		}
	}

	public class mmCheckedListBox : CheckedListBox
	{
		/// <summary>The binding of SelectedValue, or null.</summary>
		public Binding ValueBinding
		{
			get { return DataBindings["SelectedValue"]; }
		}
	}

	public class mmDateTimePicker : DateTimePicker
	{
	}
}
