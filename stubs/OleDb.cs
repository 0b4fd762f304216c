// Stand-in for the Jet OLE DB provider, which Mono does not implement: compiled into the library
// only off Windows. The file named by "Data Source" is a SQLite file standing in for the .mdb; the
// SQL and its positional ? parameters go to SQLite through Mono.Data.Sqlite. The password is not
// checked, since a SQLite file has none.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbException : Exception
    {
        public OleDbException(string message) : base(message) { }
    }

    internal class OleDbConnection
    {
        internal SqliteConnection Sqlite;
        readonly string path;

        public OleDbConnection(string connectionString)
        {
            path = connectionString.Split(';').Select(part => part.Split(new[] { '=' }, 2))
                .First(pair => pair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))[1].Trim();
        }

        public void Open()
        {
            if (!File.Exists(path)) throw new OleDbException("Could not find file '" + path + "'.");
            Sqlite = new SqliteConnection("Data Source=" + path);
            Sqlite.Open();
        }

        public void Close()
        {
            if (Sqlite != null) Sqlite.Close();
        }
    }

    internal class OleDbParameter
    {
        public object Value;

        // Jet binds by position, so the name is not kept.
        public OleDbParameter(string name, object value)
        {
            Value = value;
        }
    }

    internal class OleDbCommand
    {
        public string CommandText;
        public OleDbConnection Connection;
        public List<OleDbParameter> Parameters = new List<OleDbParameter>();

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }
    }

    internal class OleDbDataAdapter
    {
        readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand command)
        {
            this.command = command;
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            using (var sqliteCommand = new SqliteCommand(command.CommandText, command.Connection.Sqlite))
            {
                // Jet's parameters are positional: each binds to the next ? in order, whatever its name.
                foreach (var parameter in command.Parameters)
                    sqliteCommand.Parameters.Add(new SqliteParameter { Value = parameter.Value });
                try
                {
                    return new SqliteDataAdapter(sqliteCommand).Fill(dataSet, srcTable);
                }
                catch (SqliteException ex)
                {
                    throw new OleDbException(ex.Message);
                }
            }
        }
    }
}
