// Uses the library as a caller does. Arguments: a number as a user types it, a company name, a key.
using System;
using System.Data;
using ThaiDic;

class Example
{
    static void Main(string[] args)
    {
        // Both calls give null, printed as none, for text such as "-" or "abc", and a lone "/"
        // reads as 1; only the decimal call is shown reading exponents, as "1e3" gives 1000.
        Console.WriteLine("Number \"" + args[0] + "\": whole " + (NumericST.returnIntegerNumericNull(args[0])?.ToString() ?? "none")
            + ", decimal " + (NumericST.returnDoubleNumericNullNew2(args[0])?.ToString() ?? "none"));

        var access = new ContactAccess("/Contacts.mdb", "Contacts");
        Print("Access rows of " + args[1], access.SQLQueryComplicate(args[1]).Tables["Contacts"]);
        Console.WriteLine("Access nextID: " + access.nextID());

        var db = new ContactDB();
        // After setConnectConfig, getConnectConfig returns the cnstr app setting, as the tests
        // check; the tests call it before any query.
        db.setConnectConfig();
        DataTable contacts = db.ContactDBConfig("Select * from Contacts order by ID", "Contacts");
        Print("SQL Server rows", contacts);
        // nextID adds one to the last row's ID, so the ORDER BY ID above makes that row the
        // largest ID; rows 10, 11, 12 give 13.
        Console.WriteLine("SQL Server nextID: " + db.nextID(contacts, "ID"));
        // True means no row of Contacts has that ID, hence "free".
        Console.WriteLine("Key " + args[2] + " is " + (db.checkComplicatePrimarykey(args[2], "Contacts", "ID") ? "free" : "taken"));
    }

    static void Print(string title, DataTable table)
    {
        Console.WriteLine(title + ":");
        foreach (DataRow row in table.Rows) Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
    }
}
