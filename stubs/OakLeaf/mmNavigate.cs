// Stand-in for the outside business framework's navigation values (OakLeaf.MM.Main.Windows.Forms).
namespace OakLeaf.MM.Main.Windows.Forms
{
	public enum mmNavigate
	{
		NoPosition,
		First,
		Prior,
		Previous = Prior,
		Next,
		Last,
		Refresh,
		Any,
		Current
	}
}
