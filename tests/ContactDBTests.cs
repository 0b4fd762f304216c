using System.Data;
using ThaiDic;
using Xunit;

public class ContactDBTests
{
    readonly ContactDB db = new ContactDB();

    [Fact]
    public void J9_NextIDIsLastIDPlusOne()
    {
        var table = new DataTable();
        table.Columns.Add("ID");
        Assert.Equal(1, db.nextID(table, "ID"));
        table.Rows.Add("40");
        table.Rows.Add("41");
        Assert.Equal(42, db.nextID(table, "ID"));
        table.Rows.Add("");
        Assert.Equal(1, db.nextID(table, "ID"));
    }
}
