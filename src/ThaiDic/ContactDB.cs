/*
 * Runs SQL Server queries through SqlDataAdapter with a connection string read from the cnstr app
 * setting, returning DataTables or DataSets. The connection string stays empty until
 * setConnectConfig is called, so that call must come before any query on the same instance. The
 * key checks build their own configured instance for a parameterized lookup, and nextID derives an
 * ID from rows already loaded.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Configuration;

namespace ThaiDic
{
    public class ContactDB
    {
	public ContactDB()
	{
	}
        string connectionStringConfig = "";

        public DataTable ContactDBConfig(string command, string tableUNV)
        {
            return ContactDBConfig(command, tableUNV, null);
        }

        /// <summary>
        /// Fills a fresh DataSet and returns its first table; the adapter opens and closes the
        /// connection itself.
        /// </summary>
        private DataTable ContactDBConfig(string command, string tableUNV, SqlParameter[] parameters)
        {
            SqlDataAdapter da2 = new SqlDataAdapter(command, connectionStringConfig);
            if (parameters != null) da2.SelectCommand.Parameters.AddRange(parameters);
            DataSet ds2 = new DataSet();
            da2.Fill(ds2, tableUNV);
            DataTable tmpTable = ds2.Tables[0];
            return tmpTable;
        }
        public DataSet ContactDBConfigBinding(string command, string tableUNV)
        {
            SqlDataAdapter da2 = new SqlDataAdapter(command, connectionStringConfig);
            DataSet ds2 = new DataSet();
            da2.Fill(ds2, tableUNV);
            return ds2;
        }

        /// <summary>
        /// Both result sets go into one DataSet so a relation can link them; the final false means
        /// no constraints are created, so child rows without a matching parent raise no error. The
        /// returned child table reaches its parent rows through that relation.
        /// </summary>
        public DataTable ContactDBConfigRelation(string command1, string command2, string tableUNV1, string tableUNV2, string joinField)
        {
            SqlDataAdapter da2 = new SqlDataAdapter(command1, connectionStringConfig);
            DataSet ds2 = new DataSet();
            da2.Fill(ds2, tableUNV1);
            da2 = new SqlDataAdapter(command2, connectionStringConfig);
            da2.Fill(ds2, tableUNV2);
            DataRelation dRelation = new System.Data.DataRelation("gets_thai_field", ds2.Tables[tableUNV1].Columns[joinField], ds2.Tables[tableUNV2].Columns[joinField], false);
            ds2.Relations.Add(dRelation);
            DataTable tmpTable = ds2.Tables[tableUNV2];
            return tmpTable;
        }
        public void setConnectConfig()
        {
            connectionStringConfig = ConfigurationManager.AppSettings["cnstr"];
        }
        public string getConnectConfig()
        {
            return connectionStringConfig;
        }

        /// <summary>
        /// Takes the ID of the last row before the first empty one. No rows or an empty first value
        /// give 1; IDs 1, 2, 5 give 6, while 3, empty, 7 give 1 because an empty value sets test to
        /// empty.
        /// </summary>
        public int nextID(DataTable tmp, string table)
        {

            int tmpID = 0;
            int result = 0;
            string test = "test";
            foreach (DataRow dr in tmp.Rows)
            {
                String idText = dr[table].ToString();

                if (idText.Equals(""))
                {
                    test = "";
                    break;
                }

                tmpID = int.Parse(idText);
                test = idText;


            }

            if (test.Equals("") || test.Equals("test"))
                result = 1;
            else
                result = tmpID + 1;

            return result;
        }


        /// <summary>
        /// Returns true when no row has the given key and false when at least one matches. Table
        /// and field names go into the SQL text; only the key value is a parameter, with null sent
        /// as an empty string.
        /// </summary>
        public bool checkComplicatePrimarykey(string keyPri, string tableName, string primaryField)
        {
            int n = 0;

            ContactDB cdb = new ContactDB();
            cdb.setConnectConfig();

            string strSelectCmd2 = "Select * from " + tableName + " where " + primaryField + " = @keyPri";

            DataTable dt = cdb.ContactDBConfig(strSelectCmd2, tableName, new SqlParameter[] { new SqlParameter("@keyPri", keyPri ?? "") });

            foreach (DataRow dr in dt.Rows)
            {
                n = 1;
                break;
            }

            if (n == 1)
                return false;
            else
                return true;
        }

        public bool checkComplicate2Primarykey(string keyPri1, string primaryField1, string keyPri2, string primaryField2, string tableName)
        {

            int n = 0;

            ContactDB cdb = new ContactDB();
            cdb.setConnectConfig();

            string strSelectCmd2 = "Select * from " + tableName + " where " + primaryField1 + " = @keyPri1 AND " + primaryField2 + " = @keyPri2";

            // Null keys are sent as DBNull, and since an SQL equals comparison with NULL matches
            // no row, such a call returns true.
            DataTable dt = cdb.ContactDBConfig(strSelectCmd2, tableName, new SqlParameter[] { new SqlParameter("@keyPri1", (object)keyPri1 ?? DBNull.Value), new SqlParameter("@keyPri2", (object)keyPri2 ?? DBNull.Value) });

            foreach (DataRow dr in dt.Rows)
            {
                n = 1;
                break;
            }

            if (n == 1)
                return false;
            else
                return true;

        }

    }
}
