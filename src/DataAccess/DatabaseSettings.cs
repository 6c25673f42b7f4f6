/*
 * Holds per-database settings as public mutable fields: a table name, separator and range-marker
 * strings, and id and key column names taken from the shared string table, plus an initially empty
 * column list and flags with logging, caching and transactions on by default. IdColumnName and
 * KeyColumnName start from the same string-table entry.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace DataAccess
{
    public class DatabaseSettings
    {
        public string PrimaryTableName = Strings.StringTable.StringEntry0();
        public string ItemSeparator = Strings.StringTable.StringEntry1();
        public string RangeMarker = Strings.StringTable.StringEntry2();
        public List<string> ColumnNames = new List<string>();
        public string IdColumnName = Strings.StringTable.StringEntry3();
        public string KeyColumnName = Strings.StringTable.StringEntry3();

        public bool ExpandObjectReferences = false;
        public bool EnableLogging = true;
        public bool IsQuoted = false;
        public bool IsNullable = false;
        public bool EnableCaching = true;
        public bool EnableTransactions = true;

    }
}
