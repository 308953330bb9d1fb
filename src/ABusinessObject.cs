using OakLeaf.MM.Main.Business;
using OakLeaf.MM.Main.Data;

namespace BridaRel
{
	/// <summary>
    /// Summary description for ABusinessObject.
	/// </summary>
  	public class ABusinessObject : OakLeaf.MM.Main.Business.mmBusinessObject
	{
		/// <summary>
		/// Adds nothing over mmBusinessObject; subclasses set TableName and PrimaryKey.
		/// </summary>
		public ABusinessObject()
		{
		}

	}
}
