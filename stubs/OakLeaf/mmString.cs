// Stand-in for the outside business framework's OakLeaf.MM.Main.mmString (string helpers).
namespace OakLeaf.MM.Main
{
	public static class mmString
	{
		/// <summary>True for null or empty text.</summary>
		public static bool Empty(string text)
		{
			return string.IsNullOrEmpty(text);
		}
	}
}
