/*
 * Reads the AllZips table through the inherited data access. One method returns every row; the
 * other looks up the city and state code rows for a zip and copies them into a two-column string
 * array. The constructor's TableName is the name under which the returned DataSet's table is
 * looked up.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OakLeaf.MM.Main.Business;
using OakLeaf.MM.Main.Data;
using IOT.IOTStrLib;

namespace BridaRel
{
	/// <summary>
	/// Summary description for AllZips
	///// </summary>
	public class AllZips : ABusinessObject
	{

		public AllZips()
		{
			TableName = "AllZips";
			PrimaryKey = "zipPK";
    }

    public DataSet GetAllZips()
    {
      return GetDataSet("SELECT * FROM AllZips");
    }

    public string[,] GetCitiesByZip(String strZip)
    {
      string[,] strLocations;
      int i =0; int j =0;

      // Get the dataset for the combo box
      IDbDataParameter pmtZip = CreateParameter("@Zip", strZip);
      DataSet dstZip = GetDataSet
                                            (
                                              @"SELECT AllZips.City,
                                                              AllZips.StateCode 
                                                              FROM AllZips 
                                                              WHERE AllZips.Zip = @Zip"
                                           , pmtZip
                                            );
      // There is one array row per match, with the city in column 0 and the state code in column
      // 1; a zip with no match yields a 0-by-2 array.
      strLocations = new string[dstZip.Tables[this.TableName].Rows.Count, 2];
      foreach (DataRow rowZip in dstZip.Tables[this.CurrentTableName].Rows)
      {
        strLocations[i,j] = rowZip["City"].ToString();
        strLocations[i,j+1] = rowZip["StateCode"].ToString();
        i++;
      }

      return strLocations;
    }

	}
}
