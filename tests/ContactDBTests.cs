using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Mono.Data.Sqlite;
using ThaiDic;
using Xunit;

public class SqlServerFixture : IDisposable
{
    public readonly string DatabasePath = Path.GetTempFileName();

    public SqlServerFixture()
    {
        using (var connection = new SqliteConnection("Data Source=" + DatabasePath))
        {
            connection.Open();
            new SqliteCommand("CREATE TABLE Companies (CompanyID INTEGER, Name TEXT);" +
                "CREATE TABLE Contacts (ID INTEGER, CompanyID INTEGER, Phone TEXT);" +
                "INSERT INTO Companies VALUES (1, 'Siam Co'), (2, 'Lanna Ltd');" +
                "INSERT INTO Contacts VALUES (10, 2, '053'), (11, 1, '02'), (12, 2, NULL);", connection).ExecuteNonQuery();
        }
        // The port comes from the "cnstr" setting of App.config, which ContactDB reads too.
        var dataSource = new SqlConnectionStringBuilder(ConfigurationManager.AppSettings["cnstr"]).DataSource;
        // Split(',')[1] takes the port from a data source written as host,port; a data source
        // without a comma throws here.
        new SqlServerStandIn(int.Parse(dataSource.Split(',')[1]), DatabasePath);
    }

    public void Dispose()
    {
        File.Delete(DatabasePath);
    }
}

public class ContactDBTests : IClassFixture<SqlServerFixture>
{
    readonly ContactDB db = new ContactDB();

    public ContactDBTests()
    {
        db.setConnectConfig();
    }

    [Fact]
    public void QueriesThroughTheAppSetting()
    {
        Assert.Equal(ConfigurationManager.AppSettings["cnstr"], db.getConnectConfig());
        DataTable table = db.ContactDBConfig("Select * from Contacts where CompanyID = 2", "Contacts");
        Assert.Equal(new object[] { 10L, 12L }, new[] { table.Rows[0]["ID"], table.Rows[1]["ID"] });
        Assert.Equal(DBNull.Value, table.Rows[1]["Phone"]);
        Assert.Equal("Lanna Ltd", db.ContactDBConfigBinding("Select Name from Companies where CompanyID = 2", "Companies").Tables["Companies"].Rows[0]["Name"]);
    }

    [Fact]
    public void ChildRowsReachTheirParent()
    {
        DataTable contacts = db.ContactDBConfigRelation("Select * from Companies", "Select * from Contacts", "Companies", "Contacts", "CompanyID");
        Assert.Equal("Contacts", contacts.TableName);
        // Contacts are 10 (company 2), 11 (company 1) and 12 (company 2); row 1 is contact 11,
        // whose parent through the relation named gets_thai_field is company 1, and the method
        // returns the child table.
        Assert.Equal("Siam Co", contacts.Rows[1].GetParentRow("gets_thai_field")["Name"]);
    }

    [Fact]
    public void NextIDIsLastIDPlusOne()
    {
        var table = new DataTable();
        table.Columns.Add("ID");
        Assert.Equal(1, db.nextID(table, "ID"));
        table.Rows.Add("40");
        table.Rows.Add("41");
        // Only the last row counts: 41 gives 42, and once a blank string is last the result falls
        // back to 1 although 40 and 41 are still present.
        Assert.Equal(42, db.nextID(table, "ID"));
        table.Rows.Add("");
        Assert.Equal(1, db.nextID(table, "ID"));
    }

    [Fact]
    public void TellsWhetherKeysAreFree()
    {
        Assert.False(db.checkComplicatePrimarykey("11", "Contacts", "ID"));
        Assert.True(db.checkComplicatePrimarykey("99", "Contacts", "ID"));
        // A row with ID 12 and CompanyID 2 exists, so that pair is taken; with CompanyID 1 or a
        // null company the pair counts as free.
        Assert.False(db.checkComplicate2Primarykey("12", "ID", "2", "CompanyID", "Contacts"));
        Assert.True(db.checkComplicate2Primarykey("12", "ID", "1", "CompanyID", "Contacts"));
        Assert.True(db.checkComplicate2Primarykey("12", "ID", null, "CompanyID", "Contacts"));
    }

    [Fact]
    public void MissingTableThrowsSqlException()
    {
        Assert.Throws<SqlException>(() => db.ContactDBConfig("Select * from Missing", "Missing"));
    }
}
