namespace BridaRel
{
	/// <summary>
	/// A control whose Enter key can move the focus on like Tab.
	/// </summary>
	public interface IEnterKeyTabInterface
	{
		bool ShouldEnterKeyActAsTab { get; set; }

		void ProcessEnterKey();
	}
}
