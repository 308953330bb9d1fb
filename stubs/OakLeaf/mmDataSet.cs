// Stand-in for the outside business framework's OakLeaf.MM.Main.Data.mmDataSet.
using System.Data;

namespace OakLeaf.MM.Main.Data
{
	public class mmDataSet : DataSet
	{
		/// <summary>The default view of the named table.</summary>
		public DataView GetDataView(string tableName)
		{
			return Tables[tableName].DefaultView;
		}
	}
}
