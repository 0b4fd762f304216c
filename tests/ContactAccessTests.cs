using System;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using ThaiDic;
using Xunit;

public class ContactAccessTests : IDisposable
{
    // ContactAccess joins Application.StartupPath and the database name as they are.
    readonly string databaseName = "/ThaiDicTest" + Guid.NewGuid().ToString("N") + ".mdb";

    public ContactAccessTests()
    {
        using (var connection = new SqliteConnection("Data Source=" + Application.StartupPath + databaseName))
        {
            connection.Open();
            new SqliteCommand("CREATE TABLE Contacts (ID INTEGER, CompanyName TEXT); CREATE TABLE Empty (ID INTEGER);" +
                "INSERT INTO Contacts VALUES (1, 'Siam Co'), (2, 'Lanna Ltd'), (3, 'Siam Co');", connection).ExecuteNonQuery();
        }
    }

    public void Dispose()
    {
        File.Delete(Application.StartupPath + databaseName);
    }

    [Fact]
    public void ReadsTableAndGivenSelect()
    {
        // With no argument SQLAllQuery fills a table named as in the constructor with all rows;
        // with a select it returns that query's rows at index 0.
        Assert.Equal(3, new ContactAccess(databaseName, "Contacts").SQLAllQuery().Tables["Contacts"].Rows.Count);
        var rows = new ContactAccess(databaseName, "Contacts").SQLAllQuery("Select CompanyName from Contacts where ID = 2").Tables[0].Rows;
        Assert.Equal("Lanna Ltd", ((System.Data.DataRow)Assert.Single(rows))[0]);
    }

    [Fact]
    public void FindsOneCompanysRows()
    {
        var access = new ContactAccess(databaseName, "Contacts");
        var rows = access.SQLQueryComplicate("Siam Co").Tables["Contacts"].Rows;
        // SQLite hands INTEGER values back as long, hence 1L and 3L; rows 1 and 3 share the
        // company, row 2 is left out.
        Assert.Equal(new object[] { 1L, 3L }, new[] { rows[0]["ID"], rows[1]["ID"] });
        Assert.Empty(access.SQLQueryComplicate(null).Tables["Contacts"].Rows);
    }

    [Fact]
    public void NextIDIsRowCountPlusOne()
    {
        Assert.Equal(4, new ContactAccess(databaseName, "Contacts").nextID());
        // Three seeded rows give 4 and a table with no rows gives 1.
        Assert.Equal(1, new ContactAccess(databaseName, "Empty").nextID());
    }

    [Fact]
    public void BadSelectOrTableThrowsOleDbException()
    {
        // The stand-in's OleDbException is internal, so it is told by its name.
        Assert.Equal("OleDbException", Assert.ThrowsAny<Exception>(() => new ContactAccess(databaseName, "Contacts").SQLAllQuery("Select * from Missing")).GetType().Name);
        Assert.Equal("OleDbException", Assert.ThrowsAny<Exception>(() => new ContactAccess(databaseName, "Missing").nextID()).GetType().Name);
    }
}
