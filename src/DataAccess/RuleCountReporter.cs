/*
 * Writes one ExportOptions row to a SQLite table, then loads and parses a configuration file and
 * prints the length of the rule array that GetAccessListRules returns for one string-table
 * argument. Because Close is in the finally block, the helper's connection is closed even when
 * parsing or the lookup throws.
 */
using System;
using WallParse.DatabaseObjects;
namespace DataAccess
{
    public class RuleCountReporter
    {
        public void Run()
        {
            SQLiteHelper helper = new SQLiteHelper();
            ExportOptions options = new ExportOptions();
            options.ItemSeparator = Strings.StringTable.StringEntry453();
            options.DefaultText = Strings.StringTable.StringEntry454();
            helper.Open();
            try
            {
                helper.CreateTable(typeof(ExportOptions), Strings.StringTable.StringEntry455());
                // This must use the same table name that CreateTable used just above.
                helper.InsertObject(Strings.StringTable.StringEntry455(), options, options.GetType());
                Progress progress = new Progress();
                progress.LoadFile(Strings.StringTable.StringEntry456());
                progress.ParseConfig();
                ACLRule[] rules = progress.GetAccessListRules(Strings.StringTable.StringEntry457());
                Console.WriteLine(Strings.StringTable.StringEntry458() + rules.Length);
            }
            finally
            {
                helper.Close();
            }
        }
    }
}
