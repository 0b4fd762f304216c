/*
 * Runs SQL queries against a password-protected Access database file through the Jet OLE DB
 * provider and returns the results as DataSets. Every public query goes through the private
 * ReturnDataSet, which opens a connection per call, fills one table named after tableName and
 * closes the connection again. The database and table names set by the two-argument constructor
 * are used by every call.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Diagnostics;

namespace ThaiDic
{
    public class ContactAccess
    {
        string databaseName = "";
        string tableName = "";
        string pass = "DB_PASSWORD_PLACEHOLDER";
       

        public ContactAccess()
        {
            //Default Contructor
        }
        public ContactAccess(string dbName, string tbName)
        {
            tableName = tbName;
            databaseName = dbName;
        }
        public DataSet ReturnDataSet(string strSQL)
        {
            return ReturnDataSet(strSQL, null);
        }

        private DataSet ReturnDataSet(string strSQL, OleDbParameter parameter)
        {

            // The database name is appended straight after Application.StartupPath with no
            // separator inserted, so it must carry its own leading path separator.
            OleDbConnection con = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + databaseName + "; Jet OLEDB:Database Password=" + pass);

            Debug.WriteLine("ClassGlobals.ReturnDataSet:  " + strSQL);


            OleDbCommand cmd = new OleDbCommand(strSQL, con);
            if (parameter != null) cmd.Parameters.Add(parameter);
            OleDbDataAdapter da = new OleDbDataAdapter(cmd);
            con.Open();
            DataSet resultDs = new DataSet();
            // Fill errors are written to the debug output and thrown on to the caller.
            try
            {

                // Rows land in a DataTable named after tableName inside the new DataSet.
                da.Fill(resultDs, tableName);

            }
            catch (System.IndexOutOfRangeException ex)//else for index out of range; 
            {
                System.Diagnostics.Debug.WriteLine(ex);
                throw;
            }
            catch (System.Data.OleDb.OleDbException ex)// OleDb error
            {
                System.Diagnostics.Debug.WriteLine(ex);
                throw;
            }
            finally
            {
                // The connection is closed here whether Fill succeeds or throws.
                con.Close();
            }
            return resultDs;
        }

        public DataSet SQLAllQuery()
        {
            string strSQL;
            strSQL = "Select *  from " + tableName;//sql string query use is supplied by database sturcture
            DataSet ds = ReturnDataSet(strSQL);
            return ds;
        }
        public DataSet SQLAllQuery(string strSQL)
        {  // query command
            DataSet ds = ReturnDataSet(strSQL);
            return ds;
        }

        public DataSet SQLQueryComplicate(string name)
        {

            string strSQL;
            // OLE DB binds ? placeholders by position, not by name, so the single parameter fills
            // the one placeholder; a null name is sent as an empty string.
            strSQL = "Select *  from " + tableName + "  where CompanyName=?";//sql string query use is supplied by database sturcture
            DataSet ds = ReturnDataSet(strSQL, new OleDbParameter("CompanyName", name ?? ""));
            return ds;

        }
        /// <summary>
        /// The next ID is the row count plus one: an empty table gives 1 and a table of 3 rows
        /// gives 4, whatever ID values those rows hold.
        /// </summary>
        public int nextID()
        {
            int next = 0;
            string strSQL;
            strSQL = "Select *  from " + tableName;//sql string query use is supplied by database sturcture
            DataSet ds = ReturnDataSet(strSQL);

            DataTable tbl = ds.Tables[0];
            if (tbl != null)
            {
                if (tbl.Rows.Count != 0)
                {
                    next = tbl.Rows.Count + 1;
                }
                else next = 1;
            }
                return next;
        }
    }
}
