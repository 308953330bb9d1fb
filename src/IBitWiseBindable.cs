namespace BridaRel
{
	/// <summary>
	/// A list whose ticks can be bound to one integer, a bit per item.
	/// </summary>
	public interface IBitWiseBindable
	{
		bool BindBitWise { get; set; }
	}
}
